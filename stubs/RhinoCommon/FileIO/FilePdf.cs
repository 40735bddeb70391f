// Part of the stand-in for the Rhino host API (RhinoCommon): a PDF file written by hand, one blank page per added page, sized from the capture settings.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Rhino.Display;

namespace Rhino.FileIO
{
    public partial class FilePdf
    {
        private readonly List<(double width, double height)> pages = new List<(double, double)>();
        private FilePdf() { }
        public static FilePdf Create() => new FilePdf();

        /// <summary>Adds a page the size of the capture's media (pixels at its resolution), in points; returns the page number.</summary>
        public int AddPage(ViewCaptureSettings settings)
        {
            double toPoints = 72.0 / settings.Resolution;
            pages.Add((settings.MediaSize.Width * toPoints, settings.MediaSize.Height * toPoints));
            return pages.Count;
        }

        public void Write(string filename)
        {
            var inv = CultureInfo.InvariantCulture;
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                null,
                "<< /Length 0 >>\nstream\n\nendstream",
            };
            var kids = new List<string>();
            foreach (var (width, height) in pages)
            {
                kids.Add((objects.Count + 1) + " 0 R");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + width.ToString("0.##", inv) + " " + height.ToString("0.##", inv) + "] /Resources << >> /Contents 3 0 R >>");
            }
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + pages.Count + " >>";

            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (var offset in offsets) pdf.Append(offset.ToString("D10", inv)).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(filename, Encoding.ASCII.GetBytes(pdf.ToString()));
        }
    }
}
