using System.ComponentModel;

namespace __XamlGeneratedCode__
{
	[Xamarin.Forms.Xaml.XamlFilePathAttribute("Styles\\Global.xaml")]
	[Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public partial class __Typeeaceb555e563455bada1b7518876ea77 : global::Xamarin.Forms.ResourceDictionary {private void __InitComponentRuntime() {
			// Loads the compiled XAML for the global styles into this resource dictionary; the
			// typeof argument tells the loader which resource to read.
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(__Typeeaceb555e563455bada1b7518876ea77));
		}
	}
}
