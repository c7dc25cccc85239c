using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using SELROZA.BendCalc.Phone;
using SELROZA.BendCalc.SharedState;
using SELROZA.BendCalc.Translations;
using Xamarin.Forms;
using Xunit;
using static SELROZA.BendCalc.Tests.TestPhone;

namespace SELROZA.BendCalc.Tests
{
    /// <summary>The jobs of PLAN.md, each driven through the app as a user would on the phone.</summary>
    public class FlowTests
    {
        [Fact] // jobs 1 and 2
        public void FirstStartAsksForTermsRegistersTheUserAndLaterStartsAtTheFrontPage()
        {
            // Start without a folder makes a new data folder, so the app begins at Welcome.
            var folder = Start();
            AssertPage("Welcome");
            Do("tap WelcomeBtnContinue");
            AssertPage("TermsAndConditions");
            // Continue stays disabled until the agreement box is checked.
            Assert.False(IsEnabled("TermsAndConditionsBtnContinue"));
            Do("check TermsAndConditionsCheckBoxAgreeToTermsAndConditions on");
            Do("tap TermsAndConditionsBtnContinue");
            AssertPage("FrontPage");
            // Agreeing registers the user; registration shows as both ids no longer being
            // Guid.Empty.
            var user = LocalState.Instance.CurrentUser;
            Assert.NotEqual(Guid.Empty, user.LongId);
            Assert.NotEqual(Guid.Empty, user.RegistrationId);

            // The same folder keeps the stored user, so the welcome and terms pages are skipped
            // and the same LongId is loaded.
            Restart(folder);
            AssertPage("FrontPage");
            Assert.Equal(user.LongId, LocalState.Instance.CurrentUser.LongId);
        }

        [Fact] // jobs 3 and 10
        public void BackAndTheHeaderMenuReachEveryPage()
        {
            StartAtFrontPage();
            Do("tap FrontPageBtnStartApp");
            AssertPage("AppStep1");
            Do("tap TemplateBtnBack");
            AssertPage("FrontPage");
            // Each pair is a header button and the page it opens; "back" must return to the front
            // page each time.
            foreach (var (button, page) in new[] { ("TemplateBtnSettings", "Settings"), ("TemplateBtnAboutThisApp", "AboutThisApp"), ("TemplateBtnTerms", "ViewTermsAndConditions") })
            {
                Do("tap " + button);
                AssertPage(page);
                Do("back");
                AssertPage("FrontPage");
            }
        }

