/*
 * Unit tests of the app's rules: unit conversion and display rounding, CalculationMessenger
 * delivery, the limits and warnings of ValidationHelper, the DropdownHelper mappings, the
 * EntryValidatorBehavior messages and the error handler. Tests that need translated messages or a
 * current calculation first start the phone through TestPhone.Start. They then set fields of
 * LocalState.Instance.CurrentCalculation directly rather than through the screen. AssertRule
 * compares the validation type and, when a message start is given, the start of the message; when
 * none is given, the message must be null.
 */
using System;
using System.Linq;
using Microsoft.AppCenter.Crashes;
using SELROZA.BendCalc.BendCalc.BL;
using SELROZA.BendCalc.BendCalc.Data;
using SELROZA.BendCalc.ErrorHandling;
using SELROZA.BendCalc.Messengers;
using SELROZA.BendCalc.Models;
using SELROZA.BendCalc.Phone;
using SELROZA.BendCalc.SharedState;
using SELROZA.BendCalc.Validations;
using Xamarin.Forms;
using Xunit;
using static SELROZA.BendCalc.BendCalc.BL.ValidationType;

namespace SELROZA.BendCalc.Tests
{
    public class RulesTests
    {
        [Fact]
        public void ConversionsGoBothWaysAndKeepSameUnits()
        {
            // 50.8 mm is 2 inches at 25.4 mm per inch; both directions are checked to nine
            // decimals.
            Assert.Equal(2, ConversionHelper.ConvertMeasurement(50.8, Unit.Metric, Unit.Imperial), 9);
            Assert.Equal(50.8, ConversionHelper.ConvertMeasurement(2, Unit.Imperial, Unit.Metric), 9);
            // When the two units are the same, the value comes back unchanged and is compared
            // exactly.
            Assert.Equal(7, ConversionHelper.ConvertMeasurement(7, Unit.Imperial, Unit.Imperial));
            // One metric force unit converts to 224.809 imperial ones.
            Assert.Equal(224.809, ConversionHelper.ConvertForce(1, Unit.Metric, Unit.Imperial), 9);
            // Imperial values show three decimals and metric values one; 2.25 is exact in binary
            // yet shows as 2.3, so a tie is rounded up here, not to the even digit.
            Assert.Equal("1.235", ConversionHelper.RoundDoubleValueForDisplay(1.2345, Unit.Imperial));
            Assert.Equal("2.3", ConversionHelper.RoundDoubleValueForDisplay(2.25, Unit.Metric));
        }

        [Fact]
        public void MessengerDeliversPayloadToLiveSubscribersOfThatMessageOnly()
        {
            var first = new object();
            var second = new object();
            int received = 0;
            string other = null;
            // Both live subscribers add the payload of 3, which gives the 6 asserted below.
            CalculationMessenger.Subscribe<int>(first, CalculationMessenger.CalcMessages.CALCULATION_VIEW_CHANGED, id => received += id);
            CalculationMessenger.Subscribe<int>(second, CalculationMessenger.CalcMessages.CALCULATION_VIEW_CHANGED, id => received += id);
            // This subscriber listens to another message, so other must stay null.
            CalculationMessenger.Subscribe<string>(second, CalculationMessenger.CalcMessages.CALCULATION_CLIENT_RESPONSE_ERROR, text => other = text);
            // The listener is created in a non-inlined method, so no reference to it is left in
            // this frame, and the collections below can reclaim it.
            Listener.SubscribeOneAndForgetIt();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            CalculationMessenger.Instance.Send(CalculationMessenger.CalcMessages.CALCULATION_VIEW_CHANGED, 3);

            Assert.Equal(6, received);
            Assert.Null(other);
            // A subscriber nothing else uses any more (an earlier App, a view model) is collected
            // and hears nothing, as Messenger promises.
            Assert.Equal(0, Listener.Heard);
            // These keep first and second reachable until after Send, so only the Listener can
            // have been collected.
            GC.KeepAlive(first);
            GC.KeepAlive(second);
        }

        /// <summary>Subscribes with its own method, as the app's App and view models do.</summary>
        sealed class Listener
        {
            /// <summary>
            /// The count is static so that it can be read after the instance is gone.
            /// </summary>
            public static int Heard;

            /// <summary>
            /// The listener subscribes itself, with its own instance method as the handler.
            /// </summary>
            Listener() => CalculationMessenger.Subscribe<int>(this, CalculationMessenger.CalcMessages.CALCULATION_VIEW_CHANGED, Hear);

