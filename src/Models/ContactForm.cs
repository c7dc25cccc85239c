/*
 * Plain data holder for a contact message with no logic: sender id, contact type, message text, a
 * flag for using registered details, custom contact fields, and app and device details.
 */
using System;

namespace SELROZA.BendCalc.Models
{
    public class ContactForm
    {
        public Guid SentUserId { get; set; }
        public ContactType ContactType { get; set; }
        public string ContactMeType { get; set; }
        public string Message { get; set; }
        public bool UseMyRegisteredContactDetails { get; set; }
        public string CustomEmail { get; set; }
        public string CustomFirstName { get; set; }
        public string CustomLastName { get; set; }
        public string CustomCompany { get; set; }
        public string CustomCountry { get; set; }
        public string AppName { get; set; }
        public string Device { get; set; }
        public string Idiom { get; set; }
    }
}
