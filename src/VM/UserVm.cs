using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using SELROZA.BendCalc.Clients;
using SELROZA.BendCalc.Configuration;
using SELROZA.BendCalc.Extensions;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.Models;
using SELROZA.BendCalc.Pages;
using SELROZA.BendCalc.SharedState;
using SELROZA.BendCalc.Timer;
using SELROZA.BendCalc.Translations;
using Xamarin.Forms;
using static SELROZA.BendCalc.Messengers.UserMessenger.UserMessages;

namespace SELROZA.BendCalc.VM
{
    using BendCalc = global::SELROZA.BendCalc.Resx.BendCalc;

    /// <summary>
    /// The user as Settings shows and edits it: language, unit system, e-mail and names. Handles
    /// the user messages: registering on terms approval, updating, and polling the service until a
    /// changed e-mail or a new registration is verified.
    /// </summary>
    public class UserVm : BaseVM
    {
        bool isBusy;
        List<string> uiLanguageChoices, unitChoices;
        CancelableTimer verificationTimer;

        public UserVm()
        {
            UserMessenger.Subscribe<Tuple<bool, bool>>(this, USER_APPROVED_TERMS_AND_CONDITIONS_AND_MARKETING, TermsApproved);
            UserMessenger.Subscribe(this, USER_APPROVED_UPDATED_TERMS_AND_CONDITIONS, UpdatedTermsApproved);
            UserMessenger.Subscribe<User>(this, USERCLIENT_RESPONSE_REGISTERED_USER, u => StoreUser(u));
            UserMessenger.Subscribe<User>(this, USERCLIENT_RESPONSE_UPDATED_USER, UserUpdated);
            UserMessenger.Subscribe<User>(this, USERCLIENT_RESPONSE_USER_EXISTS_IN_BACKEND, UserExists);
            UserMessenger.Subscribe<User>(this, USERCLIENT_RESPONSE_EXISTING_USER_REGISTER_ID, ExistingUserRegistered);
            UserMessenger.Subscribe<User>(this, USERCLIENT_RESPONSE_VERIFY_USER, RegistrationChecked);
            UserMessenger.Subscribe<bool>(this, USERCLIENT_RESPONSE_EMAIL_VERIFIED, EmailChecked);
            UserMessenger.Subscribe<bool>(this, RESEND_EMAIL_RESPONSE, sent => IsBusy = false);
            UserMessenger.Subscribe<string>(this, USERCLIENT_RESPONSE_ERROR, ShowError);
        }

        public User CurrentUser => LocalState.Instance.CurrentUser;

