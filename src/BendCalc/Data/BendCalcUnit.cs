/*
 * Measurement units for lengths, forces, force per length, angles and percentages, in metric and
 * imperial variants.
 */
namespace SELROZA.BendCalc.BendCalc.Data
{
	public enum BendCalcUnit
	{
		Metric_Millimeter_mm,
		Metric_Newton_N,
		Metric_KiloNewton_kN,
		Metric_KiloNewtonPerMeter_Kn_m,
		Metric_Tons_t,
		Metric_TonsPerMeter_t_m,
		Angle_degr,
		Percentage,
		Imperial_inch_in,
		Imperial_Pound_lbf,
		Imperial_ShortTons_ST,
		Imperial_ShortTonsPerFeet_ST_ft
	}
}
