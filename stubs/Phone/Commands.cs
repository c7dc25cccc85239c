// Stand-in for the phone platform (stubs/Phone): the user's finger. Each command line (typed,
// piped, or sent by a test) acts on the running app the way a touch on a phone would, then the
// main thread runs until the app is at rest and the screen is printed if it changed.
using System;
using System.Globalization;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace SELROZA.BendCalc.Phone
{
    public static class Commands
    {
        /// <summary>One line per command, for `help`.</summary>
        public static readonly string Help = string.Join(Environment.NewLine,
            "commands (ID = AutomationId or x:Name; A/B = B inside A):",
            "  tap ID                 taps a button, a tappable label/image/frame, a button group or a check box",
            "  type ID TEXT           types into an entry",
            "  pick ID N              picks item N of a picker, or choice N of a radio group",
            "  check ID on|off        sets a switch or check box",
            "  slide ID VALUE         moves a slider",
            "  step ID up|down        taps a stepper's + or -",
            "  select ID N            opens list row N",
            "  delete ID N            the row's Delete action",
            "  back                   the phone's back key (closes an alert or popup first)",
            "  ok | cancel            answers an alert",
            "  show                   prints the screen",
            "  wait SECONDS           lets time pass (timers, animations, answers from the service)",
            "  quit                   leaves the app (it sleeps and saves) and ends");

        /// <summary>Runs one command line, lets the app settle and prints the screen if it changed. False after `quit`.</summary>
        public static bool Execute(string line)
        {
            var (verb, rest) = Split(line);
            if (verb == "quit")
            {
                PhoneHost.Stop();
                PhoneHost.RequestQuit();
                return false;
            }
            if (verb.Length > 0)
            {
                string problem = null;
                try { problem = Run(verb, rest); }
                catch (Exception ex) { PhoneHost.Error(verb + " failed", ex); }
                if (problem != null) PhoneHost.WriteLine(problem);
                if (verb != "help")
                {
                    PhoneHost.Settle();
                    Screen.Print(onlyIfChanged: verb != "show");
                }
            }
            return !PhoneHost.QuitRequested;
        }

        /// <summary>Runs one command without settling or printing; returns a problem to report, or null.</summary>
        public static string Run(string verb, string rest)
        {
            using (PhoneHost.MainThread.Enter())
            {
                var (id, arg) = Split(rest);
                switch (verb)
                {
                    case "help": PhoneHost.WriteLine(Help); return null;
                    case "show": return null;
                    case "back": return Back();
                    case "ok": return Dialogs.Answer(true);
                    case "cancel": return Dialogs.Answer(false);
                    case "wait":
                        if (!double.TryParse(id, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) || seconds < 0)
                            return "usage: wait SECONDS";
                        PhoneHost.Pump(TimeSpan.FromSeconds(seconds));
                        return null;
                    case "tap": case "type": case "pick": case "check": case "slide": case "step": case "select": case "delete":
                        var found = Screen.Find(id);
                        if (!found.Found) return found.Error;
                        if (Dialogs.Current != null) return "a dialog is open: answer it first (ok/cancel)";
                        return Act(verb, found.Element, id, arg);
                    default: return "unknown command " + verb + " (help lists them)";
                }
            }
        }

        static string Act(string verb, Element element, string id, string arg)
        {
            switch (verb)
            {
                case "tap": return Tap(element, id);
                case "type":
                    if (!(Inside<Entry>(element) is Entry entry)) return "element " + id + " takes no text";
                    if (!entry.IsEnabled) return "element " + id + " is disabled";
                    // Typing focuses the entry; leaving it unfocuses it.
                    entry.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                    // The whole text arrives as one change, so TextChanged fires once here,
                    // whereas a phone keyboard changes Text at each keystroke.
                    entry.SetValueFromRenderer(Entry.TextProperty, arg);
                    entry.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                    return null;
                case "pick":
                    var picker = Inside<Picker>(element);
                    int count = picker?.Items.Count ?? Screen.ChoiceTargets(element).Count;
                    if (!int.TryParse(arg, out var n) || n < 0 || n >= count) return "element " + id + " has no choice " + arg + " (0.." + (count - 1) + ")";
                    if (picker == null) return Tap(Screen.ChoiceTargets(element)[n], id + " #" + n);
                    if (!picker.IsEnabled) return "element " + id + " is disabled";
                    picker.SetValueFromRenderer(Picker.SelectedIndexProperty, n);
                    return null;
                case "check":
                    if (arg != "on" && arg != "off") return "usage: check ID on|off";
                    bool on = arg == "on";
                    var sw = Inside<Switch>(element);
                    if (sw != null)
                    {
                        if (!sw.IsEnabled) return "element " + id + " is disabled";
                        sw.SetValueFromRenderer(Switch.IsToggledProperty, on);
                        return null;
                    }
                    // A check box (the app's has its own TapGestureRecognizer) is tapped when it must change.
                    var box = Inside<CheckBox>(element);
                    if (box == null) return "element " + id + " has nothing to check";
                    return box.IsChecked == on ? null : Tap(box, id);
                case "slide":
                    var slider = Inside<Slider>(element);
                    if (slider == null) return "element " + id + " is no slider";
                    if (!double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var value)) return "usage: slide ID VALUE";
                    if (!slider.IsEnabled) return "element " + id + " is disabled";
                    slider.SetValueFromRenderer(Slider.ValueProperty, Math.Clamp(value, slider.Minimum, slider.Maximum));
                    return null;
                case "step":
                    // The app's steppers: their StepperFramePlus / StepperFrameMinus parts.
                    if (arg != "up" && arg != "down") return "usage: step ID up|down";
                    var button = Screen.Find(id + "/StepperFrame" + (arg == "up" ? "Plus" : "Minus"));
                    return button.Found ? Tap(button.Element, id + " " + arg) : button.Error;
            }
            // select, delete: a row of a list.
            var list = Inside<ListView>(element);
            if (list == null) return "element " + id + " is no list";
            if (!list.IsEnabled) return "element " + id + " is disabled";
            var rows = Screen.Rows(list);
            if (!int.TryParse(arg, out var row) || row < 0 || row >= rows.Count) return "list " + id + " has no row " + arg + " (" + rows.Count + " rows)";
            if (verb == "select")
            {
                ((IListViewController)list).NotifyRowTapped(0, row, rows[row].Cell);
                return null;
            }
            // The row's first destructive context action runs at once, with no long press or swipe
            // to open the menu first as on a phone.
            var action = rows[row].Cell.ContextActions.FirstOrDefault(a => a.IsDestructive);
            if (action == null) return "row " + row + " of " + id + " has no Delete action";
            ((IMenuItemController)action).Activate();
            return null;
        }

        /// <summary>
        /// A finger's tap on <paramref name="element"/>: it reaches the element or, if that takes no
        /// taps (or lets them through), the nearest parent that does: a button or a TapGestureRecognizer.
        /// </summary>
        static string Tap(Element element, string id)
        {
            // The tap is routed by walking up the element tree from the named element to its page,
            // not by hit-testing a point on the screen as a phone's touch handling does.
            for (var e = element; e != null && !(e is Page); e = e.Parent)
            {
                if (e is VisualElement visual && visual.InputTransparent) continue;
                if (e is VisualElement ve && !ve.IsEnabled) return "element " + id + " is disabled";
                if (e is Button || e is ImageButton)
                {
                    var button = (IButtonController)e;
                    button.SendPressed();
                    button.SendReleased();
                    button.SendClicked();
                    return null;
                }
                if (e is View view && Screen.HasTap(view))
                {
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(view);
                    return null;
                }
            }
            return "nothing happens on a tap on " + id;
        }

        /// <summary>Android's back key: answers an alert, else closes the top popup, else goes back as the app decides.</summary>
        static string Back()
        {
            if (Dialogs.Current != null) return Dialogs.Answer(false);
            if (PhoneHost.TopPopup != null)
            {
                _ = PopupNavigation.Instance.PopAsync();
                return null;
            }
            var root = PhoneHost.PageChain.FirstOrDefault();
            if (root == null) return "no page";
            return root.SendBackButtonPressed() ? null : "back: nothing to go back to (on a phone the app would go to the background)";
        }

        /// <summary>The element itself if it is a T, else the first visible T inside it.</summary>
        static T Inside<T>(Element element) where T : Element
            => element as T ?? Screen.Tree(element).OfType<T>().FirstOrDefault(Screen.IsShown);

        static (string head, string tail) Split(string text)
        {
            text = (text ?? "").Trim();
            int space = text.IndexOfAny(new[] { ' ', '\t' });
            return space < 0 ? (text, "") : (text.Substring(0, space), text.Substring(space + 1).Trim());
        }
    }
}
