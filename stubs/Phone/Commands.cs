// Stand-in for the phone platform (stubs/Phone): the user's finger. Each command line (typed,
// piped, or sent by a test) acts on the running app the way a touch on a phone would, then the
// main thread runs until the app is at rest and the screen is printed if it changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace SELROZA.BendCalc.Phone
{
    public static class Commands
    {
        /// <summary>One line per command, for `help`.</summary>
        public static readonly string Help = string.Join(Environment.NewLine, new[]
        {
            "commands (ID = AutomationId or x:Name; A/B = B inside A):",
            "  tap ID                 tap a button, a tappable element, a check box, a toolbar item",
            "  type ID TEXT           type TEXT into an entry (or the first entry inside ID); no TEXT clears it",
            "  pick ID N|TEXT         choose item N of a picker (or the N-th choice inside ID, e.g. a radio group)",
            "  check ID on|off        set a switch, check box or custom check box",
            "  slide ID VALUE         move a slider",
            "  step ID up|down [K]    press a stepper's + or - (K times)",
            "  select ID N            tap row N of a list",
            "  delete ID N [ACTION]   the row's context action (the destructive one, or the one named ACTION)",
            "  back                   the hardware back button",
            "  ok | cancel            answer the open alert; answer N|TEXT for an action sheet or a prompt",
            "  show                   print the screen",
            "  wait SECONDS           let time pass (timers, animations, answers from the service)",
            "  quit                   leave the app (it sleeps and saves) and end",
        });

        /// <summary>
        /// Runs one command line, lets the app settle and prints the screen if it changed.
        /// Returns false when the command was `quit` (or the app asked to quit).
        /// </summary>
        public static bool Execute(string line)
        {
            using (PhoneHost.MainThread.Enter()) return ExecuteNow(line);
        }

        static bool ExecuteNow(string line)
        {
            var text = (line ?? "").Trim();
            if (text.Length == 0 || text.StartsWith("#", StringComparison.Ordinal)) return !PhoneHost.QuitRequested;

            var (verb, rest) = Split(text);
            verb = verb.ToLowerInvariant();
            if (verb == "quit" || verb == "exit")
            {
                PhoneHost.Stop();
                PhoneHost.RequestQuit();
                return false;
            }

            string problem;
            try
            {
                problem = RunNow(verb, rest);
            }
            catch (Exception ex)
            {
                PhoneHost.Error(verb + " failed", ex);
                problem = null;
            }
            if (problem != null) PhoneHost.WriteLine(problem);

            if (verb == "show")
            {
                PhoneHost.Settle();
                Screen.Print();
            }
            else if (verb != "help")
            {
                PhoneHost.Settle();
                Screen.PrintIfChanged();
            }
            return !PhoneHost.QuitRequested;
        }

        /// <summary>Runs one command without settling or printing; returns a problem to report, or null.</summary>
        public static string Run(string verb, string rest)
        {
            using (PhoneHost.MainThread.Enter()) return RunNow((verb ?? "").ToLowerInvariant(), rest);
        }

        static string RunNow(string verb, string rest)
        {
            var (id, arg) = Split(rest);
            switch (verb)
            {
                case "help": PhoneHost.WriteLine(Help); return null;
                case "show": return null;
                case "tap": return Need(id, "tap ID") ?? Tap(id);
                case "type": return Need(id, "type ID TEXT") ?? TypeText(id, Unquote(arg));
                case "pick": return Need(id, "pick ID N") ?? Need(arg, "pick ID N") ?? Pick(id, Unquote(arg));
                case "check": return Need(id, "check ID on|off") ?? Check(id, arg);
                case "slide": return Need(id, "slide ID VALUE") ?? Slide(id, arg);
                case "step": return Need(id, "step ID up|down") ?? Step(id, arg);
                case "select": return Need(id, "select ID N") ?? Select(id, arg);
                case "delete": return Need(id, "delete ID N") ?? Delete(id, arg);
                case "back": return Back();
                case "ok": return Dialogs.Ok();
                case "cancel": return Dialogs.CancelCurrent();
                case "answer": return Dialogs.Answer(Unquote(rest));
                case "wait":
                    if (!double.TryParse(id, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) || seconds < 0)
                        return "usage: wait SECONDS";
                    PhoneHost.Pump(TimeSpan.FromSeconds(seconds));
                    return null;
                default: return "unknown command " + verb + " (help lists them)";
            }
        }

        // ---------------------------------------------------------------- tap

        /// <summary>A finger's tap on the element with this id.</summary>
        public static string Tap(string id)
        {
            var found = Screen.Find(id);
            if (!found.Found) return found.Error;
            if (found.MenuItem != null)
            {
                if (!found.MenuItem.IsEnabled) return "element " + id + " is disabled";
                ((IMenuItemController)found.MenuItem).Activate();
                return null;
            }
            return TapElement(found.Element, id);
        }

        /// <summary>
        /// What a tap on <paramref name="element"/> reaches: the element itself or, if it takes no
        /// taps, the nearest parent that does (a Button's Clicked, an ImageButton, a
        /// TapGestureRecognizer, a switch or check box, a control of the app with IsChecked).
        /// </summary>
        public static string TapElement(Element element, string id = null)
        {
            id = id ?? Screen.IdOf(element) ?? element.GetType().Name;
            if (CoveredByDialog()) return "a dialog is open: answer it first (ok/cancel)";
            for (var e = element; e != null && !(e is Page); e = e.Parent)
            {
                if (e is VisualElement ve && ve.InputTransparent && e != element) continue;
                if (e is VisualElement visual && !visual.IsEnabled)
                    return "element " + id + " is disabled";
                switch (e)
                {
                    case Button _:
                    case ImageButton _:
                        var button = (IButtonController)e;
                        button.SendPressed();
                        button.SendReleased();
                        button.SendClicked();
                        return null;
                    case InputView input:
                        Focus(input);
                        return null;
                    case Switch sw:
                        sw.SetValueFromRenderer(Switch.IsToggledProperty, !sw.IsToggled);
                        return null;
                    case CheckBox cb:
                        cb.SetValueFromRenderer(CheckBox.IsCheckedProperty, !cb.IsChecked);
                        return null;
                    case Picker _:
                        return "a picker opens its list: use pick " + id + " N";
                    case ListView _:
                        return "use select " + id + " N for a row";
                }
                if (e is View view)
                {
                    var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    if (taps.Count > 0)
                    {
                        var single = taps.Where(t => t.NumberOfTapsRequired <= 1).ToList();
                        foreach (var tap in single.Count > 0 ? single : taps)
                        {
                            int times = Math.Max(1, tap.NumberOfTapsRequired);
                            for (int i = 0; i < times; i++) tap.SendTapped(view);
                        }
                        return null;
                    }
                }
                var checkedProperty = BoolProperty(e, "IsChecked");
                if (checkedProperty != null)
                {
                    checkedProperty.SetValue(e, !(bool)checkedProperty.GetValue(e));
                    return null;
                }
            }
            return "nothing happens on a tap on " + id;
        }

        // ---------------------------------------------------------------- type

        static Element _focused;

        public static string TypeText(string id, string text)
        {
            var found = Screen.Find(id);
            if (!found.Found) return found.Error;
            if (CoveredByDialog()) return "a dialog is open: answer it first (ok/cancel)";
            var input = found.Element as InputView ?? Screen.Tree(found.Element).OfType<InputView>().FirstOrDefault(Screen.IsShown);
            if (input == null) return "element " + id + " takes no text";
            if (!input.IsEnabled) return "element " + id + " is disabled";
            if (input.IsReadOnly) return "element " + id + " is read-only";
            text = text ?? "";
            if (input.MaxLength >= 0 && text.Length > input.MaxLength) text = text.Substring(0, input.MaxLength);
            Focus(input);
            var property = input is Entry ? Entry.TextProperty : input is Editor ? Editor.TextProperty : InputView.TextProperty;
            input.SetValueFromRenderer(property, text);
            Unfocus();
            return null;
        }

        static void Focus(VisualElement element)
        {
            if (_focused == element && element.IsFocused) return;
            Unfocus();
            element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            _focused = element;
        }

        static void Unfocus()
        {
            if (_focused is VisualElement previous && previous.IsFocused)
                previous.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            _focused = null;
        }

        // ---------------------------------------------------------------- pick, check, slide, step

        public static string Pick(string id, string choice)
        {
            var found = Screen.Find(id);
            if (!found.Found) return found.Error;
            if (CoveredByDialog()) return "a dialog is open: answer it first (ok/cancel)";
            var picker = found.Element as Picker ?? Screen.Tree(found.Element).OfType<Picker>().FirstOrDefault(Screen.IsShown);
            if (picker != null)
            {
                if (!picker.IsEnabled) return "element " + id + " is disabled";
                var items = picker.Items;
                int index = IndexOf(choice, items);
                if (index < 0) return "picker " + id + " has no item " + choice + " (items 0.." + (items.Count - 1) + ")";
                picker.SetValueFromRenderer(Picker.SelectedIndexProperty, index);
                return null;
            }
            var targets = Screen.ChoiceTargets(found.Element);
            if (targets.Count == 0) return "element " + id + " has nothing to pick";
            int n = IndexOf(choice, targets.Select(t => Screen.SummaryText(t) ?? "").ToList());
            if (n < 0) return "element " + id + " has no choice " + choice + " (0.." + (targets.Count - 1) + ")";
            return TapElement(targets[n], id + " #" + n);
        }

        public static string Check(string id, string value)
        {
            bool? want = ParseOnOff(value);
            if (want == null) return "usage: check ID on|off";
            var found = Screen.Find(id);
            if (!found.Found) return found.Error;
            if (CoveredByDialog()) return "a dialog is open: answer it first (ok/cancel)";
            var target = Screen.Tree(found.Element).FirstOrDefault(e => Screen.IsShown(e) && (e is Switch || e is CheckBox || BoolProperty(e, "IsChecked") != null || BoolProperty(e, "IsToggled") != null));
            if (target == null) return "element " + id + " has nothing to check";
            if (target is VisualElement ve && !ve.IsEnabled) return "element " + id + " is disabled";
            switch (target)
            {
                case Switch sw:
                    if (sw.IsToggled != want.Value) sw.SetValueFromRenderer(Switch.IsToggledProperty, want.Value);
                    return null;
                case CheckBox cb:
                    if (cb.IsChecked != want.Value) cb.SetValueFromRenderer(CheckBox.IsCheckedProperty, want.Value);
                    return null;
            }
            var property = BoolProperty(target, "IsChecked") ?? BoolProperty(target, "IsToggled");
            if ((bool)property.GetValue(target) == want.Value) return null;
            // A finger taps the control: through its own TapGestureRecognizer, or one inside it.
            var tappable = Screen.Tree(target).FirstOrDefault(e => Screen.IsShown(e) && Screen.HasTap(e));
            if (tappable != null)
            {
                var problem = TapElement(tappable, id);
                if (problem != null) return problem;
                PhoneHost.Settle();
                if ((bool)property.GetValue(target) == want.Value) return null;
                return "check " + id + ": the tap did not change it (" + property.Name + " is " + property.GetValue(target) + ")";
            }
            if (property.CanWrite)
            {
                property.SetValue(target, want.Value);
                return null;
            }
            return "element " + id + " cannot be checked";
        }

        public static string Slide(string id, string value)
        {
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var v)) return "usage: slide ID VALUE";
            var found = Screen.Find(id);
            if (!found.Found) return found.Error;
            if (CoveredByDialog()) return "a dialog is open: answer it first (ok/cancel)";
            var slider = found.Element as Slider ?? Screen.Tree(found.Element).OfType<Slider>().FirstOrDefault(Screen.IsShown);
            if (slider == null) return "element " + id + " is no slider";
            if (!slider.IsEnabled) return "element " + id + " is disabled";
            v = Math.Max(slider.Minimum, Math.Min(slider.Maximum, v));
            ((ISliderController)slider).SendDragStarted();
            slider.SetValueFromRenderer(Slider.ValueProperty, v);
            ((ISliderController)slider).SendDragCompleted();
            return null;
        }

        public static string Step(string id, string arg)
        {
            var (direction, countText) = Split(arg ?? "");
            direction = direction.ToLowerInvariant();
            bool up = direction == "up" || direction == "+" || direction == "plus";
            bool down = direction == "down" || direction == "-" || direction == "minus";
            if (!up && !down) return "usage: step ID up|down [K]";
            int count = 1;
            if (countText.Length > 0 && (!int.TryParse(countText, out count) || count < 1)) return "usage: step ID up|down [K]";

            var found = Screen.Find(id);
            if (!found.Found) return found.Error;
            if (CoveredByDialog()) return "a dialog is open: answer it first (ok/cancel)";
            var stepper = found.Element as Stepper ?? Screen.Tree(found.Element).OfType<Stepper>().FirstOrDefault(Screen.IsShown);
            for (int i = 0; i < count; i++)
            {
                if (stepper != null)
                {
                    if (!stepper.IsEnabled) return "element " + id + " is disabled";
                    var next = stepper.Value + (up ? stepper.Increment : -stepper.Increment);
                    next = Math.Max(stepper.Minimum, Math.Min(stepper.Maximum, next));
                    stepper.SetValueFromRenderer(Stepper.ValueProperty, next);
                }
                else
                {
                    // The app's own stepper: its + / - parts (e.g. StepperFramePlus / StepperFrameMinus).
                    var button = FindStepButton(found.Element, up);
                    if (button == null) return "element " + id + " has no stepper";
                    var problem = TapElement(button, id + (up ? " +" : " -"));
                    if (problem != null) return problem;
                }
                PhoneHost.Settle();
            }
            return null;
        }

        static Element FindStepButton(Element root, bool up)
        {
            var word = up ? "plus" : "minus";
            var sign = up ? "+" : "-";
            var candidates = Screen.Tree(root).Where(e => Screen.IsShown(e) && (Screen.HasTap(e) || e is Button || e is ImageButton)).ToList();
            return candidates.FirstOrDefault(e => (Screen.IdOf(e) ?? "").IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
                ?? candidates.FirstOrDefault(e => (Screen.SummaryText(e) ?? "").Trim() == sign);
        }

        // ---------------------------------------------------------------- lists

        public static string Select(string id, string arg)
        {
            var (list, row, problem) = Row(id, arg, "select ID N");
            if (problem != null) return problem;
            ((IListViewController)list).NotifyRowTapped(row.GroupIndex, row.IndexInGroup, row.Cell);
            return null;
        }

        public static string Delete(string id, string arg)
        {
            var (number, actionName) = Split(arg ?? "");
            var (list, row, problem) = Row(id, number, "delete ID N [ACTION]");
            if (problem != null) return problem;
            var actions = row.Cell.ContextActions;
            if (actions == null || actions.Count == 0) return "row " + row.Number + " of " + id + " has no context action";
            var action = actionName.Length > 0
                ? actions.FirstOrDefault(a => string.Equals(a.Text, Unquote(actionName), StringComparison.OrdinalIgnoreCase))
                : actions.FirstOrDefault(a => a.IsDestructive) ?? actions[0];
            if (action == null) return "row " + row.Number + " of " + id + " has no action " + actionName;
            if (!action.IsEnabled) return "the action " + action.Text + " is disabled";
            ((IMenuItemController)action).Activate();
            return null;
        }

        static (ListView, ListRow, string) Row(string id, string arg, string usage)
        {
            if (!int.TryParse(arg, out var n) || n < 0) return (null, null, "usage: " + usage);
            var found = Screen.Find(id);
            if (!found.Found) return (null, null, found.Error);
            if (CoveredByDialog()) return (null, null, "a dialog is open: answer it first (ok/cancel)");
            var list = found.Element as ListView ?? Screen.Tree(found.Element).OfType<ListView>().FirstOrDefault(Screen.IsShown);
            if (list == null) return (null, null, "element " + id + " is no list");
            if (!list.IsEnabled) return (null, null, "element " + id + " is disabled");
            var rows = Screen.Rows(list);
            if (n >= rows.Count) return (null, null, "list " + id + " has no row " + n + " (" + rows.Count + " rows)");
            return (list, rows[n], null);
        }

        // ---------------------------------------------------------------- back

        /// <summary>Android's back key: closes a dialog, else the top popup, else goes to the page (and the app) as Android does.</summary>
        public static string Back()
        {
            if (Dialogs.Current != null) return Dialogs.CancelCurrent();

            var popup = PhoneHost.TopPopup;
            if (popup != null)
            {
                // As Rg.Plugins.Popup does on Android: the popup may keep itself open, else it is popped.
                bool keep = false;
                var handler = popup.GetType().GetMethod("OnBackButtonPressed", BindingFlags.Instance | BindingFlags.NonPublic);
                if (handler != null && handler.DeclaringType != typeof(Page) && handler.DeclaringType != typeof(ContentPage))
                    keep = popup.SendBackButtonPressed();
                if (!keep) _ = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                return null;
            }

            var root = PhoneHost.PageChain.FirstOrDefault();
            if (root == null) return "no page";
            if (!root.SendBackButtonPressed())
                return "back: nothing to go back to (on a phone the app would go to the background)";
            return null;
        }

        // ---------------------------------------------------------------- helpers

        static bool CoveredByDialog() => Dialogs.Current != null;

        static PropertyInfo BoolProperty(Element e, string name)
        {
            var p = e.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            return p != null && p.PropertyType == typeof(bool) && p.CanRead && !IsXamarinType(p.DeclaringType) ? p : null;
        }

        static bool IsXamarinType(Type t) => (t.Assembly.GetName().Name ?? "").StartsWith("Xamarin.", StringComparison.Ordinal);

        static int IndexOf(string choice, IList<string> items)
        {
            if (int.TryParse(choice, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n))
                return n >= 0 && n < items.Count ? n : -1;
            for (int i = 0; i < items.Count; i++)
                if (string.Equals(items[i], choice, StringComparison.OrdinalIgnoreCase)) return i;
            for (int i = 0; i < items.Count; i++)
                if ((items[i] ?? "").IndexOf(choice, StringComparison.OrdinalIgnoreCase) >= 0) return i;
            return -1;
        }

        static bool? ParseOnOff(string value)
        {
            switch ((value ?? "").Trim().ToLowerInvariant())
            {
                case "on": case "true": case "yes": case "1": case "checked": return true;
                case "off": case "false": case "no": case "0": case "unchecked": return false;
                default: return null;
            }
        }

        static string Need(string value, string usage) => string.IsNullOrWhiteSpace(value) ? "usage: " + usage : null;

        static (string head, string tail) Split(string text)
        {
            text = text ?? "";
            text = text.TrimStart();
            int space = text.IndexOfAny(new[] { ' ', '\t' });
            if (space < 0) return (text, "");
            return (text.Substring(0, space), text.Substring(space + 1).Trim());
        }

        static string Unquote(string s)
        {
            if (s != null && s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') return s.Substring(1, s.Length - 2);
            return s;
        }
    }
}
