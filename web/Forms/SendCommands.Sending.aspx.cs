/*
 * Drives a device command page: it shows or hides command rows and the send and schedule buttons
 * based on the user's rights and view-state flags, builds a pipe-delimited parameter string for
 * the selected command, publishes it to the box, and then polls for a reply. btnSend_Click fills
 * the param and paramDB fields, calls SendCommands.Publish, records the command and starts
 * tmrCheck with a deadline stored in ViewState["dt_timeout"]. tmrCheck_Tick then polls
 * HistoryFacade on each tick until a row comes back or the deadline passes. The handlers depend on
 * ViewState keys such as UserId, UserName, SessionID and vehicleID, which
 * LoadLoginDetailsInViewState and other page code must set first.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Web.Profile;
using BusinessFacade;
using log4net;
using System.Reflection;
using System.Diagnostics;
using System.Text;
using DevExpress.Web;
using log4net.Core;
public partial class Forms_SendCommands : System.Web.UI.Page
{
    /// <summary>
    /// Two rights tables are fetched for the current session, module "22" for command rows and "26"
    /// for result options. An item is shown only when its table holds a row with the matching
    /// OperationTypeID, so an empty table hides all three rows.
    /// </summary>
    void ImplementUserPrivileges()
    {
        //Command Privileges

        DataTable userprivileges = UserGroupPrivileges.GetUserRights("22", Session.SessionID);

        if (userprivileges.Select("OperationTypeID = 175").Length > 0)
            trTemp1.Visible = true;
        else
            trTemp1.Visible = false;

        if (userprivileges.Select("OperationTypeID = 177").Length > 0)
            trTemp2.Visible = true;
        else
            trTemp2.Visible = false;

        if (userprivileges.Select("OperationTypeID = 178").Length > 0)
            trFuel.Visible = true;
        else
            trFuel.Visible = false;
        //Result Privileges

        userprivileges = UserGroupPrivileges.GetUserRights("26", Session.SessionID);

        // The driver name is shown only when right 193 exists and ViewState["pageName"] is "M". A
        // missing key or any other page name stores false.
        if (userprivileges.Select("OperationTypeID = 193").Length > 0)
            ViewState["IsDriverNameVisible"] = ViewState["pageName"] != null && ViewState["pageName"].ToString() == "M" ? true : false;
        else
            ViewState["IsDriverNameVisible"] = false;

        // Mode switching runs only while the schedule button is still visible. A QryStrIsSchedule
        // key puts the page into save-as-schedule mode, and its absence puts it into direct-send
        // mode.
        if (btnScheduleCommands.Visible)
        {
            if (ViewState["QryStrIsSchedule"] != null)
            {
                ViewState["IsSchedule"] = true;
                btnSend.CssClass = "ControlHide";
                ibtnSave.Attributes.Add("display", "block");
                btnScheduleCommands.Visible = false;
                lbtnScheduleListing.CssClass = "ControlHide";
            }
            else
            {
                ViewState["IsSchedule"] = false;
                btnSend.Attributes.Add("display", "block");
                ibtnSave.CssClass = "ControlHide";
                if (ViewState["ISLastLocation"] != null)
                {
                    // When ISLastLocation is present, its text must be "True" or "False" in any
                    // case, or Convert.ToBoolean throws.
                    btnSend.Visible = Convert.ToBoolean(ViewState["ISLastLocation"].ToString());
                }
            }
        }

        // A missing IsEmptyZone key counts as false, and IsSchedule must also be set. For an empty
        // zone, schedule mode hides only the save button, while send mode hides both send and
        // schedule.
        if (Convert.ToBoolean(ViewState["IsEmptyZone"] != null ? ViewState["IsEmptyZone"].ToString() : "false") && ViewState["IsSchedule"] != null)
        {
            if (Convert.ToBoolean(ViewState["IsSchedule"].ToString()))
            {
                ibtnSave.Visible = false;
            }
            else
            {
                btnSend.Visible = false;
                btnScheduleCommands.Visible = false;
            }
        }
        // NoCount is checked last, so it hides both send paths whatever the earlier steps decided.
        if (ViewState["NoCount"] != null && Convert.ToBoolean(ViewState["NoCount"]))
        {
            btnSend.Visible = false;
            btnScheduleCommands.Visible = false;
        }
    }

    /// <summary>
    /// Load FirmwareCategory
    /// </summary>
    public void LoadFirmwareCategory()
    {
        DataSet dsAssets = new DataSet();
        dsAssets = ConfigurationFacade.GetDeviceSettings();
        // The firmware categories come from table index 7 of the device settings. The guard needs
        // at least eight tables and one row; otherwise the drop-down stays unbound and tblGeozone
        // keeps its current visibility.
        if (dsAssets.Tables.Count > 7 && dsAssets.Tables[7].Rows.Count > 0)
        {
            ddlFirmwareCategory.DataSource = dsAssets.Tables[7];
            ddlFirmwareCategory.ValueField = "FwCategoryID";
            ddlFirmwareCategory.TextField = "FwCategotyName";
            ddlFirmwareCategory.DataBind();

            // The first category is selected before its versions load, so on first display the
            // version list matches the category shown.
            ddlFirmwareCategory.SelectedIndex = 0;
            tblGeozone.Visible = true;
            // ddlGeozone is the control that receives the firmware versions for this category.
            LoadFirmwareVersion(Convert.ToInt32(ddlFirmwareCategory.SelectedItem.Value));
        }
    }

    void FillThresholds()
    {
    }

    /// <summary>
    /// Both InnerText and InnerHtml are cleared, and the response panel is hidden, so no text from
    /// an earlier send stays on the page.
    /// </summary>
    void ClearMessageDivs()
    {
        divMsg.InnerText = string.Empty;
        divMsg.InnerHtml = string.Empty;
        pnlResponse.Visible = false;
    }

    /// <summary>
    /// Versions are fetched through Cascading_Drop_Down with the key "Vehicle:&lt;id&gt;;" and the
    /// type "Version". ViewState["vehicleID"] must be set, or ToString throws.
    /// </summary>
    private void LoadFirmwareVersions()
    {
        Cascading_Drop_Down objcascade = new Cascading_Drop_Down();
        ddlGeozone.ValueType = Type.GetType("System.String");
        ddlGeozone.Items.Clear();
        ddlGeozone.DataSource = objcascade.GetInformation("Vehicle:" + this.ViewState["vehicleID"].ToString() + ";", "Version");
        ddlGeozone.TextField = "FwName";
        ddlGeozone.ValueField = "Paraminfo";
        // Here SelectedIndex is set before DataBind. LoadFirmwareVersion sets it after binding.
        ddlGeozone.SelectedIndex = 0;
        ddlGeozone.DataBind();
        ddlGeozone.Enabled = true;
    }

    private void LoadUnAssignedGeozones()
    {
    }

    private void LoadVehicleGeozones()
    {
    }

    protected void rdbRFIDAction_SelectedIndexChanged(object sender, EventArgs e)
    {
    }
    protected void ddlOutput_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The on/off radio list is rebuilt from the Outputs table kept in view state, using the
        // first row whose OutputID matches the selection. "1" is on, "0" is off, and on is
        // preselected. At least one matching row must exist, or Rows[0] throws.
        rblOutput.Items.Clear();
        if (ddlOutput.SelectedIndex > -1)
        {
            DataTable dt = this.ViewState["Outputs"] as System.Data.DataTable;
            // RowFilter changes the DefaultView of the view-state table itself, and ToTable copies
            // only the filtered rows into a new table.
            dt.DefaultView.RowFilter = "OutputID = " + ddlOutput.SelectedItem.Value;
            dt = dt.DefaultView.ToTable();
            rblOutput.Items.Add(new ListItem(dt.Rows[0]["OutputOn"].ToString(), "1"));
            rblOutput.Items.Add(new ListItem(dt.Rows[0]["OutputOff"].ToString(), "0"));
            rblOutput.Items[0].Selected = true;
        }
    }
    /// <summary>
    /// log records form activity, Errorlog records exceptions, and logging only supplies its
    /// Logger.Name inside message text.
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger("FormLog");
    private static readonly ILog Errorlog = LogManager.GetLogger("ErrorLog");
    protected static readonly ILog logging = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    /// <summary>
    /// The connection string is decrypted from the Constring app setting each time the page
    /// instance is built. Nothing here opens the connection.
    /// </summary>
    SqlConnection con = new SqlConnection(Export_Grid.WebDecrypt((ConfigurationManager.AppSettings["Constring"]).ToString()));
    /// <summary>
    /// param is the text sent to the device and paramDB is the labelled copy stored with the
    /// command. They are fields so the closing log line in btnSend_Click can read them.
    /// </summary>
    string param = string.Empty;
    string paramDB = string.Empty;
    string vehicleID = string.Empty;
    string strcommandName = string.Empty;
    string QryStrPlain = string.Empty;
    string QryStrCipher = string.Empty;
    Hashtable parameterListInsert = new Hashtable();
    Hashtable parameterListUpdate = new Hashtable();
    Hashtable parameterListDelete = new Hashtable();
    Hashtable parameterListDeleteAll = new Hashtable();


    #region Buttons Click

    protected void btnSend_Click(object sender, EventArgs e)
    {
        ClearMessageDivs();

        if (!CheckConcurrentUsers())
            return;
        
        // Command codes not handled by the switch keep the "STA1" suffix and an empty param.
        string tabPanelId = "STA1";

        string cmdExecuted = null;

        switch (ddlCommands.SelectedItem.Value.ToString())
        {
            
            case "F":
                    // The report interval is left-padded to five digits, so "60" becomes "00060".
                    // The same value is stored.
                    param = ddlRPTInterval.SelectedItem.Value.ToString().PadLeft(5, '0');
                    paramDB = ddlRPTInterval.SelectedItem.Value.ToString().PadLeft(5, '0');
                    // The topic is the box id plus a suffix, so box "B12" gives "B12/FRQ1".
                    tabPanelId = lblBoxId.Text + "/FRQ1";
                break;

            case "T":

                // Ten temperature limits have their dots removed and are joined with pipes,
                // without padding. For example, "25.5" is sent as "255".
                param = txt_Temp1Mn.Text.Replace(".", "")+ "|" + txt_Temp1Mx.Text.Replace(".", "") + "|"
                    + txt_Temp2Mn.Text.Replace(".", "") + "|" + txt_Temp2Mx.Text.Replace(".", "") + "|"
                    + txt_Temp3Mn.Text.Replace(".", "") + "|" + txt_Temp3Mx.Text.Replace(".", "") + "|"
                    + txt_Temp4Mn.Text.Replace(".", "") + "|" + txt_Temp4Mx.Text.Replace(".", "") + "|"
                    + txt_Temp5Mn.Text.Replace(".", "") + "|" + txt_Temp5Mx.Text.Replace(".", "");

                // The stored copy keeps the dots and labels each value, for example
                // "T1MIN25.5|T1MAX30|...". It ends with a trailing pipe.
                paramDB = "T1MIN" + txt_Temp1Mn.Text + "|T1MAX" + txt_Temp1Mx.Text + "|"
                    + "T2MIN" + txt_Temp2Mn.Text + "|T2MAX" + txt_Temp2Mx.Text + "|"
                    + "T3MIN" + txt_Temp3Mn.Text + "|T3MAX" + txt_Temp3Mx.Text + "|"
                    + "T4MIN" + txt_Temp4Mn.Text + "|T4MAX" + txt_Temp4Mx.Text + "|"
                    + "T5MIN" + txt_Temp5Mn.Text + "|T5MAX" + txt_Temp5Mx.Text;
                paramDB += "|";
                tabPanelId = lblBoxId.Text + "/RAG1";
                break;
            case "P":

                // The pressure controls are found by name, from txt_P3Mn through txt_P11Mx. If a
                // control with that name is not found, txtMin or txtMax is null and the next line
                // throws.
                for (int i = 3; i <= 11; i++)
                {
                    TextBox txtMin = this.FindControl("txt_P" + i + "Mn") as TextBox;
                    TextBox txtMax = this.FindControl("txt_P" + i + "Mx") as TextBox;
                    // Each pass starts with a pipe, so the string begins with "|" until the
                    // TrimStart below. With "12" and "300" for P3, the first pass yields
                    // "|0012|0300".
                    param = param + "|" + txtMin.Text.PadLeft(4, '0') + "|" + txtMax.Text.PadLeft(4, '0');
                    paramDB = paramDB + "|" + "P" + i + "Mn" + txtMin.Text.PadLeft(4, '0') + "|" + "P" + i + "Mx" + txtMax.Text.PadLeft(4, '0');
                }
                // The three differential pairs are appended after the nine looped pairs, for 24
                // padded values in total.
                param = param + "|" + txt_DPsMn.Text.PadLeft(4, '0') + "|" + txt_DPsMx.Text.PadLeft(4, '0')
                    + "|" + txt_DPpMn.Text.PadLeft(4, '0') + "|" + txt_DPpMx.Text.PadLeft(4, '0') +
                    "|" + txt_DPp1Mn.Text.PadLeft(4, '0') + "|" + txt_DPp1Mx.Text.PadLeft(4, '0');
                paramDB = paramDB + "|DPsMIN" + txt_DPsMn.Text.PadLeft(4, '0') + "|DPsMAX" + txt_DPsMx.Text.PadLeft(4, '0')
                    + "|DPpMIN" + txt_DPpMn.Text.PadLeft(4, '0') + "|DPpMAX" + txt_DPpMx.Text.PadLeft(4, '0') +
                    "|DPp1MIN" + txt_DPp1Mn.Text.PadLeft(4, '0') + "|DPp1MAX" + txt_DPp1Mx.Text.PadLeft(4, '0');

                param = param.TrimStart('|');
                paramDB = paramDB.TrimStart('|');
                paramDB += "|";
                tabPanelId = lblBoxId.Text + "/RAG2";
                break;
            case "E":
                // The voltage pair is padded to three digits, then 19 triples of min, max and RC
                // values follow, each padded to four. That gives 59 values in total.
                param = txt_V1Mn.Text.PadLeft(3, '0') + "|" + txt_V1Mx.Text.PadLeft(3, '0');
                paramDB = "V1Mn" + txt_V1Mn.Text.PadLeft(3, '0') + "|V1Mx" + txt_V1Mx.Text.PadLeft(3, '0');

                for (int i = 1; i <= 19; i++)
                {
                    TextBox txtMin = this.FindControl("txt_C" + i + "Mn") as TextBox;
                    TextBox txtMax = this.FindControl("txt_C" + i + "Mx") as TextBox;
                    TextBox txRC = this.FindControl("txt_RC" + i) as TextBox;
                    // Dots are removed before padding for the device but kept for the stored copy.
                    // For example, "1.5" is sent as "0015" and stored as "C1Mn01.5".
                    param = param + "|" + txtMin.Text.Replace(".", "").PadLeft(4, '0') + "|" + txtMax.Text.Replace(".", "").PadLeft(4, '0') + "|" + txRC.Text.Replace(".", "").PadLeft(4, '0');
                    paramDB = paramDB + "|C" + i + "Mn" + txtMin.Text.PadLeft(4, '0') + "|C" + i + "Mx" + txtMax.Text.PadLeft(4, '0') + "|RC" + i + "_" + txRC.Text.PadLeft(4, '0');
                }
                param = param.TrimStart('|');
                paramDB = paramDB.TrimStart('|');
                paramDB += "|";
                tabPanelId = lblBoxId.Text + "/RAG3";
                break;
        }

        string cmdtype = null;
        try
        {
            // Publish sends param to the topic in tabPanelId for this box and command code. Any
            // exception it throws jumps to the catch block.
            SendCommands.Publish(param, tabPanelId, lblBoxId.Text.ToString(),
                ddlCommands.SelectedItem.Value.ToString(), log);
            String result = "success";
            if (!result.ToString().ToLower().Equals("success"))
            {
                log.ErrorFormat("{0} <{1}> {2}- Error in Processing the information by  SLS : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", this.ViewState["SessionID"].ToString(), result.ToString());
                divMsg.Style.Add("color", "red");
                divMsg.InnerText = resourceManagerMultiLang.GetString("Info_Command_Failed") + " " + resourceManagerMultiLang.GetString("Info_Try_Again");
                rdbRPTTime.Checked = true;
                ScriptManager.RegisterStartupScript(btnSend, GetType(), Guid.NewGuid().ToString(), "HidePopUp();", true);
            }
            else
            {
                if (result.ToString().ToLower().Equals("success")){
                    // For "n" and "OTA", success is shown immediately with no polling. Every other
                    // command is recorded and then waits for a reply through tmrCheck.
                    if(ddlCommands.SelectedItem.Value.ToString().Equals("n") || ddlCommands.SelectedItem.Value.ToString().Equals("OTA"))
                    {
                        divMsg.InnerText = resourceManagerMultiLang.GetString("Info_Command_Success");
                        divMsg.Style.Add("color", "green");
                        ScriptManager.RegisterStartupScript(btnSend, GetType(), Guid.NewGuid().ToString(), "HidePopUp();", true);
                    }
                    else
                    {
                        tmrCheck.Enabled = true;
                        tmrCheck.Interval = 1000;
                        // The timer ticks every 1000 ms until the deadline, which is now plus
                        // Cmd_timeout seconds. The setting must fit in a short. A value of "30"
                        // allows about 30 polls.
                        ViewState["dt_timeout"] = DateTime.Now.AddSeconds(Convert.ToInt16(ConfigurationManager.AppSettings["Cmd_timeout"]));
                        // The command is stored with its labelled paramDB. The user id "0" is used
                        // when UserId is missing.
                        CommandsFacade.InsertCommandSent(lblBoxId.Text.ToString(),
                            ddlCommands.SelectedItem.Value.ToString(), "0", "0", paramDB, 1,
                            this.ViewState["UserId"] == null ? "0" : this.ViewState["UserId"].ToString(), null, false);
                        log.InfoFormat("{0} <{1}> {2}- Processed the command   : {3}", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "", this.ViewState["SessionID"].ToString(), cmdExecuted);
                    }
                    // Updates the APN box settings when the APN change option was sent.
                    if(ddlCommands.SelectedItem.Value.ToString().Equals("w") && rbtAPNChange != null && rbtAPNChange.Checked == true)
                    {
                        // The APN id is parsed with int.Parse, so a non-numeric value throws and
                        // ends in the catch block.
                        CommandsFacade.UpdateBoxSettingsForAPN(lblBoxId.Text.ToString(),int.Parse(ddlAPNChange.SelectedItem.Value.ToString()));
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // A StackFrame created with no arguments describes the current method, so sf.Name is
            // "btnSend_Click".
            var st = new StackFrame();
            var sf = st.GetMethod();
            Errorlog.ErrorFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + sf.Name + "> <" + ex.Message + ">", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "");
            // The script tags are written here, which is why the script is registered with
            // addScriptTags set to false. The resource text is placed inside single quotes.
            string script = "<script> alert('"+ resourceManagerMultiLang.GetString("Alert_Cannot_Process_Command") + "');HidePopUp();";
            script += "  </script>";
            ScriptManager.RegisterStartupScript(btnSend, GetType(), Guid.NewGuid().ToString(), script, false);
            rdbRPTTime.Checked = true;
        }
        // This line runs after both success and failure, and it needs ddlCommands to have a
        // selected item.
        log.InfoFormat(" <{0}-{1}> <Org:" + this.ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <Sent to Command:" + ddlCommands.SelectedItem.Text + " Param:" + param.ToString() + ">", this.ViewState["UserId"] != null ? this.ViewState["UserId"].ToString() : "", this.ViewState["UserName"] != null ? this.ViewState["UserName"].ToString() : "");
    }

    protected void tmrCheck_Tick(object sender, EventArgs e)
    {
        if (!CheckConcurrentUsers())
            return;

        string command = string.Empty;

        // If dt_timeout is missing, Convert.ToDateTime(null) returns DateTime.MinValue, so the
        // tick goes straight to the timeout branch.
        if (DateTime.Now <= Convert.ToDateTime(ViewState["dt_timeout"]))
        {
            int messageId = 0;
            string settings = string.Empty;

            // The reader is fetched for the vehicle and user in view state, so vehicleID and
            // UserId must both be set.
            SqlDataReader rdr = HistoryFacade.GetUpdatePosition(Convert.ToInt32(ViewState["vehicleID"].ToString()),
                ViewState["UserId"].ToString());

            // Any returned row counts as the reply. The timer stops, the settings panel replaces
            // the sensor and geozone views, and success is shown.
            if (rdr.HasRows)
            {
                if (rdr.Read())
                {
                    messageId = Convert.ToInt32(rdr["MessageID"].ToString());

                    tmrCheck.Enabled = false;

                    tdInformation.Visible = true;
                    pnlSettings.GroupingText = resourceManager.GetString("Caption_Vehicle_Settings");
                    tdSensorMessages.Visible = false;
                    ltlSensorMessage.Visible = false;
                    geozoneListing.Visible = false;
                    dlRestrictedGeozone.Visible = false;
                    int validGps = Convert.ToInt32(rdr["ValidGps"].ToString());
                }
                divMsg.Style.Add("color", "green");
                divMsg.InnerText = resourceManagerMultiLang.GetString("Info_Command_Success");
                ScriptManager.RegisterStartupScript(tmrCheck, this.GetType(), Guid.NewGuid().ToString(), "HidePopUp();", true);
            }
            // The reader is closed on every tick, whether or not a row came back. FillLastStatus
            // then refreshes the last status while polling continues.
            rdr.Close();
            FillLastStatus();
        }
        else
        {
            // Once past the deadline, polling stops, the timeout message appears, and the radio
            // button is reset.
            rdbRPTTime.Checked = true;
            tmrCheck.Enabled = false;
            divMsg.Style.Add("color", "red");
            divMsg.InnerText = resourceManagerMultiLang.GetString("Info_Command_TimedOut") + " " + resourceManagerMultiLang.GetString("Info_Try_Again");
            ScriptManager.RegisterStartupScript(tmrCheck, this.GetType(), Guid.NewGuid().ToString(), "HidePopUp();", true);
        }
    }
    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        // Every item is selected whatever the checkbox state, so unchecking it does not clear the
        // items.
        for (int i = 0; i < cblVehicleGeozones.Items.Count; i++)
        {
            cblVehicleGeozones.Items[i].Selected = true;
        }
    }
    protected void chkGenSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < chkGenParams.Items.Count; i++)
        {
            chkGenParams.Items[i].Selected = true;
        }
    }

    #endregion

    public void LoadLoginDetailsInViewState()
    {
        // Without login details in the session, the session is abandoned, the user is signed out,
        // and the browser is redirected to the login page. Response.Redirect ends the current
        // response.
        if (Session["LoginDetails"] != null)
        {
            DataTable loginTable = new DataTable();
            // A missing admin flag converts to false, so the session's own table is used.
            if (!Convert.ToBoolean(Session["IsTalmelinAdmin"]))
            {
                loginTable = Session["LoginDetails"] as DataTable;
            }
            else
            {
                // For admins, the login table is reloaded by session id instead of being read from
                // the session.
                ConfigurationFacade.LoadLoginDetails(Session.SessionID, ref loginTable);
            }
            // Only the first row is copied. An empty table leaves the view-state keys unset, and
            // later handlers read those keys.
            if (loginTable.Rows.Count > 0)
            {
                this.ViewState["UserId"] = loginTable.Rows[0]["UserId"].ToString();
                this.ViewState["UserName"] = loginTable.Rows[0]["UserName"].ToString();
                this.ViewState["OrganizationID"] = loginTable.Rows[0]["OrgId"].ToString();
                this.ViewState["OrganizationName"] =
                        loginTable.Rows[0]["OrganizationName"].ToString();
                this.ViewState["SessionID"] = Session.SessionID;
                this.ViewState["IsTalmelinAdmin"] = loginTable.Rows[0]["IsTalmelinAdmin"].ToString();
                this.ViewState["SessionId"] = loginTable.Rows[0]["SessionId"].ToString();
                this.ViewState["Distance"] = loginTable.Rows[0]["Distance"].ToString();
            }
        }
        else
        {
            Session.Abandon();
            FormsAuthentication.SignOut();
            Response.Redirect("~/Login.aspx?Logout=false");
        }
    }

    protected void btnScheduleCommands_Click(object sender, EventArgs e)
    {
        // The schedule panel replaces both send buttons. For OTA, the OTA table is shown, and when
        // chkOTA is checked the client runs hideControlForOTA(true,1).
        pnlScheduleCmds.Visible = true;
        
        btnScheduleCommands.Visible = false;
        btnSend.Visible = false;

        if (ddlCommands.SelectedItem.Value.ToString() == "OTA")
        {
            tblOta.Visible = true;
            if (chkOTA.Checked == true)
            {
                ScriptManager.RegisterStartupScript((Page)this, this.GetType(),
                        Guid.NewGuid().ToString(), "hideControlForOTA(true,1);", true);
            }
        }
    }

    protected void ibtnCancel_Click(object sender, EventArgs e)
    {
        // Cancel hides the panel and shows Send again but does not restore the schedule button.
        pnlScheduleCmds.Visible = false;
        if (ddlCommands.SelectedItem.Value.ToString() == "H")
        {
            btnSend.Visible = true;
        }
        else
        {
            btnSend.Visible = true;
        }
    }
    protected void rbtWriteEEPROM_CheckedChanged(object sender, EventArgs e)
    {
        // This handler and rbtAPNChange_CheckedChanged toggle opposite rows, so only the EEPROM
        // rows or the APN row is visible at a time.
        trWriteEEprom.Visible = true;
        trEEPROMData.Visible = true;
        trAPNChange.Visible = false;
    }

    protected void rbtAPNChange_CheckedChanged(object sender, EventArgs e)
    {
        trWriteEEprom.Visible = false;
        trEEPROMData.Visible = false;
        trAPNChange.Visible = true;
    }
    protected void ddlFirmwareCategory_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Changing the category reloads the versions for the newly selected category.
        LoadFirmwareVersion(Convert.ToInt32(ddlFirmwareCategory.SelectedItem.Value));
    }

    /// <summary>
    /// Load FirmwareVersion
    /// </summary>
    private void LoadFirmwareVersion(int FirmwareCategoryID)
    {
        // The set returned by GetFirmwareVersions must contain a table at index 0, or the row
        // check throws.
        DataSet dsAssets = new DataSet();
        dsAssets = ConfigurationFacade.GetFirmwareVersions(FirmwareCategoryID);
        // The list is cleared first so a category with no versions leaves it empty instead of
        // showing the previous category's versions.
        ddlGeozone.Items.Clear();
        if (dsAssets.Tables[0].Rows.Count > 0)
        {
            ddlGeozone.ValueType = Type.GetType("System.String");
            ddlGeozone.Items.Clear();
            ddlGeozone.DataSource = dsAssets.Tables[0];
            ddlGeozone.TextField = "FwName";
            ddlGeozone.ValueField = "Paraminfo";
            ddlGeozone.DataBind();
            ddlGeozone.SelectedIndex = 0;
            ddlGeozone.Enabled = true;
        }
    }
    protected void ddlAPNChange_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The current provider label is compared with the chosen APN, ignoring case. The fixed key
        // "Services" registers only one alert per response.
        if (lblProvider.Text.ToUpper() == ddlAPNChange.SelectedItem.ToString().ToUpper())
            ScriptManager.RegisterStartupScript(ddlAPNChange, GetType(), "Services", "alert('" + resourceManagerMultiLang.GetString("Alert_ServiceProvider") + "');", true);
    }

    protected void rbtDeleteMDTMsgTable_CheckedChanged(object sender, EventArgs e)
    {
    }

    protected void btnView(object sender, System.EventArgs e)
    {
        // The reload flag is set in the session before the client-side Redirect() script runs.
        Session["reload"] = "reload";
        ScriptManager.RegisterStartupScript((Page)this, this.GetType(),
            Guid.NewGuid().ToString(), "Redirect();", true);
    }

    /// <summary>
    /// Returns the low eight bits as a binary string, most significant bit first. For example, 10
    /// gives "00001010", and 300 keeps only its low byte 44, giving "00101100".
    /// </summary>
    private String ToBitArray(int dataInHex)
    {
        int bitCount = 8;
        StringBuilder binary = new StringBuilder();
        // The mask starts at 2^7 = 128 and shifts right once per pass, testing bits 7 down to 0.
        uint mask = (uint)Math.Pow(2.0d, bitCount - 1);

        for (int i = bitCount - 1; i >= 0; --i)
        {
            if ((dataInHex & mask) > 0)
                binary.Append("1");
            else
                binary.Append("0");

            mask >>= 1;
        }

        return binary.ToString();
    }
}
