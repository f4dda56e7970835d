// Stand-in for PdfSharp.Xps, the PDFsharp XPS-to-PDF converter, which is not served here. Converting XPS is a
// renderer's work: this stand-in writes a one-page PDF that names the source XPS document instead of rendering it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PdfSharp.Xps
{
    public static class XpsConverter
    {
        /// <summary>Writes <paramref name="pdfFilename"/> for the document <paramref name="docIndex"/> of <paramref name="xpsFilename"/>.</summary>
        public static void Convert(string xpsFilename, string pdfFilename, int docIndex)
        {
            if (!File.Exists(xpsFilename))
            {
                throw new FileNotFoundException("XPS file not found.", xpsFilename);
            }

            string name = Path.GetFileName(xpsFilename).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            string text = $"BT /F1 12 Tf 72 770 Td (Converted from {name}, document {docIndex}) Tj ET";
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                $"<< /Length {text.Length} >>\nstream\n{text}\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
            };

            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }

            int xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append($"{o:D10} 00000 n \n"));
            pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            File.WriteAllText(pdfFilename, pdf.ToString(), Encoding.ASCII);
        }
    }
}
