// Stand-in for the phone's display and touch screen: reads the page on screen (from the headless
// Xamarin.Forms platform in stubs/Android/Forms) as lines of text, and knows what each piece of
// text does when the user taps it. Runs on the app's main thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace GarsaLix.Device
{
    /// <summary>One piece of text on screen.</summary>
    class Item
    {
        public string Text;
        public Element Element;
        /// <summary>What tapping it does (its own, or that of the view around it with a tap gesture); null if nothing.</summary>
        public Action Tap;
        public bool OwnTap;
    }

    /// <summary>A tappable area (a view with a tap gesture, a list row) and all the text in it.</summary>
    class Area
    {
        public Action Tap;
        public List<Item> Items = new List<Item>();
        public string Text => string.Join(" ", Items.Select(i => i.Text));
    }

    class Screen
    {
        readonly List<List<Item>> lines = new List<List<Item>>();
        readonly List<Area> areas = new List<Area>();

        public string Title = "";
        public List<Item> Toolbar = new List<Item>();
        public List<Item> Tabs = new List<Item>();
        public List<Item> Menu = new List<Item>();
        public PlatformDialog Dialog;
        public Page Page;

        public IEnumerable<Item> Items => Toolbar.Concat(lines.SelectMany(l => l)).Concat(Tabs).Concat(Menu);

        public IEnumerable<Area> Areas => areas;

        /// <summary>Reads the screen as it is now.</summary>
        public static Screen Read()
        {
            var screen = new Screen { Dialog = FormsPlatform.Dialog, Page = FormsPlatform.CurrentPage };
            var page = screen.Page;
            if (page == null)
                return screen;

            screen.Title = TitleOf(page);
            foreach (var item in page.ToolbarItems)
            {
                // Android shows a primary item's icon, and its text only when it has no icon.
                var text = item.IconImageSource != null && item.Order != ToolbarItemOrder.Secondary ? $"[({ImageName(item.IconImageSource)})]" : $"[{item.Text}]";
                screen.Toolbar.Add(new Item { Text = text, Element = item, Tap = item.IsEnabled ? () => ((IMenuItemController)item).Activate() : (Action)null, OwnTap = true });
            }

            foreach (var line in screen.Render(((IPageController)page).InternalChildren))
                screen.lines.Add(line);

            if (FormsPlatform.Application?.MainPage is Shell shell)
                screen.ReadShell(shell, page);
            return screen;
        }

        static string TitleOf(Page page)
        {
            if (!string.IsNullOrWhiteSpace(page.Title))
                return page.Title.Trim();
            if (Shell.GetTitleView(page) is View titleView && titleView.IsVisible)
            {
                var texts = new Screen().Render(new[] { titleView }).SelectMany(l => l)
                    .Where(i => i.Element is Label || i.Element is Span).Select(i => i.Text.Trim()).Where(t => t.Length > 0).ToList();
                if (texts.Count > 0)
                    return string.Join(" - ", texts);
            }
            return page.GetType().Name;
        }

        void ReadShell(Shell shell, Page page)
        {
            var controller = (IShellController)shell;
            var shellItem = shell.CurrentItem;
            if (shellItem != null && Shell.GetTabBarIsVisible(page))
            {
                var sections = ((IShellItemController)shellItem).GetItems();
                if (sections.Count > 1)
                {
                    foreach (var section in sections)
                    {
                        var current = section == shellItem.CurrentItem ? "*" : "";
                        var target = section;
                        Tabs.Add(new Item { Text = $"[{section.Title}]{current}", Element = section, Tap = () =>
                        {
                            if (((IShellItemController)shellItem).ProposeSection(target))
                                shellItem.CurrentItem = target;
                        }, OwnTap = true });
                    }
                }
            }

            if (Shell.GetNavBarIsVisible(page) && Shell.GetFlyoutBehavior(page) == FlyoutBehavior.Flyout && shell.FlyoutBehavior == FlyoutBehavior.Flyout)
            {
                foreach (var element in controller.GenerateFlyoutGrouping().SelectMany(g => g))
                {
                    var text = element is BaseShellItem b ? b.Title : (element as MenuItem)?.Text;
                    if (string.IsNullOrWhiteSpace(text))
                        continue;
                    var target = element;
                    Menu.Add(new Item { Text = $"[{text}]", Element = element, Tap = () => controller.OnFlyoutItemSelected(target), OwnTap = true });
                }
            }
        }

        public string Text(IEnumerable<string> shown)
        {
            var text = new StringBuilder();
            text.Append("== ").Append(Title).Append(" ==\n");
            if (Toolbar.Count > 0)
                text.Append(string.Join(" ", Toolbar.Select(i => i.Text))).Append('\n');
            foreach (var line in lines)
                text.Append(string.Concat(line.Select(i => i.Text))).Append('\n');
            if (Tabs.Count > 0)
                text.Append("Tabs: ").Append(string.Join(" ", Tabs.Select(i => i.Text))).Append('\n');
            if (Menu.Count > 0)
                text.Append("Menu: ").Append(string.Join(" ", Menu.Select(i => i.Text))).Append('\n');
            if (Dialog != null)
            {
                text.Append("-- Alert: ").Append(Dialog.Title).Append(" --\n");
                if (!string.IsNullOrEmpty(Dialog.Message))
                    text.Append(Dialog.Message).Append('\n');
                text.Append(string.Join(" ", Dialog.Buttons.Select(b => $"[{b}]"))).Append('\n');
            }
            foreach (var line in shown)
                text.Append(line).Append('\n');
            return text.ToString();
        }

        // ---- rendering: each element gives lines of items ----

        List<List<Item>> Render(IEnumerable<Element> elements)
        {
            var result = new List<List<Item>>();
            foreach (var element in elements)
                result.AddRange(Render(element));
            return result;
        }

        List<List<Item>> Render(Element element)
        {
            var result = new List<List<Item>>();
            if (element is VisualElement visual && !visual.IsVisible)
                return result;

            switch (element)
            {
                case Label label:
                    var spans = label.FormattedText?.Spans;
                    if (spans != null && spans.Count > 0)
                    {
                        var line = new List<Item>();
                        foreach (var span in spans)
                        {
                            if (string.IsNullOrEmpty(span.Text))
                                continue;
                            var tap = GestureTap(span, label);
                            line.Add(new Item { Text = span.Text, Element = span, Tap = tap, OwnTap = tap != null });
                        }
                        if (line.Count > 0)
                            result.Add(line);
                    }
                    else if (!string.IsNullOrEmpty(label.Text))
                        result.Add(One(label.Text, label));
                    break;
                case Button button:
                    result.Add(new List<Item> { new Item { Text = $"[{button.Text}]", Element = button, Tap = button.IsEnabled ? () => ((IButtonController)button).SendClicked() : (Action)null, OwnTap = true } });
                    break;
                case ImageButton imageButton:
                    result.Add(new List<Item> { new Item { Text = $"[({ImageName(imageButton.Source)})]", Element = imageButton, Tap = imageButton.IsEnabled ? () => ((IButtonController)imageButton).SendClicked() : (Action)null, OwnTap = true } });
                    break;
                case Entry entry:
                    result.Add(One($"[{entry.Placeholder}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}]", entry));
                    break;
                case Editor editor:
                    result.Add(One($"[{editor.Placeholder}: {editor.Text}]", editor));
                    break;
                case Switch toggle:
                    result.Add(One($"Switch: {(toggle.IsToggled ? "on" : "off")}", toggle));
                    break;
                case CheckBox check:
                    result.Add(One($"CheckBox: {(check.IsChecked ? "on" : "off")}", check));
                    break;
                case Picker picker:
                    var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "";
                    result.Add(One($"{PickerTitle(picker)}: {selected}", picker));
                    break;
                case TimePicker time:
                    result.Add(One("Time: " + DateTime.Today.Add(time.Time).ToString(string.IsNullOrEmpty(time.Format) ? "t" : time.Format), time));
                    break;
                case DatePicker date:
                    result.Add(One("Date: " + date.Date.ToString(string.IsNullOrEmpty(date.Format) ? "d" : date.Format), date));
                    break;
                case Image image:
                    if (image.Source != null)
                        result.Add(One($"({ImageName(image.Source)})", image));
                    break;
                case ListView list:
                    result.AddRange(RenderList(list));
                    break;
                case ItemsView items:
                    result.AddRange(RenderItems(items));
                    break;
                case StackLayout stack when stack.Orientation == StackOrientation.Horizontal:
                    var joined = Join(((ILayoutController)stack).Children.Select(Render).Where(l => l.Count > 0).Select(Flatten).ToList());
                    if (joined.Count > 0)
                        result.Add(joined);
                    break;
                case Grid grid:
                    result.AddRange(RenderGrid(grid));
                    break;
                case Layout layout:
                    result.AddRange(Render(((ILayoutController)layout).Children));
                    break;
            }

            if (element is View view && !(element is Button) && GestureTap(view, view) is Action viewTap)
                MakeArea(result, viewTap);
            return result;
        }

        List<List<Item>> RenderGrid(Grid grid)
        {
            var result = new List<List<Item>>();
            var children = ((ILayoutController)grid).Children.OfType<View>().ToList();
            foreach (var row in children.GroupBy(Grid.GetRow).OrderBy(g => g.Key))
            {
                var cells = row.OrderBy(Grid.GetColumn).Select(Render).Where(l => l.Count > 0).ToList();
                if (cells.Count > 1 && cells.All(c => c.Count == 1))
                    result.Add(Join(cells.Select(c => c[0]).ToList()));
                else
                    foreach (var cell in cells)
                        result.AddRange(cell);
            }
            return result;
        }

        List<List<Item>> RenderList(ListView list)
        {
            var result = new List<List<Item>>();
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            // Every templated row is read and rendered, not only the rows that would fit on the
            // display. A real Android ListView creates views only for the rows in sight, so here
            // text further down can be found and tapped without scrolling.
            for (int i = 0; i < cells.Count; i++)
            {
                var cell = cells[i];
                List<List<Item>> lines;
                if (cell is ViewCell viewCell)
                    lines = Render(viewCell.View);
                else if (cell is TextCell textCell)
                    lines = new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrEmpty(t)).Select(t => One(t, textCell)).ToList();
                else
                    lines = new List<List<Item>>();
                int index = i;
                MakeArea(lines, () => list.NotifyRowTapped(index, cell));
                result.AddRange(lines);
            }
            return result;
        }

        List<List<Item>> RenderItems(ItemsView items)
        {
            var result = new List<List<Item>>();
            if (items.ItemsSource == null)
                return result;
            // Each item in ItemsSource gets a view here, whereas Android's RecyclerView only
            // creates views for the items currently in sight.
            foreach (var item in items.ItemsSource.Cast<object>())
            {
                var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                List<List<Item>> lines;
                if (template == null)
                    lines = new List<List<Item>> { One(item?.ToString() ?? "", items) };
                else
                {
                    var view = ItemView(items, item, template);
                    lines = Render(view);
                }
                if (items is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
                {
                    var target = item;
                    MakeArea(lines, () =>
                    {
                        // In Multiple mode a tap only ever adds the item and never removes it,
                        // unlike Android's CollectionView, where tapping a selected item unselects
                        // it.
                        if (selectable.SelectionMode == SelectionMode.Single)
                            selectable.SelectedItem = target;
                        else
                            selectable.SelectedItems.Add(target);
                    });
                }
                result.AddRange(lines);
            }
            return result;
        }

        // An items view keeps the views it made for its items, as the renderer's recycled cells do.
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<ItemsView, Dictionary<object, View>> itemViews =
            new System.Runtime.CompilerServices.ConditionalWeakTable<ItemsView, Dictionary<object, View>>();

        static View ItemView(ItemsView items, object item, DataTemplate template)
        {
            var views = itemViews.GetOrCreateValue(items);
            // Views are kept per item, so a view stays with its item for the life of the items
            // view. A RecyclerView instead rebinds a recycled view to whichever item scrolls into
            // sight.
            if (item != null && views.TryGetValue(item, out var view))
                return view;
            view = (View)template.CreateContent();
            view.BindingContext = item;
            view.Parent = items;
            if (item != null)
                views[item] = view;
            return view;
        }

        void MakeArea(List<List<Item>> lines, Action tap)
        {
            var area = new Area { Tap = tap };
            foreach (var item in lines.SelectMany(l => l))
            {
                area.Items.Add(item);
                if (item.Tap == null)
                    item.Tap = tap;
            }
            areas.Add(area);
        }

        static Action GestureTap(GestureElement element, View sender)
        {
            // Only the first tap recognizer is fired, and its NumberOfTapsRequired is ignored, so
            // one tap fires a double-tap gesture too. On Android, every tap recognizer whose tap
            // count matches fires; the overload below does the same for views.
            var tap = element.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            return tap == null ? null : () => tap.SendTapped(sender);
        }

        static Action GestureTap(View element, View sender)
        {
            var tap = element.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            return tap == null ? null : () => tap.SendTapped(sender);
        }

        static List<Item> One(string text, Element element) => new List<Item> { new Item { Text = text, Element = element } };

        static List<Item> Flatten(List<List<Item>> lines)
        {
            var result = new List<Item>();
            for (int i = 0; i < lines.Count; i++)
            {
                if (i > 0)
                    result.Add(new Item { Text = " " });
                result.AddRange(lines[i]);
            }
            return result;
        }

        static List<Item> Join(List<List<Item>> cells)
        {
            var result = new List<Item>();
            for (int i = 0; i < cells.Count; i++)
            {
                if (i > 0)
                    result.Add(new Item { Text = " | " });
                result.AddRange(cells[i]);
            }
            return result;
        }

        public static string PickerTitle(Picker picker) => string.IsNullOrWhiteSpace(picker.Title) ? "Picker" : picker.Title.Trim();

        public static string ImageName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case FontImageSource font: return font.Glyph;
                default: return "image";
            }
        }
    }
}
