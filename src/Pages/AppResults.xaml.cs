/*
 * Drives the results screen of the bending calculator. It shows computed values and the inputs
 * they came from as labels laid over bending images, and it hands user actions to the rest of the
 * app through CalculationMessenger instead of calculating anything itself. When the page appears
 * it announces a view change and then releases the lock. Taps on the button groups forward the
 * tapped element's id, the friction info icon opens a popup, and the share button pushes a sharing
 * page. On every size allocation it first widens the button-group frame, then places each label
 * stack and sets its font sizes from one of two fixed tables, chosen only by whether the width is
 * under 321; most labels have a VDie twin that is set in the same pass.
 */
using Rg.Plugins.Popup.Services;
using System.Linq;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System.Resources;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.CustomUIControls;
using SELROZA.BendCalc.SizingConstants.Common;
using SELROZA.BendCalc.Translations;
using SELROZA.BendCalc.ErrorHandling;
using SELROZA.BendCalc.AnalyticsAndLogs;

namespace SELROZA.BendCalc.Pages
{
    /// <summary>
    /// Result Page. Results will be displayed according to the "DieType" object
    /// <para><b>C#-Translated from XAML file - Brief description:</b></para>
    /// <para>Content Page that contains the Results Page for Air Bending Calculations</para>
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppResults : ContentPage
    {
        /// <summary>
        /// Expression-bodied, so the translator is asked again on every read and the text follows
        /// the current language at that moment. A binding sees a new language only when it reads
        /// the property again, because nothing here raises a change notification for it.
        /// </summary>
        public string TopHeaderText => Translator.Instance.Translate("AppResultsPageTitle");

        /// <summary>
        /// Builds the page from its XAML, hides the navigation bar, logs the visit and attaches the
        /// safe-area effect. An exception in any of these steps goes to the error handler instead
        /// of escaping, so the constructor still returns a page object.
        /// </summary>
        public AppResults()
        {
            try
            {
                // Must run first. It creates the named controls that every other method here uses,
                // and the analytics call below reads Title only after it, so any title set in the
                // XAML is the one that gets logged.
                InitializeComponent();

                // This is an attached property set on this page only. Other pages on the same
                // navigation stack keep their own setting.
                NavigationPage.SetHasNavigationBar(this, false);
                // Logs one navigation event per constructed page, not per appearance. Returning to
                // an existing instance is counted in OnAppearing's messages, not here.
                AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);

                // Effect.Resolve looks the effect up by its full group-qualified name. That string
                // has to match the name the platform projects register the effect under.
                Effects.Add(Effect.Resolve("SELROZA.SafeAreaPaddingEffect"));
            }
            catch (Exception ex)
            {
                // The exception is not rethrown. If InitializeComponent is the call that throws,
                // the navigation-bar, analytics and effect lines after it in the try block do not
                // run.
                SELROZAErrorHandling.HandleException(ex, false, SELROZAErrorHandling.UserFriendlyErrorMessage.CommonError);
            }

        }

        /// <summary>
        /// Runs every time the page becomes visible, including the return from the share page
        /// pushed below, so both messages are sent again on each appearance.
        /// </summary>
        protected override void OnAppearing()
        {
            // The base call comes first so the framework's own appearing handling finishes before
            // other parts of the app are notified.
            base.OnAppearing();

            // The integer 3 is the payload that subscribers to CALCULATION_VIEW_CHANGED receive.
            // What it selects is decided by those subscribers, not by this page.
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.CALCULATION_VIEW_CHANGED, 3);

