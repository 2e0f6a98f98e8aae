/*
 * Code-behind for a pop-up page that sends commands to a vehicle, or schedules them. On first load
 * it reads an AES-encrypted query string into ViewState. It then fills fleet and vehicle labels
 * and looks up vehicle details, which pick the parameter rows to display. Postbacks check that the
 * session still belongs to the user and organization recorded on first load; if not, the window
 * closes. Both paths then run the concurrent-user check and apply privileges.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using log4net;
using System.Reflection;
using System.Resources;

public partial class Forms_SendCommands : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region Page Load

    protected void Page_Load(object sender, EventArgs e)
    {
        // The language is taken from Session only on first load and kept in ViewState, so
        // postbacks keep the language the page opened with; an empty or missing value falls back
        // to LanguageEn.
        if (!IsPostBack)
        {
            if (Session["UserLang"] != null && Session["UserLang"].ToString().Trim() != string.Empty)
            {
                ViewState["UserLang"] = Session["UserLang"].ToString().Trim();
            }
            else
            {
                ViewState["UserLang"] = "LanguageEn";
            }
        }

        // The ResourceManager is rebuilt on every request from the ViewState language, giving a
        // base name such as "Resources.LanguageEn" in the App_GlobalResources assembly.
        resourceManagerMultiLang = new ResourceManager("Resources." + (ViewState["UserLang"].ToString() == "LanguageEn" ? "LanguageEn" : ViewState["UserLang"].ToString()),
           System.Reflection.Assembly.Load("App_GlobalResources"));


        // With no logged-in user, the browser gets an alert and the window is closed; returning
        // here skips all later setup.
        if (Session["UserId"] == null)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "CloseWindow",
                   "alert('" + resourceManagerMultiLang.GetString("Caption_Session") + "');window.close();", true);
            return;
        }
        if (!this.Page.IsPostBack)
        {
            try
            {

                LoadLoginDetailsInViewState();
                // IndexOf returns -1 when there is no '?', so Substring(0) yields the whole
                // RawUrl; the Contains check below keeps that case from being decrypted.
                QryStrCipher = Request.RawUrl.Substring(Request.RawUrl.IndexOf('?') + 1);
                if (!string.IsNullOrEmpty(QryStrCipher))
                {
                    if (Request.RawUrl.Contains('?'))
                    {
                        QryStrPlain = BusinessFacade.ConfigurationFacade.DecryptAES(QryStrCipher);
                        // The decrypted text has the form "key=value&key=value". Keys outside the
                        // switch are ignored, and a repeated key overwrites the earlier value.
                        foreach (string pair in QryStrPlain.Split('&'))
                        {
                            string[] vals = pair.Split('=');
                            switch (vals[0])
                            {
                                case "Fleet":
                                    ViewState["Fleet"] = vals[1];
                                    break;
                                case "FleetID":
                                    ViewState["FleetID"] = vals[1];
                                    break;
                                case "vehicle":
                                    ViewState["vehicle"] = vals[1];
                                    break;
                                case "VehicleID":
                                    ViewState["VehicleID"] = vals[1];
                                    break;
                                case "startDate":
                                    ViewState["startDate"] = vals[1];
                                    break;
                                case "endDate":
                                    ViewState["endDate"] = vals[1];
                                    break;
                                case "cmd":
                                    ViewState["Cmd"] = vals[1];
                                    break;
                                case "IsSchedule":
                                    ViewState["QryStrIsSchedule"] = vals[1];
                                    break;
                                case "pageName":
                                    ViewState["pageName"] = vals[1];
                                    break;
                            }
                        }

                        lblFleetName.Text = ViewState["Fleet"].ToString();
                        // A vehicle name list in Export_Grid takes precedence over the query
                        // string value and is cleared right away, so it is used for one page load
                        // only.
                        lblVehicle.Text = !string.IsNullOrEmpty(Export_Grid.VehicleNames) ? Export_Grid.VehicleNames : ViewState["vehicle"].ToString();
                        if (!string.IsNullOrEmpty(Export_Grid.VehicleNames))
                        {
                            Export_Grid.VehicleNames = null;
                            Export_Grid.VehicleIds = null;
                        }
                        // vehicleID is the working copy passed to the lookup below. A comma list
                        // such as "12,15" splits into 2 parts, so it becomes "0", meaning several
                        // vehicles.
                        ViewState["vehicleID"] = Convert.ToString(ViewState["VehicleID"]);
                        if (ViewState["VehicleID"].ToString().Split(',').Length != 1)
                            ViewState["vehicleID"] = "0";
                        // The mere presence of IsSchedule in the query string selects schedule
                        // mode, whatever its value: Send and the schedule links are hidden and
                        // Save is used instead.
                        if (ViewState["QryStrIsSchedule"] != null)
                        {
                            ViewState["IsSchedule"] = true;
                            btnSend.CssClass = "ControlHide";
                            this.ibtnSave.Attributes.Add("display", "block");
                            this.btnScheduleCommands.Visible = false;
                            this.lbtnScheduleListing.CssClass = "ControlHide";
                        }
                        else
                        {
                            ViewState["IsSchedule"] = false;
                            this.btnSend.Attributes.Add("display", "block");
                            this.ibtnSave.CssClass = "ControlHide";
                        }

                        SetCaptions();

                        // FleetID from the query string is passed as bigFleetId, along with the
                        // organization from LoadLoginDetailsInViewState, which therefore has to
                        // run first.
                        Dictionary<string, string> VehicleCondition = new Dictionary<string, string>();
                        DataSet dsVehicleInfo = new DataSet();
                        VehicleCondition.Add("VehicleID", ViewState["vehicleID"].ToString());
                        VehicleCondition.Add("OrganizationID", ViewState["OrganizationID"].ToString());
                        VehicleCondition.Add("bigFleetId", ViewState["FleetID"].ToString());
                        dsVehicleInfo = BusinessFacade.ConfigurationFacade.GetVehicleInfo(VehicleCondition);
                        // When the lookup returns no rows, the detail labels keep their markup
                        // defaults and no parameter rows are hidden or shown.
                        if (dsVehicleInfo.Tables[0].Rows.Count > 0)
                        {
                            // For several vehicles, placeholders are shown and per-vehicle fields
                            // such as RptInterval and VehicleTypeId stay unset, so HideAllControl
                            // and ShowControl are not called.
                            if (ViewState["vehicleID"].ToString() == "0")
                            {
                                lblBoxId.Text = "0";
                                lblLicensePlate.Text = "-";
                                lblVehicleMake.Text = "-";
                                lblVehicleModel.Text = "-";
                                lblProvider.Text = "-";
                            }
                            else
                            {
                                lblBoxId.Text = dsVehicleInfo.Tables[0].Rows[0]["BoxId"].ToString();
                                lblLicensePlate.Text = dsVehicleInfo.Tables[0].Rows[0]["VehicleTypeName"].ToString();
                                ViewState["RptInterval"] = dsVehicleInfo.Tables[0].Rows[0]["RptInterval"];
                                ViewState["EquipmentType"] = dsVehicleInfo.Tables[0].Rows[0]["VehicleTypeId"].ToString();
                                ViewState["VehicleTypeId"] = dsVehicleInfo.Tables[0].Rows[0]["VehicleTypeId"].ToString();
                                ViewState["Fantype"] = dsVehicleInfo.Tables[0].Rows[0]["Fantype"].ToString();
                                ViewState["AddParams"] = dsVehicleInfo.Tables[0].Rows[0]["isAddParams"].ToString();
                                // All rows are hidden first so that ShowControl works from a blank
                                // state, driven by vehicle type, Fantype and the isAddParams flag.
                                HideAllControl();
                                ShowControl(Convert.ToString(ViewState["VehicleTypeId"]), Convert.ToString(ViewState["Fantype"]), Convert.ToString(ViewState["AddParams"]));
                            }
                        }
                    }
                }
                // These lists are filled on every first load, including when there is no query
                // string.
                FillLastStatus();               
                FillCommands();
                FillReportInterval();

                // Only command "E" from the query string is preselected in the list; any other cmd
                // value is stored but not selected.
                if (ViewState["Cmd"] != null)
                {
                    if (ViewState["Cmd"].ToString() == "E")
                    {
                        ddlCommands.SelectedItem = ddlCommands.Items.FindByValue(ViewState["Cmd"].ToString());
                    }
                }
                if (ViewState["RptInterval"] != null)
                {
                    // RptInterval is stored as the raw column value, so a database NULL arrives as
                    // DBNull.Value and must be excluded before Convert.ToInt32.
                    if (ViewState["RptInterval"] != DBNull.Value)
                        if (ddlRPTInterval.Items.FindByValue(Convert.ToInt32(ViewState["RptInterval"])) != null)
                            ddlRPTInterval.SelectedIndex = ddlRPTInterval.Items.FindByValue(Convert.ToInt32(ViewState["RptInterval"])).Index;

                }

            }
            catch (Exception ex)
            {

                // A StackFrame built with no arguments describes the current method, so the log
                // line names Page_Load along with the organization, user id and user name.
                StackFrame CallStack = new StackFrame();
                MethodBase Method = CallStack.GetMethod();
                Errorlog.ErrorFormat(" <{0}-{1}> <Org:" + ViewState["OrganizationName"] + "> <" + logging.Logger.Name + "> <" + Method.Name + "> <" + ex.Message + ">", ViewState["UserId"] != null ? ViewState["UserId"].ToString() : "", ViewState["UserName"] != null ? ViewState["UserName"].ToString() : "");


            }


        }

        else
        {
            // On postback, the default messages can be swapped for organization-specific wording
            // when Session holds a ResourceFileName.
            string strMessage = resourceManagerMultiLang.GetString("Alert_InvalieSession");
            string strMessage1 = resourceManagerMultiLang.GetString("Alert_ControlpanelClosed"); 




            if (Session["ResourceFileName"] != null)
            {
                resourceManager = new ResourceManager(Session["ResourceFileName"].ToString(),
                System.Reflection.Assembly.Load("App_GlobalResources"));
                strMessage = resourceManagerMultiLang.GetString("Alert_Session_Invalid");
                strMessage1 = resourceManagerMultiLang.GetString("Alert_Diff_Organization");

            }
            // A session whose user changed since the page opened, for example after logging in as
            // someone else in another tab, closes the window.
            if (!ViewState["UserId"].ToString().Equals(Session["UserId"].ToString()))
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "CloseWindow",
                              "alert('" + strMessage + "');window.close();", true);
                return;
            }
            // The same applies when the organization selected in Session differs from the one
            // recorded on first load.
            if (!ViewState["OrganizationID"].ToString().Equals(Session["SelectedOrg"].ToString()))
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "CloseWindow",
                             "alert('" + strMessage1 + "');window.close();", true);
                return;

            }
            // Captions are set again on postback because the first-load call runs only inside the
            // query-string branch.
            SetCaptions();
        }

        // When CheckConcurrentUsers returns false, privilege handling and the hidden-field update
        // below are skipped.
        if (!CheckConcurrentUsers())
            return;
        // While the schedule panel is visible, the Send button is hidden so that only scheduling
        // is offered.
        if (Convert.ToBoolean(this.pnlScheduleCmds.Visible.ToString()) == true)
            this.btnSend.Visible = false;
        // Users without the IsTalmelinAdmin flag get their rights from ImplementUserPrivileges.
        // For those with it, the driver name is shown only when pageName is "M".
        if (!(Convert.ToBoolean(ViewState["IsTalmelinAdmin"])))
        {
            ImplementUserPrivileges();
        }
        else
        {
            ViewState["IsDriverNameVisible"] = ((ViewState["pageName"] != null) && (ViewState["pageName"].ToString() == "M")) ? true : false;
        }

        if (ViewState["IsDriverNameVisible"] != null)
        {
            // The flag is appended to the hidden field as text; a value of "a" becomes "a,true" or
            // "a,false", and the page script reads that last item.
            hdnInfoBubbleProcessing.Value = hdnInfoBubbleProcessing.Value + "," + (Convert.ToBoolean(ViewState["IsDriverNameVisible"]) ? "true" : "false");
        }


    }
    #endregion Page Load

    #region Methods

    #region show hide controls

    /// <summary>
    /// Hides every T, C, P and DP parameter row through an inline display:none style, so that these
    /// rows stay in the markup and client script can show them again.
    /// </summary>
    private void HideAllControl()
    {
        tr_T1.Style.Add("display", "none"); tr_T2.Style.Add("display", "none"); tr_T3.Style.Add("display", "none");
        tr_T4.Style.Add("display", "none"); tr_T5.Style.Add("display", "none");
        tr_C1.Style.Add("display", "none"); tr_C2.Style.Add("display", "none"); tr_C3.Style.Add("display", "none");
        tr_C4.Style.Add("display", "none"); tr_C5.Style.Add("display", "none"); tr_C6.Style.Add("display", "none");
        tr_C7.Style.Add("display", "none"); tr_C8.Style.Add("display", "none"); tr_C9.Style.Add("display", "none");
        tr_C10.Style.Add("display", "none"); tr_C11.Style.Add("display", "none"); tr_C12.Style.Add("display", "none");
        tr_C13.Style.Add("display", "none"); tr_C14.Style.Add("display", "none"); tr_C15.Style.Add("display", "none");
        tr_C16.Style.Add("display", "none"); tr_C17.Style.Add("display", "none"); tr_C18.Style.Add("display", "none");
        tr_C19.Style.Add("display", "none");
        tr_P1.Style.Add("display", "none"); tr_P2.Style.Add("display", "none"); tr_P3.Style.Add("display", "none");
        tr_P4.Style.Add("display", "none"); tr_P5.Style.Add("display", "none"); tr_P6.Style.Add("display", "none");
        tr_P7.Style.Add("display", "none"); tr_P8.Style.Add("display", "none"); tr_P9.Style.Add("display", "none");
        tr_P10.Style.Add("display", "none"); tr_P11.Style.Add("display", "none");
        tr_DPs.Style.Add("display", "none"); tr_DPp.Style.Add("display", "none"); tr_DPp1.Style.Add("display", "none");


    }
    #endregion

    #endregion Methods
}
