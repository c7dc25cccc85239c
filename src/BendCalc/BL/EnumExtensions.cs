/*
 * Gives an enum value its translated display name.
 */
using System;
using SELROZA.BendCalc.Translations;

namespace SELROZA.BendCalc.BendCalc.BL
{
    public static class EnumExtensions
    {
        public static string GetDisplayName(this Enum e)
        {
            // Looks up TypeName_Value, e.g. Unit.Metric → Unit_Metric; a null or blank translation
            // yields [[Metric]].
            string result = TranslatorBendCalc.Instance.Translate(e.GetType().Name + "_" + e);
            if (!string.IsNullOrWhiteSpace(result))
            {
                return result;
            }
            else
            {
                return $"[[{e}]]";
            }
        }
    }
}
