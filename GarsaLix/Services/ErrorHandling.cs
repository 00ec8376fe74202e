/*
 * Records exceptions to a remote error log. Log prints the exception and turns it into JSON
 * through StringifyException and MakeFormattedException. It then fills an ErrorLog with app,
 * device and user values from Globals and LocalStorage, and hands it to MakeLogRequest. The
 * caller's member, file and line are captured where Log is called and passed explicitly to each
 * helper, so the record names Log's caller rather than Log itself. Sending is fire-and-forget, and
 * any failure while sending is discarded.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using IErrorLogModule = MIVETIX.Api.General.IErrorLogModule;

namespace GarsaLix.Services
{
    public static class ErrorHandling
    {
        /// <summary>
        /// Serialized shape of one exception; InnerException holds the next exception in the chain
        /// and stays null at the end of it.
        /// </summary>
        class FormattedException
        {
            public FormattedException InnerException;
            public string Version { get; set; }
            public string CallingMethod { get; set; }
            public string CallingFile { get; set; }
            public int CallingLine { get; set; }
            public string Details { get; set; }
        }

        /// <summary>
        /// Stores error in the database
        /// </summary>
        public static async void Log(Exception ex, [CallerMemberName] string cmn = "", [CallerFilePath] string cfp = "", [CallerLineNumber] int cln = 0,
            string statusCode = "unknown")
        {
            System.Console.WriteLine(ex);

            MIVETIX.DataModels.Read.ErrorLog log = new MIVETIX.DataModels.Read.ErrorLog();

            // With the default status this reads "Status code: unknown, " followed by the JSON
            // from StringifyException.
            string errorDetailsFormatted = "Status code: " + statusCode + ", " +
                ErrorHandling.StringifyException(ex, cmn, cfp, cln);

            log.AppVersion = Globals.AppVersion;
            // Awaited before the record is sent; LocalStorage returns null instead of throwing
            // when the ID cannot be read.
            log.DeviceUniqueID = await LocalStorage.GetDeviceUniqueID();
            log.UserName = Globals.Name;
            log.HullerID = Globals.HullerID;
            log.HandlerID = Globals.HandlerID;
            log.CropYear = Globals.CropYear;
            log.CallerMemberName = cmn;
            log.CallerLineNumber = cln;
            log.CallerFilePath = cfp;
            log.Details = errorDetailsFormatted;
            log.DeviceModel = Globals.DeviceModel;
            log.Manufacturer = Globals.Manufacturer;
            log.OSVersion = Globals.OSVersion;
            log.Platform = Globals.Platform;

            // Not awaited, so Log finishes without waiting for the server.
            MakeLogRequest(log);
        }

        /// <summary>
        /// Turns exception data into readeble text 
        /// </summary>
        private static string StringifyException(Exception ex, [CallerMemberName] string cmn = "", [CallerFilePath] string cfp = "", [CallerLineNumber] int cln = 0)
        {
            if (ex == null)
            {
                return "An unknown exception occurred";
            }
            else if (ex.GetType() == typeof(AggregateException))
            {
                // Matches only the exact AggregateException type, not subclasses. Each direct
                // inner exception becomes one entry of a JSON array, and nested aggregates are not
                // flattened.
                List<FormattedException> formattedExceptions = new List<FormattedException>();

                foreach (Exception innerEx in ((AggregateException)ex).InnerExceptions)
                {
                    formattedExceptions.Add(ErrorHandling.MakeFormattedException(innerEx, cmn, cfp, cln));

                }

                return JsonConvert.SerializeObject(formattedExceptions);
            }
            else
            {
                return JsonConvert.SerializeObject(ErrorHandling.MakeFormattedException(ex, cmn, cfp, cln));
            }
        }

        private static FormattedException MakeFormattedException(Exception ex, [CallerMemberName] string cmn = "", [CallerFilePath] string cfp = "", [CallerLineNumber] int cln = 0)
        {
            FormattedException formattedException = new FormattedException();
            formattedException.Details = ex.ToString();
            formattedException.CallingFile = cfp;
            formattedException.CallingLine = cln;
            formattedException.CallingMethod = cmn;
            formattedException.Version = Globals.AppVersion;

            if (ex.InnerException != null)
            {
                // Recursion follows the InnerException chain, so an exception with two nested
                // causes yields three nested objects, each carrying the same caller details and
                // version.
                formattedException.InnerException = MakeFormattedException(ex.InnerException, cmn, cfp, cln);
            }

            return formattedException;
        }

        private static async void MakeLogRequest(MIVETIX.DataModels.Read.ErrorLog log)
        {
            try
            {
                // The empty catch keeps a failed upload from escaping this async void method.
                await ApiProvider.Get<IErrorLogModule>().LogError(log);
            }
            catch { }
        }
    }
}
