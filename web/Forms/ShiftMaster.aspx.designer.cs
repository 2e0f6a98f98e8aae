public partial class Forms_ShiftMaster
{
    protected global::System.Web.UI.WebControls.DropDownList ddlLogInTime;
    protected global::System.Web.UI.WebControls.DropDownList ddlLogInTimeMinutes;
    protected global::System.Web.UI.WebControls.DropDownList ddlLogOutTime;
    protected global::System.Web.UI.WebControls.DropDownList ddlLogOutTimeMinutes;
    protected global::System.Web.UI.WebControls.GridView gvShifts;
    protected global::System.Web.UI.WebControls.HiddenField hdnLogout;
    protected global::System.Web.UI.WebControls.ImageButton ibtnAddShift;
    protected global::System.Web.UI.WebControls.ImageButton ibtnUpdateShift;
    protected global::System.Web.UI.WebControls.Panel pnlShiftDetailsList;
    protected global::System.Web.UI.WebControls.Panel pnlShiftInfo;
    protected global::System.Web.UI.WebControls.TextBox txtShiftName;
}
