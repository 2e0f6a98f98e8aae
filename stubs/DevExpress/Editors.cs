// Stand-in for DevExpress's editors (DevExpress.Web: ASPxComboBox, ListEditItem, ASPxTextBox,
// ASPxTimeEdit, ASPxPopupMenu), which no package registry here serves: only the members this
// project calls, as plain System.Web controls. The combo box renders a <select>, keeps its items
// and selection in view state and raises SelectedIndexChanged on postback; the popup menu renders
// its items as postback links that raise ItemClick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    public class ListEditItem
    {
        public ListEditItem() { }
        public ListEditItem(string text) : this(text, text) { }
        public ListEditItem(string text, object value) { Text = text; Value = value; }

        public string Text { get; set; }
        public object Value { get; set; }
        public bool Selected { get; set; }
        public int Index { get { return Collection == null ? -1 : Collection.IndexOf(this); } }
        internal ListEditItemCollection Collection { get; set; }
    }

    public class ListEditItemCollection : Collection<ListEditItem>
    {
        protected override void InsertItem(int index, ListEditItem item)
        {
            item.Collection = this;
            base.InsertItem(index, item);
        }

        public ListEditItem Add(string text, object value)
        {
            ListEditItem item = new ListEditItem(text, value);
            Add(item);
            return item;
        }

        public ListEditItem Add(string text) { return Add(text, text); }

        public ListEditItem FindByValue(object value)
        {
            return this.FirstOrDefault(i => Convert.ToString(i.Value) == Convert.ToString(value));
        }

        public ListEditItem FindByText(string text) { return this.FirstOrDefault(i => i.Text == text); }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class ASPxComboBox : WebControl, IPostBackDataHandler
    {
        private readonly ListEditItemCollection items = new ListEditItemCollection();

        public ASPxComboBox() : base(HtmlTextWriterTag.Select) { }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListEditItemCollection Items { get { return items; } }

        public object DataSource { get; set; }
        public string TextField { get; set; }
        public string ValueField { get; set; }
        /// <summary>
        /// Null by default here, so bound values keep their own type; DevExpress defaults ValueType
        /// to String and converts item values to it.
        /// </summary>
        public Type ValueType { get; set; }
        public bool AutoPostBack { get; set; }
        /// <summary>
        /// Ignored here: no client-side object is created under this name, as DevExpress does for
        /// page script.
        /// </summary>
        public string ClientInstanceName { get; set; }
        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get { int index = (int)(ViewState["SelectedIndex"] ?? -1); return index < items.Count ? index : -1; }
            set { ViewState["SelectedIndex"] = value; }
        }

        public ListEditItem SelectedItem
        {
            get { return SelectedIndex >= 0 ? items[SelectedIndex] : null; }
            set { SelectedIndex = value == null ? -1 : items.IndexOf(value); }
        }

        public object Value
        {
            get { return SelectedItem == null ? null : SelectedItem.Value; }
            set { ListEditItem item = items.FindByValue(value); SelectedIndex = item == null ? -1 : items.IndexOf(item); }
        }

        public string Text
        {
            get { return SelectedItem == null ? "" : SelectedItem.Text; }
            set { ListEditItem item = items.FindByText(value); SelectedIndex = item == null ? -1 : items.IndexOf(item); }
        }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            if (DataSource == null) return;
            items.Clear();
            object source = DataSource is DataSet ? ((DataSet)DataSource).Tables[0] : DataSource;
            IEnumerable rows = source is IListSource ? ((IListSource)source).GetList() : source as IEnumerable;
            foreach (object row in rows)
            {
                object value = string.IsNullOrEmpty(ValueField) ? row : DataBinder.Eval(row, ValueField);
                string text = string.IsNullOrEmpty(TextField) ? Convert.ToString(value) : Convert.ToString(DataBinder.Eval(row, TextField));
                if (ValueType != null && value != null && !(value is DBNull)) value = Convert.ChangeType(value, ValueType);
                items.Add(new ListEditItem(text, value));
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        protected override object SaveViewState()
        {
            ViewState["Items"] = items.Select(i => new Pair(i.Text, i.Value is DBNull ? null : i.Value)).ToArray();
            return base.SaveViewState();
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            Pair[] saved = ViewState["Items"] as Pair[];
            if (saved == null) return;
            items.Clear();
            foreach (Pair pair in saved) items.Add(new ListEditItem((string)pair.First, pair.Second));
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            int index;
            if (!Enabled || !int.TryParse(postCollection[UniqueID], out index) || index == SelectedIndex) return false;
            SelectedIndex = index;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            if (AutoPostBack && Page != null)
                writer.AddAttribute(HtmlTextWriterAttribute.Onchange, Page.ClientScript.GetPostBackEventReference(this, ""));
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            for (int i = 0; i < items.Count; i++)
                writer.Write("<option value=\"{0}\"{1}>{2}</option>", i, i == SelectedIndex ? " selected=\"selected\"" : "", HttpUtility.HtmlEncode(items[i].Text));
        }
    }

    /// <summary>A text box; asked to load its post data under no key, it reads its own (as the pages call it by hand).</summary>
    public class ASPxTextBox : TextBox
    {
        protected override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            return base.LoadPostData(string.IsNullOrEmpty(postDataKey) ? UniqueID : postDataKey, postCollection);
        }
    }

    /// <summary>A time of day typed as text (HH:mm); DateTime is today at that time.</summary>
    public class ASPxTimeEdit : TextBox
    {
        /// <summary>
        /// Any text can be typed, with no time mask as in DevExpress; text that DateTime.TryParse
        /// rejects, empty text included, reads as DateTime.MinValue.
        /// </summary>
        public DateTime DateTime
        {
            get { DateTime value; return DateTime.TryParse(Text, out value) ? value : DateTime.MinValue; }
            set { Text = value.ToString("HH:mm"); }
        }
    }

    public class MenuItem
    {
        public MenuItem() { }
        public MenuItem(string text, string name) { Text = text; Name = name; }
        public string Text { get; set; }
        public string Name { get; set; }
    }

    public class MenuItemCollection : Collection<MenuItem>
    {
        public MenuItem Add(string text, string name)
        {
            MenuItem item = new MenuItem(text, name);
            Add(item);
            return item;
        }
    }

    public class MenuItemEventArgs : EventArgs
    {
        public MenuItemEventArgs(MenuItem item) { Item = item; }
        public MenuItem Item { get; private set; }
    }

    public delegate void MenuItemEventHandler(object source, MenuItemEventArgs e);

    [ParseChildren(true), PersistChildren(false)]
    public class ASPxPopupMenu : WebControl, IPostBackEventHandler
    {
        private readonly MenuItemCollection items = new MenuItemCollection();

        public ASPxPopupMenu() : base(HtmlTextWriterTag.Ul) { }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public MenuItemCollection Items { get { return items; } }

        public DevExpress.Utils.DefaultBoolean RightToLeft { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
        public string PopupElementID { get; set; }
        public string ClientInstanceName { get; set; }
        public event MenuItemEventHandler ItemClick;

        public void RaisePostBackEvent(string eventArgument)
        {
            string name = eventArgument.StartsWith("ItemClick:") ? eventArgument.Substring("ItemClick:".Length) : eventArgument;
            MenuItem item = items.FirstOrDefault(i => i.Name == name) ?? new MenuItem(name, name);
            if (ItemClick != null) ItemClick(this, new MenuItemEventArgs(item));
        }

        /// <summary>
        /// The items are written as an always-visible list of links, and PopupElementID,
        /// ClientInstanceName and RightToLeft are ignored; DevExpress hides the menu until it pops
        /// up over its popup element.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (MenuItem item in items)
                writer.Write("<li><a href=\"javascript:{0}\">{1}</a></li>",
                    HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackEventReference(this, "ItemClick:" + item.Name)), HttpUtility.HtmlEncode(item.Text));
        }
    }
}

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}
