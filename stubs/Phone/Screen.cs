// Stand-in for the phone platform (stubs/Phone): the phone's screen, as text. It walks the visual
// tree of the page shown now (control templates included), then any popup above it and any open
// alert, and prints one line per visible element with its id (AutomationId, else x:Name) and
// what it shows. It also finds elements by id for the commands.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Xamarin.Forms;

namespace SELROZA.BendCalc.Phone
{
    /// <summary>One row of a ListView, with the cell made from its ItemTemplate.</summary>
    public sealed record ListRow(Cell Cell)
    {
        public string Text => Screen.SummaryText(((ViewCell)Cell).View, separator: " | ") ?? "";
    }

    /// <summary>What Screen.Find found: the element, or why there is none (a hidden element comes with its error).</summary>
    public sealed record FindResult(Element Element, string Error = null)
    {
        public bool Found => Error == null;
    }

    public static class Screen
    {
        const int MaxTextLength = 240;
        static string _lastPrinted;

        /// <summary>The screen as text: the page, its visible elements, popups above it, open alerts.</summary>
        public static string Render()
        {
            var sb = new StringBuilder();
            var chain = PhoneHost.PageChain;
            var page = chain.LastOrDefault();
            if (page == null) sb.AppendLine("=== no page ===");
            else
            {
                int depth = chain.OfType<NavigationPage>().LastOrDefault()?.Navigation.NavigationStack.Count ?? 0;
                sb.AppendLine("=== PAGE " + PageName(page) + (depth > 1 ? " (navigation depth " + depth + ")" : "") + " ===");
                WalkChildren(page, 0, sb, null);
            }
            foreach (var popup in PhoneHost.Popups)
            {
                sb.AppendLine("=== POPUP " + PageName(popup) + " ===");
                WalkChildren(popup, 0, sb, null);
            }
            foreach (var alert in Dialogs.All) sb.AppendLine(Dialogs.Describe(alert));
            return sb.ToString();
        }

        /// <summary>Prints the screen; with <paramref name="onlyIfChanged"/>, only if it differs from the one printed last.</summary>
        public static void Print(bool onlyIfChanged = false)
        {
            var text = Render();
            if (onlyIfChanged && text == _lastPrinted) return;
            _lastPrinted = text;
            PhoneHost.Write(text);
        }

        static string PageName(Page page) => page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " " + Q(page.Title));

        // ---------------------------------------------------------------- the walk

