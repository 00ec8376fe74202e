// Stand-in for Telerik's RadLegend (paid, not served): a plain Xamarin.Forms view listing the
// legend title of each item of its LegendProvider chart, in LegendItemFontColor.
using System;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Chart
{
    /// <summary>
    /// Lists each item's title as a plain label, rebuilt whole on every chart or color change;
    /// Telerik's legend also draws each item's colored marker, which this stub omits.
    /// </summary>
    public class RadLegend : ContentView
    {
        public static readonly BindableProperty LegendItemFontColorProperty =
            BindableProperty.Create(nameof(LegendItemFontColor), typeof(Color), typeof(RadLegend), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((RadLegend)bindable).Build());

        private RadPieChart _legendProvider;

        public Color LegendItemFontColor
        {
            get => (Color)GetValue(LegendItemFontColorProperty);
            set => SetValue(LegendItemFontColorProperty, value);
        }

        public RadPieChart LegendProvider
        {
            get => _legendProvider;
            set
            {
                if (_legendProvider != null)
                    _legendProvider.ItemsChanged -= OnItemsChanged;
                _legendProvider = value;
                if (_legendProvider != null)
                    _legendProvider.ItemsChanged += OnItemsChanged;
                Build();
            }
        }

        private void OnItemsChanged(object sender, EventArgs e) => Build();

        private void Build()
        {
            var labels = new StackLayout();
            if (LegendProvider != null)
            {
                foreach (var series in LegendProvider.Series)
                {
                    if (series.ItemsSource == null)
                        continue;
                    foreach (var item in series.ItemsSource)
                        labels.Children.Add(new Label { Text = series.GetTitle(item), TextColor = LegendItemFontColor });
                }
            }
            Content = labels;
        }
    }
}
