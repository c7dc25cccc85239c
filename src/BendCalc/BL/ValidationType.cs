/*
 * Input validation outcome: acceptable, or a warning or error at the minimum or maximum.
 */
namespace SELROZA.BendCalc.BendCalc.BL
{
	public enum ValidationType
	{
		AllOK,
		WarningMin,
		WarningMax,
		ErrorMax,
		ErrorMin
	}
}
