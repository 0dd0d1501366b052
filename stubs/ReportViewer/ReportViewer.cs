// STAND-IN for Microsoft.Reporting.WinForms (the report viewer and its PDF renderer), which no package
// registry serves here. Only the members the add-in's ReportFrm calls. It does not lay out the report
// definition: Render("PDF") writes a small valid one-page PDF whose text lines are the report
// parameters and the rows of each data source it was handed.
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public class ReportViewer : Control
    {
        public LocalReport LocalReport { get; } = new LocalReport();
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, DataTable value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public DataTable Value { get; set; }
    }

    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class LocalReport
    {
        public string ReportPath { get; set; }
        public bool EnableExternalImages { get; set; }
        public IList<ReportDataSource> DataSources { get; } = new List<ReportDataSource>();
        readonly List<ReportParameter> parameters = new List<ReportParameter>();

        /// <summary>
        /// Each call appends, so a name set twice gives two lines; the Microsoft class instead sets
        /// the value of the named parameter defined in the report.
        /// </summary>
        public void SetParameters(ReportParameter parameter) => parameters.Add(parameter);

        /// <summary>
        /// format is ignored and every value yields the PDF built below, unlike the Microsoft
        /// class, which renders in the format it is given.
        /// </summary>
        public byte[] Render(string format)
        {
            var lines = new List<string> { Path.GetFileNameWithoutExtension(ReportPath) };
            lines.AddRange(parameters.SelectMany(p => (p.Name + ": " + p.Value).Split('\n')));
            foreach (var ds in DataSources)
            {
                lines.Add(ds.Name + ": " + string.Join(" | ", ds.Value.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                lines.AddRange(ds.Value.Rows.Cast<DataRow>().Select(r => string.Join(" | ", r.ItemArray)));
            }
            var text = new StringBuilder("BT /F1 10 Tf 12 TL 40 760 Td\n");
            foreach (var line in lines)
                text.Append("(" + line.TrimEnd('\r').Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj T*\n");
            text.Append("ET");
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1 + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n");
            foreach (int o in offsets)
                pdf.Append(o.ToString("0000000000") + " 00000 n \n");
            pdf.Append("trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return Encoding.GetEncoding(1252).GetBytes(pdf.ToString());
        }
    }
}