            // Sent after the view-change message with false as its payload, so subscribers always
            // see the view change before the lock message on each appearance.
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.SET_LOCK, false);
        }        

        /// <summary>
        /// Uses async void because event handlers must return void. An exception thrown after the
        /// await cannot reach the control that raised the event and is raised on the UI thread's
        /// synchronization context instead.
        /// </summary>
        async void InfoFriction_Tapped(object sender, EventArgs e)
        {
            // The cast assumes the handler is attached to a View. Any other sender throws
            // InvalidCastException before the popup is created.
            AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);

            // The false argument turns off the popup's opening animation. A new InfoFriction is
            // created on every tap, so nothing carries over from an earlier popup.
            await PopupNavigation.Instance.PushAsync(new InfoFriction(), false);
        }

        /// <summary>
        /// Snaps the friction slider to whole multiples of NumberConstants.ONE. Assigning Value
        /// below raises ValueChanged again, but the second pass rounds an already-snapped number to
        /// itself. The value therefore stops changing and the chain ends after one extra call.
        /// </summary>
        void OnFrictionSliderValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Math.Round with no mode rounds halves to the even number. If ONE were 1, a drag to
            // 2.6 gives 3, 2.5 gives 2 and 3.5 gives 4.
            var newStep = Math.Round(e.NewValue / NumberConstants.ONE);

            // The slider clamps any assigned value to its Minimum and Maximum, so a snapped value
            // beyond either end is pulled back inside the range.
            AppResultsSliderFriction.Value = newStep * NumberConstants.ONE;
        }

        /// <summary>
        /// Opens the sharing page on top of this one.
        /// </summary>
        private async void AppResultsBtnShare_Clicked(object sender, EventArgs e)
        {
            // The same cast rule as the friction handler applies: a sender that is not a View
            // throws before any navigation happens.
            AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);

            // Pushed with the default animation onto this page's navigation stack. The constructor
            // takes no arguments, so no result values are handed over at this point.
            await Navigation.PushAsync(new AppShareResults());
        }

        /// <summary>
        /// Keeps both button groups from taking further taps while the tapped element's id is
        /// relayed, then turns them back on.
        /// </summary>
        private void BtnGrp_Tapped(object sender, EventArgs eventArgs)
        {
            // Both groups are switched off, not only the one that was tapped, so neither can start
            // a second relay until this one returns.
            AppResultsBtnGrpResults.IsEnabled = false;
            AppResultsBtnGrpInput.IsEnabled = false;

            // The cast assumes this handler is attached only to BtnGrpContentView instances. Its
            // ElementTapId tells subscribers which element was tapped.
            var tappedButtonGroup = (BtnGrpContentView)sender;

            // The page does not switch anything itself. Reacting to APPRESULTSFRAMEBTNGRP_TAPPED,
            // for example by changing which set of labels is visible, is left to the subscribers.
            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.APPRESULTSFRAMEBTNGRP_TAPPED, tappedButtonGroup.ElementTapId);

            // Runs right after Send returns. Everything in this method is synchronous on the UI
            // thread, so the groups stay disabled only for as long as Send takes.
            AppResultsBtnGrpResults.IsEnabled = true;
            AppResultsBtnGrpInput.IsEnabled = true;
        }

        /// <summary>
        /// The layout system calls this whenever the page receives a size, which can happen several
        /// times, for example on first layout and after a rotation. Each call sets every bound and
        /// font size again from scratch, so the result depends only on the latest width.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height) {
            // The base call runs first. Changing layout bounds afterwards makes each affected
            // AbsoluteLayout lay out its children again with the new values.
            base.OnSizeAllocated(width, height);

            // Runs before the branch, so the frame width follows every size change in both the
            // compact and the larger layout.
            AdjustBtnGrpWidth(width, height); //Adjust size of all controls and images to fit the available width of the window

            // Rectangle is a struct. Each SetLayoutBounds call keeps its own copy, so giving rect
            // new values for the next group leaves the controls set earlier unchanged.
            Rectangle rect;
            // Width is in device-independent units: 320 takes the compact branch and 321 the
            // larger one. Only width is tested, so a short but wide window still gets the larger
            // layout. Both branches must set the same controls. Otherwise a control keeps whatever
            // the other branch or the XAML last gave it when the width crosses this threshold.
            if (width < 321) {
                //Define the Centered and Medium-Sized Default View (iPhone SE and smaller)
                ////Define the position of the Images
                rect = new Rectangle(0.5, 0, 300d, 300d);
                // All four image areas share one 300 by 300 box. Whether x = 0.5 and y = 0 are
                // read as proportions or as units depends on each element's AbsoluteLayout flags,
                // which this method does not change; width and height are used as given.
                AbsoluteLayout.SetLayoutBounds(AppResultsBendingImageAbsoluteLayoutArea, rect);
                AbsoluteLayout.SetLayoutBounds(AppResultsInputBendingImageAbsoluteLayoutArea, rect);
                AbsoluteLayout.SetLayoutBounds(AppResultsBendingImageAbsoluteLayoutAreaVDie, rect);
                AbsoluteLayout.SetLayoutBounds(AppResultsInputBendingImageAbsoluteLayoutAreaVDie, rect);

                ////Define the Header for the Parameters (Top)
                rect = new Rectangle(0.5, 0.02, 200d, 50d);
                // Each header and its VDie twin get the same rectangle, so both variants sit at
                // the same spot. Headers keep font size 8 in both branches.
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutBendForceHeader, rect);
                ImageLabelHeaderBendForce.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutBendForceHeaderVDie, rect);
                ImageLabelHeaderBendForceVDie.FontSize = 8d;

                // On narrow screens the opening-angle header sits at y 0.45, slightly higher than
                // the 0.46 used in the larger branch.
                rect = new Rectangle(0.5, 0.45, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutOpeningAngleHeader, rect);
                ImageLabelHeaderOpeningAngle.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutOpeningAngleHeaderVDie, rect);
                ImageLabelHeaderOpeningAngleVDie.FontSize = 8d;

                // The springback header is pushed to x 0.96, against the right side, with y 0.27
                // compared with 0.29 in the larger branch.
                rect = new Rectangle(0.96, 0.27, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutSpringbackHeader, rect);
                ImageLabelHeaderSpringback.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutSpringbackHeaderVDie, rect);
                ImageLabelHeaderSpringbackVDie.FontSize = 8d;

                // The punch-depth header goes almost to the left edge at x 0.005, low in the area
                // at y 0.87.
                rect = new Rectangle(0.005, 0.87, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutPunchDepthHeader, rect);
                ImageLabelHeaderPunchDepth.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutPunchDepthHeaderVDie, rect);
                ImageLabelHeaderPunchDepthVDie.FontSize = 8d;

                // Only the plain variant has a minimum-die-depth header. Neither branch sets a
                // VDie twin for it.
                rect = new Rectangle(0.33, 1, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutMinimumDieDepthHeader, rect);
                ImageLabelHeaderMinimumDieDepth.FontSize = 8d;

                // The minimum-flange-height header and its twin sit bottom right at x 0.96, y
                // 0.90.
                rect = new Rectangle(0.96, 0.90d, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutMinimumFlangeHeightHeader, rect);
                ImageLabelHeaderMinimumFlangeHeight.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutMinimumFlangeHeightHeaderVDie, rect);
                ImageLabelHeaderMinimumFlangeHeightVDie.FontSize = 8d;

                ////Results for the Parameters (Top)
                rect = new Rectangle(0.5, 0.09d, 200d, 50d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutBendForce, rect);
                ImageLabelResultsBendForceNewtons.FontSize = 12d;
                ImageLabelResultsBendForceNewtonsUnitText.FontSize = 10d;
                ImageLabelResultsBendForceTons.FontSize = 12d;
                ImageLabelResultsBendForceTonsUnitText.FontSize = 10d;
                ImageLabelResultsBendForceTonsMeter.FontSize = 12d;
                ImageLabelResultsBendForceTonsMeterText.FontSize = 10d;
                ImageLabelResultsBendForceAccuracyDetails.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutBendForceVDie, rect);
                ImageLabelResultsBendForceNewtonsVDie.FontSize = 12d;
                ImageLabelResultsBendForceNewtonsUnitTextVDie.FontSize = 10d;
                ImageLabelResultsBendForceTonsVDie.FontSize = 12d;
                ImageLabelResultsBendForceTonsUnitTextVDie.FontSize = 10d;
                ImageLabelResultsBendForceTonsMeterVDie.FontSize = 12d;
                ImageLabelResultsBendForceTonsMeterTextVDie.FontSize = 10d;
                ImageLabelResultsBendForceAccuracyDetailsVDie.FontSize = 8d;

                // The opening-angle result uses x 0.5, y 0.34 in both branches. Only its font
                // sizes differ by width.
                rect = new Rectangle(0.5, 0.34, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutOpeningAngle, rect);
                ImageLabelResultsOpeningAngleAtMaximalStroke.FontSize = 12d;
                ImageLabelResultsOpeningAngleAtMaximalStrokeUnitText.FontSize = 10d;
                ImageLabelResultsOpeningAngleAtMaximalStrokeAccuracyDetails.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutOpeningAngleVDie, rect);
                ImageLabelResultsOpeningAngleAtMaximalStrokeVDie.FontSize = 12d;
                ImageLabelResultsOpeningAngleAtMaximalStrokeUnitTextVDie.FontSize = 10d;
                ImageLabelResultsOpeningAngleAtMaximalStrokeAccuracyDetailsVDie.FontSize = 8d;

                // The springback result sits just below its header, at y 0.35 against the header's
                // 0.27, on the same x 0.96.
                rect = new Rectangle(0.96, 0.35d, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutSpringback, rect);
                ImageLabelResultsSpringBack.FontSize = 12d;
                ImageLabelResultsSpringBackUnitText.FontSize = 10d;
                ImageLabelResultsSpringBackAccuracyDetails.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutSpringbackVDie, rect);
                ImageLabelResultsSpringBackVDie.FontSize = 12d;
                ImageLabelResultsSpringBackUnitTextVDie.FontSize = 10d;
                ImageLabelResultsSpringBackAccuracyDetailsVDie.FontSize = 8d;

                // The punch-depth result is the first result whose two variants need different
                // rectangles, here 0.04/0.765 and 0.01/0.75 for the VDie stack. For that reason
                // the two are set in separate steps.
                rect = new Rectangle(0.04d, 0.765, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutPunchDepth, rect);
                ImageLabelResultsPunchDepth.FontSize = 12d;
                ImageLabelResultsPunchDepthUnitText.FontSize = 10d;
                ImageLabelResultsPunchDepthAccuracyDetails.FontSize = 8d;

                rect = new Rectangle(0.01, 0.75, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutPunchDepthVDie, rect);
                ImageLabelResultsPunchDepthVDie.FontSize = 12d;
                ImageLabelResultsPunchDepthUnitTextVDie.FontSize = 10d;
                ImageLabelResultsPunchDepthAccuracyDetailsVDie.FontSize = 8d;

                // The minimum flange height differs only slightly between variants, y 0.81 here
                // and 0.82 for the VDie stack.
                rect = new Rectangle(0.96, 0.81, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutMinimumFlangeHeight, rect);
                ImageLabelresultsMinimumFlangeHeight.FontSize = 12d;
                ImageLabelResultsMinimumFlangeHeightUnitText.FontSize = 10d;

                rect = new Rectangle(0.96, 0.82, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutMinimumFlangeHeightVDie, rect);
                ImageLabelresultsMinimumFlangeHeightVDie.FontSize = 12d;
                ImageLabelResultsMinimumFlangeHeightUnitTextVDie.FontSize = 10d;

                // The minimum-die-depth result, like its header, exists only in the plain variant.
                rect = new Rectangle(0.35, 0.925, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutMinimumDieDepth, rect);
                ImageLabelResultsMinimumDieDepth.FontSize = 12d;
                ImageLabelResultsMinimumDieDepthUnitText.FontSize = 10d;

                ////Define the Header for the Input Parameters (Bottom)
                rect = new Rectangle(0.5, 0.08d, 150d, 50d);
                // The input headers use the same two rectangle sizes as the result headers, 150 by
                // 50 for the punch radius and 80 by 20 for most others.
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderPunchRadius, rect);
                ImageLabelHeaderPunchRadius.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderPunchRadiusVDie, rect);
                ImageLabelHeaderPunchRadiusVDie.FontSize = 8d;

                // The final-opening-angle header is 100 wide, between the two common sizes, and
                // both variants share it.
                rect = new Rectangle(0.5, 0.47d, 100d, 50d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderFinalOpeningAngle, rect);
                ImageLabelHeaderFinalOpeningAngle.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderFinalOpeningAngleVDie, rect);
                ImageLabelHeaderFinalOpeningAngleVDie.FontSize = 8d;

                // The die-width header of the plain variant is centred low at 0.5/0.81.
                rect = new Rectangle(0.5, 0.81d, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderDieWidth, rect);
                ImageLabelHeaderDieWidth.FontSize = 8d;

                // The VDie die-width header moves to the left side at 0.05/0.85, so its rectangle
                // is built separately.
                rect = new Rectangle(0.05, 0.85, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderDieWidthVDie, rect);
                ImageLabelHeaderDieWidthVDie.FontSize = 8d;

                // The die-angle header exists only in the VDie variant, at the bottom centre.
                rect = new Rectangle(0.5, 0.97, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderDieAngleVDie, rect);
                ImageLabelHeaderDieAngleVDie.FontSize = 8d;

                // These field names are generated from the x:Name values in the XAML, so they must
                // be spelled exactly as declared there, including this one.
                rect = new Rectangle(0.05, 0.27, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderBendLenght, rect);
                ImageLabelHeaderBendLenght.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderBendLenghtVDie, rect);
                ImageLabelHeaderBendLenghtVDie.FontSize = 8d;

                // The steel-thickness header mirrors the length header across the page: x 0.95
                // against 0.05, at the same y 0.27.
                rect = new Rectangle(0.95, 0.27, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderSteelThickness, rect);
                ImageLabelHeaderSteelThickness.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderSteelThicknessVDie, rect);
                ImageLabelHeaderSteelThicknessVDie.FontSize = 8d;

                // The die-entry-radius header of the plain variant sits at 0.97/0.64.
                rect = new Rectangle(0.97, 0.64, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderDieEntryRadius, rect);
                ImageLabelHeaderDieEntryRadius.FontSize = 8d;

                // The VDie die-entry-radius header sits lower and further in, at 0.925/0.77.
                rect = new Rectangle(0.925, 0.77, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderDieEntryRadiusVDie, rect);
                ImageLabelHeaderDieEntryRadiusVDie.FontSize = 8d;

                ////Result for the Input Parameters (Bottom)
                rect = new Rectangle(0.5, 0.03d, 280d, 50d);
                // The widest input box, 280, holds both the steel grade and the rolling direction.
                // Both labels use the value size 12.
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputSteelAndDirection, rect);
                ImageLabelInputSteelGrade.FontSize = 12d;
                ImageLabelInputRollingDirection.FontSize = 12d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputSteelAndDirectionVDie, rect);
                ImageLabelInputSteelGradeVDie.FontSize = 12d;
                ImageLabelInputRollingDirectionVDie.FontSize = 12d;

                // The punch-radius input uses y 0.30 for the plain stack and 0.29 for its twin, so
                // rect is rebuilt between them.
                rect = new Rectangle(0.5, 0.30d, 150d, 50d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputPunchRadius, rect);
                ImageLabelInputPunchRadius.FontSize = 12d;
                ImageLabelInputPunchRadiusUnitText.FontSize = 10d;
                rect = new Rectangle(0.5, 0.29d, 150d, 50d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputPunchRadiusVDie, rect);
                ImageLabelInputPunchRadiusVDie.FontSize = 12d;
                ImageLabelInputPunchRadiusUnitTextVDie.FontSize = 10d;

                // The final opening angle shares one rectangle at 0.5/0.7 for both variants.
                rect = new Rectangle(0.5, 0.7d, 150d, 50d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputFinalOpeningAngle, rect);
                ImageLabelInputTargetBendingAngle.FontSize = 12d;
                ImageLabelInputBendingAngleUnitText.FontSize = 10d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputFinalOpeningAngleVDie, rect);
                ImageLabelInputTargetBendingAngleVDie.FontSize = 12d;
                ImageLabelInputBendingAngleUnitTextVDie.FontSize = 10d;

                // The plain die-width input is centred just under its header (y 0.9 against the
                // header's 0.81).
                rect = new Rectangle(0.5, 0.9d, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputDieWidth, rect);
                ImageLabelInputDieWidth.FontSize = 12d;
                ImageLabelInputDieWidthUnitText.FontSize = 10d;

                // The VDie die-width input goes to the left at 0.05/0.765, above its header at
                // 0.85.
                rect = new Rectangle(0.05, 0.765, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputDieWidthVDie, rect);
                ImageLabelInputDieWidthVDie.FontSize = 12d;
                ImageLabelInputDieWidthUnitTextVDie.FontSize = 10d;

                // The die-angle input is VDie only, at 0.5/0.88 above its header at 0.97.
                rect = new Rectangle(0.5, 0.88, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputDieAngleVDie, rect);
                ImageLabelInputDieAngleVDie.FontSize = 12d;
                ImageLabelInputDieAngleUnitTextVDie.FontSize = 10d;

                // The length input sits under its header on the left at y 0.36, shared by both
                // variants.
                rect = new Rectangle(0.05, 0.36, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputLength, rect);
                ImageLabelInputSteelLength.FontSize = 12d;
                ImageLabelInputSteelLengthUnitText.FontSize = 10d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputLengthVDie, rect);
                ImageLabelInputSteelLengthVDie.FontSize = 12d;
                ImageLabelInputSteelLengthUnitTextVDie.FontSize = 10d;

                // The thickness input sits under its header on the right at y 0.36, shared by both
                // variants.
                rect = new Rectangle(0.95, 0.36, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputSteelThickness, rect);
                ImageLabelInputSteelThickness.FontSize = 12d;
                ImageLabelInputSteelThicknessUnitText.FontSize = 10d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputSteelThicknessVDie, rect);
                ImageLabelInputSteelThicknessVDie.FontSize = 12d;
                ImageLabelInputSteelThicknessUnitTextVDie.FontSize = 10d;

                // The plain die-entry-radius input is at 0.985/0.725, just below its header.
                rect = new Rectangle(0.985, 0.725, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputDieEntryRadius, rect);
                ImageLabelInputDieEntryRadius.FontSize = 12d;
                ImageLabelInputDieEntryRadiusUnitText.FontSize = 10d;

                // The VDie die-entry-radius input is at 0.92/0.69, above its header at 0.77.
                rect = new Rectangle(0.92, 0.69, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputDieEntryRadiusVDie, rect);
                ImageLabelInputDieEntryRadiusVDie.FontSize = 12d;
                ImageLabelInputDieEntryRadiusUnitTextVDie.FontSize = 10d;
            } else {
                //Define the Centered and Big-Sized Default View (iPhone7/8 and bigger)
                ////Define the position of the Images
                rect = new Rectangle(0.5, 0, 350d, 350d);
                // In the larger branch the image areas grow to 350 by 350. Every overlay box keeps
                // the same width and height as in the compact branch; only the x, y and font sizes
                // change.
                AbsoluteLayout.SetLayoutBounds(AppResultsBendingImageAbsoluteLayoutArea, rect);
                AbsoluteLayout.SetLayoutBounds(AppResultsInputBendingImageAbsoluteLayoutArea, rect);
                AbsoluteLayout.SetLayoutBounds(AppResultsBendingImageAbsoluteLayoutAreaVDie, rect);
                AbsoluteLayout.SetLayoutBounds(AppResultsInputBendingImageAbsoluteLayoutAreaVDie, rect);

                ////Define the Header for the Parameters (Top)
                rect = new Rectangle(0.5, 0.06, 200d, 50d);
                // The bend-force header moves down to y 0.06, compared with 0.02 in the compact
                // branch.
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutBendForceHeader, rect);
                ImageLabelHeaderBendForce.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutBendForceHeaderVDie, rect);
                ImageLabelHeaderBendForceVDie.FontSize = 8d;

                // The opening-angle header is at y 0.46, one hundredth lower than in the compact
                // layout.
                rect = new Rectangle(0.5, 0.46, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutOpeningAngleHeader, rect);
                ImageLabelHeaderOpeningAngle.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutOpeningAngleHeaderVDie, rect);
                ImageLabelHeaderOpeningAngleVDie.FontSize = 8d;

                // The springback header moves in from the edge to x 0.9.
                rect = new Rectangle(0.9, 0.29, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutSpringbackHeader, rect);
                ImageLabelHeaderSpringback.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutSpringbackHeaderVDie, rect);
                ImageLabelHeaderSpringbackVDie.FontSize = 8d;

                // The punch-depth header moves in from the left edge to x 0.07 and up to y 0.84.
                rect = new Rectangle(0.07, 0.84, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutPunchDepthHeader, rect);
                ImageLabelHeaderPunchDepth.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutPunchDepthHeaderVDie, rect);
                ImageLabelHeaderPunchDepthVDie.FontSize = 8d;

                // The minimum-die-depth header is again plain-only, here at 0.365/0.955.
                rect = new Rectangle(0.365, 0.955, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutMinimumDieDepthHeader, rect);
                ImageLabelHeaderMinimumDieDepth.FontSize = 8d;

                // The minimum-flange-height header is at 0.9/0.865 for both variants.
                rect = new Rectangle(0.9, 0.865, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutMinimumFlangeHeightHeader, rect);
                ImageLabelHeaderMinimumFlangeHeight.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutMinimumFlangeHeightHeaderVDie, rect);
                ImageLabelHeaderMinimumFlangeHeightVDie.FontSize = 8d;

                ////Results for the Parameters (Top)
                rect = new Rectangle(0.5, 0.13, 200d, 50d);
                // In this branch the result values use 13 and the unit texts stay at 10.
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutBendForce, rect);
                ImageLabelResultsBendForceNewtons.FontSize = 13d;
                ImageLabelResultsBendForceNewtonsUnitText.FontSize = 10d;
                ImageLabelResultsBendForceTons.FontSize = 13d;
                ImageLabelResultsBendForceTonsUnitText.FontSize = 10d;
                ImageLabelResultsBendForceTonsMeter.FontSize = 13d;
                ImageLabelResultsBendForceTonsMeterText.FontSize = 10d;
                // The accuracy lines rise to 10 here, from 8 in the compact branch.
                ImageLabelResultsBendForceAccuracyDetails.FontSize = 10d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutBendForceVDie, rect);
                ImageLabelResultsBendForceNewtonsVDie.FontSize = 13d;
                ImageLabelResultsBendForceNewtonsUnitTextVDie.FontSize = 10d;
                ImageLabelResultsBendForceTonsVDie.FontSize = 13d;
                ImageLabelResultsBendForceTonsUnitTextVDie.FontSize = 10d;
                ImageLabelResultsBendForceTonsMeterVDie.FontSize = 13d;
                ImageLabelResultsBendForceTonsMeterTextVDie.FontSize = 10d;
                ImageLabelResultsBendForceAccuracyDetailsVDie.FontSize = 10d;

                // The opening-angle result keeps the same 0.5/0.34 position as the compact branch.
                rect = new Rectangle(0.5, 0.34, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutOpeningAngle, rect);
                ImageLabelResultsOpeningAngleAtMaximalStroke.FontSize = 13d;
                ImageLabelResultsOpeningAngleAtMaximalStrokeUnitText.FontSize = 10d;
                ImageLabelResultsOpeningAngleAtMaximalStrokeAccuracyDetails.FontSize = 10d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutOpeningAngleVDie, rect);
                ImageLabelResultsOpeningAngleAtMaximalStrokeVDie.FontSize = 13d;
                ImageLabelResultsOpeningAngleAtMaximalStrokeUnitTextVDie.FontSize = 10d;
                ImageLabelResultsOpeningAngleAtMaximalStrokeAccuracyDetailsVDie.FontSize = 10d;

                // The springback result sits at 0.91/0.36, below its header at 0.9/0.29.
                rect = new Rectangle(0.91, 0.36d, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutSpringback, rect);
                ImageLabelResultsSpringBack.FontSize = 13d;
                ImageLabelResultsSpringBackUnitText.FontSize = 10d;
                ImageLabelResultsSpringBackAccuracyDetails.FontSize = 10d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutSpringbackVDie, rect);
                ImageLabelResultsSpringBackVDie.FontSize = 13d;
                ImageLabelResultsSpringBackUnitTextVDie.FontSize = 10d;
                ImageLabelResultsSpringBackAccuracyDetailsVDie.FontSize = 10d;

                // The punch-depth variants again differ, 0.075/0.73 for the plain stack and
                // 0.09/0.725 for the VDie stack below.
                rect = new Rectangle(0.075d, 0.73, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutPunchDepth, rect);
                ImageLabelResultsPunchDepth.FontSize = 13d;
                ImageLabelResultsPunchDepthUnitText.FontSize = 10d;
                ImageLabelResultsPunchDepthAccuracyDetails.FontSize = 10d;

                rect = new Rectangle(0.09, 0.725, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutPunchDepthVDie, rect);
                ImageLabelResultsPunchDepthVDie.FontSize = 13d;
                ImageLabelResultsPunchDepthUnitTextVDie.FontSize = 10d;
                ImageLabelResultsPunchDepthAccuracyDetailsVDie.FontSize = 10d;

                // The minimum-die-depth result is plain-only, at 0.37/0.88 above its header.
                rect = new Rectangle(0.37, 0.88, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutMinimumDieDepth, rect);
                ImageLabelResultsMinimumDieDepth.FontSize = 13d;
                ImageLabelResultsMinimumDieDepthUnitText.FontSize = 10d;

                // The minimum-flange-height variants differ by five thousandths in y: 0.79 here
                // and 0.785 for the twin.
                rect = new Rectangle(0.91, 0.79, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutMinimumFlangeHeight, rect);
                ImageLabelresultsMinimumFlangeHeight.FontSize = 13d;
                ImageLabelResultsMinimumFlangeHeightUnitText.FontSize = 10d;

                rect = new Rectangle(0.91, 0.785, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutMinimumFlangeHeightVDie, rect);
                ImageLabelresultsMinimumFlangeHeightVDie.FontSize = 13d;
                ImageLabelResultsMinimumFlangeHeightUnitTextVDie.FontSize = 10d;

                ////Define the Header for the Input Parameters (Bottom)
                rect = new Rectangle(0.5, 0.13, 150d, 50d);
                // The punch-radius header is at 0.5/0.13 for both variants in this branch.
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderPunchRadius, rect);
                ImageLabelHeaderPunchRadius.FontSize = 8d;
                rect = new Rectangle(0.5, 0.13, 150d, 50d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderPunchRadiusVDie, rect);
                ImageLabelHeaderPunchRadiusVDie.FontSize = 8d;

                // The final-opening-angle header is at y 0.475, compared with 0.47 in the compact
                // branch.
                rect = new Rectangle(0.5, 0.475d, 100d, 50d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderFinalOpeningAngle, rect);
                ImageLabelHeaderFinalOpeningAngle.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderFinalOpeningAngleVDie, rect);
                ImageLabelHeaderFinalOpeningAngleVDie.FontSize = 8d;

                // The plain die-width header is centred at y 0.785.
                rect = new Rectangle(0.5, 0.785d, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderDieWidth, rect);
                ImageLabelHeaderDieWidth.FontSize = 8d;

                // The VDie die-width header moves to 0.1/0.82, less far to the left than the
                // compact 0.05.
                rect = new Rectangle(0.1, 0.82d, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderDieWidthVDie, rect);
                ImageLabelHeaderDieWidthVDie.FontSize = 8d;

                // The die-angle header is VDie only, at 0.5/0.92.
                rect = new Rectangle(0.5, 0.92d, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderDieAngleVDie, rect);
                ImageLabelHeaderDieAngleVDie.FontSize = 8d;

                // The length and thickness headers move inward to x 0.09 and 0.89 and down to y
                // 0.29.
                rect = new Rectangle(0.09, 0.29, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderBendLenght, rect);
                ImageLabelHeaderBendLenght.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderBendLenghtVDie, rect);
                ImageLabelHeaderBendLenghtVDie.FontSize = 8d;

                rect = new Rectangle(0.89, 0.29, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderSteelThickness, rect);
                ImageLabelHeaderSteelThickness.FontSize = 8d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderSteelThicknessVDie, rect);
                ImageLabelHeaderSteelThicknessVDie.FontSize = 8d;

                // The plain die-entry-radius header is at 0.91/0.625.
                rect = new Rectangle(0.91, 0.625, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderDieEntryRadius, rect);
                ImageLabelHeaderDieEntryRadius.FontSize = 8d;

                // The VDie die-entry-radius header is at 0.87/0.75.
                rect = new Rectangle(0.87, 0.75, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputHeaderDieEntryRadiusVDie, rect);
                ImageLabelHeaderDieEntryRadiusVDie.FontSize = 8d;

                ////Result for the Input Parameters (Bottom)
                rect = new Rectangle(0.5, 0.085d, 280d, 50d);
                // The steel-and-direction box moves down to y 0.085 and its labels grow to 13.
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputSteelAndDirection, rect);
                ImageLabelInputSteelGrade.FontSize = 13d;
                ImageLabelInputRollingDirection.FontSize = 13d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputSteelAndDirectionVDie, rect);
                ImageLabelInputSteelGradeVDie.FontSize = 13d;
                ImageLabelInputRollingDirectionVDie.FontSize = 13d;

                // The punch-radius input again uses two rectangles, y 0.315 for the plain stack
                // and 0.31 for its twin.
                rect = new Rectangle(0.5, 0.315d, 150d, 50d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputPunchRadius, rect);
                ImageLabelInputPunchRadius.FontSize = 13d;
                ImageLabelInputPunchRadiusUnitText.FontSize = 10d;
                rect = new Rectangle(0.5, 0.31d, 150d, 50d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputPunchRadiusVDie, rect);
                ImageLabelInputPunchRadiusVDie.FontSize = 13d;
                ImageLabelInputPunchRadiusUnitTextVDie.FontSize = 10d;

                // The final-opening-angle input moves up to y 0.68 from 0.7, shared by both
                // variants.
                rect = new Rectangle(0.5, 0.68d, 150d, 50d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputFinalOpeningAngle, rect);
                ImageLabelInputTargetBendingAngle.FontSize = 13d;
                ImageLabelInputBendingAngleUnitText.FontSize = 10d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputFinalOpeningAngleVDie, rect);
                ImageLabelInputTargetBendingAngleVDie.FontSize = 13d;
                ImageLabelInputBendingAngleUnitTextVDie.FontSize = 10d;

                // The plain die-width input is at 0.5/0.865.
                rect = new Rectangle(0.5, 0.865d, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputDieWidth, rect);
                ImageLabelInputDieWidth.FontSize = 13d;
                ImageLabelInputDieWidthUnitText.FontSize = 10d;

                // The VDie die-width input is at 0.1/0.75, left of centre and above its header at
                // 0.82.
                rect = new Rectangle(0.1, 0.75d, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputDieWidthVDie, rect);
                ImageLabelInputDieWidthVDie.FontSize = 13d;
                ImageLabelInputDieWidthUnitTextVDie.FontSize = 10d;

                // The die-angle input is VDie only, at 0.5/0.85 above its header at 0.92.
                rect = new Rectangle(0.5, 0.85d, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputDieAngleVDie, rect);
                ImageLabelInputDieAngleVDie.FontSize = 13d;
                ImageLabelInputDieAngleUnitTextVDie.FontSize = 10d;

                // The length input is at 0.1/0.37 for both variants.
                rect = new Rectangle(0.1, 0.37d, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputLength, rect);
                ImageLabelInputSteelLength.FontSize = 13d;
                ImageLabelInputSteelLengthUnitText.FontSize = 10d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputLengthVDie, rect);
                ImageLabelInputSteelLengthVDie.FontSize = 13d;
                ImageLabelInputSteelLengthUnitTextVDie.FontSize = 10d;

                // The thickness input is at 0.9/0.375 for both variants.
                rect = new Rectangle(0.9, 0.375d, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputSteelThickness, rect);
                ImageLabelInputSteelThickness.FontSize = 13d;
                ImageLabelInputSteelThicknessUnitText.FontSize = 10d;
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputSteelThicknessVDie, rect);
                ImageLabelInputSteelThicknessVDie.FontSize = 13d;
                ImageLabelInputSteelThicknessUnitTextVDie.FontSize = 10d;

                // The plain die-entry-radius input is at 0.91/0.71.
                rect = new Rectangle(0.91, 0.71d, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputDieEntryRadius, rect);
                ImageLabelInputDieEntryRadius.FontSize = 13d;
                ImageLabelInputDieEntryRadiusUnitText.FontSize = 10d;

                // The VDie die-entry-radius input is at 0.885/0.67, the last control set in this
                // branch.
                rect = new Rectangle(0.885, 0.67d, 80d, 20d);
                AbsoluteLayout.SetLayoutBounds(AppResultsStackLayoutInputDieEntryRadiusVDie, rect);
                ImageLabelInputDieEntryRadiusVDie.FontSize = 13d;
                ImageLabelInputDieEntryRadiusUnitTextVDie.FontSize = 10d;
            }
        }

        /// <summary>
        /// Sizes the results button-group frame to two thirds of the page width. For a 375-wide
        /// page the frame requests 250; at 320 it requests about 213.3.
        /// </summary>
        private void AdjustBtnGrpWidth(double screenWidth, double screenHeight)
        {
            // WidthRequest is only a request, so the parent layout can still give the frame less
            // than this.
            AppResultsFrameBtnGrpResults.WidthRequest = screenWidth/1.5; //Widens the frame
            // Centres the narrowed frame within the space its parent gives it. It is set on every
            // call, although the value is always the same.
            AppResultsFrameBtnGrpResults.HorizontalOptions = LayoutOptions.Center;
        }
    }
}
