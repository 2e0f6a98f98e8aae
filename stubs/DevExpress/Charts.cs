// Stand-in for DevExpress's web chart (DevExpress.XtraCharts, DevExpress.XtraCharts.Web), which
// no package registry here serves: only the members this project calls. A plain stand-in, not a
// renderer: WebChartControl is a data-bound System.Web control whose series take their points
// from the bound rows (ArgumentDataMember, ValueDataMembers, or SummaryFunction COUNT()), raise
// CustomDrawSeriesPoint for each point and render the points as an HTML table, each row in the
// colour the handler chose.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.XtraCharts
{
    public enum FillMode { Empty, Solid, Gradient, Hatch }
    public enum PolygonGradientMode { TopToBottom, BottomToTop, LeftToRight, RightToLeft, FromCenter, ToCenter }
    public enum RectangleGradientMode { TopToBottom, BottomToTop, LeftToRight, RightToLeft, FromCenter, ToCenter }
    public enum LegendDirection { TopToBottom, BottomToTop, LeftToRight, RightToLeft }
    public enum LegendAlignmentHorizontal { LeftOutside, Left, Center, Right, RightOutside }
    public enum LegendAlignmentVertical { TopOutside, Top, Center, Bottom, BottomOutside }
    public enum ViewType { Bar, Pie }

    public class FillOptionsBase { }
    public class PolygonGradientFillOptions : FillOptionsBase { public Color Color2 { get; set; } public PolygonGradientMode GradientMode { get; set; } }
    public class RectangleGradientFillOptions : FillOptionsBase { public Color Color2 { get; set; } public RectangleGradientMode GradientMode { get; set; } }

    /// <summary>A pie's fill takes polygon gradient options, a bar's rectangle gradient options.</summary>
    public class FillStyle
    {
        internal FillStyle(bool polygon) { Options = polygon ? (FillOptionsBase)new PolygonGradientFillOptions() : new RectangleGradientFillOptions(); }
        public FillOptionsBase Options { get; private set; }
        public FillMode FillMode { get; set; }
    }

    public class DrawOptions
    {
        internal DrawOptions(bool polygon) { FillStyle = new FillStyle(polygon); Border = new ChartBorder(); }
        public Color Color { get; set; }
        public ChartBorder Border { get; private set; }
        public FillStyle FillStyle { get; private set; }
    }

    public class PieDrawOptions : DrawOptions { internal PieDrawOptions() : base(true) { } }
    public class BarDrawOptions : DrawOptions { internal BarDrawOptions() : base(false) { } }

    public class SeriesPoint
    {
        public SeriesPoint() { }
        public SeriesPoint(string argument, params double[] values) { Argument = argument; Values = values; }
        public string Argument { get; set; }
        public double[] Values { get; set; }
    }

    public class Series
    {
        public Series() { Points = new List<SeriesPoint>(); }
        public Series(string name, ViewType viewType) : this() { Name = name; ViewType = viewType; }
        public string Name { get; set; }
        public ViewType ViewType { get; set; }
        public string ArgumentDataMember { get; set; }
        public string ValueDataMembers { get; set; }
        /// <summary>"COUNT()": one point per argument, valued by the number of its rows.</summary>
        public string SummaryFunction { get; set; }
        public List<SeriesPoint> Points { get; private set; }
    }

    public class SeriesCollection : Collection<Series> { }

    public class CustomDrawSeriesPointEventArgs : EventArgs
    {
        internal CustomDrawSeriesPointEventArgs(Series series, SeriesPoint point, DrawOptions seriesOptions, DrawOptions legendOptions)
        {
            Series = series; SeriesPoint = point; SeriesDrawOptions = seriesOptions; LegendDrawOptions = legendOptions;
        }
        public Series Series { get; private set; }
        public SeriesPoint SeriesPoint { get; private set; }
        public DrawOptions SeriesDrawOptions { get; private set; }
        public DrawOptions LegendDrawOptions { get; private set; }
    }

    public delegate void CustomDrawSeriesPointEventHandler(object sender, CustomDrawSeriesPointEventArgs e);

    public class ChartBorder { public Color Color { get; set; } public DevExpress.Utils.DefaultBoolean Visibility { get; set; } }

    public class Legend
    {
        public Legend() { FillStyle = new FillStyle(false); Border = new ChartBorder(); }
        public bool Antialiasing { get; set; }
        public FillStyle FillStyle { get; private set; }
        public LegendDirection Direction { get; set; }
        public LegendAlignmentHorizontal AlignmentHorizontal { get; set; }
        public LegendAlignmentVertical AlignmentVertical { get; set; }
        public Color BackColor { get; set; }
        public Color TextColor { get; set; }
        public ChartBorder Border { get; private set; }
        public Font Font { get; set; }
    }

    public class ResolveOverlappingOptions { public bool AllowHide { get; set; } public bool AllowRotate { get; set; } public bool AllowStagger { get; set; } }
    public class AxisLabel { public AxisLabel() { ResolveOverlappingOptions = new ResolveOverlappingOptions(); } public Color TextColor { get; set; } public bool Staggered { get; set; } public ResolveOverlappingOptions ResolveOverlappingOptions { get; private set; } }
    public class GridLines { public bool Visible { get; set; } }
    public class Axis { public Axis() { Label = new AxisLabel(); GridLines = new GridLines(); } public AxisLabel Label { get; private set; } public GridLines GridLines { get; private set; } public DevExpress.Utils.DefaultBoolean Visibility { get; set; } }
    public class XYDiagramPane { public Color BackColor { get; set; } }
    public class Diagram { }
    public class XYDiagram : Diagram
    {
        public XYDiagram() { DefaultPane = new XYDiagramPane(); AxisX = new Axis(); AxisY = new Axis(); }
        public XYDiagramPane DefaultPane { get; private set; }
        public bool Rotated { get; set; }
        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
    }

    public class ChartTitle { public string Text { get; set; } }
    public class BorderOptions { public DevExpress.Utils.DefaultBoolean Visibility { get; set; } }
    public class LoadingPanelBorder { public BorderStyle BorderStyle { get; set; } }
    public class LoadingPanelStyle { public LoadingPanelStyle() { Border = new LoadingPanelBorder(); } public Color BackColor { get; set; } public LoadingPanelBorder Border { get; private set; } }
}

