/*
 * Welcome screen shown at first launch of the flow: on construction it hides the navigation bar,
 * logs the page visit and attaches a safe-area padding effect. Tapping Continue logs the tap and
 * sends a navigation message, so whichever handler receives that message picks the next page. Size
 * changes re-lay the page for landscape or portrait, picking paddings by tablet or phone and
 * keeping the feature image square.
 */
using SELROZA.BendCalc.AnalyticsAndLogs;
using SELROZA.BendCalc.Messengers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELROZA.BendCalc.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Welcome : ContentPage
    {
        /// <summary>
        /// Last size handled by OnSizeAllocated. Both start at 0, so the first real allocation
        /// always applies a layout.
        /// </summary>
        private double width;
        private double height;

        public Welcome()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);

            Effects.Add(Effect.Resolve("SELROZA.SafeAreaPaddingEffect"));
        }

        private void WelcomeBtnContinue_Clicked(object sender, EventArgs e)
        {
            AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);

            NavigationMessenger.Instance.Send(NavigationMessenger.NavigationMessages.NAVIGATE_After_WelcomeBtnContinue_Clicked);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // OnSizeAllocated can fire repeatedly with an unchanged size, so layout is reapplied
            // only when the size actually differs.
            if (width != this.width || height != this.height)
            {
                this.width = width;
                this.height = height;

                // A square area (width equal to height) takes the vertical branch.
                if (width > height)
                {
                    WelcomeStackLayoutWrapper.Orientation = StackOrientation.Horizontal;
                    WelcomeStackLayoutContent.Padding = Device.Idiom == TargetIdiom.Tablet
                        ? new Thickness(-115f, 0f, 115f, 0f)
                        : new Thickness(-80f, 0f, 15f, 0f);
                    // The image side is the shorter screen edge; for example, 800 by 480 gives a
                    // 480 by 480 image.
                    WelcomeImgFeature.WidthRequest = height;
                    WelcomeImgFeature.HeightRequest = height;
                    WelcomeStackLayoutHeaderContent.VerticalOptions = LayoutOptions.CenterAndExpand;
                }
                else
                {
                    WelcomeStackLayoutWrapper.Orientation = StackOrientation.Vertical;
                    WelcomeStackLayoutContent.Padding = Device.Idiom == TargetIdiom.Tablet
                        ? new Thickness(115f, -100f, 115f, 0f)
                        : new Thickness(15f, -60f, 15f, 0f);
                    WelcomeImgFeature.WidthRequest = width;
                    WelcomeImgFeature.HeightRequest = width;
                    WelcomeStackLayoutHeaderContent.VerticalOptions = LayoutOptions.StartAndExpand;
                }
            }
        }
    }
}
