/*
 * Telerik text column whose constructor derives the cell font size from the system font setting
 * and picks a text colour for the current OS theme. Both are applied only when no cell style
 * exists after InitializeComponent.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using GarsaLix.Services;
using Xamarin.Essentials;

namespace GarsaLix.UserControl
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DataGridTextColumn : Telerik.XamarinForms.DataGrid.DataGridTextColumn
	{
		public DataGridTextColumn ()
		{
            InitializeComponent();

            OSAppTheme cTheme = Application.Current.RequestedTheme;
            float sysFontSize = SystemFont.GetSystemFontSize();
            // Base size for the Android branch; other platforms replace it with the system value.
            double fontSize = 14.4;

            if (DevicePlatform.Android == DeviceInfo.Platform)
            {
                if (sysFontSize >= 1)
                {
                    // On Android the part of the scale above 1 sets the growth, so 1.3 gives
                    // 14.4 + 30% of 14.4 = 18.72, and 2.0 gives 14.4 + 100% of 14.4 = 28.8.
                    fontSize += (sysFontSize * 100 - 100) * fontSize / 100;
                }
                else
                {
                    // Below 1 the size shrinks by the missing share, so 0.85 gives 14.4 minus 15%
                    // of 14.4, about 12.24.
                    fontSize -= (100 - sysFontSize * 100) % 100 * fontSize / 100;
                }
            }
            else
            {
                // On other platforms the system value is used directly as the font size.
                fontSize = Convert.ToDouble(sysFontSize);
            }

            if (cTheme == OSAppTheme.Dark)
            {
                // The dark theme gets light text and any other theme gets dark text, both partly
                // transparent.
                if (CellContentStyle == null)
                    CellContentStyle = new Telerik.XamarinForms.DataGrid.DataGridTextCellStyle()
                    {
                        TextColor = Color.FromHex("#DFFFFFFF"),
                        FontSize = fontSize
                    };
            }
            else
            {
                if (CellContentStyle == null)
                    CellContentStyle = new Telerik.XamarinForms.DataGrid.DataGridTextCellStyle()
                    {
                        TextColor = Color.FromHex("#B0000000"),
                        FontSize = fontSize
                    };
            }
        }
	}
}