        public bool IsBusy
        {
            get => isBusy;
            set { isBusy = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Made in the language of their first use and kept until the language changes: a new
        /// list would clear the pickers' selection.
        /// </summary>
        public List<string> UILanguageChoices => uiLanguageChoices ?? (uiLanguageChoices = LanguageChoices());

        public int UILanguageIndex => UILanguageChoices.IndexOf(TranslationHelper.GetLanguageTranslationByCultureInfo(Translator.Instance.ci?.Name));

        public List<string> UnitChoices => unitChoices ?? (unitChoices = MeasurementUnitChoices());

        static List<string> LanguageChoices() => new List<string> { BendCalc.Language_EN, BendCalc.Language_ES, BendCalc.Language_HU, BendCalc.Language_IT };

        static List<string> MeasurementUnitChoices() => new List<string> { BendCalc.MeasurementUnitMetric, BendCalc.MeasurementUnitImperial };

        /// <summary>
        /// The lists are announced before the selections that index them.
        /// </summary>
        public void Refresh()
        {
            OnPropertyChanged(nameof(UILanguageChoices));
            OnPropertyChanged(nameof(UnitChoices));
            OnPropertyChanged(nameof(UILanguageIndex));
            OnPropertyChanged(nameof(CurrentUser));
            OnPropertyChanged(nameof(IsBusy));
        }

        /// <summary>
        /// Applies the chosen language at once and keeps it with the user for the next start.
        /// </summary>
        public void SetLanguage(int index)
        {
            if (index < 0 || index == UILanguageIndex)
                return;
            string code = TranslationHelper.GetCodeByLanguage(UILanguageChoices[index]);
            TranslationHelper.SetCulture(new CultureInfo(code));
            CurrentUser.Culture = code;
            DevicePropertyStorageExtension.SaveUserToDeviceStorage(CurrentUser);
            // The pickers get their translated lists after this change of selection is done.
            Device.BeginInvokeOnMainThread(() =>
            {
                var unit = CurrentUser.SelectedUnit;
                uiLanguageChoices = null;
                unitChoices = null;
                OnPropertyChanged(nameof(UILanguageChoices));
                OnPropertyChanged(nameof(UnitChoices));
                // A new list clears the unit picker's selection, which its binding writes back.
                CurrentUser.SelectedUnit = unit;
                Refresh();
            });
        }

        public void SetUnit(int index)
        {
            if (index < 0)
                return;
            CurrentUser.SelectedUnit = (Unit)index;
            DevicePropertyStorageExtension.SaveUserToDeviceStorage(CurrentUser);
        }

        /// <summary>
        /// Sends the entered e-mail and names. A new e-mail is first looked up, as it may belong to
        /// a user the service already knows; a verification still pending is mailed again.
        /// </summary>
        public async Task Update()
        {
            IsBusy = true;
            bool sent;
            var stored = DevicePropertyStorageExtension.UserFromDevice();
            if (!string.Equals(stored.Email, CurrentUser.Email, StringComparison.OrdinalIgnoreCase))
                sent = await UserClient.Instance.UserExists(CurrentUser.Email);
            else if (!CurrentUser.RegistrationVerified && verificationTimer != null)
                sent = await UserClient.Instance.ReSendRegEmail(CurrentUser);
            else if (!CurrentUser.EmailVerified && verificationTimer != null)
                sent = await UserClient.Instance.ReSendChangedEmailVerificationEmail(CurrentUser);
            else
                sent = await UserClient.Instance.UpdateUser(CurrentUser);
            if (!sent)
                IsBusy = false;
        }

        async void TermsApproved(Tuple<bool, bool> approvals)
        {
            CurrentUser.TermsApprovedDate = DateTime.Now;
            CurrentUser.MarketingApprovedDate = approvals.Item1 ? DateTime.Now : (DateTime?)null;
            await StoreUser(CurrentUser);
            await UserClient.Instance.RegisterUser(CurrentUser);
        }

        async void UpdatedTermsApproved()
        {
            CurrentUser.TermsApprovedDate = DateTime.Now;
            await StoreUser(CurrentUser);
            await UserClient.Instance.UpdateUser(CurrentUser);
        }

        async Task StoreUser(User user)
        {
            LocalState.Instance.CurrentUser = await DevicePropertyStorageExtension.StoreUserToDevice(user);
            IsBusy = false;
            Refresh();
        }

        async void UserUpdated(User user)
        {
            await StoreUser(user);
            if (!user.EmailVerified)
            {
                // A changed e-mail has to be verified again; the service is asked until it is.
                DevicePropertyStorageExtension.EmailNeedsToBeReValidated();
                StartVerificationPolling(() => UserClient.Instance.CheckEmailVerified(CurrentUser));
            }
        }

        async void UserExists(User existing)
        {
            if (existing != null && existing.LongId != CurrentUser.LongId)
            {
                // The e-mail belongs to a user already in the service: this device registers
                // as that user once the registration is confirmed by mail.
                existing.SelectedUnit = CurrentUser.SelectedUnit;
                existing.Culture = CurrentUser.Culture;
                existing.TermsApprovedDate = CurrentUser.TermsApprovedDate;
                existing.MarketingApprovedDate = CurrentUser.MarketingApprovedDate;
                await UserClient.Instance.RegisterExistingUser(existing);
            }
            else
                await UserClient.Instance.UpdateUser(CurrentUser);
        }

        async void ExistingUserRegistered(User user)
        {
            await StoreUser(user);
            StartVerificationPolling(() => UserClient.Instance.VerifyUserRegistration(CurrentUser));
        }

        async void RegistrationChecked(User user)
        {
            if (user.RegistrationVerified)
            {
                await StoreUser(user);
                Verified();
            }
        }

        async void EmailChecked(bool verified)
        {
            if (verified)
            {
                CurrentUser.EmailVerified = true;
                await StoreUser(CurrentUser);
                Verified();
            }
        }

        void StartVerificationPolling(Func<Task<bool>> check)
        {
            verificationTimer?.Stop();
            verificationTimer = new CancelableTimer(TimeSpan.FromSeconds(AppConfig.Instance.EmailVerificationCheckIntervalSeconds), () => check());
            verificationTimer.Start();
        }

        void Verified()
        {
            if (verificationTimer == null)
                return;
            verificationTimer.Stop();
            verificationTimer = null;
            Application.Current.MainPage.Navigation.PushAsync(new EmailAddressVerified());
        }

        void ShowError(string message)
        {
            IsBusy = false;
            ErrorHandling.SELROZAErrorHandling.ShowError(message);
        }
    }
}
