// Stand-in for DevExpress's ASPxGridView (DevExpress.Web), which no package registry here serves:
// only the members this project calls. It is a plain System.Web control that keeps its bound rows
// and its columns' visibility in view state, renders them as an HTML table, instantiates the
// columns' templates per row, keeps the selection posted by its check boxes, and raises its server
// events through ordinary postbacks: __doPostBack('<UniqueID>', 'CustomCallback:<argument>').
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    public enum GridViewRowType { Data, Header, EmptyDataRow, Footer, Group }

    public enum PopupHorizontalAlign { NotSet, LeftSides, RightSides, Center, OutsideLeft, OutsideRight }

    [ParseChildren(true), PersistChildren(false)]
    public class ASPxGridView : WebControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler
    {
        private readonly GridViewColumnCollection columns = new GridViewColumnCollection();
        private DataTable rows;
        private DataView view;
        private readonly List<GridViewHeaderTemplateContainer> headers = new List<GridViewHeaderTemplateContainer>();
        private readonly List<GridViewDataItemTemplateContainer> cells = new List<GridViewDataItemTemplateContainer>();

        public ASPxGridView() : base(HtmlTextWriterTag.Table)
        {
            Selection = new GridViewSelection(this);
            Settings = new GridViewSettings();
            SettingsText = new GridViewSettingsText();
            SettingsPager = new GridViewPagerSettings();
            SettingsLoadingPanel = new GridViewLoadingPanelSettings();
            SettingsPopup = new GridViewPopupSettings();
            Styles = new GridViewStyles();
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewColumnCollection Columns { get { return columns; } }

        public string KeyFieldName { get { return (string)ViewState["KeyFieldName"] ?? ""; } set { ViewState["KeyFieldName"] = value; } }
        /// <summary>
        /// Ignored here: no client-side object is made under this name, unlike DevExpress.
        /// </summary>
        public string ClientInstanceName { get; set; }
        public object DataSource { get; set; }
        /// <summary>
        /// False by default here, while DevExpress defaults it to true; columns are generated only
        /// when the collection is empty at DataBind.
        /// </summary>
        public bool AutoGenerateColumns { get; set; }
        public DevExpress.Utils.DefaultBoolean RightToLeft { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
        public int PageIndex { get { return (int)(ViewState["PageIndex"] ?? 0); } set { ViewState["PageIndex"] = value; } }
        public int FocusedRowIndex { get { return (int)(ViewState["FocusedRowIndex"] ?? -1); } set { ViewState["FocusedRowIndex"] = value; } }
        public string FilterExpression { get { return (string)ViewState["FilterExpression"] ?? ""; } set { ViewState["FilterExpression"] = value; view = null; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridViewSettings Settings { get; private set; }
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridViewSettingsText SettingsText { get; private set; }
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridViewPagerSettings SettingsPager { get; private set; }
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridViewLoadingPanelSettings SettingsLoadingPanel { get; private set; }
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridViewPopupSettings SettingsPopup { get; private set; }
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridViewStyles Styles { get; private set; }
        public GridViewSelection Selection { get; private set; }

        public event ASPxGridViewTableRowEventHandler HtmlRowCreated;
        public event ASPxGridViewRowCommandEventHandler RowCommand;
        public event ASPxGridViewContextMenuEventHandler FillContextMenuItems;
        public event ASPxGridViewCustomCallbackEventHandler CustomCallback;
        public event ASPxGridViewAfterPerformCallbackEventHandler AfterPerformCallback;

        /// <summary>The bound rows, sorted and filtered as the grid shows them (made again when the rows, sort or filter change).</summary>
        internal DataView View
        {
            get
            {
                if (view != null) return view;
                DataTable table = rows ?? (rows = ViewState["Rows"] as DataTable) ?? new DataTable();
                view = new DataView(table);
                view.Sort = (string)ViewState["Sort"] ?? "";
                // The filter is read as a DataView RowFilter, not in DevExpress's criteria syntax,
                // and a filter that fails to parse shows every row.
                try { view.RowFilter = FilterExpression; }
                catch (Exception) { view.RowFilter = ""; }
                return view;
            }
        }

        public int VisibleRowCount { get { return View.Count; } }

        public override ControlCollection Controls { get { EnsureChildControls(); return base.Controls; } }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            rows = ToTable(DataSource);
            view = null;
            ViewState["Rows"] = rows;
            if (AutoGenerateColumns && columns.Count == 0)
                foreach (DataColumn column in rows.Columns)
                    columns.Add(new GridViewDataTextColumn { FieldName = column.ColumnName, Caption = column.ColumnName });
            base.Controls.Clear();
            ChildControlsCreated = true;
            CreateRows(true);
        }

        internal static DataTable ToTable(object source)
        {
            if (source is DataTable) return (DataTable)source;
            if (source is DataView) return ((DataView)source).ToTable();
            if (source is DataSet) return ((DataSet)source).Tables.Count > 0 ? ((DataSet)source).Tables[0] : new DataTable();
            DataTable table = new DataTable();
            if (source is IEnumerable)
            {
                foreach (object item in (IEnumerable)source)
                {
                    PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(item);
                    if (table.Columns.Count == 0)
                        foreach (PropertyDescriptor property in properties)
                            table.Columns.Add(property.Name, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
                    table.Rows.Add(properties.Cast<PropertyDescriptor>().Select(p => p.GetValue(item) ?? DBNull.Value).ToArray());
                }
            }
            return table;
        }

        protected override void CreateChildControls()
        {
            base.Controls.Clear();
            if (ViewState["Rows"] != null) CreateRows(false);
        }

        /// <summary>
        /// The templates of the header and of every row, bound to their rows when the data is bound
        /// (on a postback their controls get back their state instead).
        /// </summary>
        private void CreateRows(bool bind)
        {
            headers.Clear();
            cells.Clear();
            for (int c = 0; c < columns.Count; c++)
            {
                if (columns[c].HeaderTemplate == null) continue;
                GridViewHeaderTemplateContainer header = new GridViewHeaderTemplateContainer(this, columns[c]) { ID = "h" + c };
                columns[c].HeaderTemplate.InstantiateIn(header);
                base.Controls.Add(header);
                headers.Add(header);
                if (bind) header.DataBind();
            }
            DataView view = View;
            for (int r = 0; r < view.Count; r++)
            {
                for (int c = 0; c < columns.Count; c++)
                {
                    GridViewDataColumn column = columns[c] as GridViewDataColumn;
                    if (column == null || column.DataItemTemplate == null) continue;
                    GridViewDataItemTemplateContainer cell = new GridViewDataItemTemplateContainer(this, column, r, view[r]) { ID = "r" + r + "c" + c };
                    column.DataItemTemplate.InstantiateIn(cell);
                    base.Controls.Add(cell);
                    cells.Add(cell);
                    if (bind) cell.DataBind();
                }
            }
        }

        /// <summary>The rows are created for rendering: HtmlRowCreated is raised for each.</summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            EnsureChildControls();
            // Raised only for data rows, once each at pre-render; DevExpress also raises it for
            // header, group and other rows, told apart by RowType.
            if (HtmlRowCreated != null)
                for (int r = 0; r < View.Count; r++)
                    HtmlRowCreated(this, new ASPxGridViewTableRowEventArgs(this, r, GridViewRowType.Data));
        }

        public object GetRow(int visibleIndex)
        {
            DataView view = View;
            return visibleIndex >= 0 && visibleIndex < view.Count ? view[visibleIndex] : null;
        }

        public object GetRowValues(int visibleIndex, params string[] fieldNames)
        {
            DataRowView row = GetRow(visibleIndex) as DataRowView;
            if (row == null) return null;
            if (fieldNames.Length == 1 && !fieldNames[0].Contains(";")) return row[fieldNames[0]];
            string[] names = fieldNames.SelectMany(f => f.Split(';')).ToArray();
            return names.Select(n => row[n]).ToArray();
        }

        internal string KeyOf(int visibleIndex)
        {
            DataRowView row = (DataRowView)GetRow(visibleIndex);
            return KeyFieldName != "" && row.Row.Table.Columns.Contains(KeyFieldName) ? Convert.ToString(row[KeyFieldName]) : visibleIndex.ToString();
        }

        public List<object> GetSelectedFieldValues(params string[] fieldNames)
        {
            List<object> values = new List<object>();
            DataView view = View;
            for (int r = 0; r < view.Count; r++)
            {
                if (!Selection.IsRowSelected(r)) continue;
                values.Add(GetRowValues(r, fieldNames));
            }
            return values;
        }

        public void SortBy(GridViewColumn column, DevExpress.Data.ColumnSortOrder order)
        {
            GridViewDataColumn data = column as GridViewDataColumn;
            if (data == null) return;
            ViewState["Sort"] = order == DevExpress.Data.ColumnSortOrder.None ? "" : "[" + data.FieldName + "]" + (order == DevExpress.Data.ColumnSortOrder.Descending ? " DESC" : " ASC");
            view = null;
            base.Controls.Clear();
            ChildControlsCreated = true;
            CreateRows(true);
        }

        /// <summary>
        /// Empty here; in DevExpress they hold back the grid's updates until EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }

        public Control FindHeaderTemplateControl(GridViewColumn column, string id)
        {
            EnsureChildControls();
            GridViewHeaderTemplateContainer header = headers.FirstOrDefault(h => h.Column == column);
            return header == null ? null : header.FindControl(id);
        }

        public Control FindRowCellTemplateControl(int visibleIndex, GridViewDataColumn column, string id)
        {
            EnsureChildControls();
            foreach (GridViewDataItemTemplateContainer cell in cells)
            {
                if (cell.VisibleIndex != visibleIndex || (column != null && cell.Column != column) || (column == null && !cell.Column.Visible)) continue;
                Control found = cell.FindControl(id);
                if (found != null) return found;
            }
            return null;
        }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            RowCommandBubble bubble = args as RowCommandBubble;
            if (bubble == null) return false;
            FocusedRowIndex = bubble.VisibleIndex;
            if (RowCommand != null)
                RowCommand(this, new ASPxGridViewRowCommandEventArgs(bubble.VisibleIndex, KeyFieldName == "" ? null : GetRowValues(bubble.VisibleIndex, KeyFieldName), bubble.CommandArgs, bubble.CommandSource));
            return true;
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            if (postCollection[UniqueID + "$Posted"] == null) return false;
            Selection.Keys.Clear();
            foreach (string key in postCollection.GetValues(UniqueID + "$Sel") ?? new string[0])
                Selection.Keys.Add(key);
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        public void RaisePostBackEvent(string eventArgument)
        {
            string name = eventArgument.Split(':')[0];
            string argument = eventArgument.Length > name.Length ? eventArgument.Substring(name.Length + 1) : "";
            // CustomCallback arrives here in a full postback, so the whole page runs its life
            // cycle and is rendered again; DevExpress raises it in a callback that renders only
            // the grid. AfterPerformCallback follows every postback event of the grid, named by
            // the text before the first ':'.
            if (name == "CustomCallback" && CustomCallback != null)
                CustomCallback(this, new ASPxGridViewCustomCallbackEventArgs(argument));
            if (AfterPerformCallback != null)
                AfterPerformCallback(this, new ASPxGridViewAfterPerformCallbackEventArgs(name, argument));
        }

        protected override object SaveViewState()
        {
            ViewState["Selection"] = Selection.Keys.ToArray();
            ViewState["ColumnsVisible"] = columns.Select(c => c.Visible).ToArray();
            return base.SaveViewState();
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            Selection.Keys.Clear();
            foreach (string key in (string[])ViewState["Selection"] ?? new string[0]) Selection.Keys.Add(key);
            bool[] visible = ViewState["ColumnsVisible"] as bool[];
            for (int c = 0; visible != null && c < visible.Length && c < columns.Count; c++) columns[c].Visible = visible[c];
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (RightToLeft == DevExpress.Utils.DefaultBoolean.True) writer.AddAttribute(HtmlTextWriterAttribute.Dir, "rtl");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // The items a handler adds are written as plain spans in a caption and do nothing when
            // clicked; DevExpress shows them in a menu on right-click and raises
            // ContextMenuItemClick.
            if (FillContextMenuItems != null)
            {
                ASPxGridViewContextMenuEventArgs menu = new ASPxGridViewContextMenuEventArgs();
                FillContextMenuItems(this, menu);
                writer.Write("<caption class=\"dxgvContextMenu\">");
                foreach (GridViewContextMenuItem item in menu.Items)
                    writer.Write("<span data-name=\"{0}\">{1}</span> ", HttpUtility.HtmlAttributeEncode(item.Name), HttpUtility.HtmlEncode(item.Text));
                writer.Write("</caption>");
            }
            // Columns appear in collection order, and VisibleIndex and Width are kept but not
            // read, while DevExpress orders columns by VisibleIndex.
            List<GridViewColumn> visible = columns.Where(c => c.Visible).ToList();
            writer.Write("<tr>");
            foreach (GridViewColumn column in visible)
            {
                writer.Write("<th>");
                GridViewHeaderTemplateContainer header = headers.FirstOrDefault(h => h.Column == column);
                if (header != null) header.RenderControl(writer);
                else writer.Write(HttpUtility.HtmlEncode(column.Caption));
                writer.Write("</th>");
            }
            writer.Write("</tr>");
            DataView view = View;
            Dictionary<Tuple<int, GridViewColumn>, GridViewDataItemTemplateContainer> cellOf =
                cells.ToDictionary(x => Tuple.Create(x.VisibleIndex, (GridViewColumn)x.Column));
            if (view.Count == 0)
                writer.Write("<tr><td colspan=\"{0}\">{1}</td></tr>", Math.Max(visible.Count, 1), HttpUtility.HtmlEncode(SettingsText.EmptyDataRow));
            // Every row goes on one page: PageIndex and SettingsPager.PageSize are not read,
            // unlike DevExpress, which shows one page of PageSize rows with a pager.
            for (int r = 0; r < view.Count; r++)
            {
                writer.Write("<tr>");
                foreach (GridViewColumn column in visible)
                {
                    writer.Write("<td>");
                    GridViewDataColumn data = column as GridViewDataColumn;
                    GridViewCommandColumn command = column as GridViewCommandColumn;
                    GridViewDataItemTemplateContainer cell;
                    if (cellOf.TryGetValue(Tuple.Create(r, column), out cell)) cell.RenderControl(writer);
                    else if (command != null && command.ShowSelectCheckbox)
                        writer.Write("<input type=\"checkbox\" name=\"{0}$Sel\" value=\"{1}\"{2} />", UniqueID, HttpUtility.HtmlAttributeEncode(KeyOf(r)), Selection.IsRowSelected(r) ? " checked=\"checked\"" : "");
                    else if (data != null && view.Table.Columns.Contains(data.FieldName))
                        writer.Write(HttpUtility.HtmlEncode(Convert.ToString(view[r][data.FieldName])));
                    writer.Write("</td>");
                }
                writer.Write("</tr>");
            }
            // Ticking a check box changes the selection only when the form is next posted and
            // LoadPostData reads it back; DevExpress selects on the client at once.
            writer.Write("<tr style=\"display:none\"><td><input type=\"hidden\" name=\"{0}$Posted\" value=\"1\" /></td></tr>", UniqueID);
        }
    }

    /// <summary>The selected rows, kept by their key values (KeyFieldName) or row indexes.</summary>
    public class GridViewSelection
    {
        private readonly ASPxGridView grid;
        internal readonly HashSet<string> Keys = new HashSet<string>();

        internal GridViewSelection(ASPxGridView grid) { this.grid = grid; }

        public int Count { get { return Enumerable.Range(0, grid.VisibleRowCount).Count(IsRowSelected); } }
        public void UnselectAll() { Keys.Clear(); }
        public void SelectAll() { for (int r = 0; r < grid.VisibleRowCount; r++) Keys.Add(grid.KeyOf(r)); }
        public bool IsRowSelected(int visibleIndex) { return Keys.Contains(grid.KeyOf(visibleIndex)); }
        public void SetSelection(int visibleIndex, bool selected) { if (selected) Keys.Add(grid.KeyOf(visibleIndex)); else Keys.Remove(grid.KeyOf(visibleIndex)); }
        public void SetSelectionByKey(object keyValue, bool selected) { if (selected) Keys.Add(Convert.ToString(keyValue)); else Keys.Remove(Convert.ToString(keyValue)); }
    }

    public class GridViewColumnCollection : Collection<GridViewColumn>
    {
        /// <summary>The column with this name, field name or caption.</summary>
        public GridViewColumn this[string name]
        {
            get
            {
                return this.FirstOrDefault(c => c.Name == name) ?? this.FirstOrDefault(c => c is GridViewDataColumn && ((GridViewDataColumn)c).FieldName == name)
                    ?? this.FirstOrDefault(c => c.Caption == name);
            }
        }
    }

    public class GridViewColumn
    {
        private bool visible = true;
        public string Name { get; set; }
        public virtual string Caption { get; set; }
        public bool Visible { get { return visible; } set { visible = value; } }
        public Unit Width { get; set; }
        public int VisibleIndex { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewHeaderTemplateContainer))]
        public ITemplate HeaderTemplate { get; set; }
    }

    public class GridViewDataColumn : GridViewColumn
    {
        public string FieldName { get; set; }
        public override string Caption { get { return base.Caption ?? FieldName; } set { base.Caption = value; } }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewDataItemTemplateContainer))]
        public ITemplate DataItemTemplate { get; set; }
    }

    public class GridViewDataTextColumn : GridViewDataColumn { }
    public class GridViewDataDateColumn : GridViewDataColumn { }
    public class GridViewDataCheckColumn : GridViewDataColumn { }

    public class GridViewCommandColumn : GridViewColumn
    {
        public bool ShowSelectCheckbox { get; set; }
    }

    public class GridViewHeaderTemplateContainer : Control, INamingContainer
    {
        internal GridViewHeaderTemplateContainer(ASPxGridView grid, GridViewColumn column) { Grid = grid; Column = column; }
        public ASPxGridView Grid { get; private set; }
        public GridViewColumn Column { get; private set; }
    }

    public class GridViewDataItemTemplateContainer : Control, INamingContainer, IDataItemContainer
    {
        internal GridViewDataItemTemplateContainer(ASPxGridView grid, GridViewDataColumn column, int visibleIndex, object dataItem)
        {
            Grid = grid; Column = column; VisibleIndex = visibleIndex; DataItem = dataItem;
        }

        public ASPxGridView Grid { get; private set; }
        public GridViewDataColumn Column { get; private set; }
        public int VisibleIndex { get; private set; }
        public object DataItem { get; private set; }
        public int DataItemIndex { get { return VisibleIndex; } }
        public int DisplayIndex { get { return VisibleIndex; } }
        public object KeyValue { get { return Grid.KeyFieldName == "" ? null : DataBinder.Eval(DataItem, Grid.KeyFieldName); } }
        public string Text { get { return Convert.ToString(DataBinder.Eval(DataItem, Column.FieldName)); } }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            CommandEventArgs command = args as CommandEventArgs;
            if (command == null) return false;
            RaiseBubbleEvent(this, new RowCommandBubble { VisibleIndex = VisibleIndex, CommandArgs = command, CommandSource = source });
            return true;
        }
    }

    internal class RowCommandBubble : EventArgs
    {
        public int VisibleIndex;
        public CommandEventArgs CommandArgs;
        public object CommandSource;
    }

    /// <summary>
    /// ShowFilterRow, ShowGroupPanel and VerticalScrollableHeight are only kept; no filter row,
    /// group panel or scroll area is rendered, as DevExpress would render.
    /// </summary>
    public class GridViewSettings { public int VerticalScrollableHeight { get; set; } public bool ShowFilterRow { get; set; } public bool ShowGroupPanel { get; set; } }
    public class GridViewSettingsText { public string EmptyDataRow { get; set; } }
    public class GridViewPagerSummary { public string Text { get; set; } }
    public class GridViewPagerSettings { public GridViewPagerSettings() { Summary = new GridViewPagerSummary(); } public GridViewPagerSummary Summary { get; private set; } public int PageSize { get; set; } }
    public class GridViewLoadingPanelSettings { public string Text { get; set; } }
    public class GridViewCustomizationWindow { public PopupHorizontalAlign HorizontalAlign { get; set; } }
    public class GridViewPopupSettings { public GridViewPopupSettings() { CustomizationWindow = new GridViewCustomizationWindow(); } public GridViewCustomizationWindow CustomizationWindow { get; private set; } }
    public class GridViewStyle { public string CssClass { get; set; } }
    public class GridViewStyles { public GridViewStyles() { FilterBarLink = new GridViewStyle(); } public GridViewStyle FilterBarLink { get; private set; } }

    public delegate void ASPxGridViewTableRowEventHandler(object sender, ASPxGridViewTableRowEventArgs e);
    public delegate void ASPxGridViewRowCommandEventHandler(object sender, ASPxGridViewRowCommandEventArgs e);
    public delegate void ASPxGridViewContextMenuEventHandler(object sender, ASPxGridViewContextMenuEventArgs e);
    public delegate void ASPxGridViewCustomCallbackEventHandler(object sender, ASPxGridViewCustomCallbackEventArgs e);
    public delegate void ASPxGridViewAfterPerformCallbackEventHandler(object sender, ASPxGridViewAfterPerformCallbackEventArgs e);

    public class ASPxGridViewTableRowEventArgs : EventArgs
    {
        private readonly ASPxGridView grid;
        internal ASPxGridViewTableRowEventArgs(ASPxGridView grid, int visibleIndex, GridViewRowType rowType) { this.grid = grid; VisibleIndex = visibleIndex; RowType = rowType; }
        public int VisibleIndex { get; private set; }
        public GridViewRowType RowType { get; private set; }
        public object KeyValue { get { return grid.KeyFieldName == "" ? null : grid.GetRowValues(VisibleIndex, grid.KeyFieldName); } }
        public object GetValue(string fieldName) { return grid.GetRowValues(VisibleIndex, fieldName); }
    }

    public class ASPxGridViewRowCommandEventArgs : EventArgs
    {
        internal ASPxGridViewRowCommandEventArgs(int visibleIndex, object keyValue, CommandEventArgs commandArgs, object commandSource)
        {
            VisibleIndex = visibleIndex; KeyValue = keyValue; CommandArgs = commandArgs; CommandSource = commandSource;
        }
        public int VisibleIndex { get; private set; }
        public object KeyValue { get; private set; }
        public CommandEventArgs CommandArgs { get; private set; }
        public object CommandSource { get; private set; }
    }

    public class GridViewContextMenuItem { public string Text { get; set; } public string Name { get; set; } }

    public class GridViewContextMenuItemCollection : Collection<GridViewContextMenuItem>
    {
        public GridViewContextMenuItem Add(string text, string name)
        {
            GridViewContextMenuItem item = new GridViewContextMenuItem { Text = text, Name = name };
            Add(item);
            return item;
        }
    }

    public class ASPxGridViewContextMenuEventArgs : EventArgs
    {
        public ASPxGridViewContextMenuEventArgs() { Items = new GridViewContextMenuItemCollection(); }
        public GridViewContextMenuItemCollection Items { get; private set; }
    }

    public class ASPxGridViewCustomCallbackEventArgs : EventArgs
    {
        public ASPxGridViewCustomCallbackEventArgs(string parameters) { Parameters = parameters; }
        public string Parameters { get; private set; }
    }

    public class ASPxGridViewAfterPerformCallbackEventArgs : EventArgs
    {
        public ASPxGridViewAfterPerformCallbackEventArgs(string callbackName, string args) { CallbackName = callbackName; Args = args; }
        public string CallbackName { get; private set; }
        public string Args { get; private set; }
    }
}
