/*
 * A full-screen update page: it hides the navigation bar, logs an analytics navigation event under
 * its title, and adds a safe-area padding effect looked up by name.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELROZA.BendCalc.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAppPage : ContentPage
    {
        public UpdateAppPage()
        {
            InitializeComponent();            
            NavigationPage.SetHasNavigationBar(this, false);
            // Runs after InitializeComponent, because Title comes from the XAML loaded there.
            AnalyticsAndLogs.AppcenterAnalyticEvents.Instance.TrackNavigationToPage(this.Title);
            #pragma warning disable CS0618 // Type or member is obsolete
            Effects.Add(Effect.Resolve("SELROZA.SafeAreaPaddingEffect"));
            #pragma warning restore CS0618 // Type or member is obsolete
        }
    }
}
