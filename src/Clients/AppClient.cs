/*
 * Fetches the app's start-up data from the service and hands it to the rest of the app through
 * AppInitializeMessenger instead of returning it. GetStartUpData sends one GET request and passes
 * the response to ProcessResponse. On success, ProcessResponse deserializes the body and sends it
 * as the startup-data message. On failure, it shows the server's error text to the user. The
 * returned bool only says whether the HTTP status was a success; timeouts and other exceptions go
 * to SELROZAErrorHandling and yield false.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SELROZA.BendCalc.Configuration;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.Models;
using SELROZA.BendCalc.ErrorHandling;
using SELROZA.BendCalc.Extensions;

namespace SELROZA.BendCalc.Clients
{
    public class AppClient
    {
        /// <summary>
        /// Single shared instance; its HttpClient and the Basic auth header set in the constructor
        /// are reused for every request.
        /// </summary>
        public static AppClient Instance { get; } = new AppClient();
        private readonly HttpClient client = new HttpClient();
        private readonly AppInitializeMessenger messenger = AppInitializeMessenger.Instance;
        private readonly AppConfig appConfig = AppConfig.Instance;

        private AppClient() {
            // A response body larger than 10,000,000 bytes makes the request fail, and that
            // failure ends in the general catch below.
            client.MaxResponseContentBufferSize = 10000000;
            // Credentials are read from AppConfig once, here, so later changes to
            // AppConfig.AuthUser or AuthPass do not reach this client.
            client.DefaultRequestHeaders.Authorization = ClientHelper.GetBasicAuth();
            client.Timeout = new TimeSpan(0,2,0); //set timeout to two minutes
        }

        public async Task<bool> GetStartUpData(User user, DateTime currentTermsDate)
        {
            try {
                // Every value travels in the query string. The terms date is sent as its Ticks
                // count, a long number of 100-nanosecond units, and the platform as Xamarin's
                // RuntimePlatform name.
                HttpResponseMessage response = await client.GetAsync(appConfig.ServiceEndPointGetStartupData+"?appVersion="+appConfig.AppVersion+"&appName="+appConfig.AppName+ "&userId=" + user.LongId.ToString() + "&regId=" + user.RegistrationId.ToString()+ "&currentTermsDate=" + currentTermsDate.Ticks.ToString()+"&device="+Xamarin.Forms.Device.RuntimePlatform);
                return await ProcessResponse<SELROZA.BendCalc.Models.StartUpDTO>(response, AppInitializeMessenger.AppInitMessages.APP_CLIENT_RESPONSE_STARTUP_DATA);
            } catch (System.Threading.Tasks.TaskCanceledException exc) { //if a timeout, TaskCancellationException will be thrown
                SELROZAErrorHandling.HandleException(exc, userShowInform: true, userFriendlyMessage: SELROZAErrorHandling.UserFriendlyErrorMessage.ServerError);
                return false;
            } catch (Exception exc) { 
                SELROZAErrorHandling.HandleException(exc, userShowInform: true, userFriendlyMessage: SELROZAErrorHandling.UserFriendlyErrorMessage.ServerError);
                return false;
            }
        }

        private async Task<bool> ProcessResponse<T>(HttpResponseMessage response, AppInitializeMessenger.AppInitMessages message)
        {
            var content = await response.Content.ReadAsStringAsync();

            if (!response.IsSuccessStatusCode)
            {
                Toaster.LongMessage(content);
                SELROZAErrorHandling.HandleException(new SELROZAException(content), userShowInform: true, userFriendlyMessage: SELROZAErrorHandling.UserFriendlyErrorMessage.ServerError);
                // Returns false; nothing is sent through the messenger, so listeners for the
                // startup message get no call.
                return response.IsSuccessStatusCode;
            }

            // The body is parsed only after a success status, so error text never reaches the JSON
            // deserializer.
            T result = JsonConvert.DeserializeObject<T>(content);
            messenger.Send(message, result);
            return response.IsSuccessStatusCode;
        }
    }
}
