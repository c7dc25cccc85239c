// Stand-in for the phone platform (stubs/Phone): the phone's screen, as text. It walks the visual
// tree of the page shown now (control templates included), then any popup above it and any open
// dialog, and prints one line per visible element with its id (AutomationId, else x:Name) and
// what it shows. It also finds elements by id for the commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Xamarin.Forms;

namespace SELROZA.BendCalc.Phone
{
    /// <summary>One row of a ListView, with the cell made from its ItemTemplate.</summary>
    public sealed class ListRow
    {
        public int Number { get; internal set; }
        public int GroupIndex { get; internal set; }
        public int IndexInGroup { get; internal set; }
        public Cell Cell { get; internal set; }
        public object Item => Cell?.BindingContext;
        public string Text => Screen.CellText(Cell);
    }

    /// <summary>What Screen.Find found: the element, or why there is none.</summary>
    public sealed class FindResult
    {
        public Element Element { get; internal set; }
        /// <summary>A ToolbarItem (or other MenuItem) when the id named one.</summary>
        public MenuItem MenuItem { get; internal set; }
        public string Error { get; internal set; }
        public bool Found => Error == null;
    }

    public static class Screen
    {
        static string _lastPrinted;

        /// <summary>Texts longer than this are cut in the printout (the element keeps them whole).</summary>
        public static int MaxTextLength { get; set; } = 240;

        /// <summary>The screen as text: the page, its visible elements, popups above it, open dialogs.</summary>
        public static string Render()
        {
            using (PhoneHost.MainThread.Enter()) return RenderNow();
        }

        static string RenderNow()
        {
            var sb = new StringBuilder();
            var chain = PhoneHost.PageChain;
            var page = chain.LastOrDefault();
            if (page == null)
            {
                sb.AppendLine("=== no page ===");
            }
            else
            {
                sb.AppendLine("=== PAGE " + PageName(page) + StackNote(chain) + " ===");
                foreach (var item in chain.SelectMany(p => p.ToolbarItems).Distinct())
                    Line(sb, 0, Fmt("ToolbarItem", IdOf(item) ?? item.Text, Q(item.Text)) + (item.IsEnabled ? "" : " [disabled]"));
                foreach (var child in Children(page)) Walk(child, 0, sb, null);
            }
            foreach (var popup in PhoneHost.Popups)
            {
                sb.AppendLine("=== POPUP " + PageName(popup) + " ===");
                foreach (var child in Children(popup)) Walk(child, 0, sb, null);
            }
            foreach (var dialog in Dialogs.All)
                sb.AppendLine(dialog.Describe());
            return sb.ToString();
        }

        /// <summary>Prints the screen to PhoneHost.Out.</summary>
        public static void Print()
        {
            var text = Render();
            _lastPrinted = text;
            PhoneHost.Write(text);
        }

        /// <summary>Prints the screen if it differs from the one printed last. Returns whether it printed.</summary>
        public static bool PrintIfChanged()
        {
            var text = Render();
            if (text == _lastPrinted) return false;
            _lastPrinted = text;
            PhoneHost.Write(text);
            return true;
        }

        static string PageName(Page page)
            => page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " " + Q(page.Title));

        static string StackNote(IReadOnlyList<Page> chain)
        {
            var nav = chain.OfType<NavigationPage>().LastOrDefault();
            int depth = nav?.Navigation.NavigationStack.Count ?? 0;
            return depth > 1 ? " (navigation depth " + depth + ")" : "";
        }

        // ---------------------------------------------------------------- the walk

