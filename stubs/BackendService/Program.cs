// Stand-in for the app's mobile-apps web service (AppConfig's ".../api/" endpoints), for running
// the app against a local service:
//   dotnet run --project stubs/BackendService -- --urls http://127.0.0.1:5080
// Every /api/ call needs the basic auth the app sends (settings AuthUser / AuthPass). Users are
// kept in memory. Mail is written to the outbox folder and printed, never sent; a verification
// mail holds a link back to this service (GET /verify/{token}).
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using SELROZA.BendCalc.BackendService;
using SELROZA.BendCalc.Models;

var builder = WebApplication.CreateBuilder(new WebApplicationOptions
{
    Args = args,
    // appsettings.json and terms.json are read from beside the program, wherever it is started.
    ContentRootPath = AppContext.BaseDirectory,
});

// The app uses Newtonsoft.Json defaults: member names as declared (PascalCase), enums as numbers,
// NaN/Infinity as strings.
builder.Services.ConfigureHttpJsonOptions(o =>
{
    o.SerializerOptions.PropertyNamingPolicy = null;
    o.SerializerOptions.PropertyNameCaseInsensitive = true;
    o.SerializerOptions.NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals;
});

var config = builder.Configuration;
var authUser = config["AuthUser"] ?? "YOUR_AUTH_USER";
var authPass = config["AuthPass"] ?? "YOUR_AUTH_PASS";
var minimumAppVersionText = config["MinimumAppVersion"] ?? "1.0.0";
var minimumAppVersion = ParseVersion(minimumAppVersionText)
    ?? throw new InvalidOperationException("MinimumAppVersion is not a version like 1.0.0");
var termsFile = Path.Combine(builder.Environment.ContentRootPath, config["TermsFile"] ?? "terms.json");
var outbox = new Outbox(Path.GetFullPath(config["OutboxPath"] ?? "outbox")); // relative to the current directory

var store = new UserStore();
var app = builder.Build();

Console.WriteLine($"Mobile-apps service stand-in: minimum app version {minimumAppVersionText}, terms from {termsFile}, mail to {outbox.Folder}");

// Basic auth on everything under /api/.
app.Use(async (ctx, next) =>
{
    if (ctx.Request.Path.StartsWithSegments("/api") && !IsAuthorized(ctx.Request.Headers.Authorization.ToString()))
    {
        ctx.Response.StatusCode = StatusCodes.Status401Unauthorized;
        ctx.Response.Headers.WWWAuthenticate = "Basic realm=\"mobile-apps\"";
        await ctx.Response.WriteAsync("Unauthorized");
        return;
    }
    await next();
});

// UserClient.RegisterUser: POST a User, answers the stored User with its new ids.
app.MapPost("/api/mobile/Register", (User u, HttpRequest req) =>
{
    // The app registers on agreeing to the terms, before any e-mail address is entered.
    bool hasEmail = !string.IsNullOrWhiteSpace(u.Email);
    User view; string token;
    lock (store)
    {
        if (hasEmail && store.FindByEmail(u.Email) != null)
            return Results.Text("A user with this e-mail address is already registered.", statusCode: 409);
        var user = store.AddUser(u);
        var r = store.AddRegistration(user, u);
        token = hasEmail ? store.NewLink(user, r) : null;
        view = store.View(user, r.Id);
    }
    Console.WriteLine("New user registered:\n" + JsonSerializer.Serialize(view, new JsonSerializerOptions { WriteIndented = true }));
    if (token != null)
        SendVerificationMail(req, view, token, "Please verify your e-mail address",
            "Thank you for registering. Please open this link to verify your e-mail address:");
    return Results.Ok(view);
});

