/*
 * Holds a certificate number with its image bytes and MIME type string.
 */
namespace MIVETIX.DataModels.Read.Handler
{
    public class USDAImage
    {
        public string CertificateNumber { get; set; }
        public byte[] ImageData { get; set; }
        public string MIMEType { get; set; }
    }
}
