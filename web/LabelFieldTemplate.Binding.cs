using System;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class LabelFieldTemplate
{
    /// <summary>
    /// Adds a label that shows the column's value of each data item it is bound to.
    /// </summary>
    public void InstantiateIn(Control container)
    {
        Label label = new Label();
        label.DataBinding += new EventHandler(Label_DataBinding);
        container.Controls.Add(label);
    }

    private void Label_DataBinding(object sender, EventArgs e)
    {
        Label label = (Label)sender;
        object dataItem = DataBinder.GetDataItem(label.NamingContainer);
        label.Text = Convert.ToString(DataBinder.Eval(dataItem, colname));
    }
}