// UserClient.UpdateUser: POST a User (found by LongId), answers the stored User. A changed
// e-mail address has to be verified again.
app.MapPost("/api/mobile/UpdateUser", (User u, HttpRequest req) =>
{
    User view; string token = null;
    lock (store)
    {
        var user = store.FindById(u.LongId);
        if (user == null) return Results.Text("User not found.", statusCode: 404);
        var newEmail = string.IsNullOrWhiteSpace(u.Email) ? user.Email : u.Email.Trim();
        var emailChanged = !string.Equals(newEmail, user.Email, StringComparison.OrdinalIgnoreCase);
        if (emailChanged && store.FindByEmail(newEmail) != null)
            return Results.Text("A user with this e-mail address is already registered.", statusCode: 409);

        user.Culture = u.Culture;
        user.FirstName = u.FirstName;
        user.LastName = u.LastName;
        user.Email = newEmail;
        user.Company = u.Company;
        user.Country = u.Country;
        user.SelectedUnit = u.SelectedUnit;
        user.MarketingApprovedDate = u.MarketingApprovedDate;
        user.TermsApprovedDate = u.TermsApprovedDate;
        var r = store.FindRegistration(user, u.RegistrationId);
        if (r != null)
        {
            r.DeviceIdiom = u.DeviceIdiom;
            r.DeviceName = u.DeviceName;
            r.AppName = u.AppName;
        }
        if (emailChanged)
        {
            user.EmailVerified = false;
            token = store.NewLink(user, r);
        }
        view = store.View(user, u.RegistrationId);
    }
    if (token != null)
        SendVerificationMail(req, view, token, "Please verify your new e-mail address",
            "Your e-mail address was changed. Please open this link to verify it:");
    return Results.Ok(view);
});

// UserClient.CheckEmailVerified: GET ?userId&regId, answers true or false.
app.MapGet("/api/mobile/CheckEmailVerified", (Guid userId, Guid regId) =>
{
    lock (store)
    {
        var user = store.FindById(userId);
        return user == null ? Results.Text("User not found.", statusCode: 404) : Results.Ok(user.EmailVerified);
    }
});

// UserClient.UserExists: GET ?email, answers the User (without a registration of this device)
// or null.
app.MapGet("/api/mobile/UserExists", (string email) =>
{
    lock (store)
    {
        var user = store.FindByEmail(email);
        return user == null ? Results.Content("null", "application/json") : Results.Ok(store.View(user, Guid.Empty));
    }
});

// UserClient.RegisterExistingUser: POST the User (found by LongId, else by Email) from a new
// device, answers the User with a new, not yet verified RegistrationId.
app.MapPost("/api/mobile/RegisterExistingUser", (User u, HttpRequest req) =>
{
    User view; string token;
    lock (store)
    {
        var user = store.FindById(u.LongId) ?? store.FindByEmail(u.Email);
        if (user == null) return Results.Text("User not found.", statusCode: 404);
        var r = store.AddRegistration(user, u);
        token = store.NewLink(user, r);
        view = store.View(user, r.Id);
    }
    Console.WriteLine($"Existing user {view.Id} <{view.Email}> registered a new device: {view.DeviceName} {view.DeviceIdiom}, registration {view.RegistrationId}");
    SendVerificationMail(req, view, token, "Please confirm your new device",
        "BendCalc was registered with your e-mail address on a new device. Please open this link to confirm it:");
    return Results.Ok(view);
});

// UserClient.VerifyUserRegistration: GET ?regId&userId&termsDate&marketingDate (ticks, marketing
// may be empty), records the approval dates, answers the User with RegistrationVerified.
app.MapGet("/api/mobile/CheckRegistrationVerified", (Guid regId, Guid userId, string termsDate, string marketingDate) =>
{
    lock (store)
    {
        var user = store.FindById(userId);
        if (user == null || store.FindRegistration(user, regId) == null)
            return Results.Text("Registration not found.", statusCode: 404);
        if (long.TryParse(termsDate, out var terms) && terms > 0) user.TermsApprovedDate = new DateTime(terms);
        user.MarketingApprovedDate = long.TryParse(marketingDate, out var m) && m > 0 ? new DateTime(m) : null;
        return Results.Ok(store.View(user, regId));
    }
});

// UserClient.ReSendRegEmail: GET ?email&regId&lang, mails the verification link again, answers true.
app.MapGet("/api/mobile/ReSendEmail", (string email, Guid regId, HttpRequest req) =>
{
    User view; string token;
    lock (store)
    {
        var user = store.FindByEmail(email);
        if (user == null) return Results.Text("User not found.", statusCode: 404);
        var r = store.FindRegistration(user, regId);
        if (r == null) return Results.Text("Registration not found.", statusCode: 404);
        token = store.NewLink(user, r);
        view = store.View(user, regId);
    }
    SendVerificationMail(req, view, token, "Please verify your e-mail address",
        "Please open this link to verify your e-mail address and this device:");
    return Results.Ok(true);
});