        static void Walk(Element el, int depth, StringBuilder sb, Dictionary<Element, int> numbers)
        {
            if (el is VisualElement ve && !ve.IsVisible) return;
            if (el is Page) return;
            string id = IdOf(el);
            string number = numbers != null && numbers.TryGetValue(el, out var n) ? "#" + n + " " : "";
            string flags = (el is VisualElement v2 && !v2.IsEnabled ? " [disabled]" : "");
            string tapFlag = HasTap(el) ? " [tap]" : "";

            switch (el)
            {
                case Label l:
                    {
                        var text = LabelText(l);
                        if (string.IsNullOrEmpty(text) && id == null && tapFlag == "") return;
                        Line(sb, depth, number + Fmt("Label", id, Q(text)) + tapFlag + flags);
                        return;
                    }
                case Button b:
                    Line(sb, depth, number + Fmt("Button", id, Q(b.Text)) + flags);
                    return;
                case ImageButton ib:
                    Line(sb, depth, number + Fmt("ImageButton", id, SourceName(ib.Source)) + flags);
                    return;
                case Entry e:
                    Line(sb, depth, number + Fmt("Entry", id, Q(e.Text))
                        + (string.IsNullOrEmpty(e.Placeholder) ? "" : " placeholder " + Q(e.Placeholder))
                        + (e.IsPassword ? " [password]" : "") + (e.IsReadOnly ? " [read-only]" : "") + flags);
                    return;
                case Editor ed:
                    Line(sb, depth, number + Fmt("Editor", id, Q(ed.Text))
                        + (string.IsNullOrEmpty(ed.Placeholder) ? "" : " placeholder " + Q(ed.Placeholder))
                        + (ed.IsReadOnly ? " [read-only]" : "") + flags);
                    return;
                case Picker p:
                    {
                        var items = p.Items ?? new List<string>();
                        string selected = p.SelectedIndex >= 0 && p.SelectedIndex < items.Count
                            ? "#" + p.SelectedIndex + " " + Q(items[p.SelectedIndex])
                            : "<none>" + (string.IsNullOrEmpty(p.Title) ? "" : " " + Q(p.Title));
                        Line(sb, depth, number + Fmt("Picker", id, selected) + flags
                            + " items: " + (items.Count == 0 ? "(none)" : string.Join(" | ", items.Select((s, i) => i + " " + Flatten(s)))));
                        return;
                    }
                case Switch s:
                    Line(sb, depth, number + Fmt("Switch", id, s.IsToggled ? "on" : "off") + flags);
                    return;
                case CheckBox c:
                    Line(sb, depth, number + Fmt("CheckBox", id, c.IsChecked ? "on" : "off") + flags);
                    return;
                case Slider sl:
                    Line(sb, depth, number + Fmt("Slider", id, Num(sl.Value) + " (" + Num(sl.Minimum) + ".." + Num(sl.Maximum) + ")") + flags);
                    return;
                case Stepper st:
                    Line(sb, depth, number + Fmt("Stepper", id, Num(st.Value) + " (" + Num(st.Minimum) + ".." + Num(st.Maximum) + " by " + Num(st.Increment) + ")") + flags);
                    return;
                case DatePicker dp:
                    Line(sb, depth, number + Fmt("DatePicker", id, dp.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)) + flags);
                    return;
                case TimePicker tp:
                    Line(sb, depth, number + Fmt("TimePicker", id, tp.Time.ToString()) + flags);
                    return;
                case ActivityIndicator ai:
                    if (ai.IsRunning) Line(sb, depth, number + Fmt("Busy", id, "running"));
                    return;
                case ProgressBar pb:
                    Line(sb, depth, number + Fmt("ProgressBar", id, Num(pb.Progress)));
                    return;
                case ListView lv:
                    RenderList(lv, id, depth, sb, number, flags);
                    return;
                case Image img:
                    if (id == null && tapFlag == "") return;
                    Line(sb, depth, number + Fmt("Image", id, SourceName(img.Source)) + tapFlag + flags);
                    return;
            }

            // Controls of the app's own (CustomCheckBox, CustomRadioButton, ...) that carry a state.
            var state = CustomState(el);
            if (state != null)
            {
                var text = OwnText(el) ?? SummaryText(el);
                Line(sb, depth, number + Fmt(el.GetType().Name, id, state + (string.IsNullOrEmpty(text) ? "" : " " + Q(text))) + tapFlag + flags);
                return;
            }

            if (tapFlag != "")
            {
                var summary = SummaryText(el, onlyPassive: true);
                if (summary != null)
                {
                    Line(sb, depth, number + Fmt(el.GetType().Name, id, Q(summary)) + tapFlag + flags);
                    return;
                }
                Line(sb, depth, number + Fmt(el.GetType().Name, id, "") + tapFlag + flags);
                WalkChildren(el, depth + 1, sb);
                return;
            }

