// Stand-in for Android.Print (Mono.Android): the print framework. PrintManager.Print runs the
// app's PrintDocumentAdapter at once as the system print service would (OnLayout, then OnWrite
// of all pages into a file descriptor) and "prints to PDF": the document goes to
// <data folder>/print/<job name>.pdf and the screen shows "PRINTED <job name> -> <path> (<n> bytes)",
// or "PRINT FAILED <job name>: <error>" when the adapter reports that writing failed.
using System.IO;
using Android.OS;

namespace Android.Print
{
    public class PrintManager : Java.Lang.Object
    {
        public PrintJob Print(string printJobName, PrintDocumentAdapter documentAdapter, PrintAttributes attributes)
        {
            var cancellation = new CancellationSignal();
            var layout = new PrintDocumentAdapter.LayoutResultCallback();
            documentAdapter.OnLayout(null, attributes ?? new PrintAttributes(), cancellation, layout, new Bundle());
            if (layout.Info == null)
                return null;

            var path = StandIn.DeviceState.DataPath("print", printJobName + ".pdf");
            var write = new PrintDocumentAdapter.WriteResultCallback();
            documentAdapter.OnWrite(new[] { PageRange.AllPages }, new ParcelFileDescriptor(path), cancellation, write);
            if (write.Error != null)
                StandIn.DeviceState.Show($"PRINT FAILED {printJobName}: {write.Error}");
            if (write.Pages == null)
                return null;
            StandIn.DeviceState.Show($"PRINTED {printJobName} -> {path} ({new FileInfo(path).Length} bytes)");
            return new PrintJob();
        }
    }

    public class PrintJob : Java.Lang.Object
    {
    }

    public class PrintAttributes : Java.Lang.Object
    {
    }

    public sealed class PageRange : Java.Lang.Object
    {
        public static PageRange AllPages { get; } = new PageRange();
    }

    public enum PrintContentType
    {
        Unknown = -1,
        Document = 0,
        Photo = 1,
    }

    public sealed class PrintDocumentInfo : Java.Lang.Object
    {
        PrintDocumentInfo(string name, PrintContentType contentType)
        {
            Name = name;
            ContentType = contentType;
        }

        public string Name { get; }

        public PrintContentType ContentType { get; }

        public sealed class Builder : Java.Lang.Object
        {
            readonly string name;
            PrintContentType contentType = PrintContentType.Unknown;

            public Builder(string name)
            {
                this.name = name;
            }

            public Builder SetContentType(PrintContentType type)
            {
                contentType = type;
                return this;
            }

            public PrintDocumentInfo Build() => new PrintDocumentInfo(name, contentType);
        }
    }

    public abstract class PrintDocumentAdapter : Java.Lang.Object
    {
        public abstract void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal,
            LayoutResultCallback callback, Bundle extras);

        public abstract void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal cancellationSignal,
            WriteResultCallback callback);

        public class LayoutResultCallback : Java.Lang.Object
        {
            /// <summary>Stand-in only: the document laid out; null while not finished.</summary>
            internal PrintDocumentInfo Info { get; private set; }

            public virtual void OnLayoutFinished(PrintDocumentInfo info, bool changed) => Info = info;

            public virtual void OnLayoutCancelled()
            {
            }
        }

        public class WriteResultCallback : Java.Lang.Object
        {
            /// <summary>Stand-in only: the pages written; null while not finished.</summary>
            internal PageRange[] Pages { get; private set; }

            public virtual void OnWriteFinished(PageRange[] pages) => Pages = pages;

            /// <summary>Stand-in only: the error the adapter reported; null while none.</summary>
            internal string Error { get; private set; }

            public void OnWriteFailed(string error) => Error = error;
        }
    }
}
