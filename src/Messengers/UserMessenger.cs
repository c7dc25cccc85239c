/*
 * The member name, through ToString(), becomes the MessagingCenter key sent from
 * UserMessenger.Instance. A send reaches only the subscribers of that same member of this
 * messenger.
 */
namespace SELROZA.BendCalc.Messengers
{
    public class UserMessenger : Messenger<UserMessenger, UserMessenger.UserMessages>
    {
        public enum UserMessages
        {
            USERCLIENT_RESPONSE_ERROR,
            USERCLIENT_RESPONSE_REGISTERED_USER,
            USERCLIENT_RESPONSE_UPDATED_USER,
            USERCLIENT_RESPONSE_USER_EXISTS_IN_BACKEND,
            USERCLIENT_RESPONSE_EXISTING_USER_REGISTER_ID,
            USERCLIENT_RESPONSE_VERIFY_USER,
            USERCLIENT_RESPONSE_EMAIL_VERIFIED,
            RESEND_EMAIL_RESPONSE,
            USER_APPROVED_TERMS_AND_CONDITIONS_AND_MARKETING,
            USER_APPROVED_UPDATED_TERMS_AND_CONDITIONS
        }
    }
}
