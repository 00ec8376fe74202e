/*
 * Styles a Telerik data grid column header in code, picking background and text colors from the
 * app's requested theme once, in the constructor, so a theme change after creation does not
 * recolor it; border thickness and options button margin are the same in both themes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.UserControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataGridColumnHeaderStyle : Telerik.XamarinForms.DataGrid.DataGridColumnHeaderStyle
    {
        public DataGridColumnHeaderStyle()
        {
            InitializeComponent();

            if (Application.Current.RequestedTheme == OSAppTheme.Dark)
            {

                this.BackgroundColor = Xamarin.Forms.Color.FromHex("#282828");
                    this.TextColor = Xamarin.Forms.Color.FromHex("#DFFFFFFF");
            }
            else
            {
                this.BackgroundColor = Xamarin.Forms.Color.FromHex("#F7F7F7");
                this.TextColor = Xamarin.Forms.Color.FromHex("#B0000000");
            }
            this.BorderThickness = new Thickness(1d);
            this.OptionsButtonMargin = new Thickness(5);
        }
    }
}
