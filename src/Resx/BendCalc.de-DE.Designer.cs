namespace SELROZA.BendCalc.Resx {
    using System;
    using System.Reflection;
    
    
    /// <summary>
    ///   En klass med silkesstruket resurssträngar m.m.
    /// </summary>
    // Den här klassen genererades automatiskt av klassen StronglyTypedResourceBuilder
    // med hjälp av ett verktyg som Resgen eller Visual Studio.
    // För att lägga till eller ta bort ett medlem, redigera .ResX-filen och kör sedan Resgen
    // med Om du vill namnge resurskoden om du ändrar den.
    // Kör den här kommandoraden till exempel: resgen BendCalc.de-DE.resx /str:cs /nameSpace:SELROZA.BendCalc.Resx
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class BendCalc_de_DE {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BendCalc_de_DE() {
        }
        
        /// <summary>
        ///   Returnerar cachelagrade ResourceManager-instansen som används av den här klassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SELROZA.BendCalc.Resx.BendCalc.de-DE", typeof(BendCalc_de_DE).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Åsidosätter den aktuella trådens CurrentUICulture-egenskap för alla
        ///   resurssökningar med hjälp av klassen Resurs.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AboutThisAppLblContent1 {
            get {
                return ResourceManager.GetString("AboutThisAppLblContent1", resourceCulture);
            }
        }
        
        internal static string AboutThisAppLblHeader1 {
            get {
                return ResourceManager.GetString("AboutThisAppLblHeader1", resourceCulture);
            }
        }
        
        internal static string AppResultsBtnGrpInput {
            get {
                return ResourceManager.GetString("AppResultsBtnGrpInput", resourceCulture);
            }
        }
        
        internal static string AppResultsBtnGrpMore {
            get {
                return ResourceManager.GetString("AppResultsBtnGrpMore", resourceCulture);
            }
        }
        
        internal static string AppResultsBtnGrpResults {
            get {
                return ResourceManager.GetString("AppResultsBtnGrpResults", resourceCulture);
            }
        }
        
        internal static string AppResultsLblCanNotCalculateResults {
            get {
                return ResourceManager.GetString("AppResultsLblCanNotCalculateResults", resourceCulture);
            }
        }
        
        internal static string AppResultsLblDisclaimer {
            get {
                return ResourceManager.GetString("AppResultsLblDisclaimer", resourceCulture);
            }
        }
        
        internal static string AppShareResultsLblNotUseMyEmailDetail {
            get {
                return ResourceManager.GetString("AppShareResultsLblNotUseMyEmailDetail", resourceCulture);
            }
        }
        
        internal static string AppStep1BendLength {
            get {
                return ResourceManager.GetString("AppStep1BendLength", resourceCulture);
            }
        }
        
        internal static string AppStep1LblBendDirection {
            get {
                return ResourceManager.GetString("AppStep1LblBendDirection", resourceCulture);
            }
        }
        
        internal static string AppStep1LblChooseSteelGrade {
            get {
                return ResourceManager.GetString("AppStep1LblChooseSteelGrade", resourceCulture);
            }
        }
        
        internal static string AppStep1LblSteelType {
            get {
                return ResourceManager.GetString("AppStep1LblSteelType", resourceCulture);
            }
        }
        
        internal static string AppStep1PickerDieTypeLabel {
            get {
                return ResourceManager.GetString("AppStep1PickerDieTypeLabel", resourceCulture);
            }
        }
        
        internal static string AppStep1PickerSteelTypeLabel {
            get {
                return ResourceManager.GetString("AppStep1PickerSteelTypeLabel", resourceCulture);
            }
        }
        
        internal static string AppStep1SteelThickness {
            get {
                return ResourceManager.GetString("AppStep1SteelThickness", resourceCulture);
            }
        }
        
        internal static string AppStep2DieEntryRadius {
            get {
                return ResourceManager.GetString("AppStep2DieEntryRadius", resourceCulture);
            }
        }
        
        internal static string AppStep2DieWidth {
            get {
                return ResourceManager.GetString("AppStep2DieWidth", resourceCulture);
            }
        }
        
        internal static string AppStep2LblDieType {
            get {
                return ResourceManager.GetString("AppStep2LblDieType", resourceCulture);
            }
        }
        
        internal static string AppStep2LblLowerToolInput {
            get {
                return ResourceManager.GetString("AppStep2LblLowerToolInput", resourceCulture);
            }
        }
        
        internal static string AppStep2LblUpperToolInput {
            get {
                return ResourceManager.GetString("AppStep2LblUpperToolInput", resourceCulture);
            }
        }
        
        internal static string AppStep2PunchRadius {
            get {
                return ResourceManager.GetString("AppStep2PunchRadius", resourceCulture);
            }
        }
        
        internal static string AppStep3OpeningAngle {
            get {
                return ResourceManager.GetString("AppStep3OpeningAngle", resourceCulture);
            }
        }
        
        internal static string BendCalcDieType_Ordinary {
            get {
                return ResourceManager.GetString("BendCalcDieType_Ordinary", resourceCulture);
            }
        }
        
        internal static string BendCalcDieType_Trumpf {
            get {
                return ResourceManager.GetString("BendCalcDieType_Trumpf", resourceCulture);
            }
        }
        
        internal static string BendCalcDieType_WILA {
            get {
                return ResourceManager.GetString("BendCalcDieType_WILA", resourceCulture);
            }
        }
        
        internal static string BendCalcUnit_Angle_degr {
            get {
                return ResourceManager.GetString("BendCalcUnit_Angle_degr", resourceCulture);
            }
        }
        
        internal static string BendCalcUnit_Imperial_inch_in {
            get {
                return ResourceManager.GetString("BendCalcUnit_Imperial_inch_in", resourceCulture);
            }
        }
        
        internal static string BendCalcUnit_Imperial_Pound_lbf {
            get {
                return ResourceManager.GetString("BendCalcUnit_Imperial_Pound_lbf", resourceCulture);
            }
        }
        
        internal static string BendCalcUnit_Metric_KiloNewtonPerMeter_Kn_m {
            get {
                return ResourceManager.GetString("BendCalcUnit_Metric_KiloNewtonPerMeter_Kn_m", resourceCulture);
            }
        }
        
        internal static string BendCalcUnit_Metric_KiloNewton_kN {
            get {
                return ResourceManager.GetString("BendCalcUnit_Metric_KiloNewton_kN", resourceCulture);
            }
        }
        
        internal static string BendCalcUnit_Metric_Millimeter_mm {
            get {
                return ResourceManager.GetString("BendCalcUnit_Metric_Millimeter_mm", resourceCulture);
            }
        }
        
        internal static string BendCalcUnit_Metric_Newton_N {
            get {
                return ResourceManager.GetString("BendCalcUnit_Metric_Newton_N", resourceCulture);
            }
        }
        
        internal static string BendCalcUnit_Metric_TonsPerMeter_t_m {
            get {
                return ResourceManager.GetString("BendCalcUnit_Metric_TonsPerMeter_t_m", resourceCulture);
            }
        }
        
        internal static string BendCalcUnit_Metric_Tons_t {
            get {
                return ResourceManager.GetString("BendCalcUnit_Metric_Tons_t", resourceCulture);
            }
        }
        
        internal static string BendCalcUnit_Percentage {
            get {
                return ResourceManager.GetString("BendCalcUnit_Percentage", resourceCulture);
            }
        }
        
        internal static string BendCalcSteelGrade_Duroxite_100 {
            get {
                return ResourceManager.GetString("BendCalcSteelGrade_Duroxite_100", resourceCulture);
            }
        }
        
        internal static string BendCalcSteelGrade_Hardox_400 {
            get {
                return ResourceManager.GetString("BendCalcSteelGrade_Hardox_400", resourceCulture);
            }
        }
        
        internal static string BendCalcSteelGrade_Hardox_450 {
            get {
                return ResourceManager.GetString("BendCalcSteelGrade_Hardox_450", resourceCulture);
            }
        }
        
        internal static string BendCalcSteelGrade_Hardox_500 {
            get {
                return ResourceManager.GetString("BendCalcSteelGrade_Hardox_500", resourceCulture);
            }
        }
        
        internal static string BendCalcSteelGrade_Hardox_550 {
            get {
                return ResourceManager.GetString("BendCalcSteelGrade_Hardox_550", resourceCulture);
            }
        }
        
        internal static string BendCalcSteelGrade_Hardox_600 {
            get {
                return ResourceManager.GetString("BendCalcSteelGrade_Hardox_600", resourceCulture);
            }
        }
        
        internal static string BendCalcSteelGrade_Hardox_Extreme {
            get {
                return ResourceManager.GetString("BendCalcSteelGrade_Hardox_Extreme", resourceCulture);
            }
        }
        
        internal static string BendCalcSteelGrade_Hardox_HiTuf {
            get {
                return ResourceManager.GetString("BendCalcSteelGrade_Hardox_HiTuf", resourceCulture);
            }
        }
        
        internal static string BendCalcSteelGrade_Mild_Steel {
            get {
                return ResourceManager.GetString("BendCalcSteelGrade_Mild_Steel", resourceCulture);
            }
        }
        
        internal static string BendCalcSteelGrade_Strenx_700 {
            get {
                return ResourceManager.GetString("BendCalcSteelGrade_Strenx_700", resourceCulture);
            }
        }
        
        internal static string BendCalcSteelGrade_Strenx_900 {
            get {
                return ResourceManager.GetString("BendCalcSteelGrade_Strenx_900", resourceCulture);
            }
        }
        
        internal static string CalcuationSavedToasterMsg {
            get {
                return ResourceManager.GetString("CalcuationSavedToasterMsg", resourceCulture);
            }
        }
        
        internal static string CalculationWasShared {
            get {
                return ResourceManager.GetString("CalculationWasShared", resourceCulture);
            }
        }
        
        internal static string Language_CN {
            get {
                return ResourceManager.GetString("Language_CN", resourceCulture);
            }
        }
        
        internal static string Language_CZ {
            get {
                return ResourceManager.GetString("Language_CZ", resourceCulture);
            }
        }
        
        internal static string Language_DE {
            get {
                return ResourceManager.GetString("Language_DE", resourceCulture);
            }
        }
        
        internal static string Language_EN {
            get {
                return ResourceManager.GetString("Language_EN", resourceCulture);
            }
        }
        
        internal static string Language_ES {
            get {
                return ResourceManager.GetString("Language_ES", resourceCulture);
            }
        }
        
        internal static string Language_FI {
            get {
                return ResourceManager.GetString("Language_FI", resourceCulture);
            }
        }
        
        internal static string Language_FR {
            get {
                return ResourceManager.GetString("Language_FR", resourceCulture);
            }
        }
        
        internal static string Language_HU {
            get {
                return ResourceManager.GetString("Language_HU", resourceCulture);
            }
        }
        
        internal static string Language_IT {
            get {
                return ResourceManager.GetString("Language_IT", resourceCulture);
            }
        }
        
        internal static string Language_JP {
            get {
                return ResourceManager.GetString("Language_JP", resourceCulture);
            }
        }
        
        internal static string Language_KR {
            get {
                return ResourceManager.GetString("Language_KR", resourceCulture);
            }
        }
        
        internal static string Language_NL {
            get {
                return ResourceManager.GetString("Language_NL", resourceCulture);
            }
        }
        
        internal static string Language_PL {
            get {
                return ResourceManager.GetString("Language_PL", resourceCulture);
            }
        }
        
        internal static string Language_PT {
            get {
                return ResourceManager.GetString("Language_PT", resourceCulture);
            }
        }
        
        internal static string Language_RU {
            get {
                return ResourceManager.GetString("Language_RU", resourceCulture);
            }
        }
        
        internal static string Language_SE {
            get {
                return ResourceManager.GetString("Language_SE", resourceCulture);
            }
        }
        
        internal static string Language_TR {
            get {
                return ResourceManager.GetString("Language_TR", resourceCulture);
            }
        }
        
        internal static string MeasurementUnitImperial {
            get {
                return ResourceManager.GetString("MeasurementUnitImperial", resourceCulture);
            }
        }
        
        internal static string MeasurementUnitMetric {
            get {
                return ResourceManager.GetString("MeasurementUnitMetric", resourceCulture);
            }
        }
        
        internal static string ResultChartLblAfterUpgrading {
            get {
                return ResourceManager.GetString("ResultChartLblAfterUpgrading", resourceCulture);
            }
        }
        
        internal static string ResultChartLblBeforeUpgrading {
            get {
                return ResourceManager.GetString("ResultChartLblBeforeUpgrading", resourceCulture);
            }
        }
        
        internal static string ResultEstimatedServiceLifeIncreaseTimesPostsign {
            get {
                return ResourceManager.GetString("ResultEstimatedServiceLifeIncreaseTimesPostsign", resourceCulture);
            }
        }
        
        internal static string WelcomeHeader {
            get {
                return ResourceManager.GetString("WelcomeHeader", resourceCulture);
            }
        }
        
        internal static string WelcomeHeaderSmall {
            get {
                return ResourceManager.GetString("WelcomeHeaderSmall", resourceCulture);
            }
        }
        
        internal static string WelcomeText {
            get {
                return ResourceManager.GetString("WelcomeText", resourceCulture);
            }
        }
        
        internal static string BendCalcUnit_Imperial_ShortTons_ST {
            get {
                return ResourceManager.GetString("BendCalcUnit_Imperial_ShortTons_ST", resourceCulture);
            }
        }
        
        internal static string AppStep1BendDirectionAlong {
            get {
                return ResourceManager.GetString("AppStep1BendDirectionAlong", resourceCulture);
            }
        }
        
        internal static string AppStep1BendDirectionTransverse {
            get {
                return ResourceManager.GetString("AppStep1BendDirectionTransverse", resourceCulture);
            }
        }
        
        internal static string AppStep2DieAngle {
            get {
                return ResourceManager.GetString("AppStep2DieAngle", resourceCulture);
            }
        }
        
        internal static string AppStep2LblDieWidthMinRecom {
            get {
                return ResourceManager.GetString("AppStep2LblDieWidthMinRecom", resourceCulture);
            }
        }
        
        internal static string DieWidthErrorTooTight {
            get {
                return ResourceManager.GetString("DieWidthErrorTooTight", resourceCulture);
            }
        }
        
        internal static string DieWidthErrorTooTightRiskOfCoining {
            get {
                return ResourceManager.GetString("DieWidthErrorTooTightRiskOfCoining", resourceCulture);
            }
        }
        
        internal static string DieWidthWarningForceMayBeUnderestimated {
            get {
                return ResourceManager.GetString("DieWidthWarningForceMayBeUnderestimated", resourceCulture);
            }
        }
        
        internal static string DieWidthWarningTooWide {
            get {
                return ResourceManager.GetString("DieWidthWarningTooWide", resourceCulture);
            }
        }
        
        internal static string AppStep2LblDieEntryRadiusMinRecom {
            get {
                return ResourceManager.GetString("AppStep2LblDieEntryRadiusMinRecom", resourceCulture);
            }
        }
        
        internal static string AppStep2LblPunchRadiusMinRecom {
            get {
                return ResourceManager.GetString("AppStep2LblPunchRadiusMinRecom", resourceCulture);
            }
        }
        
        internal static string DieEntryRadiusErrorMaterialTooThickForDie {
            get {
                return ResourceManager.GetString("DieEntryRadiusErrorMaterialTooThickForDie", resourceCulture);
            }
        }
        
        internal static string DieEntryRadiushWarningCouldBeToSmall {
            get {
                return ResourceManager.GetString("DieEntryRadiushWarningCouldBeToSmall", resourceCulture);
            }
        }
        
        internal static string PunchRadiusErrorTooLargeForDie {
            get {
                return ResourceManager.GetString("PunchRadiusErrorTooLargeForDie", resourceCulture);
            }
        }
        
        internal static string PunchRadiusErrorTooSmall {
            get {
                return ResourceManager.GetString("PunchRadiusErrorTooSmall", resourceCulture);
            }
        }
        
        internal static string PunchRadiusWarningSmallerThanRecommended {
            get {
                return ResourceManager.GetString("PunchRadiusWarningSmallerThanRecommended", resourceCulture);
            }
        }
        
        internal static string TargetBendingAngleErrorBottomingTheTool {
            get {
                return ResourceManager.GetString("TargetBendingAngleErrorBottomingTheTool", resourceCulture);
            }
        }
        
        internal static string InfoBendLengthTitle {
            get {
                return ResourceManager.GetString("InfoBendLengthTitle", resourceCulture);
            }
        }
        
        internal static string InfoDieTypeTitle {
            get {
                return ResourceManager.GetString("InfoDieTypeTitle", resourceCulture);
            }
        }
        
        internal static string InfoDieAngleTitle {
            get {
                return ResourceManager.GetString("InfoDieAngleTitle", resourceCulture);
            }
        }
        
        internal static string InfoDieEntryRadiusTitle {
            get {
                return ResourceManager.GetString("InfoDieEntryRadiusTitle", resourceCulture);
            }
        }
        
        internal static string InfoDieWidthTitle {
            get {
                return ResourceManager.GetString("InfoDieWidthTitle", resourceCulture);
            }
        }
        
        internal static string InfoFrictionTitle {
            get {
                return ResourceManager.GetString("InfoFrictionTitle", resourceCulture);
            }
        }
        
        internal static string InfoOpeningAngleTitle {
            get {
                return ResourceManager.GetString("InfoOpeningAngleTitle", resourceCulture);
            }
        }
        
        internal static string InfoPunchRadiusTitle {
            get {
                return ResourceManager.GetString("InfoPunchRadiusTitle", resourceCulture);
            }
        }
        
        internal static string InfoBendDirectionTitle {
            get {
                return ResourceManager.GetString("InfoBendDirectionTitle", resourceCulture);
            }
        }
        
        internal static string AppResultsLblFriction {
            get {
                return ResourceManager.GetString("AppResultsLblFriction", resourceCulture);
            }
        }
        
        internal static string AppResultsLblFrictionHigh {
            get {
                return ResourceManager.GetString("AppResultsLblFrictionHigh", resourceCulture);
            }
        }
        
        internal static string AppResultsLblFrictionLow {
            get {
                return ResourceManager.GetString("AppResultsLblFrictionLow", resourceCulture);
            }
        }
        
        internal static string AppResultsLblFrictionMedium {
            get {
                return ResourceManager.GetString("AppResultsLblFrictionMedium", resourceCulture);
            }
        }
        
        internal static string InfoTextDieHeader1 {
            get {
                return ResourceManager.GetString("InfoTextDieHeader1", resourceCulture);
            }
        }
        
        internal static string InfoTextDieHeader2 {
            get {
                return ResourceManager.GetString("InfoTextDieHeader2", resourceCulture);
            }
        }
        
        internal static string InfoTextDieWidth {
            get {
                return ResourceManager.GetString("InfoTextDieWidth", resourceCulture);
            }
        }
        
        internal static string ResultsBendDirectionAlong {
            get {
                return ResourceManager.GetString("ResultsBendDirectionAlong", resourceCulture);
            }
        }
        
        internal static string ResultsBendDirectionTransverse {
            get {
                return ResourceManager.GetString("ResultsBendDirectionTransverse", resourceCulture);
            }
        }
        
        internal static string OpenSavedChangeToImperialNotification {
            get {
                return ResourceManager.GetString("OpenSavedChangeToImperialNotification", resourceCulture);
            }
        }
        
        internal static string OpenSavedChangeToMetricNotification {
            get {
                return ResourceManager.GetString("OpenSavedChangeToMetricNotification", resourceCulture);
            }
        }
        
        internal static string AppStep1LblSteelBrand {
            get {
                return ResourceManager.GetString("AppStep1LblSteelBrand", resourceCulture);
            }
        }
        
        internal static string AppStep1PickerSteelBrandLabel {
            get {
                return ResourceManager.GetString("AppStep1PickerSteelBrandLabel", resourceCulture);
            }
        }
        
        internal static string InfoLblBendDirectionAlong {
            get {
                return ResourceManager.GetString("InfoLblBendDirectionAlong", resourceCulture);
            }
        }
        
        internal static string InfoLblBendDirectionTransverse {
            get {
                return ResourceManager.GetString("InfoLblBendDirectionTransverse", resourceCulture);
            }
        }
        
        internal static string InfoLblHeadingRollingDirection {
            get {
                return ResourceManager.GetString("InfoLblHeadingRollingDirection", resourceCulture);
            }
        }
        
        internal static string InfoLblSubHeadingNonStampedPlates {
            get {
                return ResourceManager.GetString("InfoLblSubHeadingNonStampedPlates", resourceCulture);
            }
        }
        
        internal static string InfoLblSubHeadingSheet {
            get {
                return ResourceManager.GetString("InfoLblSubHeadingSheet", resourceCulture);
            }
        }
        
        internal static string InfoLblSubHeadingStampedPlates {
            get {
                return ResourceManager.GetString("InfoLblSubHeadingStampedPlates", resourceCulture);
            }
        }
        
        internal static string InfoLblTextNonStampedPlates {
            get {
                return ResourceManager.GetString("InfoLblTextNonStampedPlates", resourceCulture);
            }
        }
        
        internal static string InfoLblTextSheet {
            get {
                return ResourceManager.GetString("InfoLblTextSheet", resourceCulture);
            }
        }
        
        internal static string InfoLblTextStampedPlates {
            get {
                return ResourceManager.GetString("InfoLblTextStampedPlates", resourceCulture);
            }
        }
        
        internal static string BendCalcUnit_Imperial_ShortTonsPerFeet_ST_ft {
            get {
                return ResourceManager.GetString("BendCalcUnit_Imperial_ShortTonsPerFeet_ST_ft", resourceCulture);
            }
        }
        
        internal static string ResultsBendForceAccuracyDetails {
            get {
                return ResourceManager.GetString("ResultsBendForceAccuracyDetails", resourceCulture);
            }
        }
        
        internal static string InfoTextDieHeader3 {
            get {
                return ResourceManager.GetString("InfoTextDieHeader3", resourceCulture);
            }
        }
        
        internal static string AppStep2DieDepth {
            get {
                return ResourceManager.GetString("AppStep2DieDepth", resourceCulture);
            }
        }
        
        internal static string TargetBendingAngleWarningRiskOfBottomingTheTool {
            get {
                return ResourceManager.GetString("TargetBendingAngleWarningRiskOfBottomingTheTool", resourceCulture);
            }
        }
        
        internal static string InfoLblFrictionHighHeader {
            get {
                return ResourceManager.GetString("InfoLblFrictionHighHeader", resourceCulture);
            }
        }
        
        internal static string InfoLblFrictionHighText {
            get {
                return ResourceManager.GetString("InfoLblFrictionHighText", resourceCulture);
            }
        }
        
        internal static string InfoLblFrictionLowHeader {
            get {
                return ResourceManager.GetString("InfoLblFrictionLowHeader", resourceCulture);
            }
        }
        
        internal static string InfoLblFrictionLowText {
            get {
                return ResourceManager.GetString("InfoLblFrictionLowText", resourceCulture);
            }
        }
        
        internal static string InfoLblFrictionMediumHeader {
            get {
                return ResourceManager.GetString("InfoLblFrictionMediumHeader", resourceCulture);
            }
        }
        
        internal static string InfoLblFrictionMediumText {
            get {
                return ResourceManager.GetString("InfoLblFrictionMediumText", resourceCulture);
            }
        }
        
        internal static string InfoLblFrictionSubHeader {
            get {
                return ResourceManager.GetString("InfoLblFrictionSubHeader", resourceCulture);
            }
        }
        
        internal static string TargetBendingAngleWarningTooTightDieWidth {
            get {
                return ResourceManager.GetString("TargetBendingAngleWarningTooTightDieWidth", resourceCulture);
            }
        }
        
        internal static string InfoTextImageDieAngle {
            get {
                return ResourceManager.GetString("InfoTextImageDieAngle", resourceCulture);
            }
        }
        
        internal static string InfoTextImageDieEntry {
            get {
                return ResourceManager.GetString("InfoTextImageDieEntry", resourceCulture);
            }
        }
        
        internal static string InfoTextImageDieEntryRadius {
            get {
                return ResourceManager.GetString("InfoTextImageDieEntryRadius", resourceCulture);
            }
        }
        
        internal static string InfoTextImageDieWidth {
            get {
                return ResourceManager.GetString("InfoTextImageDieWidth", resourceCulture);
            }
        }
        
        internal static string InfoTextImagePunchRadius {
            get {
                return ResourceManager.GetString("InfoTextImagePunchRadius", resourceCulture);
            }
        }
        
        internal static string ResultImageTextBendLength {
            get {
                return ResourceManager.GetString("ResultImageTextBendLength", resourceCulture);
            }
        }
        
        internal static string ResultImageTextDieAngle {
            get {
                return ResourceManager.GetString("ResultImageTextDieAngle", resourceCulture);
            }
        }
        
        internal static string ResultImageTextDieEntryRadius {
            get {
                return ResourceManager.GetString("ResultImageTextDieEntryRadius", resourceCulture);
            }
        }
        
        internal static string ResultImageTextDieWidth {
            get {
                return ResourceManager.GetString("ResultImageTextDieWidth", resourceCulture);
            }
        }
        
        internal static string ResultImageTextFinalOpeningAngleAfterUnloading {
            get {
                return ResourceManager.GetString("ResultImageTextFinalOpeningAngleAfterUnloading", resourceCulture);
            }
        }
        
        internal static string ResultImageTextMaximumBendForce {
            get {
                return ResourceManager.GetString("ResultImageTextMaximumBendForce", resourceCulture);
            }
        }
        
        internal static string ResultImageTextMinimumDieDepth {
            get {
                return ResourceManager.GetString("ResultImageTextMinimumDieDepth", resourceCulture);
            }
        }
        
        internal static string ResultImageTextMinimumFlangeHeight {
            get {
                return ResourceManager.GetString("ResultImageTextMinimumFlangeHeight", resourceCulture);
            }
        }
        
        internal static string ResultImageTextOpeningAngleAtMaximumStroke {
            get {
                return ResourceManager.GetString("ResultImageTextOpeningAngleAtMaximumStroke", resourceCulture);
            }
        }
        
        internal static string ResultImageTextPunchDepth {
            get {
                return ResourceManager.GetString("ResultImageTextPunchDepth", resourceCulture);
            }
        }
        
        internal static string ResultImageTextPunchRadius {
            get {
                return ResourceManager.GetString("ResultImageTextPunchRadius", resourceCulture);
            }
        }
        
        internal static string ResultImageTextSpringback {
            get {
                return ResourceManager.GetString("ResultImageTextSpringback", resourceCulture);
            }
        }
        
        internal static string ResultImageTextSteelThickness {
            get {
                return ResourceManager.GetString("ResultImageTextSteelThickness", resourceCulture);
            }
        }
        
        internal static string Language_ID {
            get {
                return ResourceManager.GetString("Language_ID", resourceCulture);
            }
        }
        
        internal static string Language_TH {
            get {
                return ResourceManager.GetString("Language_TH", resourceCulture);
            }
        }
        
        internal static string FrontPageSaveNameOpeningAngle {
            get {
                return ResourceManager.GetString("FrontPageSaveNameOpeningAngle", resourceCulture);
            }
        }
    }
}