        static void Walk(Element el, int depth, StringBuilder sb, Dictionary<Element, int> numbers)
        {
            if (el is VisualElement ve && !ve.IsVisible || el is Page) return;
            string id = IdOf(el);
            string head = numbers != null && numbers.TryGetValue(el, out var n) ? "#" + n + " " : "";
            string flags = (HasTap(el) ? " [tap]" : "") + (el is VisualElement v && !v.IsEnabled ? " [disabled]" : "");
            void Show(string kind, string value, string tail = "")
                => Line(sb, depth, head + kind + (id == null ? "" : " " + id) + (string.IsNullOrEmpty(value) ? "" : ": " + value) + flags + tail);

            switch (el)
            {
                case Label l:
                    var text = LabelText(l);
                    if (!string.IsNullOrEmpty(text) || id != null || HasTap(l)) Show("Label", Q(text));
                    return;
                case Button b: Show("Button", Q(b.Text)); return;
                case ImageButton ib: Show("ImageButton", SourceName(ib.Source)); return;
                case Image img:
                    if (id != null || HasTap(img)) Show("Image", SourceName(img.Source));
                    return;
                case Entry e:
                    Show("Entry", Q(e.Text) + (string.IsNullOrEmpty(e.Placeholder) ? "" : " placeholder " + Q(e.Placeholder)));
                    return;
                case Picker p:
                    var items = p.Items;
                    Show("Picker", p.SelectedIndex >= 0 ? "#" + p.SelectedIndex + " " + Q(items[p.SelectedIndex]) : "<none>" + (string.IsNullOrEmpty(p.Title) ? "" : " " + Q(p.Title)),
                        " items: " + (items.Count == 0 ? "(none)" : string.Join(" | ", items.Select((s, i) => i + " " + Flatten(s)))));
                    return;
                case Switch s: Show("Switch", s.IsToggled ? "on" : "off"); return;
                case Slider sl: Show("Slider", Num(sl.Value) + " (" + Num(sl.Minimum) + ".." + Num(sl.Maximum) + ")"); return;
                case ActivityIndicator ai:
                    if (ai.IsRunning) Show("Busy", "running");
                    return;
                case ListView lv:
                    var rows = Rows(lv);
                    Show("ListView", rows.Count + " row" + (rows.Count == 1 ? "" : "s"));
                    for (int i = 0; i < rows.Count; i++)
                        Line(sb, depth + 1, "#" + i + " " + Cut(Flatten(rows[i].Text))
                            + (rows[i].Cell.ContextActions.Count > 0 ? " [actions: " + string.Join(", ", rows[i].Cell.ContextActions.Select(a => Flatten(a.Text))) + "]" : ""));
                    return;
            }

            // Controls of the app's own (CustomCheckBox, CustomRadioButton) that carry a state.
            var state = CustomState(el);
            if (state != null)
            {
                var own = el.GetType().GetProperty("Text")?.GetValue(el) as string;
                var shown = string.IsNullOrEmpty(own) ? SummaryText(el) : own;
                Show(el.GetType().Name, state + (string.IsNullOrEmpty(shown) ? "" : " " + Q(shown)));
                return;
            }

            if (HasTap(el))
            {
                var summary = SummaryText(el, onlyPassive: true);
                Show(el.GetType().Name, summary == null ? "" : Q(summary));
                if (summary == null) WalkChildren(el, depth + 1, sb, null);
                return;
            }

            if (IsAppType(el.GetType()) && (id != null || el is ContentView))
            {
                // Numbered choices (for `pick ID N`) only for a group of choices, not for a form part with an entry.
                var targets = Tree(el).Any(x => (x is InputView || x is Picker) && IsShown(x)) ? new List<Element>() : ChoiceTargets(el);
                bool numbered = targets.Count > 1;
                Show(el.GetType().Name, "", numbered ? " (pick 0.." + (targets.Count - 1) + ")" : "");
                WalkChildren(el, depth + 1, sb, numbered ? targets.Select((t, i) => (t, i)).ToDictionary(x => x.t, x => x.i) : null);
                return;
            }

            WalkChildren(el, depth, sb, numbers);
        }

        static void WalkChildren(Element el, int depth, StringBuilder sb, Dictionary<Element, int> numbers)
        {
            foreach (var child in Children(el)) Walk(child, depth, sb, numbers);
        }

        /// <summary>The rows of a ListView, each with its cell made (and bound) from the ItemTemplate.</summary>
        public static List<ListRow> Rows(ListView lv)
        {
            var templated = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
            return Enumerable.Range(0, templated.Count).Select(i => new ListRow(templated[i])).ToList();
        }

        // ---------------------------------------------------------------- finding

        /// <summary>
        /// Finds an element by id (AutomationId, else x:Name) in the top popup, else the page (control
        /// template included); "A/B" finds B inside A. A visible match wins over a hidden one.
        /// </summary>
        public static FindResult Find(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return new FindResult(null, "no id given");
            var roots = new[] { (Element)PhoneHost.TopPopup, PhoneHost.CurrentPage }.Where(r => r != null).ToList();
            Element found = null;
            foreach (var part in path.Split('/'))
            {
                var candidates = roots.SelectMany(r => Tree(r).Where(e => e != r && (e.AutomationId == part || e.StyleId == part))).ToList();
                if (candidates.Count == 0) return new FindResult(null, "no element " + path);
                found = candidates.FirstOrDefault(IsShown) ?? candidates[0];
                roots = new List<Element> { found };
            }
            return new FindResult(found, IsShown(found) ? null : "element " + path + " is not visible");
        }

        /// <summary>The id the screen shows for an element: AutomationId, else StyleId (x:Name), else null.</summary>
        static string IdOf(Element e)
            => !string.IsNullOrEmpty(e.AutomationId) ? e.AutomationId : !string.IsNullOrEmpty(e.StyleId) ? e.StyleId : null;

        /// <summary>True when the element and all its parents up to the page are visible.</summary>
        public static bool IsShown(Element e)
        {
            for (var x = e; x != null && !(x is Page); x = x.Parent)
                if (x is VisualElement v && !v.IsVisible) return false;
            return true;
        }

