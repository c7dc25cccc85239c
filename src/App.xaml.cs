using System;
using System.Globalization;
using Rg.Plugins.Popup.Services;
using SELROZA.BendCalc.Clients;
using SELROZA.BendCalc.Extensions;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.Models;
using SELROZA.BendCalc.Pages;
using SELROZA.BendCalc.SharedState;
using SELROZA.BendCalc.Translations;
using SELROZA.BendCalc.VM;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static SELROZA.BendCalc.Messengers.NavigationMessenger.NavigationMessages;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace SELROZA.BendCalc
{
    /// <summary>
    /// The application a phone platform creates: sets up the culture, reads the stored user and
    /// terms into LocalState, shows Welcome on a first run and the front page after, and opens the
    /// page each navigation message names.
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            TranslationHelper.SetupInitCulture();
            LocalState.Instance.CurrentUser = DevicePropertyStorageExtension.UserFromDevice();
            LocalState.Instance.CurrentTerms = DevicePropertyStorageExtension.TermsFromDevice();
            // The language chosen in Settings is applied again on every start.
            if (!string.IsNullOrEmpty(LocalState.Instance.CurrentUser.Culture))
                TranslationHelper.SetCulture(new CultureInfo(LocalState.Instance.CurrentUser.Culture));

            Subscribe(NAVIGATE_After_WelcomeBtnContinue_Clicked, () => Push(new TermsAndConditions()));
            Subscribe(NAVIGATE_After_TermsAndConditionsBtnContinue_Clicked, TermsAccepted);
            Subscribe(NAVIGATE_After_FrontPageBtnStartApp_Clicked, () => Push(new AppStep1()));
            Subscribe(NAVIGATE_After_AppStep1BtnNext_Clicked, () => Push(new AppStep2()));
            Subscribe(NAVIGATE_After_AppStep2BtnNext_Clicked, () => Push(new AppResults()));
            Subscribe(NAVIGATE_After_AppStep1LblUnitSettingNotification_Tapped, () => Push(new Settings()));
            Subscribe(NAVIGATE_After_EmailAddressVerifiedBtnContinue_Clicked, GoBack);
            Subscribe(NAVIGATE_After_AppControlTemplateGoBack_Tapped, GoBack);

            MainPage = new NavigationPage(DevicePropertyStorageExtension.SkipWelcome() ? (Page)new FrontPage() : new Welcome());

            AppInitializeMessenger.Subscribe<StartUpDTO>(this, AppInitializeMessenger.AppInitMessages.APP_CLIENT_RESPONSE_STARTUP_DATA, StartUpDataReceived);
            if (ClientHelper.HasDataConnection())
                AppClient.Instance.GetStartUpData(LocalState.Instance.CurrentUser, LocalState.Instance.CurrentTerms.TimeStamp);
        }

        /// <summary>
        /// An app that must update goes no further; the current terms are stored, and a user who
        /// agreed to older terms is asked to agree to the new ones.
        /// </summary>
        async void StartUpDataReceived(StartUpDTO startUpData)
        {
            if (startUpData.AppNeedsToUpdate)
            {
                MainPage = new UpdateAppPage();
                return;
            }
            if (startUpData.Terms == null)
                return;
            LocalState.Instance.CurrentTerms = await DevicePropertyStorageExtension.StoreTermsToDevice(startUpData.Terms);
            ((TermsAndConditionsVm)Resources["TermsAndConditionsVm"]).Refresh();
            ((UserVm)Resources["UserVm"]).Refresh();
            if (DevicePropertyStorageExtension.SkipWelcome() && LocalState.Instance.CurrentUser.TermsApprovedDate < startUpData.Terms.TimeStamp)
                Push(new UpdatedTermsAndConditions());
        }

        void Subscribe(NavigationMessenger.NavigationMessages message, Action callback)
        {
            NavigationMessenger.Subscribe(this, message, callback);
        }

        void Push(Page page)
        {
            MainPage.Navigation.PushAsync(page);
        }

        async void TermsAccepted()
        {
            // A user who agreed to newer terms goes back to where they were; a new user starts
            // at the front page, and Welcome is skipped from then on.
            if (MainPage.Navigation.NavigationStack[0] is FrontPage)
            {
                await MainPage.Navigation.PopToRootAsync();
                return;
            }
            await DevicePropertyStorageExtension.SetSkipWelcome();
            MainPage = new NavigationPage(new FrontPage());
        }

        async void GoBack()
        {
            // An open popup is closed first.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.PopAsync();
            else if (MainPage.Navigation.NavigationStack.Count > 1)
                await MainPage.Navigation.PopAsync();
        }

        void AppControlTemplateGoBack_Tapped(object sender, EventArgs e)
        {
            NavigationMessenger.Instance.Send(NAVIGATE_After_AppControlTemplateGoBack_Tapped);
        }

        void TemplateBtnSettings_Clicked(object sender, EventArgs e) => Push(new Settings());

        void TemplateBtnAboutThisApp_Clicked(object sender, EventArgs e) => Push(new AboutThisApp());

        void TemplateBtnTerms_Clicked(object sender, EventArgs e) => Push(new ViewTermsAndConditions());
    }
}
