/*
 * The messages App subscribes to in order to push or pop pages. Each member's name is the
 * MessagingCenter key, so the buttons that send a message and App's subscription must name the
 * same member.
 */
namespace SELROZA.BendCalc.Messengers
{
    public class NavigationMessenger : Messenger<NavigationMessenger, NavigationMessenger.NavigationMessages>
    {
        public enum NavigationMessages
        {
            NAVIGATE_After_AppControlTemplateGoBack_Tapped,
            NAVIGATE_After_AppStep1BtnNext_Clicked,
            NAVIGATE_After_AppStep1LblUnitSettingNotification_Tapped,
            NAVIGATE_After_AppStep2BtnNext_Clicked,
            NAVIGATE_After_EmailAddressVerifiedBtnContinue_Clicked,
            NAVIGATE_After_FrontPageBtnStartApp_Clicked,
            NAVIGATE_After_TermsAndConditionsBtnContinue_Clicked,
            NAVIGATE_After_WelcomeBtnContinue_Clicked
        }
    }
}
