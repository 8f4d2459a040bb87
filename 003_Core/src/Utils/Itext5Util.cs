using System;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Core.Utils
{
    public class Itext5Util
    {
        public static void RemovePDFbookmarks(string PDFFile)
        {
            // The new document is written into memory, so the file is read directly and no copy of
            // it is needed.
            MemoryStream output = new MemoryStream();
            using (PdfReader reader = new PdfReader(PDFFile))
            {
                Document document = new iTextSharp.text.Document();
                // PdfCopy copies the pages, but not the outline, into a new document in memory,
                // which replaces the original file only once every page is copied.
                PdfCopy copy = new PdfCopy(document, output);
                document.Open();
                for (int i = 1; i <= reader.NumberOfPages; i++)
                {
                    copy.AddPage(copy.GetImportedPage(reader, i));
                }
                document.Close();
                copy.Close();
            }
            File.WriteAllBytes(PDFFile, output.ToArray());
        }

        public static void FormartPdf(string PDFFile)
        {
            try
            {
                // Round-trips the file through PdfStamper and rewrites it in place once stamping
                // has succeeded. Failures are only logged and leave the file as it was.
                MemoryStream output = new MemoryStream();
                using (PdfReader reader = new PdfReader(PDFFile))
                {
                    PdfStamper copy = new PdfStamper(reader, output);
                    copy.Close();
                }
                File.WriteAllBytes(PDFFile, output.ToArray());
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        public static bool IsPDF(string file)
        {
            try
            {
                bool IsPDF = false;
                var pdfReader = new PdfReader(file);
                try
                {
                    // A PDF that parses but opens without full permissions, such as one with an
                    // owner password, returns false.
                    if (pdfReader.IsOpenedWithFullPermissions)
                    {
                        IsPDF = true;
                    }
                }
                finally
                {
                    pdfReader.Close();
                    pdfReader.Dispose();
                }
                return IsPDF;
            }
            catch (Exception e)
            {
                Log.Error("IsPDF:" + e.Message);
                return false;
            }
        }

        /**是否存在签章
         */
        public static bool IsSignature(string filepath)
        {
            if (File.Exists(filepath))
            {
                // Partial read loads pages on demand. A missing file returns false.
                var pdfReader = new PdfReader(new RandomAccessFileOrArray(filepath), null);
                try
                {
                    var names = pdfReader.AcroFields.GetSignatureNames();
                    if (names.Count > 0)
                    {
                        return true;
                    }
                }
                finally
                {
                    pdfReader.Close();
                }
            }
            return false;
        }
    }
}
