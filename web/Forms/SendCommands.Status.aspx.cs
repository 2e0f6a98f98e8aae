/*
 * Drives a page that sends commands to a vehicle's device. It localizes captions and layout,
 * checks that the browser's session is still the one recorded for the user in the application
 * cache, and fills the command, communication-mode, output and write-parameter lists and the
 * vehicle's last-status panel. The methods read user, organization, fleet, vehicle, equipment
 * type, language and session ID from ViewState, so those keys must be set before they run.
 * SetCaptions assigns the shared resourceManager field that FillLastStatus later reads, so it has
 * to run first. FillCommands and FillOutput select the first item and call the matching selection
 * handler, so dependent controls show that default.
 */
using System;
using System.Data;
using System.Resources;
using System.Reflection;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using log4net;
using DevExpress.Web;

/// <summary>
/// module: SendCommands page which sends commands to the selected vehicle's device
/// </summary>
public partial class Forms_SendCommands : System.Web.UI.Page
{
    #region SetTextForControls
    /// <summary>
    /// Picks the resource set for the user's language, applies captions and right-to-left layout,
    /// registers the client script that shows or hides vehicle-specific rows, and prepares the
    /// info-bubble argument string. When the session carries no resource file name, resourceManager
    /// is left untouched and only the fallback header script is included.
    /// </summary>
    private void SetCaptions()
    {
        // Session["ResourceFileName"] gates all localization; without it none of the labels below
        // receive text from this method.
        if (Session["ResourceFileName"] != null)
        {
            #region Language Definitions
            // A language key in ViewState takes precedence over the session's resource file name;
            // an empty string counts as absent and falls to the else branch.
            if (ViewState["UserLang"] != null && ViewState["UserLang"].ToString() != String.Empty)
            {
                // The resource base name is "Resources." plus the language key, loaded from the
                // App_GlobalResources assembly, so the key must match a compiled global resource
                // file name exactly.
                resourceManager = new System.Resources.ResourceManager("Resources." + ViewState["UserLang"].ToString(), Assembly.Load("App_GlobalResources"));
                // For the LanguageArNew key, the form is set to right-to-left. Each corner and
                // side panel gets the mirrored CSS class, for example the top-left panel takes
                // "top-r", and the style sheets switch to the css_Ar folder.
                if (ViewState["UserLang"].ToString() == "LanguageArNew")
                {
                    Page.Form.Attributes.CssStyle.Add("Direction", "RTL");
                    Pnltopl.Attributes.Add("class", "top-r");
                    Pnltopr.Attributes.Add("class", "top-l");
                    Pnlbottoml.Attributes.Add("class", "bottom-r");
                    Pnlbottomr.Attributes.Add("class", "bottom-l");
                    PnlLeft.Attributes.Add("class", "right");
                    PnlRight.Attributes.Add("class", "left");
                    reset.Href = "../css_Ar/reset.css";
                    stylesheet2.Href = "../css_Ar/stylesheet2.css";
                    dropdown.Href = "../css_Ar/dropdown.css";
                }
                // Button captions for send, schedule command and view schedule come from
                // resourceManagerMultiLang, while the rest come from the language-specific
                // resourceManager just created.
                ScheduleButDiv.InnerHtml = resourceManager.GetString("Caption_Schedule");
                CancelButDiv.InnerHtml = resourceManager.GetString("Caption_Cancel");
                btnSend.Text = "&nbsp;&nbsp;" + resourceManagerMultiLang.GetString("Caption_SendCommand");
                ScheduleCommandButDiv.InnerHtml = resourceManagerMultiLang.GetString("Caption_ScheduleCommand");
                ViewScheduleButDiv.InnerHtml = resourceManagerMultiLang.GetString("Caption_ViewSchedule");
                SaveButDiv.InnerHtml = resourceManager.GetString("Caption_Save");
                lblSelectCmd.Text = resourceManager.GetString("Caption_SelectCommand");
                lblCurrFirmware.Text = resourceManager.GetString("Caption_CurrentFirmware");
                lblAPNChange.Text = resourceManager.GetString("Caption_ServiceProvider");
                lblFirmwareCategory.Text = resourceManager.GetString("Caption_FirmwareCategory");
                lblSetReportInterval.Text = resourceManager.GetString("Caption_ReportInterval");
                lblFuelDrainRate.Text = resourceManager.GetString("Caption_FuelDrain");
                lblFuelLowLevelThreshold.Text = resourceManager.GetString("Caption_FuelLowLevelThreshold");
                lblFuelHighLevelThreshold.Text = resourceManager.GetString("Caption_FuelHighLevelThreshold");
                rbtWriteEEPROM.Text = resourceManager.GetString("Caption_WriteEEPROM");
                rbtAPNChange.Text = resourceManager.GetString("Caption_APNChange");
                lblAPNChange.Text = resourceManager.GetString("Caption_ServiceProvider");
                lblAddress.Text = resourceManager.GetString("Caption_APNAddress");
                lblNoOfBytes.Text = resourceManager.GetString("Caption_NoOfBytes");
                lblData.Text = resourceManager.GetString("Caption_DataHex");
                Label2.Text = resourceManager.GetString("Caption_SetSpeedThreshold");
                chkTurnPacket.Text = resourceManager.GetString("Caption_TurnPacket");
                chkTamper.Text = resourceManager.GetString("Caption_Tamper");
                chkExtIdiling.Text = resourceManager.GetString("Caption_ExtIdling");
                chkAutoArm.Text = resourceManager.GetString("Caption_AutoArm");
                lblOutput.Text = resourceManager.GetString("Caption_Output");
                chkSelectAll.Text = resourceManager.GetString("Caption_AllGeozones");
                chkGenSelectAll.Text = resourceManager.GetString("Caption_AllGenParameters");
                chkTempSensor.Text = resourceManager.GetString("Caption_TempSensor1");
                chkTempSensor2.Text = resourceManager.GetString("Caption_TempSensor2");
                chkFuelSensor.Text = resourceManager.GetString("Caption_FuelSensor");
                lblWakeup.Text = resourceManager.GetString("Caption_PeriodicWakeup");
                rbtEnableKeyfab.Text = resourceManager.GetString("Caption_Enable");
                rbtDisableKeyfab.Text = resourceManager.GetString("Caption_Disable");
                lblLiveTrackFrequency.Text = resourceManager.GetString("Caption_DataFrequency");
                lblFrequencyPeriod.Text = resourceManager.GetString("Caption_Duration");
                rbtLiveEnable.Text = resourceManager.GetString("Caption_Enable");
                rbtLiveDisable.Text = resourceManager.GetString("Caption_Disable");
                lblKeepAliveInterval.Text = resourceManager.GetString("Caption_KeepAliveInterval");
                lblKeepAliveStatus.Text = resourceManager.GetString("Caption_SendKeepAliveInterval");
                rbtIgnitionOnOff.Text = resourceManager.GetString("Caption_IgnitionOnOff");
                rbtIgnitionOff.Text = resourceManager.GetString("Caption_IgnitionOn");
                lblIndicatesMandatory.Text = resourceManager.GetString("Caption_RequiredFields");
                lblToCaption.Text = resourceManager.GetString("Caption_IgnitionOn");
                lblLowTempValue.Text = resourceManager.GetString("Caption_TempLow");
                lblLowTempValue2.Text= resourceManager.GetString("Caption_TempLow");
                lblLowFuelValue.Text = resourceManager.GetString("Caption_FuelLow");
                lblHighTempValue.Text = resourceManager.GetString("Caption_High");
                lblHighTempValue2.Text = resourceManager.GetString("Caption_High");
                lblFuelDrainValue.Text = resourceManager.GetString("Caption_Drain");
                lblFuelFillValue.Text = resourceManager.GetString("Caption_Fill");
                lblHighCelsius1.Text = resourceManager.GetString("Caption_CelsiusUnit");
                lblHighCelsius2.Text = resourceManager.GetString("Caption_CelsiusUnit");
                lblHighCelsius3.Text = resourceManager.GetString("Caption_CelsiusUnit");
                lblHighCelsius4.Text = resourceManager.GetString("Caption_CelsiusUnit");
                lblFuelLtr.Text = resourceManager.GetString("Caption_LitreUnit");
                lblTimeHrs.Text = resourceManager.GetString("Caption_hrsUnit");
                lblWakeuphrs.Text = resourceManager.GetString("Caption_hrsUnit");
                lblInMinutes.Text = resourceManager.GetString("Caption_InMinutes");
                lblInSeconds.Text = resourceManager.GetString("Caption_InSeconds");
                lblFromToMin.Text = resourceManager.GetString("Caption_FromToMinutes");
                lblVehicleMakeCaption.Text = resourceManager.GetString("Caption_Make_Name");
                lblVehicleModelCaption.Text = resourceManager.GetString("Caption_Modelname");
                lblOdometerCaption.Text = resourceManager.GetString("Caption_odometer");

            }
            else
            {
                // Without a language key, the resource base name is taken as-is from the session;
                // the per-language label block above is skipped in this case.
                resourceManager = new System.Resources.ResourceManager(Session["ResourceFileName"].ToString(), Assembly.Load("App_GlobalResources"));
            }
            #endregion
            #region Common Texts
            // This block runs after either branch, so for labels also set in the language block
            // (for example chkAutoArm, lblTimeHrs, lblAddress) the value assigned here is the one
            // that is rendered.
            lblControlPanelCaption.Text = resourceManager.GetString("Caption_ControlPanel");
            // A vehicle ID of "0" means no single vehicle is selected; only a real vehicle shows
            // the device ID, licence plate, last-status note and sensor panel.
            if (ViewState["vehicleID"].ToString() != "0")
            {
                trDeviceID.Attributes.Add("class", "ControlShowSendCommands row");
                trLicPlate.Attributes.Add("class", "ControlShowSendCommands row");
                lblLastStatusNote.CssClass = "ControlShowSendCommands";
                pnlSensorStatus.CssClass = "ControlShowSendCommands";
                // The Visibility_* resource values are inserted unquoted, so each must already be
                // a valid JavaScript literal such as true or false. The Alert_* texts are wrapped
                // in single quotes and passed to SetMessages.
                string strScript = "ManipulateVisibility("
                + resourceManager.GetString("Visibility_Command_ShowFleet") + ","
                + resourceManager.GetString("Visibility_Command_Vehicle") + ","
                + resourceManager.GetString("Visibility_Command_DeviceID") + ","
                + resourceManager.GetString("Visibility_Command_LicPlate") + ","
                + resourceManager.GetString("Visibility_Command_LastStatus") + ","
                + resourceManager.GetString("Visibility_Command_CommnDate") + ","
                + resourceManager.GetString("Visibility_Command_Speed") + ","
                + resourceManager.GetString("Visibility_Command_Status") + ","
                + resourceManager.GetString("Visibility_Command_Address") + ","
                + resourceManager.GetString("Visibility_Command_SensorDetail")
                + "); SetMessages('"
                + resourceManager.GetString("Alert_No_Of_Reports") + "','"
                + resourceManager.GetString("Alert_Odometer_Reading")+ "','"
                + resourceManager.GetString("Alert_Geofence_Radius") + "','"
                + resourceManager.GetString("Alert_Select_Geozone") + "','"
                + resourceManager.GetString("Alert_No_Geozone_Assignment") + "');";
                // RegisterStartupScript with addScriptTags true wraps the string in script tags
                // and runs it after the page loads; the fixed key means a second registration
                // under the same key in one request is ignored.
                ScriptManager.RegisterStartupScript(this, this.GetType(), "ShowOrHideControls", strScript, true);
            }
            else
            {
                // With no vehicle selected, the vehicle-specific rows and panels are hidden
                // through the ControlHide class rather than the Visible property, so they are
                // still rendered to the page.
                trDeviceID.Attributes.Add("class", "ControlHide");
                trLicPlate.Attributes.Add("class", "ControlHide");
                lblLastStatusNote.CssClass = "ControlHide";
                pnlSensorStatus.CssClass = "ControlHide";
            }
            lblVehicleCaption.Text = resourceManager.GetString("Caption_VehicleName");
            lblDeviceIDCaption.Text = resourceManager.GetString("Caption_DeviceID");
            lblCommnDateCaption.Text = resourceManager.GetString("Caption_CommunicationDate");
            lblSpeedCaption.Text = resourceManager.GetString("Caption_Speed");
            lblStatusCaption.Text = resourceManager.GetString("Caption_Status");
            lblAddressCaption.Text = resourceManager.GetString("Caption_Address");
            chkAutoArm.Text = resourceManager.GetString("Caption_AutoArm");
            chkExtIdiling.Text = resourceManager.GetString("Caption_ExtIdiling");
            lblSetSleepTime.Text = resourceManager.GetString("Caption_SetSleepTime");
            chkTamper.Text = resourceManager.GetString("Caption_Tamper");
            chkTurnPacket.Text = resourceManager.GetString("Caption_TurnPacket");
            lblTimeHrs.Text = resourceManager.GetString("Caption_Time_hrs_Units");
            lblWakeup.Text = resourceManager.GetString("Caption_Wakeup_Deuration");
            rbtDisableKeyfab.Text = resourceManager.GetString("Caption_Disable");
            rbtEnableKeyfab.Text = resourceManager.GetString("Caption_Enable");
            lblAddress.Text = resourceManager.GetString("Caption_Write_EEPROM_Address");
            lblNoOfBytes.Text = resourceManager.GetString("Caption_Write_EEPROM_No_Of_Bytes");
            lblData.Text = resourceManager.GetString("Caption_Write_EEPROM_Data");
            lblVehicleMakeCaption.Text = resourceManager.GetString("Caption_Make_Name");
            lblVehicleModelCaption.Text = resourceManager.GetString("Caption_Modelname");
            lblWakeuphrs.Text = resourceManager.GetString("Caption_Time_hrs_Units");
            // Convert.ToBoolean on a resource string accepts only "True" or "False"
            // (case-insensitive); a missing resource (null) yields false, which hides the row.
            trLastStatusDetails.Visible = Convert.ToBoolean(resourceManager.GetString("Visibility_Command_LastStatus"));
            #region Info Bubble
            // The page name "H" selects the History info-bubble captions; any other value uses the
            // Monitor captions.
            if (ViewState["pageName"].ToString().Equals("H"))
            {
                // The hidden field holds a comma-separated argument list for client script:
                // captions are wrapped in single quotes and visibility flags are left bare, so the
                // flags must be JavaScript literals.
                hdnInfoBubbleProcessing.Value = "'"
                + resourceManager.GetString("Caption_History_Info_Bubble_Main") + "',"
                + resourceManager.GetString("Caption_History_Info_Bubble_Message_Visible") + ",'"
                + resourceManager.GetString("Caption_History_Info_Bubble_Message") + "',"
                + resourceManager.GetString("Caption_History_Info_Bubble_DateTime_Visible") + ",'"
                + resourceManager.GetString("Caption_History_Info_Bubble_DateTime") + "',"
                + resourceManager.GetString("Caption_History_Info_Bubble_Address_Visible") + ",'"
                + resourceManager.GetString("Caption_History_Info_Bubble_Address") + "',"
                + resourceManager.GetString("Caption_History_Info_Bubble_Landmark_Visibile") + ",'"
                + resourceManager.GetString("Caption_History_Info_Bubble_Landmark") + "',"
                + resourceManager.GetString("Caption_History_Info_Bubble_Speed_Visible") + ",'"
                + resourceManager.GetString("Caption_History_Info_Bubble_Speed") + "','"
                + resourceManager.GetString("lnk_History_Info_Bubble_Add_Landmark") + "','',''";
            }
            else
            {
                // The Monitor variant fills the date-time and add-landmark positions with empty
                // strings and appends vehicle, polyline and driver entries. It reuses the History
                // landmark keys.
                hdnInfoBubbleProcessing.Value = "'"
                + resourceManager.GetString("Caption_Monitor_Info_Bubble_Main") + "',"
                + resourceManager.GetString("Caption_Monitor_Info_Bubble_Message_Visible") + ",'"
                + resourceManager.GetString("Caption_Monitor_Info_Bubble_Message") + "','','',"
                + resourceManager.GetString("Caption_Monitor_Info_Bubble_Address_Visible") + ",'"
                + resourceManager.GetString("Caption_Monitor_Info_Bubble_Address") + "',"
                + resourceManager.GetString("Caption_History_Info_Bubble_Landmark_Visibile") + ",'"
                + resourceManager.GetString("Caption_History_Info_Bubble_Landmark") + "',"
                + resourceManager.GetString("Caption_Monitor_Info_Bubble_Speed_Visible") + ",'"
                + resourceManager.GetString("Caption_Monitor_Info_Bubble_Speed") + "','',"
                + resourceManager.GetString("Caption_Monitor_Info_Bubble_Vehicle_Visible") + ",'"
                + resourceManager.GetString("Caption_Monitor_Info_Bubble_Vehicle") + "','"
                + resourceManager.GetString("Visibility_Polyline") + "','"
                + resourceManager.GetString("Caption_Monitor_Info_Bubble_Driver") + "'";
            }
            #endregion
            // A new GUID as the include key makes every registration distinct, so the
            // common-functions script named in the resources is never deduplicated by the script
            // manager.
            Page.ClientScript.RegisterClientScriptInclude(System.Guid.NewGuid().ToString(),
                                                          resourceManager.GetString("JS_CommonFunctions"));
            #endregion
        }
        else
        {
            // Without a session resource file, a fixed relative path to the header script is
            // included instead of the localized one.
            Page.ClientScript.RegisterClientScriptInclude(System.Guid.NewGuid().ToString(), "../js/CommonFuncitonsInHeader.js");
        }
    }
    #endregion
    #region CheckforConcurrentUsers
    /// <summary>
    /// Returns false and signs the user out when the application cache no longer matches this
    /// page's session; returns true otherwise, including when no user ID is in ViewState.
    /// </summary>
    private Boolean CheckConcurrentUsers()
    {
       
        if (ViewState["UserId"] != null)
        {
            
                string Sessionvalue;
                // The cache key is the user ID upper-cased, and Convert.ToString turns a missing
                // cache entry into an empty string, which the next check treats as a logged-out
                // user.
                Sessionvalue = Convert.ToString(Cache[Convert.ToString(ViewState["UserId"]).ToUpper()]);
                // With no cache entry, the forms ticket is cleared and the browser is sent to the
                // login page with Logout=true.
                if (Sessionvalue == null || Sessionvalue == string.Empty)
                {
                    FormsAuthentication.SignOut();
                    FormsAuthentication.RedirectToLoginPage("Logout=true");
                    return false;
                }
                else
                {
                    // The cached value is comma-separated and its first element is the session ID.
                    // For "abc123,x,y" the captured ID is "abc123", which must equal
                    // ViewState["SessionId"] after trimming.
                    string[] AllSessionValues = Sessionvalue.Split(',');
                    string CapturedSessionID = AllSessionValues[0].ToString();
                    // A different session ID means the same user has logged in elsewhere. The user
                    // is signed out, and a startup script shows the Alert_Session_Closed message
                    // and then navigates to ../Login.aspx.
                    if (ViewState["SessionId"].ToString().Trim() != CapturedSessionID)
                    {
                        FormsAuthentication.SignOut();
                        string strScript = "<script language='javascript' type='text/javascript'>";
                        strScript = strScript + "alert('" + resourceManagerMultiLang.GetString("Alert_Session_Closed") + "');";
                        strScript = strScript + "location.href='../Login.aspx';";
                        strScript = strScript + " </script>";
                        // addScriptTags is false here because strScript already contains its own
                        // script tags.
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "errorScript", strScript, false);
                        return false;
                    }
                }
            
        }
        return true;
    }
    #endregion
    #region FillCommands

    /// <summary>
    /// Loads the commands the user may send into ddlCommands, with the description as the displayed
    /// text and the command type code as the value.
    /// </summary>
    public void FillCommands()
    {
        log.InfoFormat("{0} <{1}> {2}- Get commands :All", ViewState["UserId"] != null ? ViewState["UserId"].ToString() : "", ViewState["UserName"] != null ? ViewState["UserName"].ToString() : "", ViewState["SessionID"].ToString());
        DataSet ds = new DataSet();
        // The admin flag counts only when the ViewState value is exactly the string "True"; any
        // other value, or none, passes false.
        bool isAdmin = false;
        if (ViewState["IsTalmelinAdmin"] != null && ViewState["IsTalmelinAdmin"].ToString() == "True")
        {
            isAdmin = true;
        }
        // User and organization IDs are parsed with Convert.ToInt64, so non-numeric ViewState
        // values throw FormatException before any data is bound.
        ds = BusinessFacade.HistoryFacade.GetCommands(Convert.ToInt64(ViewState["UserId"].ToString()), Convert.ToInt64(ViewState["OrganizationID"].ToString()), isAdmin);
        ddlCommands.DataSource = ds;
        ddlCommands.TextField = "BoxcmdTypeDesc";
        ddlCommands.ValueField = "BoxCmdOutTypeCode";
        ddlCommands.DataBind();
        ddlCommands.SelectedIndex = 0;
        // The selection handler is called directly with a null sender, so the controls that depend
        // on the chosen command are set up for the first command without a postback.
        ddlCommands_SelectedIndexChanged(null, new EventArgs());
    }
    #endregion
    #region FillCommunicationModes

    /// <summary>
    /// Fills the service-provider (APN change) list with communication modes and keeps a
    /// per-session copy in the application cache.
    /// </summary>
    public void FillCommModes()
    {
        log.InfoFormat("{0} <{1}> {2}- Get Comm Modes :All", ViewState["UserId"] != null ? ViewState["UserId"].ToString() : "", ViewState["UserName"] != null ? ViewState["UserName"].ToString() : "", ViewState["SessionID"].ToString());
        DataSet ds = new DataSet();
        // GetDeviceSettings returns several tables; only the third (index 2), with CommModeName
        // and CommModeId columns, is used here.
        ds = BusinessFacade.ConfigurationFacade.GetDeviceSettings();
        // The cache key appends the session ID, so each browser session gets its own entry.
        // Cache.Insert replaces any earlier entry under the same key, and with no expiry given it
        // lasts until the cache evicts it.
        Cache.Insert("CommandModes" + Session.SessionID, ds.Tables[2]);
        ddlAPNChange.DataSource = ds.Tables[2];
        ddlAPNChange.TextField = "CommModeName";
        ddlAPNChange.ValueField = "CommModeId";
        ddlAPNChange.DataBind();
        ddlAPNChange.SelectedIndex = 0;
    }
    #endregion
    #region FillOutput

    /// <summary>
    /// Loads the device outputs for the current vehicle and organization into ddlOutput, stores
    /// them in ViewState, and selects the first output.
    /// </summary>
    public void FillOutput()
    {
        // Clearing the items first keeps repeated calls from appending a second copy of the
        // outputs.
        ddlOutput.Items.Clear();
        string storedProcName = "rvlf_sp_GetBoxOutputs";
        Hashtable hashTable = new Hashtable();
        // Both IDs are passed to the stored procedure as strings under the parameter names it
        // expects.
        hashTable.Add("@bigVehicleID", ViewState["vehicleID"].ToString());
        hashTable.Add("@bigOrganizationID", ViewState["OrganizationID"].ToString());
        ddlOutput.TextField = "OutputName";
        ddlOutput.ValueField = "OutputID";
        
        DataSet dsOutput = BusinessFacade.ReportsFacade.ExecuteDataset(storedProcName, hashTable);
        DataTable dtOutputs = dsOutput.Tables[0];
        // The output table is kept in ViewState under "Outputs" so it survives postbacks without
        // another database call; it is serialized into the page with the rest of ViewState.
        ViewState["Outputs"] = dtOutputs;
        ddlOutput.DataSource = dtOutputs;
        ddlOutput.DataBind();
        ddlOutput.SelectedIndex = 0;
        // Unlike FillCommands, the handler receives ddlOutput as its sender, so code in it that
        // reads the sender gets a real control.
        ddlOutput_SelectedIndexChanged(ddlOutput, new EventArgs());
    }
    #endregion
    #region GetWriteParam

    /// <summary>
    /// Fills ddlGetParam with the writable parameters for the vehicle's equipment type and selects
    /// the first one.
    /// </summary>
    public void GetWriteParam()
    {
        ddlGetParam.Items.Clear();
        ddlGetParam.TextField = "ParamName";
        ddlGetParam.ValueField = "ParamID";

        // Convert.ToString turns a missing EquipmentType into an empty string instead of throwing.
        DataSet dsOutput = BusinessFacade.ConfigurationFacade.GetWriteParam(Convert.ToString(ViewState["EquipmentType"]));
        DataTable dt = dsOutput.Tables[0];
        ddlGetParam.DataSource = dt;
        ddlGetParam.DataBind();
        ddlGetParam.SelectedIndex = 0;
    }
    #endregion
    #region FillLastStatus

    /// <summary>
    /// Loads the selected vehicle's last known position and sensor readings and either shows them
    /// or shows a no-status note. It uses resourceManager, so SetCaptions must have assigned it
    /// earlier in the request.
    /// </summary>
    public void FillLastStatus()
    {

        Hashtable hashTable = new Hashtable();

        hashTable.Add("@FleetID", ViewState["FleetID"].ToString());

        hashTable.Add("@bigQueryingUser", ViewState["UserId"].ToString());
        hashTable.Add("@bigVehicleID", ViewState["vehicleID"].ToString());

        // The stored procedure receives fleet, querying user and vehicle IDs; only the first
        // returned row is read below.
        DataSet dsVehicles = BusinessFacade.ReportsFacade.ExecuteDataset("RVLT_SP_GetVehicleByFleetID", hashTable);
        DataTable dtVehicles = dsVehicles.Tables[0];
        // Any returned row marks ISLastLocation true and shows the status panel; no rows hides it
        // and sets ISLastLocation false.
        if (dtVehicles.Rows.Count > 0)
        {
            ViewState["ISLastLocation"] = true;
            pnlLastStatus.CssClass = "ControlShowSendCommands";
            trLastStatusDetails.Visible = Convert.ToBoolean(resourceManager.GetString("Visibility_Command_LastStatus"));
            lblLastStatusNote.Visible = false;
            trLastStatus.Visible = false;
            // With vehicle ID "0" no single vehicle applies, so each field shows "-" even though
            // the query returned rows.
            if (ViewState["vehicleID"].ToString() == "0")
            {
                txtAddress.Text = "-";
                lblSpeed.Text = "-";
                lblStatus.Text = "-";
                lblCommDate.Text = "-";
                lblOdoMeterValue.Text = "-";
            }
            else
            {
                txtAddress.Text = dtVehicles.Rows[0]["Address"].ToString();
                // Speed joins the value and unit with a space; LastSpeed 45 and Units "km/h"
                // display as "45 km/h".
                lblSpeed.Text = dtVehicles.Rows[0]["LastSpeed"] + " " + dtVehicles.Rows[0]["Units"];
                lblStatus.Text = dtVehicles.Rows[0]["Status"].ToString();
                lblCommDate.Text = dtVehicles.Rows[0]["DateTime"].ToString();
                lblOdoMeterValue.Text = dtVehicles.Rows[0]["Odometer"].ToString();
            }
            // SensorDetails is a comma-separated list of alternating label and value entries,
            // rendered as a table with two label/value pairs per row.
            string oSensorDetails = dtVehicles.Rows[0]["SensorDetails"].ToString();
            string[] split = oSensorDetails.Split(',');
            StringBuilder stbSensorDetails = new StringBuilder();
            
            // Each accepted length is odd, so the last element after the final comma is never
            // rendered. For example, "A,1,B,2," splits into 5 parts and produces one row showing A
            // 1 and B 2, while a 17-part list fills four full rows from indices 0 to 15.
            if (split.Length == 17)
            {
                stbSensorDetails.Append(@"<table width=''100%''>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[0] + @"</td><td class='b' width='165px'>" + split[1] + @"</td>"
                                       + @"<td class='label'>" + split[2] + @"</td><td class='b'>" + split[3] + @"</td></tr>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[4] + @"</td><td class='b' width='165px'>" + split[5] + @"</td>"
                                       + @"<td class='label'>" + split[6] + @"</td><td class='b'>" + split[7] + @"</td></tr>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[8] + @"</td><td class='b' width='165px'>" + split[9] + @"</td>"
                                       + @"<td class='label'>" + split[10] + @"</td><td class='b'>" + split[11] + @"</td></tr>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[12] + @"</td><td class='b' width='165px'>" + split[13] + @"</td>"
                                       + @"<td class='label'>" + split[14] + @"</td><td class='b'>" + split[15] + @"</td></tr>");
                
                stbSensorDetails.Append(@"</table>");
            }
            // The 15-part case fills three full rows and then a last row with a single pair,
            // indices 12 and 13.
            if (split.Length == 15)
            {
                stbSensorDetails.Append(@"<table width=''100%''>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[0] + @"</td><td class='b' width='165px'>" + split[1] + @"</td>"
                                       + @"<td class='label'>" + split[2] + @"</td><td class='b'>" + split[3] + @"</td></tr>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[4] + @"</td><td class='b' width='165px'>" + split[5] + @"</td>"
                                       + @"<td class='label'>" + split[6] + @"</td><td class='b'>" + split[7] + @"</td></tr>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[8] + @"</td><td class='b' width='165px'>" + split[9] + @"</td>"
                                       + @"<td class='label'>" + split[10] + @"</td><td class='b'>" + split[11] + @"</td></tr>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[12] + @"</td><td class='b' width='165px'>" + split[13] + @"</td></tr>");
                stbSensorDetails.Append(@"</table>");
            }
            // The lengths are mutually exclusive, so at most one of these blocks writes a table;
            // any length not listed leaves the builder empty and adds an empty literal.
            if (split.Length == 13)
            {
                stbSensorDetails.Append(@"<table width=''100%''>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[0] + @"</td><td class='b' width='165px'>" + split[1] + @"</td>"
                                         + @"<td class='label'>" + split[2] + @"</td><td class='b'>" + split[3] + @"</td></tr>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[4] + @"</td><td class='b' width='165px'>" + split[5] + @"</td>"
                                       + @"<td class='label'>" + split[6] + @"</td><td class='b'>" + split[7] + @"</td></tr>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[8] + @"</td><td class='b' width='165px'>" + split[9] + @"</td>"
                                       + @"<td class='label'>" + split[10] + @"</td><td class='b'>" + split[11] + @"</td></tr>");
                stbSensorDetails.Append(@"</table>");
            }
            else if (split.Length == 11)
            {
                stbSensorDetails.Append(@"<table width=''100%''>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[0] + @"</td><td class='b' width='165px'>" + split[1] + @"</td>"
                                       + @"<td class='label'>" + split[2] + @"</td><td class='b'>" + split[3] + @"</td></tr>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[4] + @"</td><td class='b' width='165px'>" + split[5] + @"</td>"
                                       + @"<td class='label'>" + split[6] + @"</td><td class='b'>" + split[7] + @"</td></tr>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[8] + @"</td><td class='b' width='165px'>" + split[9] + @"</td></tr>");
                stbSensorDetails.Append(@"</table>");
            }
            else if (split.Length == 9)
            {
                stbSensorDetails.Append(@"<table width=''100%''>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[0] + @"</td><td class='b' width='165px'>" + split[1] + @"</td>"
                                       + @"<td class='label'>" + split[2] + @"</td><td class='b'>" + split[3] + @"</td></tr>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[4] + @"</td><td class='b' width='165px'>" + split[5] + @"</td>"
                                       + @"<td class='label'>" + split[6] + @"</td><td class='b'>" + split[7] + @"</td></tr>");
                stbSensorDetails.Append(@"</table>");
            }
            else if (split.Length == 7)
            {
                stbSensorDetails.Append(@"<table width=''100%''>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[0] + @"</td><td class='b' width='165px'>" + split[1] + @"</td>"
                    + @"<td class='label'>" + split[2] + @"</td><td class='b'>" + split[3] + @"</td></tr>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[4] + @"</td><td class='b' width='165px'>" + split[5] + @"</td></tr>");
                stbSensorDetails.Append(@"</table>");
            }
            else if (split.Length == 5)
            {
                stbSensorDetails.Append(@"<table width=''100%''>");
                stbSensorDetails.Append(@"<tr><td class='label'>" + split[0] + @"</td><td class='b' width='165px'>" + split[1] + @"</td>"
                                        + @"<td class='label'>" + split[2] + @"</td><td class='b'>" + split[3] + @"</td></tr>");
                stbSensorDetails.Append(@"</table>");
            }
            // The generated HTML is added to pnlSensorStatus as a literal control, after whatever
            // the panel already contains.
            pnlSensorStatus.Controls.Add(new LiteralControl(stbSensorDetails.ToString()));
        }
        else
        {
            // With no last status, the panel is hidden and the Info_No_Last_Status text is shown.
            // Whether the trLastStatus row appears depends on the same
            // Visibility_Command_LastStatus resource flag.
            ViewState["ISLastLocation"] = false;
            pnlLastStatus.CssClass = "ControlHide";
            trLastStatusDetails.Visible = false;
            lblLastStatusNote.Text = resourceManager.GetString("Info_No_Last_Status");
            lblLastStatusNote.Visible = true;
            trLastStatus.Visible = Convert.ToBoolean(resourceManager.GetString("Visibility_Command_LastStatus"));
        }
    }
    #endregion
    
}
