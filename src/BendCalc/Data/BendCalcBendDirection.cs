/*
 * The two bend directions for a bend calculation: longitudinal or transverse.
 */
namespace SELROZA.BendCalc.BendCalc.Data
{
	public enum BendCalcBendDirection
	{
		Longitudinal_L,
		Transverse_T
	}
}
