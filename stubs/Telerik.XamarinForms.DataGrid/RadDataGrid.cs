// Stand-in for Telerik RadDataGrid (paid, not served): a plain Xamarin.Forms view that shows a
// header row with each column's HeaderText and one row per item of ItemsSource; tapping a row
// makes its item the SelectedItem (two-way).
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataGrid
{
    public class RadDataGrid : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadDataGrid), null,
                propertyChanged: (bindable, oldValue, newValue) => ((RadDataGrid)bindable).OnItemsSourceChanged(oldValue, newValue));

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(RadDataGrid), null, BindingMode.TwoWay);

        public RadDataGrid()
        {
            Columns.CollectionChanged += OnColumnsChanged;
            Build();
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ObservableCollection<DataGridColumn> Columns { get; } = new ObservableCollection<DataGridColumn>();

        // Every page sets it to False; columns are only the declared ones.
        public bool AutoGenerateColumns { get; set; }

        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += OnItemsChanged;
            Build();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Build();

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A column's header text may be bound and arrive later, so any column change redraws.
            if (e.OldItems != null)
                foreach (DataGridColumn column in e.OldItems)
                    column.PropertyChanged -= OnColumnChanged;
            if (e.NewItems != null)
                foreach (DataGridColumn column in e.NewItems)
                    column.PropertyChanged += OnColumnChanged;
            Build();
        }

        private void OnColumnChanged(object sender, PropertyChangedEventArgs e) => Build();

        /// <summary>
        /// Every change makes Build throw away and redraw all rows. Headers are plain labels, and a
        /// tapped row only sets SelectedItem, with none of RadDataGrid's sorting, selection
        /// highlight or virtualization.
        /// </summary>
        private void Build()
        {
            var rows = new StackLayout();

            var header = new StackLayout { Orientation = StackOrientation.Horizontal };
            foreach (var column in Columns)
                header.Children.Add(column.CreateHeader());
            rows.Children.Add(header);

            if (ItemsSource != null)
            {
                foreach (var item in ItemsSource)
                {
                    var row = new StackLayout { Orientation = StackOrientation.Horizontal };
                    foreach (var column in Columns)
                        row.Children.Add(column.CreateCell(item));

                    var tap = new TapGestureRecognizer();
                    tap.Tapped += (sender, e) => SelectedItem = item;
                    row.GestureRecognizers.Add(tap);

                    rows.Children.Add(row);
                }
            }

            Content = rows;
        }
    }
}
