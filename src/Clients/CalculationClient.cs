/*
 * Sends a finished calculation, together with the target e-mail and user id, to the service and
 * reports the outcome through CalculationMessenger. ShareCalculation first checks connectivity
 * and, when offline, shows a dialog and makes no request. Otherwise it posts the calculation as
 * JSON. ProcessResponse turns the reply into a results-shared message carrying the deserialized
 * bool, or into an error message carrying the raw body. Timeouts and other exceptions go to
 * SELROZAErrorHandling and yield false.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SELROZA.BendCalc.Configuration;
using SELROZA.BendCalc.BendCalc.BL;
using SELROZA.BendCalc.Models;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.Translations;
using SELROZA.BendCalc.ErrorHandling;

namespace SELROZA.BendCalc.Clients
{
    public class CalculationClient
    {
        /// <summary>
        /// Single shared instance; one HttpClient with its Basic auth header, read from AppConfig
        /// at construction, serves every share request.
        /// </summary>
        public static CalculationClient Instance { get; } = new CalculationClient();
        private readonly HttpClient client = new HttpClient();
        private readonly CalculationMessenger messenger = CalculationMessenger.Instance;
        private readonly AppConfig appConfig = AppConfig.Instance;

        private CalculationClient() {
            client.MaxResponseContentBufferSize = 10000000;
            client.DefaultRequestHeaders.Authorization = ClientHelper.GetBasicAuth();
            client.Timeout = new TimeSpan(0,2,0); //set timeout to two minutes
        }

        public async Task<bool> ShareCalculation(Calculation calc, string shareToEmail, Guid userId)
        {
            //IF NO CONNECTIVITY REPORT TO USER AND RETURN:
            if (!ClientHelper.HasDataConnection()) {
                ClientHelper.NoConnectionErrorDialog(Translator.Instance.Translate("ShareNotAvailabeOffline"));
                // Returns before any request, so no messenger message is sent for the offline
                // case.
                return false;
            }

            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(DTOHelper.ResultToDTO(calc, shareToEmail, userId)));
                // StringContent defaults to text/plain, so the media type is replaced to send the
                // body as JSON.
                content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");

                //Send calculation results as object in Http-content to server
                HttpResponseMessage response = await client.PostAsync(appConfig.ServiceEndPointShareCalculation, content);
                // The returned bool is the HTTP status result, not the server's answer. A 200
                // reply with body false still returns true here, and only the message carries
                // false.
                return await ProcessResponse<bool>(response, CalculationMessenger.CalcMessages.CALCULATION_CLIENT_RESPONSE_RESULTS_SHARED);
            } catch (System.Threading.Tasks.TaskCanceledException exc) { //if a timeout, TaskCancellationException will be thrown
                SELROZAErrorHandling.HandleException(exc, userShowInform: true, userFriendlyMessage: SELROZAErrorHandling.UserFriendlyErrorMessage.ServerError);
                return false;
            } catch (Exception exc) {  
                SELROZAErrorHandling.HandleException(exc, userShowInform: true, userFriendlyMessage: SELROZAErrorHandling.UserFriendlyErrorMessage.ServerError);
                return false;
            }
            

        }

        private async Task<bool> ProcessResponse<T>(HttpResponseMessage response, CalculationMessenger.CalcMessages message)
        {
            var content = await response.Content.ReadAsStringAsync();

            if (!response.IsSuccessStatusCode)
            {
                // No toast or error handler runs here, unlike AppClient; the raw body goes to
                // whoever listens for CALCULATION_CLIENT_RESPONSE_ERROR, and the method returns
                // false.
                messenger.Send(CalculationMessenger.CalcMessages.CALCULATION_CLIENT_RESPONSE_ERROR, content);
                return response.IsSuccessStatusCode;
            }

            T result = JsonConvert.DeserializeObject<T>(content);
            messenger.Send(message, result);
            return response.IsSuccessStatusCode;
        }
    }
}
