/*
 * Code-behind for a compiled XAML page that binds its view to a new price sheet view model.
 */
using GarsaLix.ViewModels.Handler;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views.Handler
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PriceSheetPage : BasePage
	{
		public PriceSheetPage()
		{
			InitializeComponent();

			// Each page instance creates its own view model instance.
			BindingContext = new PriceSheetViewModel();
		}
	}
}
