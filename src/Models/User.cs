/*
 * Holds the user's profile, verification flags, device details, unit choice and approval dates,
 * with one derived flag.
 */
using System;

namespace SELROZA.BendCalc.Models
{
    public class User
    {
        public int Id { get; set; }
        public string Culture { get; set; }
        public Guid LongId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Company { get; set; }
        public string Country { get; set; }
        public bool EmailVerified { get; set; }
        /// <summary>
        /// Read-only negation of EmailVerified; it changes only when EmailVerified does.
        /// </summary>
        public bool EmailNotVerified => !EmailVerified;
        public Guid RegistrationId { get; set; }
        public bool RegistrationVerified { get; set; }
        public string DeviceIdiom { get; set; }
        public string DeviceName { get; set; }
        public string AppName { get; set; }
        public bool IsValid { get; set; }
        /// <summary>
        /// LocalState.ClearCalculation copies this into each new calculation's unit fields.
        /// </summary>
        public Unit SelectedUnit { get; set; }
        /// <summary>
        /// Marketing message approval
        /// </summary>
        public DateTime? MarketingApprovedDate { get; set; }
        /// <summary>
        /// Non-nullable, unlike the marketing date, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime TermsApprovedDate { get; set; }
    }
}