        /// <summary>The element and everything under it, in screen order (logical children, templates included).</summary>
        public static IEnumerable<Element> Tree(Element root)
        {
            yield return root;
            foreach (var child in Children(root))
                foreach (var e in Tree(child)) yield return e;
        }

        static IReadOnlyList<Element> Children(Element e) => ((IElementController)e).LogicalChildren.ToList();

        // ---------------------------------------------------------------- what elements show

        /// <summary>A label's text (the app sets no FormattedText).</summary>
        public static string LabelText(Label l) => l.Text;

        /// <summary>
        /// The visible texts inside an element joined (labels, buttons, entries), or null if none. With
        /// onlyPassive: null if the element holds controls of its own, else its texts ("" if none).
        /// </summary>
        public static string SummaryText(Element root, bool onlyPassive = false, string separator = " ")
        {
            var texts = new List<string>();
            bool interactive = false;
            void Visit(Element e)
            {
                if (e is VisualElement v && !v.IsVisible) return;
                switch (e)
                {
                    case Label l: var t = LabelText(l); if (!string.IsNullOrEmpty(t)) texts.Add(t); return;
                    case Button b: interactive = true; if (!string.IsNullOrEmpty(b.Text)) texts.Add(b.Text); return;
                    case Entry en: interactive = true; texts.Add(en.Text ?? ""); return;
                    case Picker p: interactive = true; if (p.SelectedIndex >= 0) texts.Add(p.Items[p.SelectedIndex]); return;
                    case ListView _: case Switch _: case CheckBox _: case Slider _: case ImageButton _: interactive = true; return;
                }
                if (e != root && (HasTap(e) || CustomState(e) != null)) interactive = true;
                foreach (var c in Children(e)) Visit(c);
            }
            Visit(root);
            if (onlyPassive) return interactive ? null : string.Join(separator, texts);
            return texts.Count == 0 ? null : string.Join(separator, texts);
        }

        /// <summary>For the app's own controls: "[x]"/"[ ]" from a bool IsChecked, "(*)"/"( )" from IsSelected.</summary>
        static string CustomState(Element e)
        {
            if (!IsAppType(e.GetType())) return null;
            if (BoolProperty(e, "IsChecked") is PropertyInfo check) return (bool)check.GetValue(e) ? "[x]" : "[ ]";
            if (BoolProperty(e, "IsSelected") is PropertyInfo select) return (bool)select.GetValue(e) ? "(*)" : "( )";
            return null;
        }

        static PropertyInfo BoolProperty(Element e, string name)
            => e.GetType().GetProperty(name) is PropertyInfo p && p.PropertyType == typeof(bool) ? p : null;

        /// <summary>The things a `pick N` chooses from inside a control of the app (e.g. a radio button group): its tappable parts.</summary>
        public static List<Element> ChoiceTargets(Element container)
        {
            var list = new List<Element>();
            void Visit(Element e)
            {
                foreach (var c in Children(e))
                {
                    if (c is VisualElement v && !v.IsVisible) continue;
                    if (c is Button || c is ImageButton || HasTap(c) || CustomState(c) != null) list.Add(c);
                    else Visit(c);
                }
            }
            Visit(container);
            return list;
        }

        /// <summary>True when the element has a TapGestureRecognizer.</summary>
        public static bool HasTap(Element e) => e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        static bool IsAppType(System.Type t) => t.Assembly == typeof(App).Assembly;

        static string SourceName(ImageSource source) => source is FileImageSource f ? f.File : source == null ? "(no image)" : source.GetType().Name;

        // ---------------------------------------------------------------- formatting

        static void Line(StringBuilder sb, int depth, string text) => sb.Append(' ', 2 * depth).AppendLine(text);

        static string Num(double d) => d.ToString("0.###", CultureInfo.InvariantCulture);

        /// <summary>Text in quotes, on one line, cut at MaxTextLength.</summary>
        static string Q(string s) => "\"" + Cut(Flatten(s)) + "\"";

        /// <summary>Newlines shown as \n, so each element stays on one line.</summary>
        public static string Flatten(string s) => (s ?? "").Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\\n");

        static string Cut(string s) => s.Length <= MaxTextLength ? s : s.Substring(0, MaxTextLength) + "...(" + s.Length + " chars)";
    }
}
