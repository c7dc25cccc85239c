/*
 * Time units covering hours, days, months and years.
 */
namespace SELROZA.BendCalc.BendCalc.Data
{
	public enum BendCalcTimeUnitType
	{
		Hours,
		Days,
		Months,
		Years
	}
}
