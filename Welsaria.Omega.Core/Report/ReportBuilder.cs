using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Xsl;
using Welsaria.Omega.Core.Model;
using Welsaria.Omega.Core.Report.AbstractModel;

namespace Welsaria.Omega.Core.Report
{
    /// <summary>
    /// Builds the printable report of an installation: its abstract model (<see cref="ReportModel"/>) with the metadata,
    /// laid out by an XSLT template into a XAML FlowDocument, paged to the size asked.
    /// Only this folder's printable step uses WPF; the model and designers don't.
    /// </summary>
    public class ReportBuilder
    {
        private readonly Installation installation;
        private readonly Stream template;

        public ReportBuilder(Installation installation, Stream template)
        {
            this.installation = installation;
            this.template = template;
        }

        /// <summary>
        /// Texts of the report (project, customer, titles), read by the template as report/metadata/entry[@key]
        /// </summary>
        public Dictionary<string, string> Metadata { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Image shown in the element named "CorporateLogo" of the document, if any
        /// </summary>
        public Stream CorporateLogo { get; set; }

        /// <summary>
        /// Tells whether a device has a valid place in the KNX topology; the others are listed apart
        /// </summary>
        public Func<BusDevice, bool> HasValidTopology { get; set; } = device => true;

        /// <summary>
        /// The XAML FlowDocument of the report: the template applied to the report model
        /// </summary>
        public string GetDocumentXaml()
        {
            var transform = new XslCompiledTransform();
            using (var reader = XmlReader.Create(template))
            {
                transform.Load(reader);
            }
            using (var writer = new StringWriter())
            {
                using (var model = ReportModel.Create(installation, Metadata, HasValidTopology).CreateReader())
                {
                    transform.Transform(model, null, writer);
                }
                return writer.ToString();
            }
        }

        public DocumentPaginator GetPrintableDocument(double pageWidth, double pageHeight)
        {
            var document = (FlowDocument)XamlReader.Parse(GetDocumentXaml());
            document.PageWidth = pageWidth;
            document.PageHeight = pageHeight;
            document.ColumnWidth = pageWidth;

            if (CorporateLogo != null && document.FindName("CorporateLogo") is Image logo)
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = CorporateLogo;
                image.EndInit();
                logo.Source = image;
            }

            return ((IDocumentPaginatorSource)document).DocumentPaginator;
        }
    }
}