        [Fact] // jobs 3 to 7
        public void CalculationIsValidatedCalculatedAdjustedStoredOpenedAndDeleted()
        {
            var folder = StartAtFrontPage();
            // The first brand and grade are the ones later stored as S355MC; a thickness of 17 is
            // above the maximum that the error names, so the entry's validation label shows it and
            // Next stays disabled.
            Do("tap FrontPageBtnStartApp", "pick AppStep1PickerSteelBrand 0", "pick AppStep1PickerSteelType 0", "type AppStep1SteelThickness 17");
            Assert.Equal("The value must be at most 16.", Text("AppStep1SteelThickness/CustomEntryWithStepperValidationErrorsLabel"));
            Assert.False(IsEnabled("AppStep1BtnNext"));
            Do("type AppStep1SteelThickness 6", "tap AppStep1BtnNext", "pick AppStep2PickerDieType 0", "tap AppStep2BtnNext");
            AssertPage("AppResults");
            var result = LocalState.Instance.CurrentCalculation.Result;
            Assert.True(result.ResultCanBeCalculated);
            // The force must be a finite, positive number, not NaN or infinity from a failed
            // calculation.
            Assert.True(double.IsFinite(result.MaximumForceNewtons_LowFriction) && result.MaximumForceNewtons_LowFriction > 0);
            Assert.True(Number("ImageLabelResultsBendForceNewtons") > 0);

            // Typing a new opening angle on the results page recalculates, so the label must
            // change.
            var opening = Text("ImageLabelResultsOpeningAngleAtMaximalStroke");
            Do("type AppResultsOpeningAngle 120");
            Assert.NotEqual(opening, Text("ImageLabelResultsOpeningAngleAtMaximalStroke"));
            opening = Text("ImageLabelResultsOpeningAngleAtMaximalStroke");
            var force = Number("ImageLabelResultsBendForceNewtons");
            // Raising the friction slider to 2 must raise the bend force above the value read
            // before.
            Do("slide AppResultsSliderFriction 2");
            Assert.True(Number("ImageLabelResultsBendForceNewtons") > force);

            // The three backs leave the results page, step 2 and step 1.
            Do("back", "back", "back");
            AssertPage("FrontPage");
            Restart(folder);
            // After the restart the list holds exactly one stored calculation, and its row names
            // the grade.
            Assert.Contains("S355MC", Assert.Single(Rows("FrontPageListViewStoredCalculations")));
            Do("select FrontPageListViewStoredCalculations 0");
            AssertPage("AppResults");
            // The opened calculation keeps the opening angle that was typed before the restart.
            Assert.Equal(opening, Text("ImageLabelResultsOpeningAngleAtMaximalStroke"));
            // The page is laid out 300 wide before the phone lays it out again, so the width
            // checked below must come from the second layout.
            PhoneHost.CurrentPage.Layout(new Rectangle(0, 0, 300, 640));
            Do("show"); // laid out at the phone's 360 again: every diagram area takes the wide bounds
            Assert.Equal(350, AbsoluteLayout.GetLayoutBounds(PhoneHost.CurrentPage.FindByName<View>("AppResultsBendingImageAbsoluteLayoutAreaVDie")).Width);
            Do("type AppResultsOpeningAngle 100");
            Assert.NotEqual(opening, Text("ImageLabelResultsOpeningAngleAtMaximalStroke"));
            Do("back"); // the changed calculation is stored beside the opened one
            // Two rows: the opened calculation and the changed one.
            Assert.Equal(2, Rows("FrontPageListViewStoredCalculations").Length);
            // Deleting the first row must leave one.
            Do("delete FrontPageListViewStoredCalculations 0");
            Assert.Single(Rows("FrontPageListViewStoredCalculations"));
        }

        [Fact] // job 1: an app that must update
        public void StartUpAnswerThatRequiresAnUpdateShowsUpdateAppPage()
        {
            // The old endpoint is kept so that the finally block can point later tests back at the
            // main service.
            var own = Config.ServiceEndPointGetStartupData;
            // The outdated service is started with a minimum app version of 9.0.0, above the
            // app's.
            Config.ServiceEndPointGetStartupData = OutdatedBackend.Url + "api/mobile/GetStartUpData";
            try
            {
                Start();
                // Start's wait also ends when UpdateAppPage is shown, because no terms arrive in
                // this case.
                AssertPage("UpdateAppPage");
            }
            finally
            {
                Config.ServiceEndPointGetStartupData = own;
            }
        }

        [Fact] // job 8
        public void SharingMailsTheResultsToTheGivenAddress()
        {
            StartAtFrontPage();
            CalculateFirstGrade();
            var opening = Text("ImageLabelResultsOpeningAngleAtMaximalStroke");
            // A new address for each run lets MailsTo find only this test's mail in the shared
            // outbox.
            var address = Guid.NewGuid().ToString("N") + "@share.example";
            // With "use my email" off, the mail goes to the typed address instead of the user's
            // own.
            Do("tap AppResultsBtnShare", "check AppShareResultsSwitchUseMyEmail off", "type AppShareResultsEntryShareEmail " + address, "tap AppShareResultsBtnShare");
            var mail = Assert.Single(Backend.MailsTo(address));
            Assert.Contains("S355MC", mail);
            // The mail must carry the same opening angle that the screen showed, followed by a
            // degree sign.
            Assert.Contains("Opening angle at maximal stroke: " + opening + " °", mail);
        }

