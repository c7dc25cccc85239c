/*
 * Shared helpers for the HTTP clients: building the Basic auth header from AppConfig, asking the
 * platform's registered INetworkStatus for connectivity, and showing the translated offline alert.
 */
using System;
using System.Net.Http.Headers;
using System.Text;
using SELROZA.BendCalc.Configuration;
using SELROZA.BendCalc.Translations;

// ReSharper disable once CheckNamespace
namespace SELROZA.BendCalc.Clients
{
    public static class ClientHelper
    {
        public static AuthenticationHeaderValue GetBasicAuth()
        {
            var user = AppConfig.Instance.AuthUser;
            var pass = AppConfig.Instance.AuthPass;
            // Joins user and password with a colon and Base64-encodes the UTF-8 bytes; for user a
            // and password b, a:b becomes YTpi.
            var byteArray = new UTF8Encoding().GetBytes(user + ":" + pass);
            return new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
        }

        public static bool HasDataConnection()
        {
            return Xamarin.Forms.DependencyService.Get<SELROZA.BendCalc.Dependency.INetworkStatus>().NetworkAvailable();
        }

        public static void NoConnectionErrorDialog(string message)
        {
            // DisplayAlert's task is not awaited, so the caller carries on while the alert is
            // still on screen.
            Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Translator.Instance.Translate("NoConnectionErrorTitle"), message, Translator.Instance.Translate("NoConnectionErrorBtnText"));
        }

    }
}
