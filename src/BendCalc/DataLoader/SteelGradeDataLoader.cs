/*
 * Reads the steel grade list from a JSON file embedded in this assembly and deserializes it with
 * Json.NET into BendCalcSteelGrade objects. When the file holds only whitespace, it returns an
 * empty list instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;
using SELROZA.BendCalc.BendCalc.Data;
using Newtonsoft.Json;

namespace SELROZA.BendCalc.BendCalc.DataLoader
{
    public static class SteelGradeDataLoader
    {
        public static List<BendCalcSteelGrade> LoadSteelGradeData()
        {
            string referenceFileName = "extractedReferenceData.json";

            var assembly = typeof(SteelGradeDataLoader).GetTypeInfo().Assembly;
            var resourceNames = assembly.GetManifestResourceNames();

            // Manifest resource names usually carry a namespace prefix, so the name is matched by
            // substring. First throws InvalidOperationException if no name contains it.
            referenceFileName = resourceNames.First(x => x.Contains(referenceFileName));

            var stream = assembly.GetManifestResourceStream(referenceFileName);
            string text = "";
            using (var reader = new StreamReader(stream))
            {
                text = reader.ReadToEnd();
            }

            if (!string.IsNullOrWhiteSpace(text))
            {
                return JsonConvert.DeserializeObject(text, typeof(List<BendCalcSteelGrade>)) as List<BendCalcSteelGrade>;
            }
            else
            {
                return new List<BendCalcSteelGrade>();
            }
        }
    }
}
