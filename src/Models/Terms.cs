/*
 * Holds terms and privacy text with id, version and timestamp; no logic.
 */
using System;

namespace SELROZA.BendCalc.Models
{
    public class Terms
    {
        public int Id { get; set; }
        public DateTime TimeStamp { get; set; }
        public string Version { get; set; }
        public string Text { get; set; }
        public string PrivacyText { get; set; }
    }
}
