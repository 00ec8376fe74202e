// Stand-in for Telerik's DataGridColumnHeaderStyle and DataGridTextCellStyle (paid, not served):
// the colors and sizes a column gives its header label and its text cells.
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataGrid
{
    public class DataGridColumnHeaderStyle : BindableObject
    {
        public Color BackgroundColor { get; set; }

        public Color TextColor { get; set; }

        // Kept for the callers; the stand-in draws no borders and no options button.
        public Thickness BorderThickness { get; set; }

        public Thickness OptionsButtonMargin { get; set; }
    }

    public class DataGridTextCellStyle : BindableObject
    {
        public Color TextColor { get; set; }

        public double FontSize { get; set; }
    }
}
