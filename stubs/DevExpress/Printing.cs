// Stand-in for DevExpress's grid exporter and printing system (DevExpress.Web.ASPxGridViewExporter,
// DevExpress.XtraPrinting, DevExpress.XtraPrintingLinks), which no package registry here serves:
// only the members this project calls. A plain stand-in: it does not produce real PDF, XLS or RTF
// documents. Every format is written as text: the composite link's header lines, then the linked
// grid's column captions and rows, tab-separated (comma-separated for CSV).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.UI;
using DevExpress.Web;

namespace DevExpress.Web
{
    /// <summary>
    /// Exports a grid as lines of text. The exporter walks the visible data columns and the rows of
    /// the grid that its GridViewID names, and raises RenderBrick for each data cell so that
    /// handlers can rewrite the cell's text. The printing system then writes its header strings and
    /// each exporter's lines to a stream.
    /// </summary>
    public class ASPxGridViewExportRenderingEventArgs : EventArgs
    {
        private readonly ASPxGridView grid;
        internal ASPxGridViewExportRenderingEventArgs(ASPxGridView grid, int visibleIndex, GridViewDataColumn column, string text)
        {
            this.grid = grid; VisibleIndex = visibleIndex; Column = column; Text = text;
            RowType = visibleIndex < 0 ? GridViewRowType.Header : GridViewRowType.Data;
        }
        public GridViewRowType RowType { get; private set; }
        public GridViewDataColumn Column { get; private set; }
        public int VisibleIndex { get; private set; }
        public string Text { get; set; }
        public object GetValue(string fieldName) { return grid.GetRowValues(VisibleIndex, fieldName); }
    }

    public delegate void ASPxGridViewExportRenderingEventHandler(object sender, ASPxGridViewExportRenderingEventArgs e);

    public class ASPxGridViewExporter : Control
    {
        public string GridViewID { get; set; }
        public string FileName { get; set; }
        public bool Landscape { get; set; }
        public int LeftMargin { get; set; }
        public int RightMargin { get; set; }
        public int MaxColumnWidth { get; set; }
        public event ASPxGridViewExportRenderingEventHandler RenderBrick;

        public ASPxGridView GridView { get { return NamingContainer.FindControl(GridViewID) as ASPxGridView; } }

        /// <summary>The captions of the grid's visible data columns, then one line a row.</summary>
        internal IEnumerable<string[]> Lines()
        {
            ASPxGridView grid = GridView;
            List<GridViewDataColumn> columns = grid.Columns.OfType<GridViewDataColumn>().Where(c => c.Visible).ToList();
            yield return columns.Select(c => c.Caption).ToArray();
            DataView view = grid.View;
            for (int r = 0; r < view.Count; r++)
            {
                yield return columns.Select(c =>
                {
                    string text = view.Table.Columns.Contains(c.FieldName) ? Convert.ToString(view[r][c.FieldName]) : "";
                    ASPxGridViewExportRenderingEventArgs brick = new ASPxGridViewExportRenderingEventArgs(grid, r, c, text);
                    // This is raised only for data cells. Captions bypass it, while DevExpress
                    // also raises RenderBrick for header bricks.
                    if (RenderBrick != null) RenderBrick(this, brick);
                    return brick.Text;
                }).ToArray();
            }
        }
    }
}

namespace DevExpress.XtraPrinting
{
    public class PrintingDocument { public int AutoFitToPagesWidth { get; set; } }

    public class PrintingSystem : IDisposable
    {
        public PrintingSystem() { Document = new PrintingDocument(); }

        public PrintingDocument Document { get; private set; }
        public PrintingDocument PrintingDocument { get { return Document; } }

        /// <summary>What the document holds: header lines (strings) and grid exporters.</summary>
        public List<object> Content { get; } = new List<object>();

        public void ExportToPdf(Stream stream) { Write(stream, "\t"); }
        public void ExportToXls(Stream stream) { Write(stream, "\t"); }
        public void ExportToXlsx(Stream stream) { Write(stream, "\t"); }
        public void ExportToRtf(Stream stream) { Write(stream, "\t"); }
        public void ExportToCsv(Stream stream) { Write(stream, ","); }

        private void Write(Stream stream, string separator)
        {
            StringBuilder text = new StringBuilder();
            foreach (object part in Content)
            {
                ASPxGridViewExporter exporter = part as ASPxGridViewExporter;
                if (exporter == null) { text.AppendLine(Convert.ToString(part)); continue; }
                foreach (string[] line in exporter.Lines())
                    text.AppendLine(string.Join(separator, line.Select(cell => separator == "," && (cell.Contains(",") || cell.Contains("\"")) ? "\"" + cell.Replace("\"", "\"\"") + "\"" : cell)));
            }
            byte[] bytes = Encoding.UTF8.GetBytes(text.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose() { }
    }
}

namespace DevExpress.XtraPrintingLinks
{
    public class CompositeLink : IDisposable
    {
        public CompositeLink(DevExpress.XtraPrinting.PrintingSystem printingSystem) { PrintingSystem = printingSystem; }

        public DevExpress.XtraPrinting.PrintingSystem PrintingSystem { get; private set; }
        public bool Landscape { get; set; }

        /// <summary>The parts of the document in order: header lines (strings) and grid exporters.</summary>
        public List<object> Links { get { return PrintingSystem.Content; } }

        /// <summary>
        /// This is empty here. DevExpress builds the document's pages from the links at this call,
        /// but this stub builds its text only when an Export method runs.
        /// </summary>
        public void CreateDocument() { }
        public void Dispose() { }
    }
}
