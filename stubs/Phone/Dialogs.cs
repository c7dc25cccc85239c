// Stand-in for the phone platform (stubs/Phone): the alert, action sheet and prompt dialogs that
// Page.DisplayAlert / DisplayActionSheet / DisplayPromptAsync ask the platform for (through
// MessagingCenter). They wait here, shown on the screen, until `ok`, `cancel` or `answer` closes them.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SELROZA.BendCalc.Phone
{
    public enum DialogKind { Alert, ActionSheet, Prompt }

    /// <summary>One open dialog; the app's await ends when it is answered.</summary>
    public sealed class PendingDialog
    {
        internal PendingDialog(DialogKind kind, object arguments) { Kind = kind; Arguments = arguments; }

        public DialogKind Kind { get; }

        /// <summary>The AlertArguments, ActionSheetArguments or PromptArguments of Xamarin.Forms.</summary>
        public object Arguments { get; }

        public string Title => (Arguments as AlertArguments)?.Title ?? (Arguments as ActionSheetArguments)?.Title ?? (Arguments as PromptArguments)?.Title;
        public string Message => (Arguments as AlertArguments)?.Message ?? (Arguments as PromptArguments)?.Message;
        public string Accept => (Arguments as AlertArguments)?.Accept ?? (Arguments as PromptArguments)?.Accept;
        public string Cancel => (Arguments as AlertArguments)?.Cancel ?? (Arguments as ActionSheetArguments)?.Cancel ?? (Arguments as PromptArguments)?.Cancel;
        public string Destruction => (Arguments as ActionSheetArguments)?.Destruction;

        /// <summary>The action sheet's buttons, in order: destruction first (if any), then the others.</summary>
        public IReadOnlyList<string> Buttons
        {
            get
            {
                if (!(Arguments is ActionSheetArguments sheet)) return Array.Empty<string>();
                var list = new List<string>();
                if (sheet.Destruction != null) list.Add(sheet.Destruction);
                if (sheet.Buttons != null) list.AddRange(sheet.Buttons.Where(b => b != null));
                return list;
            }
        }

        /// <summary>One line that shows the dialog.</summary>
        public string Describe()
        {
            string Q(string s) => "\"" + Screen.Flatten(s) + "\"";
            switch (Kind)
            {
                case DialogKind.Alert:
                    return "ALERT " + Q(Title) + ": " + Q(Message)
                        + (Accept != null ? " [ok: " + Q(Accept) + "]" : "")
                        + (Cancel != null ? (Accept != null ? " [cancel: " : " [ok/cancel: ") + Q(Cancel) + "]" : "");
                case DialogKind.ActionSheet:
                    var buttons = Buttons;
                    return "ACTION SHEET " + Q(Title) + ": "
                        + string.Join(" | ", buttons.Select((b, i) => i + " " + Q(b)))
                        + (Cancel != null ? " [cancel: " + Q(Cancel) + "]" : "")
                        + " (answer N)";
                default:
                    var prompt = (PromptArguments)Arguments;
                    return "PROMPT " + Q(Title) + ": " + Q(Message)
                        + (prompt.Placeholder != null ? " placeholder " + Q(prompt.Placeholder) : "")
                        + (prompt.InitialValue != null ? " initial " + Q(prompt.InitialValue) : "")
                        + " [ok: " + Q(Accept) + "] [cancel: " + Q(Cancel) + "] (answer TEXT)";
            }
        }
    }

    /// <summary>The dialogs that the app opened and nobody answered yet (first one is on top... of the queue).</summary>
    public static class Dialogs
    {
        static readonly object Subscriber = new object();
        static readonly List<PendingDialog> Open = new List<PendingDialog>();
        static bool _subscribed;

        /// <summary>The dialog shown now (the oldest unanswered), or null.</summary>
        public static PendingDialog Current => Open.FirstOrDefault();

        public static IReadOnlyList<PendingDialog> All => Open.ToList();

        internal static void Subscribe()
        {
            if (_subscribed) return;
            _subscribed = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (page, args) => Open.Add(new PendingDialog(DialogKind.Alert, args)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName, (page, args) => Open.Add(new PendingDialog(DialogKind.ActionSheet, args)));
            MessagingCenter.Subscribe<Page, PromptArguments>(Subscriber, Page.PromptSignalName, (page, args) => Open.Add(new PendingDialog(DialogKind.Prompt, args)));
        }

        /// <summary>Forgets open dialogs without answering them (a new app run).</summary>
        internal static void Clear() => Open.Clear();

        /// <summary>`ok`: the alert's accept button (or its only button), the prompt's OK with its initial text.</summary>
        public static string Ok()
        {
            var d = Current;
            if (d == null) return "no dialog open";
            switch (d.Arguments)
            {
                case AlertArguments alert:
                    Close(d);
                    alert.SetResult(alert.Accept != null);
                    return null;
                case PromptArguments prompt:
                    Close(d);
                    prompt.SetResult(prompt.InitialValue ?? "");
                    return null;
                default:
                    return "the action sheet needs `answer N` (or `cancel`)";
            }
        }

        /// <summary>`cancel`: the cancel button (or Android's back key on the dialog).</summary>
        public static string CancelCurrent()
        {
            var d = Current;
            if (d == null) return "no dialog open";
            Close(d);
            switch (d.Arguments)
            {
                case AlertArguments alert: alert.SetResult(false); break;
                case ActionSheetArguments sheet: sheet.SetResult(sheet.Cancel); break;
                case PromptArguments prompt: prompt.SetResult(null); break;
            }
            return null;
        }

        /// <summary>`answer X`: an action sheet's button N (or its text), or the text typed into a prompt.</summary>
        public static string Answer(string text)
        {
            var d = Current;
            if (d == null) return "no dialog open";
            switch (d.Arguments)
            {
                case ActionSheetArguments sheet:
                    var buttons = d.Buttons;
                    string chosen = null;
                    if (int.TryParse(text, out var n) && n >= 0 && n < buttons.Count) chosen = buttons[n];
                    else chosen = buttons.FirstOrDefault(b => string.Equals(b, text, StringComparison.OrdinalIgnoreCase));
                    if (chosen == null) return "the action sheet has no button " + text;
                    Close(d);
                    sheet.SetResult(chosen);
                    return null;
                case PromptArguments prompt:
                    Close(d);
                    var value = text ?? "";
                    if (prompt.MaxLength >= 0 && value.Length > prompt.MaxLength) value = value.Substring(0, prompt.MaxLength);
                    prompt.SetResult(value);
                    return null;
                case AlertArguments alert:
                    if (string.Equals(text, alert.Accept, StringComparison.OrdinalIgnoreCase)) return Ok();
                    if (string.Equals(text, alert.Cancel, StringComparison.OrdinalIgnoreCase)) return CancelCurrent();
                    return "the alert takes `ok` or `cancel`";
            }
            return "no dialog open";
        }

        static void Close(PendingDialog d) => Open.Remove(d);
    }
}
