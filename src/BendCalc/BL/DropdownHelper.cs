/*
 * Maps between picker positions and the steel grades in
 * BendCalcCalculation.Instance.SteelGrades.DataFromExcel, and between die picker positions and
 * BendCalcDieType. Grades are grouped by GroupName, which feeds the brand picker, and a grade's
 * picker index is its position within its group in source order. SteelGradesStringList,
 * SteelIndexToSteelGrade and SteelGradeToDropdownIndex therefore agree only when they are given
 * the same brand. Lookups return null or -1 when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELROZA.BendCalc.BendCalc.Data;

namespace SELROZA.BendCalc.BendCalc.BL
{
	public static class DropdownHelper
	{
		/// <summary>
		/// A blank or whitespace filter lists every grade title; otherwise it lists only grades
		/// whose GroupName equals the filter exactly, case-sensitively.
		/// </summary>
		public static List<string> SteelGradesStringList(string filterGroupName)

		{
			List<string> stringList = new List<string>();
			foreach (BendCalcSteelGrade steelGrade in BendCalcCalculation.Instance.SteelGrades.DataFromExcel)
			{
				if (String.IsNullOrWhiteSpace(filterGroupName))
				{
					stringList.Add(steelGrade.SteelGradeTitle);
				}
				else if (filterGroupName.Equals(steelGrade.GroupName))
				{
					stringList.Add(steelGrade.SteelGradeTitle);
				}
			}

			return stringList;
		}


		/// <summary>
		/// Returns the distinct group names in first-seen order, so groups A, B, A, C give [A, B,
		/// C]; the list is rebuilt on every call.
		/// </summary>
		public static List<string> SteelBrandsStringList()

		{
			List<string> stringList = new List<string>();
			foreach (BendCalcSteelGrade steelGrade in BendCalcCalculation.Instance.SteelGrades.DataFromExcel)
			{
				if (!stringList.Any(x => x.Equals(steelGrade.GroupName)))
				{
					stringList.Add(steelGrade.GroupName);
				}
			}

			return stringList;
		}

		public static string SteelBrandIndexToSteelBrand(int index)

		{
			List<string> steelBrands = SteelBrandsStringList();
			if (index < 0 || index >= steelBrands.Count)
				return null;

			return steelBrands[index];
		}

		public static BendCalcSteelGrade SteelIndexToSteelGrade(int index, string steelBrand)

		{
			// This bound is checked against the whole list, before any brand filter is applied.
			if (index < 0 || index >= BendCalcCalculation.Instance.SteelGrades.DataFromExcel.Count)
				return null;

			if (String.IsNullOrWhiteSpace(steelBrand))
				return BendCalcCalculation.Instance.SteelGrades.DataFromExcel[index];

			// With a brand given, the index is a position among that brand's grades, which matches
			// SteelGradesStringList(brand).
			List<BendCalcSteelGrade> grades =
				BendCalcCalculation.Instance.SteelGrades.DataFromExcel.FindAll(x => x.GroupName.Equals(steelBrand));
			if (index >= grades.Count || grades == null)
				return null;
			return grades[index];
		}

		public static int SteelGradeToDropdownIndex(BendCalcSteelGrade grade)

		{
			if (grade == null)
				return -1;

			// Returns the grade's position within its own group, or -1 if no grade in that group
			// has the same InternalName.
			List<BendCalcSteelGrade> grades = BendCalcCalculation.Instance.SteelGrades.DataFromExcel.FindAll(
				x => x.GroupName.Equals(grade.GroupName));
			return grades.FindIndex(x => x.InternalName.Equals(grade.InternalName));
		}

		public static int SteelGradeBrandToDropdownIndex(string brand)

		{
			if (brand == null)
				return -1;

			List<string> steelBrands = SteelBrandsStringList();
			return steelBrands.FindIndex(
				x => x.Equals(brand));
		}


		public static BendCalcSteelGrade SteelInternalNameToSteelGrade(string internalName)

		{
			if (String.IsNullOrWhiteSpace(internalName))
				return null;
			return BendCalcCalculation.Instance.SteelGrades.DataFromExcel.Find(x => x.InternalName.Equals(internalName));
		}

		public static BendCalcDieType DieIndexToEnum(int index)

		{
			// A direct cast, so 0 is Ordinary, 1 is Trumpf and 2 is WILA, following the enum's
			// declaration order.
			return (BendCalcDieType)index;
		}

		public static List<string> DieEnumListToStringList()

		{
			List<string> stringList = new List<string>();

			// Enum.GetValues returns values in ascending numeric order, so list position i
			// corresponds to DieIndexToEnum(i).
			Array enumArr = Enum.GetValues(typeof(BendCalcDieType));
			foreach (BendCalcDieType dieType in enumArr)
			{
				{
					stringList.Add(dieType.GetDisplayName());
				}
			}

			return stringList;
		}

		public static string DieEnumIndexToString(int enumIndex)
		{
			return DieIndexToEnum(enumIndex).GetDisplayName();
		}
	}
}
