/*
 * ITemplate class that stores the column name passed to its constructor.
 */
using System.Web;
using System.Web.UI;

public partial class LabelFieldTemplate : ITemplate
{
    private string colname;

    public LabelFieldTemplate(string cName)
    {
        colname = cName;
    }
}
