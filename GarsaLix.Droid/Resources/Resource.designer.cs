// The Android resource ids the code reads, as aapt assigns them (aapt package -m over Resources/,
// file names lower-cased as Xamarin.Android hands them to aapt; the names keep the files' case).
// Kept in the repository: the build needs no aapt.
namespace GarsaLix.Droid
{
    public partial class Resource
    {
        public partial class Layout
        {
            // aapt resource value: 0x7F040000
            public const int Tabbar = 0x7F040000;

            // aapt resource value: 0x7F040001
            public const int Toolbar = 0x7F040001;
        }

        public partial class Style
        {
            // aapt resource value: 0x7F050001
            public const int LaunchTheme = 0x7F050001;

            // aapt resource value: 0x7F050000
            public const int MainTheme = 0x7F050000;
        }
    }
}
