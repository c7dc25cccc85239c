/*
 * Static helpers that show a short or long toast-style message through the platform IMessage
 * implementation, resolved from DependencyService on every call.
 */
using SELROZA.BendCalc.Dependency;
using Xamarin.Forms;

namespace SELROZA.BendCalc.Extensions
{
    public static class Toaster
    {
        public static void ShortMessage(string message)
        {
            DependencyService.Get<IMessage>().ShortAlert(message);
        }

        public static void LongMessage(string message)
        {
            DependencyService.Get<IMessage>().LongAlert(message);
        }
    }
}