            void Hear(int id) => Heard++;

            /// <summary>
            /// NoInlining keeps the new Listener out of the caller's frame.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void SubscribeOneAndForgetIt() => new Listener();
        }

        /// <summary>A new metric calculation of the app (the translators need the phone), with this grade.</summary>
        static UserInputValues NewCalculation(string grade)
        {
            // ClearCalculation gives a new calculation, and the grade is looked up by its internal
            // name.
            TestPhone.Start();
            LocalState.Instance.ClearCalculation();
            var input = LocalState.Instance.CurrentCalculation.InputForBendCalculation;
            input.SteelGrade = DropdownHelper.SteelInternalNameToSteelGrade(grade);
            return input;
        }

        /// <summary>
        /// With no messageStart, the message must be null; otherwise it must begin with
        /// messageStart.
        /// </summary>
        static void AssertRule(BendcalcValidation actual, ValidationType type, string messageStart = null)
        {
            Assert.Equal(type, actual.Type);
            if (messageStart == null) Assert.Null(actual.ValidationMessage);
            else Assert.StartsWith(messageStart, actual.ValidationMessage);
        }

        [Fact]
        public void LimitsFollowTheChosenGradeAndUnit()
        {
            // With no grade chosen, the thickness limits fall back to 0 and 99999999.
            var input = NewCalculation(null);
            Assert.Equal(0, ValidationHelper.SteelThicknessLimit(ErrorMin));
            Assert.Equal(99999999, ValidationHelper.SteelThicknessLimit(ErrorMax));

            input.SteelGrade = DropdownHelper.SteelInternalNameToSteelGrade("S500MC");
            // S500MC allows 2 to 12 mm and S960QL allows 4 to 30 mm.
            Assert.Equal((2, 12), (ValidationHelper.SteelThicknessLimit(ErrorMin), ValidationHelper.SteelThicknessLimit(ErrorMax)));
            input.SteelGrade = DropdownHelper.SteelInternalNameToSteelGrade("S960QL");
            Assert.Equal((4, 30), (ValidationHelper.SteelThicknessLimit(ErrorMin), ValidationHelper.SteelThicknessLimit(ErrorMax)));
            input.MaterialThickness_t_Unitmm = 5;
            // With a 5 mm thickness, the bend length range is 40 to 30000 mm.
            Assert.Equal((40, 30000), (ValidationHelper.BendLengthLimit(ErrorMin), ValidationHelper.BendLengthLimit(ErrorMax)));

            // In imperial units the limits are converted: 4 / 25.4 gives 0.157 in and 30 / 25.4
            // gives 1.181 in.
            LocalState.Instance.CurrentCalculation.MeasurementUnitType = Unit.Imperial;
            Assert.Equal((0.157, 1.181), (ValidationHelper.SteelThicknessLimit(ErrorMin), ValidationHelper.SteelThicknessLimit(ErrorMax)));
            Assert.Equal(1180, ValidationHelper.BendLengthLimit(ErrorMax));
        }

        [Fact]
        public void DieWidthWarnsWhenWideOrNarrowAndStopsWhenTooTight()
        {
            // In multiples of the 5 mm thickness, a width of 16t passes, 26t warns that it is
            // wide, 8t warns that it is narrow and 5t is an error.
            var input = NewCalculation("S355MC");
            input.MaterialThickness_t_Unitmm = 5;
            input.DieRadius_Rd_Unitmm = input.PunchRadius_Rk_Unitmm = 3;
            foreach (var (width, type, message) in new[] {
                (80.0, AllOK, null),
                (130.0, WarningMax, "The die width is too wide"),
                (40.0, WarningMin, "The die width is narrow"),
                (25.0, ErrorMin, "The die width is too narrow for") })
            {
                input.DieWidth_W_Unitmm = width;
                AssertRule(ValidationHelper.IsValidDieWidth(), type, message);
            }
            // A 40 mm width only warns with a 3 mm die radius, but a 20 mm die radius turns it
            // into the coining error.
            input.DieWidth_W_Unitmm = 40;
            input.DieRadius_Rd_Unitmm = 20;
            AssertRule(ValidationHelper.IsValidDieWidth(), ErrorMin, "The die width is too narrow. There is a risk of coining");
        }

