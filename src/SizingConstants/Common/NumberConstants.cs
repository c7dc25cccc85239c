/*
 * Holds the double 1 as a named compile-time constant.
 */
namespace SELROZA.BendCalc.SizingConstants.Common
{
    public static class NumberConstants
    {
        public const double ONE = 1d;
    }
}
