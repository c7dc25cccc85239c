/*
 * Front screen code-behind that hides the navigation bar, records the page visit and talks to the
 * rest of the app only through messenger singletons. Each time the page appears it sends view
 * index 0, asks for stored calculations and clears the current one. The start button clears, sends
 * view index 1 and requests navigation. List selection and the delete menu item pass their item as
 * the message payload, and layout flips the content stack between horizontal and vertical.
 */
#region

using System;
using System.Linq;
using SELROZA.BendCalc.AnalyticsAndLogs;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.VM;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace SELROZA.BendCalc.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrontPage : ContentPage
    {
        public FrontPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);
            Effects.Add(Effect.Resolve("SELROZA.SafeAreaPaddingEffect"));
        }

        /// <summary>
        ///     OnAppearing is called both when view is shown to screen and when other view is popped from stack to view
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.CALCULATION_VIEW_CHANGED, 0);
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.GET_STORED_CALCULATIONS_FROM_DEVICE_STORE);
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.CLEAR_CALCULATION);
        }

        private void FrontPageBtnStartApp_Clicked(object sender, EventArgs e)
        {
            // The button stays disabled only while the sends below run, and is re-enabled once
            // they return.
            FrontPageBtnStartApp.IsEnabled = false;
            AppcenterAnalyticEvents.Instance.TrackTapControl((View) sender);
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.CLEAR_CALCULATION);
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.CALCULATION_VIEW_CHANGED, 1);
            NavigationMessenger.Instance.Send(NavigationMessenger.NavigationMessages.NAVIGATE_After_FrontPageBtnStartApp_Clicked);
            FrontPageBtnStartApp.IsEnabled = true;
        }

        public void FrontPageListViewStoredCalculationsItemOnDelete_Clicked(object sender, EventArgs e)
        {
            FrontPageListViewStoredCalculations.IsEnabled = false;
            // The cast assumes this handler is wired to a MenuItem, whose CommandParameter is
            // forwarded as the item to delete.
            var menuItem = (MenuItem)sender;
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.DELETE_CALCULATION_FROM_DEVICE_STORE, menuItem.CommandParameter);
            FrontPageListViewStoredCalculations.IsEnabled = true;
        }

        private void FrontPageListViewStoredCalculations_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            FrontPageListViewStoredCalculations.IsEnabled = false;
            // The selected item is sent as the payload and may be null when the selection is
            // cleared.
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.LOAD_CALCULATION_FROM_DEVICE_STORE, e.SelectedItem);
            FrontPageListViewStoredCalculations.IsEnabled = true;
        }

        //using OnSizeAllocated instead of More responsive so view changes only when final layout happens instead of multiple times
        private double width;

        /// <summary>
        /// Both cached sizes start at zero, so the first real allocation always passes the change
        /// check below.
        /// </summary>
        private double height;

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height); 

            // Re-allocations with an unchanged size are skipped, so orientation is reassigned only
            // when the size really changes.
            if (width != this.width || height != this.height)
            {
                this.width = width;
                this.height = height;

                // For example, 800 by 480 gives horizontal, while a square size such as 500 by 500
                // falls to vertical.
                if (width > height)
                {
                    //landscape 
                    FrontPageStackLayoutContent.Orientation = StackOrientation.Horizontal;
                }
                else
                {
                    //portrait
                    FrontPageStackLayoutContent.Orientation = StackOrientation.Vertical;
                }
            }
        }
    }
}
