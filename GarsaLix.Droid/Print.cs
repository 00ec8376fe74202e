/*
 * Sends a PDF or an image, passed in as bytes, to the Android print framework for shared code.
 * PDFs go through CustomAdapter, which the system print service calls first for layout and then
 * for writing; images go through PrintHelper.
 */
using System;
using System.IO;
using GarsaLix.Services;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Print;
using AndroidX.Print;
using Xamarin.Essentials;
using Xamarin.Forms;
using Debug = System.Diagnostics.Debug;

[assembly: Dependency(typeof(GarsaLix.Droid.Print))]
namespace GarsaLix.Droid
{
    public class Print : IPrint
    {
        public void PrintPDF(byte[] sourceBytes)
        {
            var file = "report.pdf";
            // The path is handed to the adapter, which uses it only as the print job's document
            // name.
            var path = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), file);
            var currentActivity = global::Xamarin.Essentials.Platform.CurrentActivity;
            var printManager = (PrintManager)currentActivity.GetSystemService(Context.PrintService);

            PrintDocumentAdapter printAdapter = new CustomAdapter(path, sourceBytes);

            // Null attributes let the print dialog start with its default settings.
            printManager.Print("Print Report", printAdapter, null);
        }

        /// <summary>
        /// Because this is async void, errors after the await cannot be caught by the caller; the
        /// decoding runs without blocking the calling thread.
        /// </summary>
        public async void PrintImage(byte[] sourceBytes)
        {
            PrintHelper photoPrinter = new PrintHelper(global::Xamarin.Essentials.Platform.CurrentActivity);
            // Fit scaling sizes the whole image to the page without cropping.
            photoPrinter.ScaleMode = PrintHelper.ScaleModeFit;
            var bitmap = await BitmapFactory.DecodeByteArrayAsync(sourceBytes, 0, sourceBytes.Length);
            photoPrinter.PrintBitmap("Print Image", bitmap);
        }
    }

    public class CustomAdapter : PrintDocumentAdapter
    {
        string printFile { get; set; }

        byte[] Bytes { get; set; }

        public CustomAdapter(string path, byte[] bytes)
        {
            this.printFile = path;
            this.Bytes = bytes;
        }

        public override void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal,
            LayoutResultCallback callback, Bundle extras)
        {
            // The print service can cancel a layout pass, and that must be reported through
            // OnLayoutCancelled before returning.
            if (cancellationSignal.IsCanceled)
            {
                callback.OnLayoutCancelled();
                return;
            }

            // No page count is set, so the system treats it as unknown.
            PrintDocumentInfo printDocumentInfo = new PrintDocumentInfo.Builder(printFile)
            .SetContentType(PrintContentType.Document)
            .Build();

            // Passing true marks the content as changed, so the print service requests a fresh
            // OnWrite.
            callback.OnLayoutFinished(printDocumentInfo, true);
        }

        public override void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal cancellationSignal,
            WriteResultCallback callback)
        {
            Java.IO.OutputStream output = null;

            try
            {
                output = new Java.IO.FileOutputStream(destination.FileDescriptor);

                // The whole byte array is written whatever page ranges were asked for, and
                // AllPages is reported to match.
                output.Write(this.Bytes);
                callback.OnWriteFinished(new PageRange[] { PageRange.AllPages });
            }
            catch (Exception ex)
            {
                // The print service is told that writing failed, with the original error.
                callback.OnWriteFailed(ex.Message);
            }
            finally
            {
                // If opening the stream threw, output is still null and there is nothing to close.
                output?.Close();
            }
        }
    }
}
