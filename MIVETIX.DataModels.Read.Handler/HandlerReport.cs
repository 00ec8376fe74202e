/*
 * Describes a report link by text, URL, kind, feature ID and disabled flag.
 */
using System;

namespace MIVETIX.DataModels.Read.Handler
{
    public class HandlerReport
    {
        public string Description { get; set; }
        public string URL { get; set; }
        public ReportType Type { get; set; }
        public int GrowerPortalFeatureID { get; set; }
        public bool DisableReport { get; set; }

        /// <summary>
        /// Parameterized is 0, so a report whose Type is never set reads as Parameterized.
        /// </summary>
        public enum ReportType
        {
            Parameterized,
            Standard
        }
    }
}