        [Fact]
        public void PunchAndDieEntryRadiiFollowThicknessAndDieWidth()
        {
            var input = NewCalculation("S355MC");
            // The recommended punch radius is set to 6, so a 6 mm punch passes, 4 mm warns and 1.5
            // mm is an error.
            DefaultValueHelper.Instance.DefaultValues.RecommendedDefault.PunchRadius = 6;
            input.MaterialThickness_t_Unitmm = 4;
            input.DieWidth_W_Unitmm = 48;
            input.DieRadius_Rd_Unitmm = 3;
            input.PunchRadius_Rk_Unitmm = 6;
            AssertRule(ValidationHelper.IsValidPunchRadius(), AllOK);
            AssertRule(ValidationHelper.IsValidDieEntryRadius(), AllOK);

            input.PunchRadius_Rk_Unitmm = 4;
            AssertRule(ValidationHelper.IsValidPunchRadius(), WarningMin, "The punch radius is smaller than recommended");
            input.PunchRadius_Rk_Unitmm = 1.5;
            AssertRule(ValidationHelper.IsValidPunchRadius(), ErrorMin, "The punch radius is too small");
            // A 1 mm die entry radius on 4 mm material gives a warning, not an error.
            input.DieRadius_Rd_Unitmm = 1;
            AssertRule(ValidationHelper.IsValidDieEntryRadius(), WarningMin, "The die entry radius may be too small");

            // A 12 mm die is three times the 4 mm thickness; here the punch radius and the die
            // entry radius both give errors.
            input.DieWidth_W_Unitmm = 12;
            input.DieRadius_Rd_Unitmm = 3;
            input.PunchRadius_Rk_Unitmm = 1;
            AssertRule(ValidationHelper.IsValidPunchRadius(), ErrorMin, "The punch radius is too large for this die");
            AssertRule(ValidationHelper.IsValidDieEntryRadius(), ErrorMin, "The material is too thick");
        }

        [Fact]
        public void TargetAngleWarnsThenStopsBeforeTheToolBottoms()
        {
            var input = NewCalculation("S355MC");
            // The result is replaced with a calculable one, so the rule is checked against the die
            // angle of 88: targets of 95, 91 and 89 are 7, 3 and 1 degrees above it and give OK, a
            // warning and an error.
            var result = LocalState.Instance.CurrentCalculation.Result = new BendCalcResult { ResultCanBeCalculated = true, BendingTo_o2_Unitdegr = 95 };
            input.DieType = BendCalcDieType.WILA;
            input.DieAngle = 88;
            AssertRule(ValidationHelper.IsValidTargetBendingAngle(), AllOK);
            result.BendingTo_o2_Unitdegr = 91;
            AssertRule(ValidationHelper.IsValidTargetBendingAngle(), WarningMin, "The target bending angle may be too tight");
            result.BendingTo_o2_Unitdegr = 89;
            AssertRule(ValidationHelper.IsValidTargetBendingAngle(), ErrorMin, "The target bending angle cannot be reached");

            input.DieType = BendCalcDieType.Ordinary;
            input.MaterialThickness_t_Unitmm = 5;
            result.S2_at_StrokeStop_Unitmm = 20;
            result.MomentArmLm = 100;
            // With the ordinary die, a 5 mm thickness, a stroke stop of 20 and a moment arm of
            // 100, die depths of 30, 26 and 24 give OK, a warning and an error.
            foreach (var (depth, type) in new[] { (30.0, AllOK), (26.0, WarningMin), (24.0, ErrorMin) })
            {
                input.DieDepth_D_Unitmm = depth;
                Assert.Equal(type, ValidationHelper.IsValidTargetBendingAngle().Type);
            }
            input.DieDepth_D_Unitmm = 30;
            // A moment arm of 7 gives the die width error even at the 30 mm depth that passed
            // above.
            result.MomentArmLm = 7;
            AssertRule(ValidationHelper.IsValidTargetBendingAngle(), ErrorMin, "The target bending angle may be too tight for this die width. A wider die");
            // When the result cannot be calculated, the rule reports AllOK with no message.
            result.ResultCanBeCalculated = false;
            AssertRule(ValidationHelper.IsValidTargetBendingAngle(), AllOK);
        }

