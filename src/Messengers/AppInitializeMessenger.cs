/*
 * Its one message, which App subscribes to with a StartUpDTO payload.
 */
namespace SELROZA.BendCalc.Messengers
{
    public class AppInitializeMessenger : Messenger<AppInitializeMessenger, AppInitializeMessenger.AppInitMessages>
    {
        public enum AppInitMessages
        {
            APP_CLIENT_RESPONSE_STARTUP_DATA
        }
    }
}
