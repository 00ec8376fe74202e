/*
 * Code-behind for a XAML-compiled resource dictionary whose constructor loads the markup's
 * resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace GarsaLix.Styles
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DefaultTheme : ResourceDictionary
	{
		public DefaultTheme ()
		{
			InitializeComponent ();
		}
	}
}
