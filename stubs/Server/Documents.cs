// Stand-in for the maker's servers: the documents they serve, made here from the data: report
// PDFs (PdfPig, with a standard font, so no font files are needed) and scans as PNG images.
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace GarsaLix.Server
{
    public static class Documents
    {
        /// <summary>A letter-size PDF: the title, then one line of text per line, as many pages as it takes.</summary>
        public static byte[] Pdf(string title, IEnumerable<string> lines)
        {
            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            var bold = builder.AddStandard14Font(Standard14Font.HelveticaBold);
            var page = builder.AddPage(PageSize.Letter);
            page.AddText(title, 16, new PdfPoint(50, 740), bold);
            double y = 710;
            foreach (var line in lines)
            {
                if (y < 50)
                {
                    page = builder.AddPage(PageSize.Letter);
                    y = 740;
                }
                page.AddText(line, 9, new PdfPoint(50, y), font);
                y -= 14;
            }
            return builder.Build();
        }

        /// <summary>A PNG scan of the given size, its colours following the id.</summary>
        public static byte[] Png(int id, int width, int height)
        {
            using (var image = new Image<Rgba32>(width, height))
            using (var output = new MemoryStream())
            {
                var tint = (byte)(id * 53 % 256);
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                        image[x, y] = new Rgba32((byte)(x * 255 / width), (byte)(y * 255 / height), tint);
                image.SaveAsPng(output);
                return output.ToArray();
            }
        }
    }
}
