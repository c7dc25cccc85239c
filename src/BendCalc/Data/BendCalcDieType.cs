/*
 * Die types in the die picker, indexed by declaration order 0 to 2.
 */
namespace SELROZA.BendCalc.BendCalc.Data
{
	public enum BendCalcDieType
	{
		Ordinary,
		Trumpf,
		WILA
	}
}
