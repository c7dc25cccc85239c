// Stand-in for the phone platform (stubs/Phone): the alerts that Page.DisplayAlert asks the
// platform for (through MessagingCenter; the app opens no other dialog). They wait here, shown on
// the screen, until `ok`, `cancel` or `back` answers them.
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SELROZA.BendCalc.Phone
{
    public static class Dialogs
    {
        static readonly List<AlertArguments> Open = new List<AlertArguments>();

        static Dialogs() => MessagingCenter.Subscribe<Page, AlertArguments>(Open, Page.AlertSignalName, (page, alert) => Open.Add(alert));

        /// <summary>The alert shown now (the oldest unanswered), or null.</summary>
        public static AlertArguments Current => Open.FirstOrDefault();

        public static IReadOnlyList<AlertArguments> All => Open.ToList();

        /// <summary>Forgets open alerts without answering them (a new app run).</summary>
        internal static void Clear() => Open.Clear();

        /// <summary>`ok` presses the accept button (or the only one), `cancel` the cancel button.</summary>
        public static string Answer(bool ok)
        {
            var alert = Current;
            if (alert == null) return "no dialog open";
            Open.Remove(alert);
            alert.SetResult(ok && alert.Accept != null);
            return null;
        }

        /// <summary>One line that shows the alert.</summary>
        public static string Describe(AlertArguments a)
            => "ALERT " + Q(a.Title) + ": " + Q(a.Message)
               + (a.Accept != null ? " [ok: " + Q(a.Accept) + "]" : "")
               + (a.Cancel != null ? (a.Accept != null ? " [cancel: " : " [ok/cancel: ") + Q(a.Cancel) + "]" : "");

        static string Q(string s) => "\"" + Screen.Flatten(s) + "\"";
    }
}
