// Stand-in for AndroidX.AppCompat.App.AppCompatActivity (AndroidX): the activity base the Forms
// platform's FormsAppCompatActivity derives from.
namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity
    {
        public AppCompatActivity()
        {
        }
    }
}
