/*
 * Persists flags, the user, the terms and saved bend calculations in Xamarin.Forms
 * Application.Properties, with objects stored as Newtonsoft.Json strings. Each reader checks for
 * its key first and returns false, a new object or an empty list when the key is absent. Writers
 * update the dictionary and then await SavePropertiesAsync. The Store methods read the value back
 * through the matching reader. Saved calculations are kept as one JSON list under a single key, so
 * any change rewrites the whole list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SELROZA.BendCalc.Models;
using Xamarin.Forms;
using static Xamarin.Forms.Application;
using JsonConvert = Newtonsoft.Json.JsonConvert;

namespace SELROZA.BendCalc.Extensions
{
    public static class DevicePropertyStorageExtension
    {
        /// <summary>
        /// Keys into Application.Properties; each value is either a bool flag or a JSON string.
        /// </summary>
        private const string EMAIL_VERIFIED = "EmailVerified";
        private const string SKIP_WELCOME = "SkipWelcome";
        private const string USERDATA = "UserData";
        private const string TERMDATA = "TermData";
        private const string HIDE_UNITNOTI = "UnitNoti";

        private const string SAVED_CALCULATIONS = "BendCalcSavedCalculations";

        public static bool EmailVerified()
        {
            if (!Current.Properties.ContainsKey(EMAIL_VERIFIED)) return false;
            // The cast assumes a bool is stored; a value of any other type throws
            // InvalidCastException.
            return (bool) Current.Properties[EMAIL_VERIFIED];
        }

        public static async Task<bool> SetSkipWelcome()
        {
            Current.Properties[SKIP_WELCOME] = true;
            await Current.SavePropertiesAsync();
            // Reads the flag back, so after the assignment above this returns true.
            return SkipWelcome();
        }

        /// <summary>
        /// Removes the key only from the in-memory dictionary, and EmailVerified then reports
        /// false. The removal is written to storage only by a later SavePropertiesAsync call.
        /// </summary>
        public static void EmailNeedsToBeReValidated()
        {
            if (Current.Properties.ContainsKey(EMAIL_VERIFIED))
            {
                Current.Properties.Remove(EMAIL_VERIFIED);
            }
        }

        public static bool SkipWelcome()
        {
            if (!Current.Properties.ContainsKey(SKIP_WELCOME)) return false;
            return (bool) Current.Properties[SKIP_WELCOME];
        }

        public static User UserFromDevice()
        {
            if (!Current.Properties.ContainsKey(USERDATA))
            {
                return new User();
            }
            return (User) JsonConvert.DeserializeObject(Current.Properties[USERDATA].ToString(), typeof(User));
        }

        /// <summary>
        /// Fire-and-forget form of StoreUserToDevice; as async void, the caller cannot await it.
        /// </summary>
        public static async void SaveUserToDeviceStorage(User user)
        {
            await StoreUserToDevice(user);
        }

        public static async Task<User> StoreUserToDevice(User user)
        {
            Current.Properties[USERDATA] = JsonConvert.SerializeObject(user);
            await Current.SavePropertiesAsync();
            // The returned User is a new instance deserialized from the stored JSON, not the
            // argument passed in.
            return UserFromDevice();
        }

        public static Terms TermsFromDevice()
        {
            if (!Current.Properties.ContainsKey(TERMDATA))
            {
                return new Terms();
            }
            return (Terms)JsonConvert.DeserializeObject(Current.Properties[TERMDATA].ToString(), typeof(Terms));
        }

        public static async void SaveTermsToDeviceStorage(Terms terms)
        {
            await StoreTermsToDevice(terms);
        }

        public static async Task<Terms> StoreTermsToDevice(Terms terms)
        {
            Current.Properties[TERMDATA] = JsonConvert.SerializeObject(terms);
            await Current.SavePropertiesAsync();
            return TermsFromDevice();
        }


        public static async void HideUnitNotification()
        {
            Current.Properties[HIDE_UNITNOTI] = true;
            await Current.SavePropertiesAsync();
        }

        public static bool ShowUnitNotification()
        {
            // Only whether the key exists matters; the stored true is never read, so once hidden
            // the notification stays hidden.
            return !Current.Properties.ContainsKey(HIDE_UNITNOTI);
        }

        public static async Task StoreBendCalculationToDevice(Calculation calculation)
        {
            if (!Current.Properties.ContainsKey(SAVED_CALCULATIONS))
            {
                var calculations = new List<Calculation>() {calculation};
                Current.Properties[SAVED_CALCULATIONS] = JsonConvert.SerializeObject(calculations);
            }
            else
            {
                // Deserializes, appends to and reserializes the whole list. For example, two saved
                // entries become one JSON string holding three.
                var calculations = (List<Calculation>)JsonConvert.DeserializeObject(Current.Properties[SAVED_CALCULATIONS].ToString(), typeof(List<Calculation>));
                calculations.Add(calculation);
                Current.Properties[SAVED_CALCULATIONS] = JsonConvert.SerializeObject(calculations);
            }

            await Current.SavePropertiesAsync();
        }

        public static async Task StoreBendCalculationsToDevice(List<Calculation> calculations)
        {
            // Replaces the entire stored list; an empty list is stored as "[]".
            Current.Properties[SAVED_CALCULATIONS] = JsonConvert.SerializeObject(calculations);
            await Current.SavePropertiesAsync();
        }

        public static Calculation BendCalculationFromDevice(int index)
        {
            if (!Current.Properties.ContainsKey(SAVED_CALCULATIONS))
            {
                return new Calculation();
            }

            var calculations = (List<Calculation>)JsonConvert.DeserializeObject(Current.Properties[SAVED_CALCULATIONS].ToString(), typeof(List<Calculation>));

            // An out-of-range index returns a fresh Calculation instead of throwing. For example,
            // index 3 with three saved entries returns new Calculation().
            if (index < 0 || index >= calculations.Count)
            {
                return new Calculation();
            }

            return calculations[index];
        }

        public static List<Calculation> BendCalculationsFromDevice()
        {
            if (!Current.Properties.ContainsKey(SAVED_CALCULATIONS))
            {
                return new List<Calculation>();
            }

            // Every call deserializes new objects, so edits to the returned list are not kept
            // until StoreBendCalculationsToDevice saves them.
            return (List<Calculation>)JsonConvert.DeserializeObject(Current.Properties[SAVED_CALCULATIONS].ToString(), typeof(List<Calculation>));
        }
    }
}
