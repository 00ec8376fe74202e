// Stand-in for Telerik's DataGridColumn, DataGridTextColumn and DataGridTemplateColumn (paid, not
// served): each column makes its header label and, for an item, its cell: a text column a label
// with the item's PropertyName value formatted by CellContentFormat, a template column its
// CellContentTemplate's content with the item as its binding context.
using System.Globalization;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataGrid
{
    public abstract class DataGridColumn : BindableObject
    {
        public static readonly BindableProperty HeaderTextProperty =
            BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(DataGridColumn), null);

        public static readonly BindableProperty HeaderStyleProperty =
            BindableProperty.Create(nameof(HeaderStyle), typeof(DataGridColumnHeaderStyle), typeof(DataGridColumn), null);

        public string HeaderText
        {
            get => (string)GetValue(HeaderTextProperty);
            set => SetValue(HeaderTextProperty, value);
        }

        public DataGridColumnHeaderStyle HeaderStyle
        {
            get => (DataGridColumnHeaderStyle)GetValue(HeaderStyleProperty);
            set => SetValue(HeaderStyleProperty, value);
        }

        internal View CreateHeader()
        {
            var label = new Label { Text = HeaderText };
            // Only the header style's text and background colours are applied here; Telerik's
            // header style also sets font and border, which this stub ignores.
            if (HeaderStyle != null)
            {
                label.TextColor = HeaderStyle.TextColor;
                label.BackgroundColor = HeaderStyle.BackgroundColor;
            }
            return label;
        }

        internal abstract View CreateCell(object item);
    }

    public class DataGridTextColumn : DataGridColumn
    {
        public static readonly BindableProperty CellContentStyleProperty =
            BindableProperty.Create(nameof(CellContentStyle), typeof(DataGridTextCellStyle), typeof(DataGridTextColumn), null);

        // A property path; "Media.FieldDescription" reads FieldDescription of the item's Media.
        public string PropertyName { get; set; }

        public string CellContentFormat { get; set; }

        public DataGridTextCellStyle CellContentStyle
        {
            get => (DataGridTextCellStyle)GetValue(CellContentStyleProperty);
            set => SetValue(CellContentStyleProperty, value);
        }

        internal override View CreateCell(object item)
        {
            object value = item;
            if (!string.IsNullOrEmpty(PropertyName))
                foreach (var name in PropertyName.Split('.'))
                    value = value?.GetType().GetProperty(name)?.GetValue(value);

            var label = new Label
            {
                Text = CellContentFormat == null
                    ? value?.ToString()
                    : string.Format(CultureInfo.CurrentCulture, CellContentFormat, value)
            };
            if (CellContentStyle != null)
            {
                label.TextColor = CellContentStyle.TextColor;
                if (CellContentStyle.FontSize > 0)
                    label.FontSize = CellContentStyle.FontSize;
            }
            return label;
        }
    }

    public class DataGridTemplateColumn : DataGridColumn
    {
        public DataTemplate CellContentTemplate { get; set; }

        internal override View CreateCell(object item)
        {
            var content = (View)CellContentTemplate?.CreateContent() ?? new ContentView();
            content.BindingContext = item;
            return content;
        }
    }
}
