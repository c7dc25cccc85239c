/*
 * Holds the app's fixed settings in one shared instance: name, version, build type, Basic auth
 * credentials, the e-mail verification poll interval and the full URL of every service call. The
 * constructor builds each URL by plain concatenation of a base address, a service segment and an
 * action name. Callers such as AppClient and CalculationClient then read ready-made strings.
 */
namespace SELROZA.BendCalc.Configuration
{
    public class AppConfig
    {
        /// <summary>
        /// Field initializers run before the constructor body, so both segments are already set
        /// when the endpoint URLs are built.
        /// </summary>
        public readonly string MobileEndPoint = "mobile/";
        public readonly string BendCalcEndPoint = "bendcalc/";

        private AppConfig()
        {
            AppBuildType = "APPSTORE";

            // The BENDCALC_SERVICE_URL setting points the app at another service; the written
            // address stays the default.
            string serviceUrl = System.Environment.GetEnvironmentVariable("BENDCALC_SERVICE_URL") ?? "https://mobileappsservice.example/api/";

            AuthUser = "YOUR_AUTH_USER";
            AuthPass = "YOUR_AUTH_PASS";
            ServiceEndpointRegisterUser = serviceUrl + MobileEndPoint + "Register";
            ServiceEndpointUpdateUser = serviceUrl + MobileEndPoint + "UpdateUser";
            ServiceEndpointGetUserEmailVerified = serviceUrl + MobileEndPoint + "CheckEmailVerified";
            ServiceEndpointSendContactForm = serviceUrl + MobileEndPoint + "ContactForm";
            ServiceEndpointUserExists = serviceUrl + MobileEndPoint + "UserExists";
            ServiceEndpointRegisterExistingUser = serviceUrl + MobileEndPoint + "RegisterExistingUser";
            ServiceEndpointCheckExistingUserVerified = serviceUrl + MobileEndPoint + "CheckRegistrationVerified";
            ServiceEndpointGetUser = serviceUrl + MobileEndPoint + "GetUser";
            // Only the share call uses the bendcalc/ segment; every other endpoint sits under
            // mobile/.
            ServiceEndPointShareCalculation = serviceUrl + BendCalcEndPoint + "ShareBendCalcResults";
            ServiceEndPointResendEmail = serviceUrl + MobileEndPoint + "ReSendEmail";
            ServiceEndPointResendEmailChangedEmail = serviceUrl + MobileEndPoint + "ReSendEmailChangedEmail";
            ServiceEndPointGetStartupData = serviceUrl + MobileEndPoint + "GetStartUpData";
 
            EmailVerificationCheckIntervalSeconds = 5;

            AppName = "BendCalc";
            AppVersion = "1.0.4";

            MagicTestEmail = "eastereggtest@mail.example";                  
        }

        /// <summary>
        /// The constructor runs once, when the class is first used, so the environment variable is
        /// read only then.
        /// </summary>
        public static AppConfig Instance { get; } = new AppConfig();
        public string AppName { get; }
        public string AppBuildType { get; }
        /// <summary>
        /// Most properties have public setters, so they can change after start-up. The clients read
        /// endpoint URLs on each call but copy the credentials when they are constructed.
        /// </summary>
        public string AppVersion { get; set; }
        public string ServiceEndpointRegisterUser { get; }
        public string ServiceEndpointSendContactForm { get; }
        public string ServiceEndpointUpdateUser { get; set; }
        public string ServiceEndpointGetUserEmailVerified { get; set; }
        public string AuthUser { get; set; }
        public string AuthPass { get; set; }
        public string ServiceEndpointUserExists { get; set; }

        public string ServiceEndpointRegisterExistingUser { get; set; }
        public string ServiceEndpointCheckExistingUserVerified { get; set; }
        public string ServiceEndpointGetUser { get; set; }
        public string ServiceEndPointShareCalculation { get; set; } 
        public string ServiceEndPointResendEmail { get; set; }
        public string ServiceEndPointGetStartupData { get; set; }
        public string ServiceEndPointResendEmailChangedEmail { get; set; }
        public string MagicTestEmail { get; set; } //kind-of a defibrilator test, for magic eastereggs
        public double EmailVerificationCheckIntervalSeconds { get; set; }
    }
}
