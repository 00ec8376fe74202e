/*
 * Holds raw image bytes together with their MIME type string.
 */
namespace MIVETIX.DataModels.Read.Handler
{
    public class ManifestImage
    {
        public byte[] ImageData { get; set; }
        public string MimeType { get; set; }
    }
}