        [Fact] // job 9: a changed e-mail address
        public void ChangedEmailIsVerifiedByMailAndTheAppShowsIt()
        {
            var interval = Config.EmailVerificationCheckIntervalSeconds;
            // A one-second interval lets the app's verification check run during the 1.5 seconds
            // pumped below.
            Config.EmailVerificationCheckIntervalSeconds = 1;
            try
            {
                StartAtFrontPage();
                var address = Guid.NewGuid().ToString("N") + "@user.example";
                Do("tap TemplateBtnSettings", "type SettingsEntryEmail " + address, "type SettingsEntryFirstName Ann",
                   "type SettingsEntryLastName Lee", "type SettingsEntryCompany Acme", "tap UpdateBtnSettings");
                // The verification link is taken from the mail that the service wrote to its
                // outbox.
                var link = Regex.Match(Assert.Single(Backend.MailsTo(address)), @"http://\S+/verify/\w+").Value;
                // At least one check runs while the address is still unverified, so the Settings
                // page must stay.
                PhoneHost.Pump(TimeSpan.FromSeconds(1.5));
                AssertPage("Settings"); // not verified yet

                // Opening the link marks the address verified on the service; the app then has up
                // to 5 seconds of pumped time to notice and show EmailAddressVerified.
                using (var http = new HttpClient())
                    Assert.True(http.Send(new HttpRequestMessage(HttpMethod.Get, link)).IsSuccessStatusCode);
                Assert.True(WaitFor(() => PhoneHost.CurrentPage?.GetType().Name == "EmailAddressVerified", 5), Screen.Render());
                Assert.True(LocalState.Instance.CurrentUser.EmailVerified);
            }
            finally
            {
                Config.EmailVerificationCheckIntervalSeconds = interval;
            }
        }

        [Fact] // job 9: language
        public void SpanishAppliesAtOnceAndAfterARestart()
        {
            // PhoneLocalize reads this variable as the phone's locale; setting it to null in the
            // finally block makes later starts fall back to en-US.
            Environment.SetEnvironmentVariable("BENDCALC_PHONE_LOCALE", "pl-PL");
            try
            {
                Start();
                Assert.Equal("pl-PL", Translator.Instance.ci.Name); // a supported phone language is taken at start
            }
            finally
            {
                Environment.SetEnvironmentVariable("BENDCALC_PHONE_LOCALE", null);
            }
            // A new first run, now with the default locale, for the language choice.
            var folder = StartAtFrontPage();
            // Index 1 of the language picker is Spanish, as the label text checked below shows.
            Do("tap TemplateBtnSettings", "pick SettingsPickerUILanguage 1", "back", "tap FrontPageBtnStartApp");
            Assert.Equal("Marca del acero", Text("AppStep1LblSteelBrand"));
            // The choice must be stored, because the label is still Spanish after the restart.
            Restart(folder);
            Do("tap FrontPageBtnStartApp");
            Assert.Equal("Marca del acero", Text("AppStep1LblSteelBrand"));
        }

        [Fact] // job 9: unit system
        public void ImperialUnitsGiveInchesAndImperialResults()
        {
            StartAtFrontPage();
            // Index 1 of the unit picker is imperial, which the inch and lbf units below show.
            Do("tap TemplateBtnSettings", "pick SettingsPickerUnit 1", "back");
            Do("tap FrontPageBtnStartApp", "pick AppStep1PickerSteelBrand 0", "pick AppStep1PickerSteelType 0");
            Assert.Equal("in", Text("AppStep1SteelThickness/CustomEntryWithStepperUnitLbl"));
            // Imperial values are shown with three decimals.
            Assert.Equal("0.250", Text("AppStep1SteelThickness/CustomEntryWithStepperEntry"));
            // The bend length is shown in inches; dividing by 12 gives feet.
            var bendLengthFeet = Number("AppStep1BendLength/CustomEntryWithStepperEntry") / 12;
            Do("tap AppStep1BtnNext", "pick AppStep2PickerDieType 0", "tap AppStep2BtnNext");
            Assert.Equal("lbf", Text("ImageLabelResultsBendForceNewtonsUnitText"));
            Assert.Equal("in", Text("ImageLabelResultsPunchDepthUnitText"));
            // About 1 in here; the same depth in millimetres would be about 26.
            Assert.InRange(Number("ImageLabelResultsPunchDepth"), 0.2, 3);
            // The per-length force must equal the total tons divided by the bend length in feet,
            // within ten percent either way.
            Assert.InRange(Number("ImageLabelResultsBendForceTonsMeter"), 0.9 * Number("ImageLabelResultsBendForceTons") / bendLengthFeet, 1.1 * Number("ImageLabelResultsBendForceTons") / bendLengthFeet);
            // The accuracy in millimetres would be about 0.8.
            Assert.InRange(double.Parse(Regex.Match(Text("ImageLabelResultsPunchDepthAccuracyDetails"), @"[\d.]+").Value, System.Globalization.CultureInfo.InvariantCulture), 0.001, 0.1);
        }
    }
}
