/*
 * Sends the app's user-account requests to the backend over one shared HttpClient and reports
 * their outcome mainly through UserMessenger. Each public method first checks for a data
 * connection and shows a translated dialog when offline. It then builds a GET query or a JSON POST
 * body and passes the response to ProcessResponse. ProcessResponse deserialises a success body
 * into the expected type and broadcasts it, or broadcasts the raw error body. Exceptions, timeouts
 * included, go to SELROZAErrorHandling and turn into a false return, so the data itself only
 * reaches subscribers of the messenger.
 */
using Newtonsoft.Json;
using SELROZA.BendCalc.Configuration;
using SELROZA.BendCalc.ErrorHandling;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.Models;
using SELROZA.BendCalc.Translations;
using System;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SELROZA.BendCalc.Clients
{
    public class UserClient
    {
        /// <summary>
        /// Single shared instance; the private constructor means all callers use this one client
        /// with its headers and timeout.
        /// </summary>
        public static UserClient Instance { get; } = new UserClient();

        readonly HttpClient client = new HttpClient();
        readonly UserMessenger messenger = UserMessenger.Instance;
        readonly AppConfig appConfig = AppConfig.Instance;

        private UserClient()
        {
            // Caps a buffered response body at 10,000,000 bytes. A larger body makes the request
            // throw, which lands in the general catch of the calling method.
            client.MaxResponseContentBufferSize = 10000000;
            // Basic authentication header is set once as a default, so every request carries it
            // without per-call setup.
            client.DefaultRequestHeaders.Authorization = ClientHelper.GetBasicAuth();
            // Two minutes; a request running longer is cancelled by HttpClient and surfaces as the
            // TaskCanceledException caught in each method.
            client.Timeout = new TimeSpan(0, 2, 0);
        }

        /// <summary>
        /// Reads the body before checking the status, so the same text serves either branch. On
        /// success it is deserialised into T and sent under the given message; on failure the raw
        /// body is sent as USERCLIENT_RESPONSE_ERROR. A body that does not deserialise into T
        /// throws to the caller's catch. Returns whether the status code was a success.
        /// </summary>
        private async Task<bool> ProcessResponse<T>(HttpResponseMessage response, UserMessenger.UserMessages message)
        {
            var json = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<T>(json);
                messenger.Send(message, data);
            }
            else
                messenger.Send(UserMessenger.UserMessages.USERCLIENT_RESPONSE_ERROR, json);

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> RegisterUser(User user)
        {
            // Offline requests stop here with a dialog and false, before the user object is
            // touched.
            if (ClientHelper.HasDataConnection() == false)
            {
                ClientHelper.NoConnectionErrorDialog(Translator.Instance.Translate("RegisterNotAvailabeOffline"));
                return false;
            }

            try
            {
                // Stamps the app name and device details onto the caller's own User object, so
                // these values stay on it after the call.
                user.AppName = AppConfig.Instance.AppName;
                user.DeviceIdiom = Device.Idiom.ToString();
                user.DeviceName = Device.RuntimePlatform;
                var content = new StringContent(JsonConvert.SerializeObject(user));
                content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");
                var response = await client.PostAsync(appConfig.ServiceEndpointRegisterUser, content);
                // Here the return value follows the HTTP status from ProcessResponse, so a server
                // error yields false.
                return await ProcessResponse<User>(response, UserMessenger.UserMessages.USERCLIENT_RESPONSE_REGISTERED_USER);
            }

            catch (TaskCanceledException ex)
            {
                // Reached on timeout; handled the same way as any other exception.
                SELROZAErrorHandling.HandleException(ex, true);
                return false;
            }
            catch (Exception ex)
            {
                SELROZAErrorHandling.HandleException(ex, true);
                return false;
            }
        }

        public async Task<bool> UpdateUser(User currentUser)
        {
            if (ClientHelper.HasDataConnection() == false)
            {
                ClientHelper.NoConnectionErrorDialog(Translator.Instance.Translate("UpdateUserNotAvailabeOffline"));
                return false;
            }

            try
            {
                currentUser.AppName = AppConfig.Instance.AppName;
                currentUser.DeviceIdiom = Device.Idiom.ToString();
                currentUser.DeviceName = Device.RuntimePlatform;
                var content = new StringContent(JsonConvert.SerializeObject(currentUser));
                content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");
                // Same flow as RegisterUser, posting to the update endpoint and answering with
                // USERCLIENT_RESPONSE_UPDATED_USER.
                var response = await client.PostAsync(appConfig.ServiceEndpointUpdateUser, content);
                return await ProcessResponse<User>(response, UserMessenger.UserMessages.USERCLIENT_RESPONSE_UPDATED_USER);
            }

            catch (TaskCanceledException ex)
            {
                SELROZAErrorHandling.HandleException(ex, true);
                return false;
            }
            catch (Exception ex)
            {
                SELROZAErrorHandling.HandleException(ex, true);
                return false;
            }
        }

        public async Task<bool> CheckEmailVerified(User user)
        {
            if (ClientHelper.HasDataConnection() == false)
            {
                ClientHelper.NoConnectionErrorDialog(Translator.Instance.Translate("CheckEmailNotAvailabeOffline"));
                return false;
            }

            try
            {
                var response = await client.GetAsync(appConfig.ServiceEndpointGetUserEmailVerified + "?userId=" + user.LongId.ToString() + "&regId=" + user.RegistrationId.ToString());
                await ProcessResponse<bool>(response, UserMessenger.UserMessages.USERCLIENT_RESPONSE_EMAIL_VERIFIED);
                // Returns true whenever a response arrives, even with an error status, because the
                // ProcessResponse result is ignored; the verified flag only reaches listeners as a
                // bool message.
                return true;
            }
            catch (TaskCanceledException ex)
            {
                SELROZAErrorHandling.HandleException(ex, true);
                return false;
            }
            catch (Exception ex)
            {
                SELROZAErrorHandling.HandleException(ex, true);
                return false;
            }
        }

        public async Task<bool> UserExists(string email)
        {
            if (ClientHelper.HasDataConnection() == false)
            {
                // Offline, this check reuses the registration dialog text.
                ClientHelper.NoConnectionErrorDialog(Translator.Instance.Translate("RegisterNotAvailabeOffline"));
                return false;
            }

            try
            {
                // A null email is sent as an empty value. The address is percent-escaped so
                // characters such as + or @ survive the query string.
                var response = await client.GetAsync(appConfig.ServiceEndpointUserExists + "?email=" + Uri.EscapeDataString(email ?? ""));
                await ProcessResponse<User>(response, UserMessenger.UserMessages.USERCLIENT_RESPONSE_USER_EXISTS_IN_BACKEND);
                return true;
            }
            catch (TaskCanceledException ex)
            {
                SELROZAErrorHandling.HandleException(ex, true);
                return false;
            }
            catch (Exception ex)
            {
                SELROZAErrorHandling.HandleException(ex, true);
                return false;
            }
        }

        public async Task<bool> RegisterExistingUser(User existingUser)
        {
            if (ClientHelper.HasDataConnection() == false)
            {
                ClientHelper.NoConnectionErrorDialog(Translator.Instance.Translate("RegisterNotAvailabeOffline"));
                return false;
            }

            try
            {
                existingUser.AppName = AppConfig.Instance.AppName;
                existingUser.DeviceIdiom = Device.Idiom.ToString();
                existingUser.DeviceName = Device.RuntimePlatform;
                var content = new StringContent(JsonConvert.SerializeObject(existingUser));
                content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");
                var response = await client.PostAsync(appConfig.ServiceEndpointRegisterExistingUser, content);
                // The returned User reaches listeners only through
                // USERCLIENT_RESPONSE_EXISTING_USER_REGISTER_ID; the method reports true for any
                // completed response.
                await ProcessResponse<User>(response, UserMessenger.UserMessages.USERCLIENT_RESPONSE_EXISTING_USER_REGISTER_ID);
                return true;
            }

            catch (TaskCanceledException ex)
            {
                SELROZAErrorHandling.HandleException(ex, true);
                return false;
            }
            catch (Exception ex)
            {
                SELROZAErrorHandling.HandleException(ex, true);
                return false;
            }
        }

        public async Task<bool> VerifyUserRegistration(User user)
        {
            if (ClientHelper.HasDataConnection() == false)
            {
                ClientHelper.NoConnectionErrorDialog(Translator.Instance.Translate("CheckRegistrationNotAvailabeOffline"));
                return false;
            }

            try
            {
                // Dates travel as DateTime ticks, counts of 100-nanosecond intervals. When
                // MarketingApprovedDate is null, the ?. yields null, which concatenates as an
                // empty string and gives marketingDate= with no value.
                var response = await client.GetAsync(appConfig.ServiceEndpointCheckExistingUserVerified + "?regId=" + user.RegistrationId.ToString() + "&userId=" + user.LongId.ToString() + "&termsDate=" + user.TermsApprovedDate.Ticks + "&marketingDate=" + user.MarketingApprovedDate?.Ticks);
                await ProcessResponse<User>(response, UserMessenger.UserMessages.USERCLIENT_RESPONSE_VERIFY_USER);
                return true;
            }
            catch (TaskCanceledException ex)
            {
                SELROZAErrorHandling.HandleException(ex, true);
                return false;
            }
            catch (Exception ex)
            {
                SELROZAErrorHandling.HandleException(ex, true);
                return false;
            }
        }

        public async Task<bool> ReSendRegEmail(User user)
        {
            if (ClientHelper.HasDataConnection() == false)
            {
                ClientHelper.NoConnectionErrorDialog(Translator.Instance.Translate("ReSendEmailNotAvailabeOffline"));
                return false;
            }

            try
            {
                // The lang value is the current culture name, for example en-US.
                var response = await client.GetAsync(appConfig.ServiceEndPointResendEmail + "?email=" + Uri.EscapeDataString(user.Email ?? "") + "&regId=" + user.RegistrationId.ToString() + "&lang=" + CultureInfo.CurrentCulture.Name);
                await ProcessResponse<bool>(response, UserMessenger.UserMessages.RESEND_EMAIL_RESPONSE);
                return true;
            }
            catch (TaskCanceledException ex)
            {
                SELROZAErrorHandling.HandleException(ex, true);
                return false;
            }
            catch (Exception ex)
            {
                SELROZAErrorHandling.HandleException(ex, true);
                return false;
            }
        }

        public async Task<bool> ReSendChangedEmailVerificationEmail(User user)
        {
            if (ClientHelper.HasDataConnection() == false)
            {
                ClientHelper.NoConnectionErrorDialog(Translator.Instance.Translate("ReSendEmailNotAvailabeOffline"));
                return false;
            }

            try
            {
                // Identifies the user by id rather than email. Its reply uses the same
                // RESEND_EMAIL_RESPONSE message as ReSendRegEmail, so listeners cannot tell the
                // two apart by message.
                var response = await client.GetAsync(appConfig.ServiceEndPointResendEmailChangedEmail + "?userId=" + user.LongId.ToString() + "&regId=" + user.RegistrationId.ToString() + "&lang=" + CultureInfo.CurrentCulture.Name);
                await ProcessResponse<bool>(response, UserMessenger.UserMessages.RESEND_EMAIL_RESPONSE);
                return true;
            }
            catch (TaskCanceledException ex)
            {
                SELROZAErrorHandling.HandleException(ex, true);
                return false;
            }
            catch (Exception ex)
            {
                SELROZAErrorHandling.HandleException(ex, true);
                return false;
            }
        }
    }
}
