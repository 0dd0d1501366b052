using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Reporting.WinForms;

namespace EmailReceiptsAddin {
    /// <summary>
    /// Holds the report viewer that renders the receipt template to PDF.
    /// </summary>
    public class ReportFrm : Form {
        public string ConnectionString;
        public int TransactionNumber;
        public string sEmailReceiptFilePath;
        public string sCustomText = "";
        public string sFilename;

        private readonly ReportViewer reportViewer = new ReportViewer { Dock = DockStyle.Fill };

        public ReportFrm() {
            Text = PrintReceipt.AddinName;
            Controls.Add(reportViewer);
        }

        /// <summary>
        /// Runs each data set of the template sFilename for TransactionNumber, passes sCustomText as
        /// the CustomText parameter and writes the report as PDF to sEmailReceiptFilePath.
        /// </summary>
        public void Go() {
            var rdl = new XmlDocument { XmlResolver = null };
            rdl.Load(sFilename);
            var ns = new XmlNamespaceManager(rdl.NameTable);
            ns.AddNamespace("r", rdl.DocumentElement.NamespaceURI);

            LocalReport report = reportViewer.LocalReport;
            report.ReportPath = sFilename;
            // the logo is an external file:/// image
            report.EnableExternalImages = true;
            report.DataSources.Clear();
            using (var conn = new SqlConnection(ConnectionString)) {
                foreach (XmlNode ds in rdl.SelectNodes("//r:DataSets/r:DataSet", ns)) {
                    var cmd = new SqlCommand(ds.SelectSingleNode("r:Query/r:CommandText", ns).InnerText, conn);
                    cmd.Parameters.Add("@TransactionNumber", SqlDbType.NVarChar).Value = TransactionNumber.ToString();
                    var table = new DataTable();
                    new SqlDataAdapter(cmd).Fill(table);
                    report.DataSources.Add(new ReportDataSource(ds.Attributes["Name"].Value, table));
                }
            }
            report.SetParameters(new ReportParameter("CustomText", sCustomText));
            File.WriteAllBytes(sEmailReceiptFilePath, report.Render("PDF"));
        }
    }
}