            if (IsAppType(el.GetType()) && (id != null || el is ContentView))
            {
                // Numbered choices (for `pick ID N`) only for a group of choices, not for a form part with an entry.
                var targets = Tree(el).Any(x => (x is InputView || x is Picker) && IsShown(x)) ? new List<Element>() : ChoiceTargets(el);
                Line(sb, depth, number + Fmt(el.GetType().Name, id, "") + flags
                    + (targets.Count > 1 ? " (pick 0.." + (targets.Count - 1) + ")" : ""));
                var childNumbers = targets.Count > 1 ? targets.Select((t, i) => (t, i)).ToDictionary(x => x.t, x => x.i) : null;
                foreach (var child in Children(el)) Walk(child, depth + 1, sb, childNumbers);
                return;
            }

            foreach (var child in Children(el)) Walk(child, depth, sb, numbers);
        }

        static void WalkChildren(Element el, int depth, StringBuilder sb)
        {
            foreach (var child in Children(el)) Walk(child, depth, sb, null);
        }

        static void RenderList(ListView lv, string id, int depth, StringBuilder sb, string number, string flags)
        {
            var rows = Rows(lv);
            int selected = -1;
            if (lv.SelectedItem != null)
                selected = rows.FindIndex(r => Equals(r.Item, lv.SelectedItem));
            Line(sb, depth, number + Fmt("ListView", id, rows.Count + " row" + (rows.Count == 1 ? "" : "s"))
                + (selected >= 0 ? " selected #" + selected : "") + flags);
            int lastGroup = -1;
            foreach (var row in rows)
            {
                if (lv.IsGroupingEnabled && row.GroupIndex != lastGroup)
                {
                    lastGroup = row.GroupIndex;
                    var header = GroupHeader(lv, row.GroupIndex);
                    Line(sb, depth + 1, "-- " + Flatten(header) + " --");
                }
                var actions = row.Cell?.ContextActions;
                string actionText = actions != null && actions.Count > 0 ? " [actions: " + string.Join(", ", actions.Select(a => Flatten(a.Text))) + "]" : "";
                Line(sb, depth + 1, "#" + row.Number + " " + Cut(Flatten(row.Text)) + actionText);
            }
        }

        static string GroupHeader(ListView lv, int group)
        {
            try
            {
                var templated = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
                var g = templated.GetGroup(group);
                var headerCell = g?.HeaderContent;
                var text = headerCell != null ? CellText(headerCell) : null;
                return string.IsNullOrEmpty(text) ? "group " + group : text;
            }
            catch (Exception) { return "group " + group; }
        }

        // ---------------------------------------------------------------- list rows

        /// <summary>The rows of a ListView, each with its cell made (and bound) from the ItemTemplate.</summary>
        public static List<ListRow> Rows(ListView lv)
        {
            var rows = new List<ListRow>();
            var templated = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
            if (templated == null) return rows;
            if (lv.IsGroupingEnabled)
            {
                for (int g = 0; g < templated.Count; g++)
                {
                    var group = templated.GetGroup(g);
                    if (group == null) continue;
                    for (int i = 0; i < group.Count; i++)
                        rows.Add(new ListRow { Number = rows.Count, GroupIndex = g, IndexInGroup = i, Cell = group[i] });
                }
            }
            else
            {
                for (int i = 0; i < templated.Count; i++)
                    rows.Add(new ListRow { Number = i, GroupIndex = 0, IndexInGroup = i, Cell = templated[i] });
            }
            return rows;
        }

        /// <summary>What a cell shows: its texts (TextCell, SwitchCell, EntryCell) or the texts in its view.</summary>
        public static string CellText(Cell cell)
        {
            switch (cell)
            {
                case null: return "";
                case TextCell tc: return string.Join(" | ", new[] { tc.Text, tc.Detail }.Where(s => !string.IsNullOrEmpty(s)));
                case SwitchCell sc: return sc.Text + " " + (sc.On ? "on" : "off");
                case EntryCell ec: return ec.Label + " " + Q(ec.Text);
                case ViewCell vc: return vc.View == null ? "" : SummaryText(vc.View, separator: " | ") ?? "";
                default: return cell.ToString();
            }
        }

        // ---------------------------------------------------------------- finding

        /// <summary>
        /// Finds an element by id: AutomationId, else StyleId (x:Name), else a BtnGrpContentView's
        /// ElementTapId; in the top popup first, then the page (control template included) and its
        /// toolbar. "A/B" finds B inside A. A visible match wins over a hidden one.
        /// </summary>
        public static FindResult Find(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return new FindResult { Error = "no id given" };
            var parts = path.Split('/').Where(p => p.Length > 0).ToArray();
            var roots = new List<Element>();
            var top = PhoneHost.TopPopup;
            if (top != null) roots.Add(top);
            var page = PhoneHost.CurrentPage;
            if (page != null) roots.Add(page);

            if (parts.Length == 1)
            {
                foreach (var item in PhoneHost.PageChain.SelectMany(p => p.ToolbarItems))
                {
                    if (top == null && (Matches(item, parts[0], StringComparison.Ordinal) || item.Text == parts[0]))
                        return new FindResult { Element = item, MenuItem = item };
                }
            }

            Element scope = null;
            foreach (var part in parts)
            {
                var candidates = new List<Element>();
                var searchRoots = scope == null ? roots : new List<Element> { scope };
                foreach (var comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
                {
                    foreach (var root in searchRoots)
                        candidates.AddRange(Tree(root).Where(e => e != root && Matches(e, part, comparison)));
                    if (candidates.Count > 0) break;
                }
                if (candidates.Count == 0) return new FindResult { Error = "no element " + path };
                scope = candidates.FirstOrDefault(IsShown) ?? candidates[0];
            }
            if (!IsShown(scope)) return new FindResult { Element = scope, Error = "element " + path + " is not visible" };
            return new FindResult { Element = scope };
        }

        static bool Matches(Element e, string id, StringComparison comparison)
        {
            if (string.Equals(e.AutomationId, id, comparison)) return true;
            if (string.Equals(e.StyleId, id, comparison)) return true;
            var tapId = e.GetType().GetProperty("ElementTapId", BindingFlags.Public | BindingFlags.Instance);
            return tapId != null && tapId.PropertyType == typeof(string) && string.Equals(tapId.GetValue(e) as string, id, comparison);
        }

        /// <summary>The id the screen shows for an element: AutomationId, else StyleId (x:Name), else null.</summary>
        public static string IdOf(Element e)
        {
            if (!string.IsNullOrEmpty(e.AutomationId)) return e.AutomationId;
            if (!string.IsNullOrEmpty(e.StyleId)) return e.StyleId;
            return null;
        }

        /// <summary>True when the element and all its parents up to the page are visible.</summary>
        public static bool IsShown(Element e)
        {
            for (var x = e; x != null; x = x.Parent)
            {
                if (x is VisualElement v && !v.IsVisible) return false;
                if (x is Page) break;
            }
            return true;
        }

        /// <summary>The element and everything under it, in screen order (logical children, templates included).</summary>
        public static IEnumerable<Element> Tree(Element root)
        {
            if (root == null) yield break;
            var stack = new Stack<Element>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                var e = stack.Pop();
                yield return e;
                var children = Children(e);
                for (int i = children.Count - 1; i >= 0; i--) stack.Push(children[i]);
            }
        }

        internal static IReadOnlyList<Element> Children(Element e)
            => ((IElementController)e).LogicalChildren?.ToList() ?? new List<Element>();

        // ---------------------------------------------------------------- what elements show

        /// <summary>A label's text, FormattedText (its spans joined) included.</summary>
        public static string LabelText(Label l)
        {
            if (l.FormattedText != null && l.FormattedText.Spans.Count > 0)
                return string.Concat(l.FormattedText.Spans.Select(s => s.Text));
            return l.Text;
        }

        /// <summary>The visible texts inside an element joined (labels, buttons, entries), or null if none.</summary>
        public static string SummaryText(Element root, bool onlyPassive = false, string separator = " ")
        {
            var texts = new List<string>();
            bool interactive = false;
            void Visit(Element e)
            {
                if (e is VisualElement v && !v.IsVisible) return;
                switch (e)
                {
                    case Label l: { var t = LabelText(l); if (!string.IsNullOrEmpty(t)) texts.Add(t); return; }
                    case Button b: interactive = true; if (!string.IsNullOrEmpty(b.Text)) texts.Add(b.Text); return;
                    case Entry en: interactive = true; texts.Add(en.Text ?? ""); return;
                    case Editor ed: interactive = true; texts.Add(ed.Text ?? ""); return;
                    case Picker p: interactive = true; if (p.SelectedItem != null) texts.Add(p.Items[p.SelectedIndex]); return;
                    case ListView _: case Switch _: case CheckBox _: case Slider _: case Stepper _: case ImageButton _:
                        interactive = true; return;
                }
                if (e != root && (HasTap(e) || CustomState(e) != null)) interactive = true;
                foreach (var c in Children(e)) Visit(c);
            }
            Visit(root);
            if (onlyPassive && interactive) return null;
            return texts.Count == 0 ? (onlyPassive ? "" : null) : string.Join(separator, texts);
        }

        static readonly string[] StateProperties = { "IsChecked", "IsSelected", "IsToggled" };

        /// <summary>For the app's own controls: "[x]"/"[ ]" from a bool IsChecked, "(*)"/"( )" from IsSelected, on/off from IsToggled.</summary>
        public static string CustomState(Element e)
        {
            var type = e.GetType();
            if (!IsAppType(type)) return null;
            foreach (var name in StateProperties)
            {
                var prop = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                if (prop == null || prop.PropertyType != typeof(bool) || !prop.CanRead) continue;
                bool value;
                try { value = (bool)prop.GetValue(e); } catch (Exception) { continue; }
                switch (name)
                {
                    case "IsChecked": return value ? "[x]" : "[ ]";
                    case "IsSelected": return value ? "(*)" : "( )";
                    default: return value ? "on" : "off";
                }
            }
            return null;
        }

        static string OwnText(Element e)
        {
            var prop = e.GetType().GetProperty("Text", BindingFlags.Public | BindingFlags.Instance);
            if (prop == null || prop.PropertyType != typeof(string)) return null;
            try { var s = prop.GetValue(e) as string; return string.IsNullOrEmpty(s) ? null : s; } catch (Exception) { return null; }
        }

        /// <summary>The things a `pick N` chooses from inside a control of the app (e.g. a radio button group): its tappable parts.</summary>
        public static List<Element> ChoiceTargets(Element container)
        {
            var list = new List<Element>();
            void Visit(Element e)
            {
                foreach (var c in Children(e))
                {
                    if (c is VisualElement v && !v.IsVisible) continue;
                    if (c is Button || c is ImageButton || HasTap(c) || CustomState(c) != null) { list.Add(c); continue; }
                    Visit(c);
                }
            }
            Visit(container);
            return list;
        }

        /// <summary>True when the element has a TapGestureRecognizer.</summary>
        public static bool HasTap(Element e)
            => e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        static bool IsAppType(Type t)
        {
            var name = t.Assembly.GetName().Name ?? "";
            return !name.StartsWith("Xamarin.", StringComparison.Ordinal) && !name.StartsWith("System", StringComparison.Ordinal);
        }

        static string SourceName(ImageSource source)
        {
            switch (source)
            {
                case null: return "(no image)";
                case FileImageSource f: return f.File;
                case UriImageSource u: return u.Uri?.ToString();
                default: return source.GetType().Name;
            }
        }

        // ---------------------------------------------------------------- formatting

        static void Line(StringBuilder sb, int depth, string text) => sb.Append(' ', 2 * depth).AppendLine(text);

        static string Fmt(string kind, string id, string value)
        {
            var head = id == null ? kind : kind + " " + id;
            return string.IsNullOrEmpty(value) ? head : head + ": " + value;
        }

        static string Num(double d) => d.ToString("0.###", CultureInfo.InvariantCulture);

        /// <summary>Text in quotes, on one line, cut at MaxTextLength.</summary>
        public static string Q(string s) => "\"" + Cut(Flatten(s)) + "\"";

        /// <summary>Newlines shown as \n, so each element stays on one line.</summary>
        public static string Flatten(string s) => (s ?? "").Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\\n");

        static string Cut(string s)
            => s.Length <= MaxTextLength ? s : s.Substring(0, MaxTextLength) + "...(" + s.Length + " chars)";
    }
}