        [Fact]
        public void DropdownPositionsMapToBrandsGradesAndDieTypesAndBack()
        {
            TestPhone.Start();
            var brands = DropdownHelper.SteelBrandsStringList();
            Assert.Equal(new[] { "Cold-forming steels", "High-strength steels" }, brands);
            Assert.Equal(new[] { "S700MC", "S960QL", "S1100QL" }, DropdownHelper.SteelGradesStringList(brands[1]));
            // An empty brand name lists all six grades.
            Assert.Equal(6, DropdownHelper.SteelGradesStringList("").Count);
            // For every brand, position to grade to position must round-trip, with matching titles
            // and group names; the position one past the end gives null.
            foreach (var brand in brands)
            {
                var titles = DropdownHelper.SteelGradesStringList(brand);
                for (int i = 0; i < titles.Count; i++)
                {
                    var grade = DropdownHelper.SteelIndexToSteelGrade(i, brand);
                    Assert.Equal((titles[i], brand, i), (grade.SteelGradeTitle, grade.GroupName, DropdownHelper.SteelGradeToDropdownIndex(grade)));
                }
                Assert.Null(DropdownHelper.SteelIndexToSteelGrade(titles.Count, brand));
                Assert.Equal(brand, DropdownHelper.SteelBrandIndexToSteelBrand(DropdownHelper.SteelGradeBrandToDropdownIndex(brand)));
            }
            // A negative grade position and a brand position past the end both give null.
            Assert.Null(DropdownHelper.SteelIndexToSteelGrade(-1, brands[0]));
            Assert.Null(DropdownHelper.SteelBrandIndexToSteelBrand(brands.Count));

            // The die dropdown lists the enum names in enum order, and each position maps to the
            // member with that integer value.
            var dies = Enum.GetValues<BendCalcDieType>();
            Assert.Equal(dies.Select(d => d.ToString()), DropdownHelper.DieEnumListToStringList());
            Assert.Equal(dies, dies.Select(d => DropdownHelper.DieIndexToEnum((int)d)));
        }

        [Fact]
        public void EntryValidatorShowsTheFirstCheckThatFails()
        {
            TestPhone.Start();
            // The entry gets a first text before the validator is attached, so the assignment
            // below is a change that the behavior sees; a message is returned only while it is
            // visible.
            string Check(EntryValidatorBehavior validator, string text)
            {
                var entry = new Entry { Text = "?" };
                entry.Behaviors.Add(validator);
                entry.Text = text;
                return validator.IsVisibleMessage ? validator.Message : null;
            }
            EntryValidatorBehavior Email() => new EntryValidatorBehavior { IsCheckEmpty = true, IsCheckEmail = true, MinLength = 5 };
            Assert.Equal("This field is required.", Check(Email(), ""));
            // "a@b" has 3 characters, fewer than 5, so the length message is shown.
            Assert.Equal("Enter at least 5 characters.", Check(Email(), "a@b"));
            Assert.Equal("Enter a valid e-mail address.", Check(Email(), "ann.example"));
            Assert.Null(Check(Email(), "ann@x.example"));

            EntryValidatorBehavior Number() => new EntryValidatorBehavior { IsCheckNumber = true, MinValue = 2, MaxValue = 10 };
            Assert.Equal("Enter a number.", Check(Number(), "x"));
            // "1,5" is read as a number below 2, not rejected as text, so the minimum message is
            // shown.
            Assert.Equal("The value must be at least 2.", Check(Number(), "1,5"));
            Assert.Equal("The value must be at most 10.", Check(Number(), "12"));
            Assert.Null(Check(Number(), "7.5"));
            // Empty text passes because IsCheckEmpty is not set on this validator.
            Assert.Null(Check(Number(), ""));
        }

        [Fact]
        public void ErrorsAreAlwaysLoggedAndShownOnlyWhenAsked()
        {
            TestPhone.Start();
            var quiet = new InvalidOperationException("quiet");
            // With false, the error is logged to Crashes.Errors but no dialog is shown; Settle
            // lets queued work run before the checks.
            quiet.HandleException(false, SELROZAErrorHandling.UserFriendlyErrorMessage.ServerError);
            PhoneHost.Settle();
            Assert.Null(Dialogs.Current);
            lock (Crashes.Errors) Assert.Contains(Crashes.Errors, e => e.Error == quiet);

            // With true and ServerError, a dialog shows the server message; "ok" closes it so the
            // next dialog becomes current.
            new InvalidOperationException("server").HandleException(true, SELROZAErrorHandling.UserFriendlyErrorMessage.ServerError);
            PhoneHost.Settle();
            Assert.Equal(("Error", "The server could not handle the request. Please try again later."), (Dialogs.Current?.Title, Dialogs.Current?.Message));
            TestPhone.Do("ok");
            // The overload with a second bool shows the common message instead.
            new InvalidOperationException("common").HandleException(true, true);
            PhoneHost.Settle();
            Assert.Equal("Something went wrong. Please try again.", Dialogs.Current?.Message);
            TestPhone.Do("ok");
        }
    }
}
