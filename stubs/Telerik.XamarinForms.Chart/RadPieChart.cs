// Stand-in for Telerik's RadPieChart (paid, not served): a plain Xamarin.Forms view listing, for
// each item of its series, a label "title value" (the value with the series' LabelFormat; the
// title alone when the series hides its labels). The series take the chart's binding context.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Chart
{
    public class RadPieChart : ContentView
    {
        public RadPieChart()
        {
            Series.CollectionChanged += OnSeriesChanged;
        }

        public ObservableCollection<DonutSeries> Series { get; } = new ObservableCollection<DonutSeries>();

        // Raised after the chart redraws, so a legend showing it redraws too.
        internal event EventHandler ItemsChanged;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var series in Series)
                SetInheritedBindingContext(series, BindingContext);
        }

        private void OnSeriesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (DonutSeries series in e.OldItems)
                    series.ItemsChanged -= OnItemsChanged;
            if (e.NewItems != null)
            {
                foreach (DonutSeries series in e.NewItems)
                {
                    series.ItemsChanged += OnItemsChanged;
                    SetInheritedBindingContext(series, BindingContext);
                }
            }
            Build();
        }

        private void OnItemsChanged(object sender, EventArgs e) => Build();

        private void Build()
        {
            var labels = new StackLayout();
            foreach (var series in Series)
            {
                if (series.ItemsSource == null)
                    continue;
                foreach (var item in series.ItemsSource)
                {
                    var text = series.ShowLabels ? series.GetTitle(item) + " " + series.GetLabel(item) : series.GetTitle(item);
                    labels.Children.Add(new Label { Text = text });
                }
            }
            Content = labels;
            ItemsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
