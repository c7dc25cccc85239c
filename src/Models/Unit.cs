/*
 * Measurement system choice: metric or imperial.
 */
namespace SELROZA.BendCalc.Models
{
	public enum Unit
	{
		Metric,
		Imperial
	}
}
