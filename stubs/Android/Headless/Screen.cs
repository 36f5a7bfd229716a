// Stands in for the phone's display and touch screen: prints what is on screen as text (pages and
// tabs, then every visible label, button, entry, list row, switch and web view, each with a number)
// and plays the user on those numbers: tap, type, pick, back, tab, and the answer to a dialog.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;

namespace Headless
{
    public static class Screen
    {
        sealed class Line
        {
            public int Number, Depth;
            public string Kind, Key, Text;
            public object Target;
        }

        sealed class RowRef
        {
            public ListView List;
            public Cell Cell;
            public int Group, Index;
        }

        sealed class ItemRef
        {
            public ItemsView View;
            public object Item;
        }

        static readonly List<Line> lines = new List<Line>();
        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> built = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        static string text = "";

        // The screen as text; its numbers are the ones the actions below use.
        public static string Print()
        {
            Refresh();
            return text;
        }

        // The number of the element whose text is `text` (or, failing that, contains it).
        public static int Find(string text)
        {
            Refresh();
            var line = lines.FirstOrDefault(l => HeadlessPlatform.Same(l.Key, text))
                ?? lines.FirstOrDefault(l => l.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
            return line?.Number ?? throw new InvalidOperationException($"\"{text}\" is not on the screen:\n{Screen.text}");
        }

        // What the last print numbered, in its order (elements, cells, list items).
        public static IEnumerable<object> Targets => lines.Select(l => l.Target is RowRef r ? r.Cell : l.Target is ItemRef i ? i.Item : l.Target);

        // The element (or list row) behind a number.
        public static object Target(int number) => Targets.ElementAt(Get(number).Number - 1);

        public static void Tap(string text) => Tap(Find(text));
        public static void Type(string text, string value) => Type(Find(text), value);

        public static void Tap(int number) => Act(number, target =>
        {
            switch (target)
            {
                // A disabled button still gets SendClicked here, unlike a phone, where a disabled
                // button does not respond to a tap. The image button, switch and other cases below
                // do check IsEnabled first.
                case Button button: button.SendClicked(); break;
                case ImageButton button: if (button.IsEnabled) button.SendClicked(); break;
                case Switch s: if (s.IsEnabled) s.IsToggled = !s.IsToggled; break;
                case CheckBox c: if (c.IsEnabled) c.IsChecked = !c.IsChecked; break;
                case RadioButton r: if (r.IsEnabled) r.IsChecked = true; break;
                case MenuItem item: if (item.IsEnabled) ((IMenuItemController)item).Activate(); break;
                case RowRef row when !row.Cell.IsEnabled || !row.List.IsEnabled: break;
                case RowRef row when row.Group >= 0: row.List.NotifyRowTapped(row.Group, row.Index, row.Cell); break;
                case RowRef row: row.List.NotifyRowTapped(row.Index, row.Cell); break;
                case ItemRef item: Select(item); break;
                // A tap here sets IsRefreshing directly in place of the pull-down gesture that
                // starts a refresh on a phone.
                case RefreshView refresh: if (refresh.IsEnabled) refresh.IsRefreshing = true; break;
                case Span span:
                    var label = Ancestor<Label>(span);
                    foreach (var tap in span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(label);
                    break;
                case View view when Tappable(view):
                    if (view.IsEnabled)
                        foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                            tap.SendTapped(view);
                    break;
                default: throw new InvalidOperationException($"{number} cannot be tapped");
            }
        });

        // Types into an entry, editor or search bar and presses the keyboard's action key.
        public static void Type(int number, string value) => Act(number, target =>
        {
            if (!(target is InputView input))
                throw new InvalidOperationException($"{number} is not a text field");
            if (!input.IsEnabled)
                return;
            Focus(input, true);
            // The whole value is set in one step, so TextChanged fires once with the full text.
            // Typing on a phone's keyboard changes the text one character at a time, raising
            // TextChanged for each.
            input.Text = value;
            switch (input)
            {
                case Entry entry: entry.SendCompleted(); break;
                case Editor editor: editor.SendCompleted(); break;
                case SearchBar search: search.OnSearchButtonPressed(); break;
            }
            Focus(input, false);
        });

        // Picks an item of a picker (by its text, or its number from 1), a date or a time.
        public static void Pick(int number, string item) => Act(number, target =>
        {
            if (!(target is View view) || !view.IsEnabled)
                throw new InvalidOperationException($"{number} cannot be picked from");
            Focus(view, true);
            switch (view)
            {
                case Picker picker:
                    var index = picker.Items.ToList().FindIndex(i => HeadlessPlatform.Same(i, item));
                    if (index < 0 && int.TryParse(item, out var n))
                        index = n - 1;
                    if (index < 0 || index >= picker.Items.Count)
                        throw new ArgumentException($"\"{item}\" is not one of: {string.Join(" | ", picker.Items)}");
                    picker.SelectedIndex = index;
                    break;
                case DatePicker date:
                    date.Date = DateTime.TryParse(item, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : DateTime.Parse(item, CultureInfo.CurrentCulture);
                    break;
                case TimePicker time:
                    time.Time = TimeSpan.Parse(item, CultureInfo.InvariantCulture);
                    break;
                default: throw new InvalidOperationException($"{number} cannot be picked from");
            }
            Focus(view, false);
        });

        public static void Back()
        {
            if (Host.Activity != null)
            {
                Host.Back();
                return;
            }
            HeadlessPlatform.SendBackButtonPressed();
            HeadlessPlatform.Settle();
        }

        public static void Tab(int number)
        {
            HeadlessPlatform.Loop?.RunUntilIdle();
            var tabs = HeadlessPlatform.VisiblePages().OfType<TabbedPage>().FirstOrDefault() ?? throw new InvalidOperationException("No tabs on the screen");
            if (number < 1 || number > tabs.Children.Count)
                throw new ArgumentException($"There are {tabs.Children.Count} tabs");
            // The tab changes by setting CurrentPage at once. There is no tab-bar tap or swipe,
            // and no transition between the pages.
            tabs.CurrentPage = tabs.Children[number - 1];
            HeadlessPlatform.Settle();
        }

        // Answers the topmost open alert, action sheet or prompt.
        public static void Answer(string text)
        {
            var dialog = HeadlessPlatform.Dialogs.LastOrDefault() ?? throw new InvalidOperationException("No dialog is open");
            dialog.Answer(text);
            HeadlessPlatform.Settle();
        }

        // Runs one of: tap N, type N text, pick N item, back, tab N, answer text. False when the
        // line is none of these.
        public static bool Execute(string command)
        {
            var parts = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return false;
            int N() => parts.Length > 1 && int.TryParse(parts[1], out var n) ? n : throw new ArgumentException($"usage: {parts[0]} N ...");
            string Rest() => parts.Length > 2 ? parts[2] : "";
            switch (parts[0].ToLowerInvariant())
            {
                case "tap": Tap(N()); return true;
                case "type": Type(N(), Rest()); return true;
                case "pick": Pick(N(), Rest()); return true;
                case "back": Back(); return true;
                case "tab": Tab(N()); return true;
                case "answer": Answer(command.Trim().Substring(parts[0].Length).Trim()); return true;
                default: return false;
            }
        }

        static Line Get(int number)
        {
            if (lines.Count == 0)
                Refresh();
            return number >= 1 && number <= lines.Count ? lines[number - 1] : throw new ArgumentException($"There is no {number} on the screen:\n{text}");
        }

        static void Act(int number, Action<object> action)
        {
            var target = Get(number).Target;
            HeadlessPlatform.Loop?.RunUntilIdle();
            action(target);
            HeadlessPlatform.Settle();
        }

        static void Focus(VisualElement view, bool focused) => view.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);

        static void Select(ItemRef item)
        {
            switch (item.View)
            {
                case SelectableItemsView list when list.SelectionMode == SelectionMode.Single:
                    list.SelectedItem = item.Item;
                    break;
                case SelectableItemsView list when list.SelectionMode == SelectionMode.Multiple:
                    if (!list.SelectedItems.Remove(item.Item))
                        list.SelectedItems.Add(item.Item);
                    break;
                case CarouselView carousel:
                    carousel.CurrentItem = item.Item;
                    break;
            }
        }

        static T Ancestor<T>(Element element) where T : Element
        {
            while (element != null && !(element is T))
                element = element.Parent;
            return (T)element;
        }

        static bool Tappable(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        static string Name(Page page) => string.IsNullOrEmpty(page.Title) ? page.GetType().Name : $"{page.GetType().Name} \"{page.Title}\"";

        static string TabName(Page page) => !string.IsNullOrEmpty(page.Title) ? page.Title : page is NavigationPage nav && nav.RootPage != null ? TabName(nav.RootPage) : page.GetType().Name;

        static void Refresh()
        {
            HeadlessPlatform.Loop?.RunUntilIdle();
            lines.Clear();
            var head = new StringBuilder();
            var main = Application.Current?.MainPage;
            if (main != null)
            {
                void Describe(Page root, string prefix)
                {
                    for (var page = root; page != null; page = HeadlessPlatform.Inner(page))
                    {
                        if (page is NavigationPage nav)
                            head.AppendLine(prefix + "Navigation: " + string.Join(" > ", nav.Navigation.NavigationStack.Select(Name)));
                        else if (page is TabbedPage tabs)
                            head.AppendLine(prefix + "Tabs: " + string.Join("  ", tabs.Children.Select((c, i) => $"{(c == tabs.CurrentPage ? "*" : "")}{i + 1}:{TabName(c)}")));
                        else if (page is FlyoutPage flyout)
                            head.AppendLine(prefix + "Flyout: " + Name(flyout.Flyout) + (flyout.IsPresented ? " (open)" : ""));
                        else if (HeadlessPlatform.Inner(page) == null)
                            head.AppendLine(prefix + "Page: " + Name(page));
                    }
                }
                Describe(main, "");
                foreach (var modal in main.Navigation.ModalStack)
                    Describe(modal, "Modal ");
                var visible = HeadlessPlatform.VisiblePages();
                foreach (var overlay in HeadlessPlatform.Overlays?.Invoke() ?? Enumerable.Empty<Page>())
                    head.AppendLine("Popup: " + Name(overlay));
                foreach (var item in visible.SelectMany(p => p.ToolbarItems))
                    Add(0, "Toolbar", item.Text, item);
                var leaf = visible.LastOrDefault();
                if (leaf != null)
                {
                    Walk(NavigationPage.GetTitleView(leaf), 0, null);
                    Walk(leaf, 0, null);
                }
            }
            else
            {
                head.AppendLine("(no page)");
            }
            foreach (var line in lines)
                head.AppendLine($"{line.Number,3} {new string(' ', line.Depth * 2)}{line.Kind}{(line.Text.Length > 0 ? ": " + line.Text : "")}");
            foreach (var dialog in HeadlessPlatform.Dialogs)
                head.AppendLine(dialog.ToString());
            text = head.ToString();
        }

        static Line Add(int depth, string kind, string key, object target, string shown = null)
        {
            var line = new Line { Number = lines.Count + 1, Depth = depth, Kind = kind, Key = key ?? "", Text = shown ?? key ?? "", Target = target };
            lines.Add(line);
            return line;
        }

        static string Input(string value, string placeholder) =>
            string.IsNullOrEmpty(value) ? (string.IsNullOrEmpty(placeholder) ? "\"\"" : $"\"\" ({placeholder})") : $"\"{value}\"";

        static string LabelText(Label label) => label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;

        // Labels inside a list row or a tappable container go into that line's text (`absorb`);
        // everything the user can act on gets its own line.
        static void Walk(Element element, int depth, List<string> absorb)
        {
            if (element == null || element is VisualElement v && !v.IsVisible)
                return;
            // A grid row of height 0 shows nothing of what it holds (a collapsed error line, say).
            if (element is View cell && cell.Parent is Grid grid && Grid.GetRowSpan(cell) == 1 && Grid.GetRow(cell) < grid.RowDefinitions.Count
                && grid.RowDefinitions[Grid.GetRow(cell)].Height is GridLength row && row.IsAbsolute && row.Value == 0)
                return;
            var off = element is VisualElement ve && !ve.IsEnabled ? " (disabled)" : "";
            switch (element)
            {
                case Label label:
                    var t = LabelText(label);
                    if (Tappable(label))
                        Add(depth, "Label", t, label, t + " (tap)" + off);
                    else if (!string.IsNullOrEmpty(t))
                    {
                        if (absorb != null)
                            absorb.Add(t);
                        else
                            Add(depth, "Label", t, label);
                    }
                    foreach (var span in label.FormattedText?.Spans.Where(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) ?? Enumerable.Empty<Span>())
                        Add(depth + 1, "Link", span.Text, span);
                    return;
                case Button button:
                    var caption = button.Text ?? button.AutomationId ?? button.ImageSource?.ToString();
                    Add(depth, "Button", caption, button, $"[{caption}]{off}");
                    return;
                case ImageButton button: Add(depth, "ImageButton", button.AutomationId ?? button.Source?.ToString(), button, (button.AutomationId ?? button.Source?.ToString()) + off); return;
                case Entry entry: Add(depth, "Entry", entry.Placeholder ?? entry.Text, entry, Input(entry.Text, entry.Placeholder) + (entry.IsPassword ? " (password)" : "") + off); return;
                case Editor editor: Add(depth, "Editor", editor.Placeholder ?? editor.Text, editor, Input(editor.Text, editor.Placeholder) + off); return;
                case SearchBar search: Add(depth, "SearchBar", search.Placeholder ?? search.Text, search, Input(search.Text, search.Placeholder) + off); return;
                case Switch s: Add(depth, "Switch", null, s, (s.IsToggled ? "on" : "off") + off); return;
                case CheckBox c: Add(depth, "CheckBox", null, c, (c.IsChecked ? "checked" : "unchecked") + off); return;
                case RadioButton r: Add(depth, "RadioButton", r.Content?.ToString(), r, $"{r.Content} ({(r.IsChecked ? "selected" : "not selected")}){off}"); return;
                case Picker picker:
                    var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : null;
                    Add(depth, "Picker", picker.Title ?? selected, picker, $"{Input(selected, picker.Title)} of: {string.Join(" | ", picker.Items)}{off}");
                    return;
                case DatePicker date: Add(depth, "DatePicker", null, date, date.Date.ToString(date.Format ?? "d", CultureInfo.CurrentCulture) + off); return;
                case TimePicker time: Add(depth, "TimePicker", null, time, DateTime.Today.Add(time.Time).ToString(time.Format ?? "t", CultureInfo.CurrentCulture) + off); return;
                case WebView web: Add(depth, "WebView", null, web, web.Source is UrlWebViewSource url ? url.Url : web.Source is HtmlWebViewSource ? "(html)" : "(empty)"); return;
                case ActivityIndicator busy: if (busy.IsRunning) Add(depth, "Busy", null, busy); return;
                case ListView list: Rows(list, depth); return;
                case ItemsView items: Items(items, depth); return;
            }
            Line own = null;
            var inner = absorb;
            if (element is RefreshView refresh)
            {
                own = Add(depth++, "Refresh", null, refresh, refresh.IsRefreshing ? "refreshing" : "pull to refresh");
                inner = null;
            }
            else if (element is View view && Tappable(view))
            {
                own = Add(depth++, view.GetType().Name, "", view);
                inner = new List<string>();
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, depth, inner);
            if (own != null && inner != null)
                own.Key = own.Text = (inner.Count > 0 ? string.Join(" | ", inner) : element.AutomationId ?? (element as Image)?.Source?.ToString()) + off;
        }

        static void Rows(ListView list, int depth)
        {
            var controller = (IListViewController)list;
            Walk(controller.HeaderElement, depth, null);
            var cells = list.TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (var g = 0; g < cells.Count; g++)
                {
                    var group = ((ITemplatedItemsList<Cell>)cells).GetGroup(g);
                    if (group.HeaderContent != null)
                        Row(group.HeaderContent, depth, "Group", null);
                    for (var i = 0; i < group.Count; i++)
                        Row(group[i], depth + 1, "Row", new RowRef { List = list, Cell = group[i], Group = g, Index = i });
                }
            }
            else
            {
                for (var i = 0; i < cells.Count; i++)
                    Row(cells[i], depth, "Row", new RowRef { List = list, Cell = cells[i], Group = -1, Index = i });
            }
            Walk(controller.FooterElement, depth, null);
        }

        static void Row(Cell cell, int depth, string kind, object target)
        {
            var line = Add(depth, kind, "", target ?? cell);
            var texts = new List<string>();
            switch (cell)
            {
                case TextCell t: texts.Add(t.Text); texts.Add(t.Detail); break;
                case SwitchCell s: texts.Add($"{s.Text} ({(s.On ? "on" : "off")})"); break;
                case EntryCell e: texts.Add($"{e.Label}: {e.Text}"); break;
                case ViewCell v: Walk(v.View, depth + 1, texts); break;
            }
            line.Key = line.Text = string.Join(" | ", texts.Where(t => !string.IsNullOrEmpty(t))) + (cell.IsEnabled ? "" : " (disabled)");
            foreach (var action in cell.ContextActions)
                Add(depth + 1, "Action", action.Text, action);
        }

        // CollectionView and CarouselView make no item views without a renderer: they are built
        // here from the templates, once per item, as children of the list.
        static void Items(ItemsView view, int depth)
        {
            var cache = built.GetValue(view, _ => new Dictionary<object, View>(ReferenceEqualityComparer.Instance));
            var keep = new HashSet<object>(ReferenceEqualityComparer.Instance);
            View Build(object item, DataTemplate template)
            {
                keep.Add(item);
                if (cache.TryGetValue(item, out var made))
                    return made;
                if (template is DataTemplateSelector selector)
                    template = selector.SelectTemplate(item, view);
                var content = template?.CreateContent();
                made = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
                view.AddLogicalChild(made);
                made.BindingContext = item;
                return cache[item] = made;
            }
            void Extra(object value, DataTemplate template)
            {
                if (value is View own && own.Parent == null)
                    view.AddLogicalChild(own);
                if (value != null)
                    Walk(value as View ?? Build(value, template), depth, null);
            }
            void Item(object item, int at)
            {
                var line = Add(at, "Item", "", new ItemRef { View = view, Item = item });
                var texts = new List<string>();
                Walk(Build(item, view.ItemTemplate), at + 1, texts);
                var chosen = view is SelectableItemsView s && (Equals(s.SelectedItem, item) || s.SelectedItems?.Contains(item) == true);
                line.Key = line.Text = string.Join(" | ", texts) + (chosen ? " (selected)" : "");
            }
            var structured = view as StructuredItemsView;
            Extra(structured?.Header, structured?.HeaderTemplate);
            var any = false;
            foreach (var entry in view.ItemsSource?.Cast<object>().ToList() ?? new List<object>())
            {
                any = true;
                if (view is GroupableItemsView groups && groups.IsGrouped)
                {
                    Walk(Build(entry, groups.GroupHeaderTemplate), depth, null);
                    foreach (var item in (entry as IEnumerable)?.Cast<object>().ToList() ?? new List<object>())
                        Item(item, depth + 1);
                }
                else
                {
                    Item(entry, depth);
                }
            }
            if (!any)
                Extra(view.EmptyView, view.EmptyViewTemplate);
            Extra(structured?.Footer, structured?.FooterTemplate);
            foreach (var stale in cache.Keys.Where(k => !keep.Contains(k)).ToList())
            {
                view.RemoveLogicalChild(cache[stale]);
                cache.Remove(stale);
            }
        }
    }
}
