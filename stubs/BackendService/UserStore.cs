// Stand-in for the app's mobile-apps web service: its user data, kept in memory only (everything
// is gone when the service stops). Callers lock the store around each use.
using System.Text.Json;
using SELROZA.BendCalc.Models;

namespace SELROZA.BendCalc.BackendService
{
    /// <summary>One app installation of a user. Each has its own id and its own verified flag.</summary>
    public class Registration
    {
        public Guid Id { get; set; }
        public Guid UserId { get; set; }
        public bool Verified { get; set; }
        public string DeviceIdiom { get; set; }
        public string DeviceName { get; set; }
        public string AppName { get; set; }
    }

    /// <summary>What a link in a verification mail confirms: the address it was sent to and one registration.</summary>
    public record PendingVerification(Guid UserId, Guid RegistrationId, string Email);

    public class UserStore
    {
        private readonly List<User> users = new List<User>();
        private readonly Dictionary<Guid, Registration> registrations = new Dictionary<Guid, Registration>();
        private readonly Dictionary<string, PendingVerification> links = new Dictionary<string, PendingVerification>();
        private int lastId;

        public User FindById(Guid longId) =>
            longId == Guid.Empty ? null : users.FirstOrDefault(u => u.LongId == longId);

        public User FindByEmail(string email) =>
            string.IsNullOrWhiteSpace(email) ? null
            : users.FirstOrDefault(u => string.Equals(u.Email, email.Trim(), StringComparison.OrdinalIgnoreCase));

        /// <summary>Stores a new user with new ids and not yet verified.</summary>
        public User AddUser(User u)
        {
            u.Id = ++lastId;
            u.LongId = Guid.NewGuid();
            u.Email = u.Email?.Trim();
            u.EmailVerified = false;
            u.IsValid = true;
            users.Add(u);
            return u;
        }

        /// <summary>Adds an unverified registration for the device described in <paramref name="device"/>.</summary>
        public Registration AddRegistration(User user, User device)
        {
            var r = new Registration
            {
                Id = Guid.NewGuid(),
                UserId = user.LongId,
                DeviceIdiom = device.DeviceIdiom,
                DeviceName = device.DeviceName,
                AppName = device.AppName,
            };
            registrations.Add(r.Id, r);
            return r;
        }

        /// <summary>The registration with this id if it belongs to the user, otherwise null.</summary>
        public Registration FindRegistration(User user, Guid regId) =>
            registrations.TryGetValue(regId, out var r) && r.UserId == user.LongId ? r : null;

        /// <summary>A new token for a verification link to the user's current address.</summary>
        public string NewLink(User user, Registration r)
        {
            var token = Guid.NewGuid().ToString("N");
            links[token] = new PendingVerification(user.LongId, r?.Id ?? Guid.Empty, user.Email);
            return token;
        }

        /// <summary>
        /// Opens a verification link: marks the e-mail address verified (if it is still the user's
        /// address) and the registration the mail was about. Returns the user, or null when the
        /// link is unknown or its address is no longer the user's.
        /// </summary>
        public User OpenLink(string token)
        {
            if (!links.TryGetValue(token, out var p)) return null;
            var user = FindById(p.UserId);
            if (user == null || !string.Equals(user.Email, p.Email, StringComparison.OrdinalIgnoreCase)) return null;
            user.EmailVerified = true;
            var r = FindRegistration(user, p.RegistrationId);
            if (r != null) r.Verified = true;
            return user;
        }

        /// <summary>
        /// A copy of the user as the app sees it on one registration: RegistrationId,
        /// RegistrationVerified and the device fields come from that registration (empty when the
        /// registration is not the user's).
        /// </summary>
        public User View(User user, Guid regId)
        {
            var copy = JsonSerializer.Deserialize<User>(JsonSerializer.Serialize(user));
            var r = FindRegistration(user, regId);
            copy.RegistrationId = r?.Id ?? Guid.Empty;
            copy.RegistrationVerified = r?.Verified ?? false;
            copy.DeviceIdiom = r?.DeviceIdiom;
            copy.DeviceName = r?.DeviceName;
            copy.AppName = r?.AppName ?? user.AppName;
            return copy;
        }
    }
}