// UserClient.ReSendChangedEmailVerificationEmail: GET ?userId&regId&lang, mails the link for the
// changed address again, answers true.
app.MapGet("/api/mobile/ReSendEmailChangedEmail", (Guid userId, Guid regId, HttpRequest req) =>
{
    User view; string token;
    lock (store)
    {
        var user = store.FindById(userId);
        if (user == null) return Results.Text("User not found.", statusCode: 404);
        token = store.NewLink(user, store.FindRegistration(user, regId));
        view = store.View(user, regId);
    }
    SendVerificationMail(req, view, token, "Please verify your new e-mail address",
        "Your e-mail address was changed. Please open this link to verify it:");
    return Results.Ok(true);
});

// AppClient.GetStartUpData: GET ?appVersion&appName&userId&regId&currentTermsDate&device, answers
// a StartUpDTO: update needed?, the stored user (null if unknown), the current terms.
app.MapGet("/api/mobile/GetStartUpData", (string appVersion, Guid userId, Guid regId) =>
{
    var version = ParseVersion(appVersion);
    if (version == null) return Results.Text("appVersion must be a version like 1.0.4.", statusCode: 400);
    var terms = JsonSerializer.Deserialize<Terms>(File.ReadAllText(termsFile),
        new JsonSerializerOptions { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip });
    User user;
    lock (store)
    {
        var stored = store.FindById(userId);
        user = stored == null ? null : store.View(stored, regId);
    }
    return Results.Ok(new StartUpDTO { AppNeedsToUpdate = version < minimumAppVersion, User = user, Terms = terms });
});

// CalculationClient.ShareCalculation: POST a BendCalcResultsDTO, mails the results to
// ShareToEmail, answers true.
app.MapPost("/api/bendcalc/ShareBendCalcResults", (BendCalcResultsDTO dto) =>
{
    if (string.IsNullOrWhiteSpace(dto.ShareToEmail) || !dto.ShareToEmail.Contains('@'))
        return Results.Text("ShareToEmail must be an e-mail address.", statusCode: 400);
    User sender;
    lock (store) { sender = store.FindById(dto.UserId); }
    outbox.Send(dto.ShareToEmail.Trim(), "BendCalc results: " + dto.CalculationName, ResultsMailBody(dto, sender));
    return Results.Ok(true);
});

// The link in a verification mail.
app.MapGet("/verify/{token}", (string token) =>
{
    User user;
    lock (store) { user = store.OpenLink(token); }
    if (user == null)
        return Results.Text("This link is unknown or out of date (the e-mail address was changed since).\n", statusCode: 404);
    Console.WriteLine($"Verified by link: user {user.Id} <{user.Email}>");
    return Results.Text($"Thank you. {user.Email} is now verified; you can return to the app.\n");
});

app.Run();


bool IsAuthorized(string header)
{
    if (!header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return false;
    try
    {
        var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
        return pair == authUser + ":" + authPass;
    }
    catch (FormatException)
    {
        return false;
    }
}

// "1.0" and "1.0.0" compare equal; anything after '-' or '+' (e.g. "1.0.4-beta") is ignored.
static Version ParseVersion(string s)
{
    if (!Version.TryParse((s ?? "").Split('-', '+')[0].Trim(), out var v)) return null;
    return new Version(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0));
}

void SendVerificationMail(HttpRequest req, User user, string token, string subject, string text)
{
    var link = $"{req.Scheme}://{req.Host}{req.PathBase}/verify/{token}";
    outbox.Send(user.Email, subject, $"Hello {user.FirstName} {user.LastName},\n\n{text}\n\n{link}\n");
}

