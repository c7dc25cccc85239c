/*
 * Every overload ends in Handle, which logs the exception under a name: the given methodId, else
 * the name of the method that threw, else an empty string. An alert goes out only when the caller
 * asks for one and a main page exists. It is posted to the main thread, so errors can be reported
 * from background work.
 */
using System;
using SELROZA.BendCalc.AnalyticsAndLogs;
using SELROZA.BendCalc.Translations;
using Xamarin.Forms;

namespace SELROZA.BendCalc.ErrorHandling
{
    /// <summary>
    /// Logs every error through AppcenterAnalyticEvents. Where a call asks to inform the user, the
    /// translated friendly message is shown as an alert on the main page.
    /// </summary>
    public static class SELROZAErrorHandling
    {
        public enum UserFriendlyErrorMessage { CommonError, ServerError }

        public static void HandleError(string message, UserFriendlyErrorMessage userFriendlyMessage, bool showFriendlyError, string methodId)
        {
            // The exception is created but never thrown, so TargetSite is null and the logged name
            // comes from methodId or stays empty.
            Handle(new SELROZAException(message), showFriendlyError, userFriendlyMessage, methodId);
        }

        public static void HandleException(Exception ex)
        {
            Handle(ex, false, UserFriendlyErrorMessage.CommonError, null);
        }

        public static void HandleException(this Exception ex, bool handleCase)
        {
            Handle(ex, false, UserFriendlyErrorMessage.CommonError, null);
        }

        public static void HandleException(this Exception ex, bool handleCase, bool showUserFriendlyMessage)
        {
            Handle(ex, showUserFriendlyMessage, UserFriendlyErrorMessage.CommonError, null);
        }

        public static void HandleException(this Exception ex, bool userShowInform, UserFriendlyErrorMessage userFriendlyMessage)
        {
            Handle(ex, userShowInform, userFriendlyMessage, null);
        }

        public static void HandleException(this Exception ex, bool showFriendlyError, UserFriendlyErrorMessage userFriendlyMessage, string methodId = null)
        {
            Handle(ex, showFriendlyError, userFriendlyMessage, methodId);
        }

        static void Handle(Exception ex, bool informUser, UserFriendlyErrorMessage userFriendlyMessage, string methodId)
        {
            AppcenterAnalyticEvents.Instance.LogExceptionEvent(methodId ?? ex.TargetSite?.Name ?? "", ex);
            if (informUser && Application.Current?.MainPage != null)
            {
                // The enum member's name is the translation key, e.g. ServerError is looked up as
                // "ServerError".
                Device.BeginInvokeOnMainThread(() => ShowError(Translator.Instance.Translate(userFriendlyMessage.ToString())));
            }
        }

        /// <summary>
        /// Shows a message to the user as an error alert on the main page.
        /// </summary>
        public static void ShowError(string message)
        {
            // The title and the button text are translation keys as well; only the message is
            // passed in already translated.
            Application.Current.MainPage.DisplayAlert(Translator.Instance.Translate("ErrorAlertTitle"), message, Translator.Instance.Translate("ErrorAlertBtnText"));
        }
    }

    public class SELROZAException : Exception
    {
        public SELROZAException(string message) : base(message)
        {
        }
    }
}