namespace DevExpress.XtraCharts.Web
{
    using DevExpress.XtraCharts;

    [ParseChildren(true), PersistChildren(false)]
    public class WebChartControl : DataBoundControl
    {
        private readonly SeriesCollection series = new SeriesCollection();
        private readonly Legend legend = new Legend();
        private readonly XYDiagram diagram = new XYDiagram();

        public WebChartControl()
        {
            BorderOptions = new BorderOptions();
            EmptyChartText = new ChartTitle();
            LoadingPanelStyle = new LoadingPanelStyle();
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public SeriesCollection Series { get { return series; } }
        public Legend Legend { get { return legend; } }
        /// <summary>
        /// A chart whose series are all pies gets null here, while DevExpress gives a
        /// SimpleDiagram; an as-cast to XYDiagram yields null in both.
        /// </summary>
        public Diagram Diagram { get { return series.Count > 0 && series.All(s => s.ViewType == ViewType.Pie) ? null : diagram; } }
        public BorderOptions BorderOptions { get; private set; }
        public ChartTitle EmptyChartText { get; private set; }
        public LoadingPanelStyle LoadingPanelStyle { get; private set; }
        public event CustomDrawSeriesPointEventHandler CustomDrawSeriesPoint;

        /// <summary>The points are not kept between requests: a chart with a data source is bound on each.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!string.IsNullOrEmpty(DataSourceID)) RequiresDataBinding = true;
        }

        protected override void PerformDataBinding(IEnumerable data)
        {
            if (data == null) return;
            foreach (Series s in series.Where(s => !string.IsNullOrEmpty(s.ArgumentDataMember)))
            {
                s.Points.Clear();
                foreach (object row in data)
                {
                    string argument = Convert.ToString(DataBinder.Eval(row, s.ArgumentDataMember));
                    SeriesPoint counted = s.Points.FirstOrDefault(p => p.Argument == argument);
                    // Only the exact text COUNT() aggregates; any other SummaryFunction falls to
                    // the plain branch and adds one point per row, where DevExpress would apply
                    // that function. ValueDataMembers is a ';'-separated string here, but a
                    // collection in DevExpress.
                    if (s.SummaryFunction == "COUNT()" && counted != null) counted.Values[0]++;
                    else if (s.SummaryFunction == "COUNT()") s.Points.Add(new SeriesPoint(argument, 1));
                    else s.Points.Add(new SeriesPoint(argument, s.ValueDataMembers.Split(';').Select(m => Convert.ToDouble(DataBinder.Eval(row, m))).ToArray()));
                }
            }
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Table; } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (series.All(s => s.Points.Count == 0) && !string.IsNullOrEmpty(EmptyChartText.Text))
                writer.Write("<tr><td>{0}</td></tr>", HttpUtility.HtmlEncode(EmptyChartText.Text));
            foreach (Series s in series)
            {
                foreach (SeriesPoint point in s.Points)
                {
                    DrawOptions options = s.ViewType == ViewType.Pie ? (DrawOptions)new PieDrawOptions() : new BarDrawOptions();
                    DrawOptions legendOptions = s.ViewType == ViewType.Pie ? (DrawOptions)new PieDrawOptions() : new BarDrawOptions();
                    if (CustomDrawSeriesPoint != null) CustomDrawSeriesPoint(this, new CustomDrawSeriesPointEventArgs(s, point, options, legendOptions));
                    // Only SeriesDrawOptions.Color reaches the output. The fill, border and legend
                    // options a handler sets, and the Legend, Diagram and LoadingPanelStyle
                    // settings, are never drawn, unlike DevExpress, which renders the chart as an
                    // image using all of them.
                    writer.Write("<tr style=\"color:{0}\"><td>{1}</td><td>{2}</td><td>{3}</td></tr>", ColorTranslator.ToHtml(options.Color),
                        HttpUtility.HtmlEncode(s.Name), HttpUtility.HtmlEncode(point.Argument), string.Join(";", point.Values ?? new double[0]));
                }
            }
        }
    }
}