static string ResultsMailBody(BendCalcResultsDTO d, User sender)
{
    var inp = d.InputForBendCalculation ?? new UserInputValues();
    var res = d.Result ?? new BendCalcResult();
    // As the app shows them: lengths 1 decimal (3 for imperial), angles and forces 1 decimal.
    var lengthFormat = d.MeasurementUnitType == Unit.Imperial ? "0.000" : "0.0";
    string N(double v, string format = "0.0") => Math.Round(v, format.Length - 2, MidpointRounding.AwayFromZero).ToString(format, CultureInfo.InvariantCulture);
    string Raw(double v) => v.ToString(CultureInfo.InvariantCulture);
    var local = d.TimeStampUTC + d.PhoneDateTimeZoneOffset;
    var offset = (d.PhoneDateTimeZoneOffset < TimeSpan.Zero ? "-" : "+") + d.PhoneDateTimeZoneOffset.ToString(@"hh\:mm");

    var b = new StringBuilder();
    b.AppendLine($"BendCalc results: {d.CalculationName}");
    if (sender != null) b.AppendLine($"Shared by {sender.FirstName} {sender.LastName} <{sender.Email}>");
    b.AppendLine($"Calculated {local:yyyy-MM-dd HH:mm} (UTC{offset}), {d.MeasurementUnitType} units");
    b.AppendLine();
    b.AppendLine("Input");
    b.AppendLine($"  Steel grade:            {d.PickerSteelTypeSelectedStringFormatted}");
    b.AppendLine($"  Material thickness:     {Raw(inp.MaterialThickness_t_Unitmm)} {d.SteelThicknessUnitText}");
    b.AppendLine($"  Length of bend:         {Raw(inp.LengthOfBend_B_Unitmm)} {d.BendLengthUnitText}");
    b.AppendLine($"  Target bending angle:   {Raw(inp.TargetBendingAngle)} {d.OpeningAngleUnitText}");
    b.AppendLine($"  Bend direction:         {(inp.BendDirection == 1 ? "transverse to rolling direction" : "along rolling direction")}");
    b.AppendLine($"  Die type:               {d.PickerDieTypeSelectedStringFormatted}");
    b.AppendLine($"  Die width:              {Raw(inp.DieWidth_W_Unitmm)} {d.DieWidthUnitText}");
    b.AppendLine($"  Die entry radius:       {Raw(inp.DieRadius_Rd_Unitmm)} {d.DieEntryRadiusUnitText}");
    b.AppendLine($"  Die angle:              {Raw(inp.DieAngle)} {d.DieAngleUnitText}");
    b.AppendLine($"  Punch radius:           {Raw(inp.PunchRadius_Rk_Unitmm)} {d.PunchRadiusUnitText}");
    b.AppendLine();
    b.AppendLine("Results");
    if (!res.ResultCanBeCalculated)
    {
        b.AppendLine("  The results could not be calculated with these values.");
        return b.ToString();
    }
    b.AppendLine($"  Opening angle at maximal stroke: {N(res.BendingTo_o2_Unitdegr)} {d.OpeningAngleAtMaximalStrokeUnitText} (± {Raw(res.OpeningAngleAtMaximalStrokeAccuracy)} {d.OpeningAngleAtMaximalStrokeUnitText})");
    b.AppendLine($"  Punch depth:                     {N(res.S2_at_StrokeStop_Unitmm, lengthFormat)} {d.PunchDepthUnitText} (± {Raw(res.PunchDepthAccuracy)} {d.PunchDepthUnitText})");
    b.AppendLine($"  Springback:                      {N(res.SpringBack_SB_Unitdegr)} {d.SpringBackUnitText} (± {Raw(res.SpringbackAccuracy)} {d.SpringBackUnitText})");
    b.AppendLine($"  Minimum die depth:               {N(res.MinDieDepth_Unitmm, lengthFormat)} {d.MinimumDieDepthUnitText}");
    b.AppendLine($"  Minimum flange height:           {N(res.MinFlangeHeight_Flmin_Unitmm, lengthFormat)} {d.MinimumFlangeHeightUnitText}");
    b.AppendLine("  Bend force (low / medium / high friction):");
    b.AppendLine($"    {N(res.MaximumForceNewtons_LowFriction)} / {N(res.MaximumForceNewtons_MediumFriction)} / {N(res.MaximumForceNewtons_HighFriction)} {d.BendForceNewtonsUnitText}");
    b.AppendLine($"    {N(res.MaximumForceNewtonsPerMeter_LowFriction)} / {N(res.MaximumForceNewtonsPerMeter_MediumFriction)} / {N(res.MaximumForceNewtonsPerMeter_HighFriction)} {d.BendForceTonsMeterUnitText}");
    b.AppendLine($"    {N(res.MaxLoad_LowFriction_UnitTon)} / {N(res.MaxLoad_MediumFriction_UnitTon)} / {N(res.MaxLoad_HighFriction_UnitTon)} {d.BendForceTonsUnitText}");
    return b.ToString();
}
