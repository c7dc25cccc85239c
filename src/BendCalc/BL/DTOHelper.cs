/*
 * Builds a BendCalcResultsDTO from a Calculation so it can be shared to an email address. The DTO
 * copies the calculation's inputs, result, picker selections and unit labels. It adds the current
 * translation language, the phone's UTC offset from the platform ILocalize service, the user id
 * and a UTC timestamp. The calculation name joins the thickness, thickness unit and formatted
 * steel type, then a dash, then the target angle with its unit.
 */
using System;
using Xamarin.Forms;
using SELROZA.BendCalc.BendCalc.Data;
using SELROZA.BendCalc.BendCalc.DTO;
using SELROZA.BendCalc.Dependency;
using SELROZA.BendCalc.Models;
using SELROZA.BendCalc.Translations;

namespace SELROZA.BendCalc.BendCalc.BL
{
	public static class DTOHelper
	{
		/// <summary>
		/// Needs Translator.Instance and a registered ILocalize implementation, because
		/// DependencyService.Get returns null when none is registered, and the offset lookup would
		/// then throw.
		/// </summary>
		public static BendCalcResultsDTO ResultToDTO(Calculation calc, string shareToEmail, Guid userId)
		{
			return new BendCalcResultsDTO
			{
				TranslationsLanguage = Translator.Instance.ci.Name,
				PhoneDateTimeZoneOffset = DependencyService.Get<ILocalize>().GetCurrentTimeZoneInfo().GetUtcOffset(DateTime.Now),
				ShareToEmail = shareToEmail,
				CalculationName = calc.InputForBendCalculation.MaterialThickness_t_Unitmm.ToString() + " " + calc.SteelThicknessUnitText
								+ " " + calc.PickerSteelTypeSelectedStringFormatted + " - "
								+ calc.InputForBendCalculation.TargetBendingAngle + calc.OpeningAngleUnitText,
				UserId = userId,
				TimeStampUTC = DateTime.Now.ToUniversalTime(),
				MeasurementUnitType = calc.MeasurementUnitType,
				InputForBendCalculation = calc.InputForBendCalculation,
				Result = calc.Result,
				PickerSteelTypeSelectedIndex = calc.PickerSteelTypeSelectedIndex,
				PickerSteelTypeSelectedStringFormatted = calc.PickerSteelTypeSelectedStringFormatted,
				SteelThicknessUnitText = calc.SteelThicknessUnitText,
				BendLengthUnitText = calc.BendLengthUnitText,
				PickerDieTypeSelectedIndex = calc.PickerDieTypeSelectedIndex,
				SliderFrictionIndex = calc.SliderFrictionIndex,
				PickerDieTypeSelectedStringFormatted = calc.PickerDieTypeSelectedStringFormatted,
				DieAngleUnitText = calc.DieAngleUnitText,
				PunchRadiusUnitText = calc.PunchRadiusUnitText,
				DieWidthUnitText = calc.DieWidthUnitText,
				DieEntryRadiusUnitText = calc.DieEntryRadiusUnitText,
				OpeningAngleUnitText = calc.OpeningAngleUnitText,
				SpringBackUnitText = calc.SpringBackUnitText,
				MinimumDieDepthUnitText = calc.MinimumDieDepthUnitText,
				MinimumFlangeHeightUnitText = calc.MinimumFlangeHeightUnitText,
				PunchDepthUnitText = calc.PunchDepthUnitText,
				OpeningAngleAtMaximalStrokeUnitText = calc.OpeningAngleAtMaximalStrokeUnitText,
				BendForceNewtonsUnitText = calc.BendForceNewtonsUnitText,
				BendForceTonsUnitText = calc.BendForceTonsUnitText,
				BendForceTonsMeterUnitText = calc.BendForceTonsMeterUnitText
			};
		}
	}
}
