// Stand-in for Telerik's DonutSeries (paid, not served): the items of a pie chart, each read for
// its legend title (the LegendTitleBinding property) and its value (the ValueBinding property),
// the value shown with LabelFormat.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Chart
{
    public class DonutSeries : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(DonutSeries), null,
                propertyChanged: (bindable, oldValue, newValue) => ((DonutSeries)bindable).OnItemsSourceChanged(oldValue, newValue));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        // Property names of the items, e.g. ValueBinding="Value" LegendTitleBinding="Variety".
        public string ValueBinding { get; set; }

        public string LegendTitleBinding { get; set; }

        public string LabelFormat { get; set; }

        public bool ShowLabels { get; set; }

        // Kept for the callers; the stand-in draws no ring.
        public double InnerRadiusFactor { get; set; }

        // Raised when the items change, so the chart and its legend redraw.
        internal event EventHandler ItemsChanged;

        internal string GetTitle(object item) => Read(item, LegendTitleBinding)?.ToString();

        internal string GetLabel(object item)
        {
            var value = Read(item, ValueBinding);
            return LabelFormat == null ? value?.ToString() : string.Format(CultureInfo.CurrentCulture, LabelFormat, value);
        }

        private static object Read(object item, string propertyName) =>
            propertyName == null ? null : item?.GetType().GetProperty(propertyName)?.GetValue(item);

        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += OnItemsChanged;
            ItemsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => ItemsChanged?.Invoke(this, EventArgs.Empty);
    }
}
