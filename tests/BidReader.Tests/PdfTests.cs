/*
 * Builds a two-page PDF with one bookmark using iTextSharp, then checks that Itext5Util strips the
 * outline without losing pages and reports no signature for unsigned or absent files.
 */
using System.IO;
using Core.Utils;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

namespace BidReader.Tests
{
    public class PdfTests : TempDirTests
    {
        /// <summary>
        /// Two pages and a bookmark to the first.
        /// </summary>
        private string MakePdf()
        {
            string path = Path.Combine(Dir, "投标函.pdf");
            using (FileStream output = new FileStream(path, FileMode.Create))
            {
                Document document = new Document();
                PdfWriter writer = PdfWriter.GetInstance(document, output);
                document.Open();
                document.Add(new Paragraph("page one"));
                // The outline entry is created before NewPage, so its destination is the first
                // page.
                new PdfOutline(writer.DirectContent.RootOutline, new PdfDestination(PdfDestination.FIT), "first");
                document.NewPage();
                document.Add(new Paragraph("page two"));
                document.Close();
            }
            return path;
        }

        private static PdfObject Outlines(string path)
        {
            PdfReader reader = new PdfReader(File.ReadAllBytes(path));
            try
            {
                Assert.Equal(2, reader.NumberOfPages);
                // Pages are counted inside this helper, so every outline check also asserts that
                // both pages are still there.
                return reader.Catalog.Get(PdfName.Outlines);
            }
            finally
            {
                // Closing in finally releases the reader even when the page-count assertion
                // throws.
                reader.Close();
            }
        }

        [Fact]
        public void RemovingBookmarksKeepsThePages()
        {
            string path = MakePdf();
            Assert.NotNull(Outlines(path));

            Itext5Util.RemovePDFbookmarks(path);

            Assert.Null(Outlines(path));
        }

        [Fact]
        public void AnUnsignedOrMissingPdfHasNoSignature()
        {
            Assert.False(Itext5Util.IsSignature(MakePdf()));
            // A nonexistent path is expected to give false rather than an exception.
            Assert.False(Itext5Util.IsSignature(Path.Combine(Dir, "missing.pdf")));
        }
    }
}
