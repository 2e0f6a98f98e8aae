using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using DevExpress.Web;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;

/// <summary>
/// Exports of the pages' grids: builds the printable document of a grid exporter under its
/// header, writes an exported document to the response as a file, converts month names of the
/// date texts between English and Arabic, and hands a list of chosen vehicles from page to page.
/// </summary>
public class Export_Grid : IDisposable
{
    public enum PageType { Alerts }

    private static readonly string[] EnglishMonths = { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
    private static readonly string[] ArabicMonths = { "يناير", "فبراير", "مارس", "أبريل", "مايو", "يونيو", "يوليو", "أغسطس", "سبتمبر", "أكتوبر", "نوفمبر", "ديسمبر" };

    private readonly PageType pageType;
    private DataTable data;

    /// <summary>The ids and names of the vehicles chosen on one page for the next one; the reader clears them.</summary>
    public static string VehicleIds { get; set; }
    public static string VehicleNames { get; set; }

    public Export_Grid(PageType pageType, DataTable data)
    {
        this.pageType = pageType;
        this.data = data;
    }

    /// <summary>The grid of the exporter under the header and title lines, as one document.</summary>
    public static CompositeLink CompositeDocument(ASPxGridViewExporter exporter, string header, string title, bool landscape, int leftMargin, int rightMargin)
    {
        exporter.Landscape = landscape;
        exporter.LeftMargin = leftMargin;
        exporter.RightMargin = rightMargin;
        CompositeLink link = new CompositeLink(new PrintingSystem()) { Landscape = landscape };
        link.Links.Add(title);
        link.Links.Add(header);
        link.Links.Add(exporter);
        link.CreateDocument();
        return link;
    }

    /// <summary>Sends the exported document as the response, as an attachment or inline.</summary>
    public static void WriteToResponse(Page page, string fileName, bool saveAsFile, string fileFormat, MemoryStream stream)
    {
        HttpResponse response = page.Response;
        response.Clear();
        response.Buffer = false;
        response.ContentType = ContentTypeOf(fileFormat);
        response.AddHeader("Content-Disposition", (saveAsFile ? "attachment" : "inline") + "; filename=" + fileName + "." + fileFormat);
        response.AddHeader("Content-Length", stream.Length.ToString());
        response.BinaryWrite(stream.ToArray());
        response.End();
    }

    private static string ContentTypeOf(string fileFormat)
    {
        switch (fileFormat)
        {
            case "pdf": return "application/pdf";
            case "xls": return "application/vnd.ms-excel";
            case "xlsx": return "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
            case "rtf": return "application/rtf";
            case "doc": return "application/msword";
            case "csv": return "text/csv";
            default: return "application/octet-stream";
        }
    }

    public static string GetMonthValueArbic(string dateText)
    {
        for (int i = 0; i < 12; i++) dateText = dateText.Replace(EnglishMonths[i], ArabicMonths[i]);
        return dateText;
    }

    public static string GetMonthValueEnglish(string dateText)
    {
        for (int i = 0; i < 12; i++) dateText = dateText.Replace(ArabicMonths[i], EnglishMonths[i]);
        return dateText;
    }

    public static string WebDecrypt(string cipherText)
    {
        return BusinessFacade.WebConfigEnDecryption.WebConfigDecrypt(cipherText);
    }

    public void DownloadExcel() { Download("xls", "\t"); }
    public void DownloadPDF() { Download("pdf", "\t"); }
    public void DownloadWord() { Download("doc", "\t"); }

    /// <summary>The rows of the table, under a line of its column names, sent as a file.</summary>
    private void Download(string fileFormat, string separator)
    {
        StringBuilder text = new StringBuilder();
        string[] names = new string[data.Columns.Count];
        for (int c = 0; c < names.Length; c++) names[c] = data.Columns[c].ColumnName;
        text.AppendLine(string.Join(separator, names));
        foreach (DataRow row in data.Rows)
            text.AppendLine(string.Join(separator, Array.ConvertAll(row.ItemArray, Convert.ToString)));
        using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(text.ToString())))
            WriteToResponse((Page)HttpContext.Current.Handler, pageType + "_Details", true, fileFormat, stream);
    }

    public void Dispose()
    {
        data = null;
    }
}
