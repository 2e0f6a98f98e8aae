/*
 * Reconfigures the command form each time a different device command is chosen in ddlCommands, as
 * part of the Forms_SendCommands page class. The single handler first hides every command-specific
 * row and table and clears leftover inputs. It then reloads the stored parameter ranges for the
 * box in lblBoxId into the range text boxes, and finally shows only the rows the chosen command
 * value needs. Values read along the way come from ViewState entries such as IsSchedule,
 * EquipmentType, AddParams and IsTalmelinAdmin, which are filled elsewhere in the page, and
 * several cases hand off to fill methods and event handlers of the same page. Any exception
 * becomes a client-side alert instead of an error page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using BusinessFacade;
using DevExpress.Web;

public partial class Forms_SendCommands : System.Web.UI.Page
{
    /// <summary>
    /// Runs when the selection of ddlCommands changes. The order of its phases matters: everything
    /// is hidden first, ImplementUserPrivileges then acts on that reset layout, the range boxes are
    /// refilled, and only afterwards does the switch make the chosen command's rows visible. A row
    /// shown for a previous selection therefore never survives into the next one.
    /// </summary>
    protected void ddlCommands_SelectedIndexChanged(object sender, EventArgs e)
    {
        // All work sits in one try block. A failure at any step stops the remaining steps and
        // leaves the controls already changed in their new state, and the catch block reports it
        // as an alert.
        try
        {
           
            // Resets the NoCount entry to false on every command change, so a value left by an
            // earlier selection does not carry into the new one.
            ViewState["NoCount"] = false;
            string selProtocol = ddlCommands.SelectedItem.Text;
            // The current-version label and the message areas are cleared so text produced for the
            // previous command is not shown next to the new one.
            lblCurrVersion.Text = string.Empty;
            ClearMessageDivs();

            // Reset phase: every command-specific row is hidden here, and each case of the switch
            // below re-enables only what it needs. A row added to the markup for a new command
            // must also be hidden in these lists, or it stays visible after switching to another
            // command.
            trCameraSettings.Visible = false;
            trSetIdling.Visible = false;
            trIbuttonParam.Visible = false;
            trSetVehicleParameter.Visible = false;
            trSetOdoOffsetAndMAFState.Visible = false;
            trMainBatterySettings.Visible = false;
            trCameraSettings.Visible = false;
            trFingerPrint.Visible = false;
            trIbuttonParam.Visible = false;
            trFuelDrainRate.Visible = false;
            trCurrVersion.Visible = false;
            trFuelHighRate.Visible = false;
            trFuelLowRate.Visible = false;
            tblOdometer.Visible = false;

            // These three tables are hidden through an inline display style instead of Visible, so
            // they are still rendered into the page and only hidden in the browser; a control with
            // Visible set to false is not rendered at all. Cases F, N and y show tblRPInterval
            // again by setting display to block.
            tblRPInterval.Attributes.Add("style", "display: none;");
            tblRPIntervalT.Attributes.Add("style", "display: none;");
            tblRPIntervaldistance.Attributes.Add("style", "display: none;");
            tblSPThreshold.Visible = false;
            tblOutput.Visible = false;
            tblSensor.Visible = false;
            tblGeozone.Visible = false;
            tblOta.Visible = false;
            trSetNormalParam.Visible = false;
            trGRestrictedZone.Visible = false;
            trEnableGTimeLimit.Visible = false;
            trGeozoneInOutAlarm.Visible = false;
            trEnableBuzzerAlert.Visible = false;
            tblDeleteGeozones.Visible = false;
            tblDeleteGeozonesList.Visible = false;
            txtOTAPckts.Text = "";

            // When an IsSchedule entry exists, it picks the button to show: the save button when
            // it is true, the send button otherwise. The entry is read as text and parsed, so only
            // text that Convert.ToBoolean accepts, such as True or False, gets through; any other
            // text throws and ends in the catch block. Without the entry neither button is touched
            // here.
            if (ViewState["IsSchedule"] != null)
            {
                if (Convert.ToBoolean(ViewState["IsSchedule"].ToString()))
                {
                    ibtnSave.Visible = true;
                }
                else
                {
                    btnSend.Visible = true;
                }

            }

            // Second reset group, covering the sleep, keyfab, wakeup, EEPROM and APN rows, the
            // generator and external-sensor tables, the speed-band and live-track rows and more.
            // Nothing between the two groups reads these controls, so splitting the reset around
            // the IsSchedule check does not change the result.
            trSleepTimeSettings.Visible = false;
            trKeyfabSettings.Visible = false;
            trWakeupSettings.Visible = false;
            trWriteEEProm_APNChange.Visible = false;
            trAPNChange.Visible = false;
            trWriteEEprom.Visible = false;
            // The free-form values box is emptied so input typed for one command is not carried
            // into the next.
            txtValues.Text = string.Empty;
            trEEPROMData.Visible = false;
            tblGeneratorParameters.Visible = false;
            tblGeneratorParametersList.Visible = false;
            tblSetExtSensorParam.Visible = false;
            trTemp1.Visible = false;
            trTemp2.Visible = false;
            trTemp3.Visible = false;
            trTemp4.Visible = false;
            trFuel.Visible = false;
            trHarshThreshold.Visible = false;
            trLiveTrack.Visible = false;
            trLiveTrackStatus.Visible = false;
            trSetKeepAlive.Visible = false;
            tblFirmwareCategory.Visible = false;
            trSetSpeedBand.Visible = false;
            // The IsEmptyZone flag is reset to false along with the geozone tables hidden above.
            ViewState["IsEmptyZone"] = false;
            tblExttime.Visible = false;
            tblThresholdtime.Visible = false;
            trSetParams.Visible = false;
            trAddDriversRFID.Visible = false;
            TBLLiveTrack.Visible = false;
            trUltraSonicSensor.Visible = false;
            // Report-by-time is reselected as the default report mode for each new command.
            rdbRPTTime.Checked = true;
            // btnSend is made visible here whatever the IsSchedule check above decided; only the
            // check after the switch hides it again, when the schedule panel is open.
            btnSend.Visible = true;
            trSetWriteParam.Visible = false;
            // The VI-curve rows and the temperature, pressure and current-range rows end the
            // reset; cases T, P and E show the last three again.
            trViCurve.Visible = false;
            trViCurveReading.Visible = false;
            trViCurvePercent.Visible = false;
            tr_Temperature.Visible = false;
            tr_Pressure.Visible = false;
            tr_CurrentRange.Visible = false;
            // Runs after the reset and before the switch, so it acts on the reset layout. Rows the
            // switch makes visible later are set after it has run, except in case V, which calls
            // it again.
            ImplementUserPrivileges();
            // Ranges are loaded for the box whose id is shown in lblBoxId, whatever command was
            // chosen, so the temperature, pressure and current boxes are already filled when case
            // T, P or E shows them. Only the first row is read; further rows are ignored.
            DataTable dt = CommandsFacade.GetParamRang(lblBoxId.Text);
            if (dt.Rows.Count > 0)
            {
                // Each box takes the stored value or, when the column is empty, a default, and is
                // then left-padded with zeros to a fixed width. Convert.ToString turns a database
                // null into an empty string, so null and empty both fall back to the default.
                // Temperatures use width 5: a stored 12.5 becomes 012.5 and a stored 7 becomes
                // 00007. PadLeft never shortens, so 1234.5 stays as it is. A column missing from
                // the row throws and ends in the catch block.
                txt_Temp1Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["T1_Min"]) != "") ? Convert.ToString(dt.Rows[0]["T1_Min"]) : "000.0").PadLeft(5, '0');
                txt_Temp1Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["T1_Max"]) != "") ? Convert.ToString(dt.Rows[0]["T1_Max"]) : "000.0").PadLeft(5, '0');
                txt_Temp2Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["T2_Min"]) != "") ? Convert.ToString(dt.Rows[0]["T2_Min"]) : "000.0").PadLeft(5, '0');
                txt_Temp2Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["T2_Max"]) != "") ? Convert.ToString(dt.Rows[0]["T2_Max"]) : "000.0").PadLeft(5, '0');
                txt_Temp3Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["T3_Min"]) != "") ? Convert.ToString(dt.Rows[0]["T3_Min"]) : "000.0").PadLeft(5, '0');
                txt_Temp3Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["T3_Max"]) != "") ? Convert.ToString(dt.Rows[0]["T3_Max"]) : "000.0").PadLeft(5, '0');
                txt_Temp4Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["T4_Min"]) != "") ? Convert.ToString(dt.Rows[0]["T4_Min"]) : "000.0").PadLeft(5, '0');
                txt_Temp4Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["T4_Max"]) != "") ? Convert.ToString(dt.Rows[0]["T4_Max"]) : "000.0").PadLeft(5, '0');
                txt_Temp5Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["T5_Min"]) != "") ? Convert.ToString(dt.Rows[0]["T5_Min"]) : "000.0").PadLeft(5, '0');
                txt_Temp5Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["T5_Max"]) != "") ? Convert.ToString(dt.Rows[0]["T5_Max"]) : "000.0").PadLeft(5, '0');

                // Pressure limits P1 to P11 use width 4 with default 0000: a stored 35 becomes
                // 0035.
                txt_P1Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P1_Min"]) != "") ? Convert.ToString(dt.Rows[0]["P1_Min"]) : "0000").PadLeft(4, '0');
                txt_P1Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P1_Max"]) != "") ? Convert.ToString(dt.Rows[0]["P1_Max"]) : "0000").PadLeft(4, '0');
                txt_P2Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P2_Min"]) != "") ? Convert.ToString(dt.Rows[0]["P2_Min"]) : "0000").PadLeft(4, '0');
                txt_P2Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P2_Max"]) != "") ? Convert.ToString(dt.Rows[0]["P2_Max"]) : "0000").PadLeft(4, '0');
                txt_P3Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P3_Min"]) != "") ? Convert.ToString(dt.Rows[0]["P3_Min"]) : "0000").PadLeft(4, '0');
                txt_P3Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P3_Max"]) != "") ? Convert.ToString(dt.Rows[0]["P3_Max"]) : "0000").PadLeft(4, '0');
                txt_P4Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P4_Min"]) != "") ? Convert.ToString(dt.Rows[0]["P4_Min"]) : "0000").PadLeft(4, '0');
                txt_P4Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P4_Max"]) != "") ? Convert.ToString(dt.Rows[0]["P4_Max"]) : "0000").PadLeft(4, '0');
                txt_P5Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P5_Min"]) != "") ? Convert.ToString(dt.Rows[0]["P5_Min"]) : "0000").PadLeft(4, '0');
                txt_P5Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P5_Max"]) != "") ? Convert.ToString(dt.Rows[0]["P5_Max"]) : "0000").PadLeft(4, '0');
                txt_P6Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P6_Min"]) != "") ? Convert.ToString(dt.Rows[0]["P6_Min"]) : "0000").PadLeft(4, '0');
                txt_P6Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P6_Max"]) != "") ? Convert.ToString(dt.Rows[0]["P6_Max"]) : "0000").PadLeft(4, '0');
                txt_P7Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P7_Min"]) != "") ? Convert.ToString(dt.Rows[0]["P7_Min"]) : "0000").PadLeft(4, '0');
                txt_P7Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P7_Max"]) != "") ? Convert.ToString(dt.Rows[0]["P7_Max"]) : "0000").PadLeft(4, '0');
                txt_P8Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P8_Min"]) != "") ? Convert.ToString(dt.Rows[0]["P8_Min"]) : "0000").PadLeft(4, '0');
                txt_P8Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P8_Max"]) != "") ? Convert.ToString(dt.Rows[0]["P8_Max"]) : "0000").PadLeft(4, '0');
                txt_P9Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P9_Min"]) != "") ? Convert.ToString(dt.Rows[0]["P9_Min"]) : "0000").PadLeft(4, '0');
                txt_P9Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P9_Max"]) != "") ? Convert.ToString(dt.Rows[0]["P9_Max"]) : "0000").PadLeft(4, '0');
                txt_P10Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P10_Min"]) != "") ? Convert.ToString(dt.Rows[0]["P10_Min"]) : "0000").PadLeft(4, '0');
                txt_P10Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P10_Max"]) != "") ? Convert.ToString(dt.Rows[0]["P10_Max"]) : "0000").PadLeft(4, '0');
                txt_P11Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P11_Min"]) != "") ? Convert.ToString(dt.Rows[0]["P11_Min"]) : "0000").PadLeft(4, '0');
                txt_P11Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["P11_Max"]) != "") ? Convert.ToString(dt.Rows[0]["P11_Max"]) : "0000").PadLeft(4, '0');

                // The DPp1, DPp and DPs limits follow the same four-character rule as the pressure
                // limits; tr_DPp1 is switched together with the pressure rows in case P.
                txt_DPp1Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["DPp1_Min"]) != "") ? Convert.ToString(dt.Rows[0]["DPp1_Min"]) : "0000").PadLeft(4, '0');
                txt_DPp1Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["DPp1_Max"]) != "") ? Convert.ToString(dt.Rows[0]["DPp1_Max"]) : "0000").PadLeft(4, '0');
                txt_DPpMn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["DPp_Min"]) != "") ? Convert.ToString(dt.Rows[0]["DPp_Min"]) : "0000").PadLeft(4, '0');
                txt_DPpMx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["DPp_Max"]) != "") ? Convert.ToString(dt.Rows[0]["DPp_Max"]) : "0000").PadLeft(4, '0');
                txt_DPsMn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["DPs_Min"]) != "") ? Convert.ToString(dt.Rows[0]["DPs_Min"]) : "0000").PadLeft(4, '0');
                txt_DPsMx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["DPs_Max"]) != "") ? Convert.ToString(dt.Rows[0]["DPs_Max"]) : "0000").PadLeft(4, '0');

                // RC1 to RC19 are single values rather than min and max pairs, padded to five
                // characters with default 000.0 like the temperatures.
                txt_RC1.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC1"]) != "") ? Convert.ToString(dt.Rows[0]["RC1"]) : "000.0").PadLeft(5, '0');
                txt_RC2.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC2"]) != "") ? Convert.ToString(dt.Rows[0]["RC2"]) : "000.0").PadLeft(5, '0');
                txt_RC2.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC2"]) != "") ? Convert.ToString(dt.Rows[0]["RC2"]) : "000.0").PadLeft(5, '0');
                txt_RC3.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC3"]) != "") ? Convert.ToString(dt.Rows[0]["RC3"]) : "000.0").PadLeft(5, '0');
                txt_RC4.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC4"]) != "") ? Convert.ToString(dt.Rows[0]["RC4"]) : "000.0").PadLeft(5, '0');
                txt_RC5.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC5"]) != "") ? Convert.ToString(dt.Rows[0]["RC5"]) : "000.0").PadLeft(5, '0');
                txt_RC6.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC6"]) != "") ? Convert.ToString(dt.Rows[0]["RC6"]) : "000.0").PadLeft(5, '0');
                txt_RC7.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC7"]) != "") ? Convert.ToString(dt.Rows[0]["RC7"]) : "000.0").PadLeft(5, '0');
                txt_RC8.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC8"]) != "") ? Convert.ToString(dt.Rows[0]["RC8"]) : "000.0").PadLeft(5, '0');
                txt_RC9.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC9"]) != "") ? Convert.ToString(dt.Rows[0]["RC9"]) : "000.0").PadLeft(5, '0');
                txt_RC10.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC10"]) != "") ? Convert.ToString(dt.Rows[0]["RC10"]) : "000.0").PadLeft(5, '0');
                txt_RC11.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC11"]) != "") ? Convert.ToString(dt.Rows[0]["RC11"]) : "000.0").PadLeft(5, '0');
                txt_RC12.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC12"]) != "") ? Convert.ToString(dt.Rows[0]["RC12"]) : "000.0").PadLeft(5, '0');
                txt_RC13.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC13"]) != "") ? Convert.ToString(dt.Rows[0]["RC13"]) : "000.0").PadLeft(5, '0');
                txt_RC14.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC14"]) != "") ? Convert.ToString(dt.Rows[0]["RC14"]) : "000.0").PadLeft(5, '0');
                txt_RC15.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC15"]) != "") ? Convert.ToString(dt.Rows[0]["RC15"]) : "000.0").PadLeft(5, '0');
                txt_RC16.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC16"]) != "") ? Convert.ToString(dt.Rows[0]["RC16"]) : "000.0").PadLeft(5, '0');
                txt_RC17.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC17"]) != "") ? Convert.ToString(dt.Rows[0]["RC17"]) : "000.0").PadLeft(5, '0');
                txt_RC18.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC18"]) != "") ? Convert.ToString(dt.Rows[0]["RC18"]) : "000.0").PadLeft(5, '0');
                txt_RC19.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["RC19"]) != "") ? Convert.ToString(dt.Rows[0]["RC19"]) : "000.0").PadLeft(5, '0');

                // V1 and V2 use the narrowest width, three characters with default 000: a stored 5
                // becomes 005.
                txt_V1Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["V1_Min"]) != "") ? Convert.ToString(dt.Rows[0]["V1_Min"]) : "000").PadLeft(3, '0');
                txt_V1Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["V1_Max"]) != "") ? Convert.ToString(dt.Rows[0]["V1_Max"]) : "000").PadLeft(3, '0');
                txt_V2Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["V2_Min"]) != "") ? Convert.ToString(dt.Rows[0]["V2_Min"]) : "000").PadLeft(3, '0');
                txt_V2Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["V2_Max"]) != "") ? Convert.ToString(dt.Rows[0]["V2_Max"]) : "000").PadLeft(3, '0');

                // C1 to C19 limits use the five-character rule; rows C2 and C9 to C11 are hidden
                // or shown by case E according to equipment type.
                txt_C1Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C1_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C1_Min"]) : "000.0").PadLeft(5, '0');
                txt_C1Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C1_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C1_Max"]) : "000.0").PadLeft(5, '0');
                txt_C2Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C2_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C2_Min"]) : "000.0").PadLeft(5, '0');
                txt_C2Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C2_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C2_Max"]) : "000.0").PadLeft(5, '0');
                txt_C3Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C3_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C3_Min"]) : "000.0").PadLeft(5, '0');
                txt_C3Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C3_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C3_Max"]) : "000.0").PadLeft(5, '0');
                txt_C4Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C4_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C4_Min"]) : "000.0").PadLeft(5, '0');
                txt_C4Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C4_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C4_Max"]) : "000.0").PadLeft(5, '0');
                txt_C5Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C5_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C5_Min"]) : "000.0").PadLeft(5, '0');
                txt_C5Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C5_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C5_Max"]) : "000.0").PadLeft(5, '0');
                txt_C6Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C6_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C6_Min"]) : "000.0").PadLeft(5, '0');
                txt_C6Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C6_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C6_Max"]) : "000.0").PadLeft(5, '0');
                txt_C7Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C7_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C7_Min"]) : "000.0").PadLeft(5, '0');
                txt_C7Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C7_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C7_Max"]) : "000.0").PadLeft(5, '0');
                txt_C8Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C8_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C8_Min"]) : "000.0").PadLeft(5, '0');
                txt_C8Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C8_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C8_Max"]) : "000.0").PadLeft(5, '0');
                txt_C9Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C9_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C9_Min"]) : "000.0").PadLeft(5, '0');
                txt_C9Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C9_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C9_Max"]) : "000.0").PadLeft(5, '0');
                txt_C10Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C10_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C10_Min"]) : "000.0").PadLeft(5, '0');
                txt_C10Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C10_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C10_Max"]) : "000.0").PadLeft(5, '0');
                txt_C11Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C11_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C11_Min"]) : "000.0").PadLeft(5, '0');
                txt_C11Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C11_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C11_Max"]) : "000.0").PadLeft(5, '0');
                txt_C12Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C12_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C12_Min"]) : "000.0").PadLeft(5, '0');
                txt_C12Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C12_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C12_Max"]) : "000.0").PadLeft(5, '0');
                txt_C13Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C13_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C13_Min"]) : "000.0").PadLeft(5, '0');
                txt_C13Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C13_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C13_Max"]) : "000.0").PadLeft(5, '0');
                txt_C14Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C14_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C14_Min"]) : "000.0").PadLeft(5, '0');
                txt_C14Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C14_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C14_Max"]) : "000.0").PadLeft(5, '0');
                txt_C15Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C15_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C15_Min"]) : "000.0").PadLeft(5, '0');
                txt_C15Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C15_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C15_Max"]) : "000.0").PadLeft(5, '0');
                txt_C16Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C16_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C16_Min"]) : "000.0").PadLeft(5, '0');
                txt_C16Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C16_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C16_Max"]) : "000.0").PadLeft(5, '0');
                txt_C17Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C17_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C17_Min"]) : "000.0").PadLeft(5, '0');
                txt_C17Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C17_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C17_Max"]) : "000.0").PadLeft(5, '0');
                txt_C18Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C18_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C18_Min"]) : "000.0").PadLeft(5, '0');
                txt_C18Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C18_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C18_Max"]) : "000.0").PadLeft(5, '0');
                txt_C19Mn.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C19_Min"]) != "") ? Convert.ToString(dt.Rows[0]["C19_Min"]) : "000.0").PadLeft(5, '0');
                txt_C19Mx.Text = Convert.ToString((Convert.ToString(dt.Rows[0]["C19_Max"]) != "") ? Convert.ToString(dt.Rows[0]["C19_Max"]) : "000.0").PadLeft(5, '0');

            }
            else
            {
                // With no stored range row for the box, every box gets the same defaults that the
                // padding branch uses for empty columns, so the displayed format is the same
                // either way.
                txt_Temp1Mn.Text
                      = txt_Temp1Mx.Text
                      = txt_Temp2Mn.Text
                      = txt_Temp2Mx.Text
                      = txt_Temp3Mn.Text
                      = txt_Temp3Mx.Text
                      = txt_Temp4Mn.Text
                      = txt_Temp4Mx.Text
                      = txt_Temp5Mn.Text
                      = txt_Temp5Mx.Text = "000.0";
                txt_P1Mn.Text
                      = txt_P1Mx.Text
                      = txt_P2Mn.Text
                      = txt_P2Mx.Text
                      = txt_P3Mn.Text
                      = txt_P3Mx.Text
                      = txt_P4Mn.Text
                      = txt_P4Mx.Text
                      = txt_P5Mn.Text
                      = txt_P5Mx.Text
                      = txt_P6Mn.Text
                      = txt_P6Mx.Text
                      = txt_P7Mn.Text
                      = txt_P7Mx.Text
                      = txt_P8Mn.Text
                      = txt_P8Mx.Text
                      = txt_P9Mn.Text
                      = txt_P9Mx.Text
                      = txt_P10Mn.Text
                      = txt_P10Mx.Text
                      = txt_P11Mn.Text
                      = txt_P11Mx.Text = "0000";
                txt_DPp1Mn.Text
                      = txt_DPp1Mx.Text
                      = txt_DPpMn.Text
                      = txt_DPpMx.Text
                      = txt_DPsMn.Text
                      = txt_DPsMx.Text = "0000";
                txt_RC1.Text
                     = txt_RC2.Text
                     = txt_RC3.Text
                     = txt_RC4.Text
                     = txt_RC5.Text
                     = txt_RC6.Text
                     = txt_RC7.Text
                     = txt_RC8.Text
                     = txt_RC9.Text
                     = txt_RC10.Text
                     = txt_RC11.Text
                     = txt_RC12.Text
                     = txt_RC13.Text
                     = txt_RC14.Text
                     = txt_RC15.Text
                     = txt_RC16.Text
                     = txt_RC17.Text
                     = txt_RC18.Text
                     = txt_RC19.Text = "000.0";
                txt_V1Mn.Text
                      = txt_V1Mx.Text
                      = txt_V2Mn.Text
                      = txt_V2Mx.Text = "000";
                txt_C1Mn.Text
                      = txt_C1Mx.Text
                      = txt_C2Mn.Text
                      = txt_C2Mx.Text
                      = txt_C3Mn.Text
                      = txt_C3Mx.Text
                      = txt_C4Mn.Text
                      = txt_C4Mx.Text
                      = txt_C5Mn.Text
                      = txt_C5Mx.Text
                      = txt_C6Mn.Text
                      = txt_C6Mx.Text
                      = txt_C7Mn.Text
                      = txt_C7Mx.Text
                      = txt_C8Mn.Text
                      = txt_C8Mx.Text
                      = txt_C9Mn.Text
                      = txt_C9Mx.Text
                      = txt_C10Mn.Text
                      = txt_C10Mx.Text
                      = txt_C11Mn.Text
                      = txt_C11Mx.Text
                      = txt_C12Mn.Text
                      = txt_C12Mx.Text
                      = txt_C13Mn.Text
                      = txt_C13Mx.Text
                      = txt_C14Mn.Text
                      = txt_C14Mx.Text
                      = txt_C15Mn.Text
                      = txt_C15Mx.Text
                      = txt_C16Mn.Text
                      = txt_C16Mx.Text
                      = txt_C17Mn.Text
                      = txt_C17Mx.Text
                      = txt_C18Mn.Text
                      = txt_C18Mx.Text
                      = txt_C19Mn.Text
                      = txt_C19Mx.Text = "000.0";
            }
            switch (ddlCommands.SelectedItem.Value.ToString())
            {

                case "F":
                    // The report-interval table is shown through its style, matching how it was
                    // hidden, and FillReportInterval fills its choices.
                    tblRPInterval.Attributes.Add("style", "display: block;");
                    FillReportInterval();
                    break;
                case "T":
                    // EquipmentType comes from ViewState as text; a missing entry becomes an empty
                    // string and takes the else branch.
                    if (Convert.ToString(ViewState["EquipmentType"]) == "1" || Convert.ToString(ViewState["EquipmentType"]) == "2")
                    {
                        // Types 1 and 2 get the short temperature layout: the T3 pair is forced to
                        // 000.0 while rows T3, T4 and T5 are hidden in the browser.
                        tr_Temperature.Visible = true;
                        txt_Temp3Mn.Text = txt_Temp3Mx.Text = "000.0";
                        tr_T3.Style.Add("display", "none");
                        tr_T4.Style.Add("display", "none");
                        tr_T5.Style.Add("display", "none");
                    }
                    else
                    {
                        // Style entries set through Style.Add are kept across postbacks. T3, T4 and T5
                        // are therefore shown again explicitly here, because a "none" left by an
                        // earlier selection of equipment type 1 or 2 would otherwise remain.
                        tr_Temperature.Visible = true;
                        // In the full layout the T5 pair is reset to 000.0 instead of T3.
                        txt_Temp5Mn.Text = txt_Temp5Mx.Text = "000.0";
                        tr_T3.Style.Add("display", "");
                        tr_T4.Style.Add("display", "");
                        tr_T5.Style.Add("display", "");
                    }
                    break;
                case "P":
                    // The pressure row is shown before the layout check. For types 1 and 3 rows
                    // P4, P7 and DPp1 are hidden through style; any other type sets display back
                    // to empty, which also undoes a none left by an earlier selection.
                    tr_Pressure.Visible = true;
                    if (Convert.ToString(ViewState["EquipmentType"]) == "1" || Convert.ToString(ViewState["EquipmentType"]) == "3")
                    {
                        tr_P4.Style.Add("display", "none");
                        tr_P7.Style.Add("display", "none");
                        tr_DPp1.Style.Add("display", "none");
                    }
                    else
                    {
                        tr_P4.Style.Add("display", "");
                        tr_P7.Style.Add("display", "");
                        tr_DPp1.Style.Add("display", "");
                    }
                    break;
                case "E":
                    // tr_V2 is hidden through Visible in both branches, unlike the C rows, which
                    // are switched through style.
                    tr_CurrentRange.Visible = true;
                    // Types 3 and 1 get the reduced current layout with C2 and C9 to C11 hidden.
                    if (Convert.ToString(ViewState["EquipmentType"]) == "3" || Convert.ToString(ViewState["EquipmentType"]) == "1")
                    {
                        tr_V2.Visible = false;
                        tr_C2.Style.Add("display", "none");
                        tr_C9.Style.Add("display", "none");
                        tr_C10.Style.Add("display", "none");
                        tr_C11.Style.Add("display", "none");
                    }
                    else
                    {
                        tr_V2.Visible = false;
                        tr_C2.Style.Add("display", "");
                        // For other types C9 to C11 are shown only when the AddParams entry reads
                        // true in any letter case; any other text gives none. The entry must exist
                        // whenever case E runs with such a type, because ToString on a missing
                        // entry throws and sends control to the catch block.
                        var style = ViewState["AddParams"].ToString().ToLower() == "true" ? string.Empty : "none";
                        tr_C9.Style.Add("display", style);
                        tr_C10.Style.Add("display", style);
                        tr_C11.Style.Add("display", style);
                    }
                    break;
                case "Q":
                    // The odometer table is shown and GetWriteParam runs. The two rows hidden
                    // after it stay hidden whatever GetWriteParam set on them, because these
                    // assignments come last.
                    tblOdometer.Visible = true;
                    GetWriteParam();
                    trSetWriteParam.Visible = false;
                    trViCurve.Visible = false;
                    break;
                case "r":
                    // Case r reuses the odometer table for a report count: the caption comes from
                    // resourceManager under Caption_No_Of_Reports and the units label is emptied.
                    // These two labels are not among the controls reset above.
                    tblOdometer.Visible = true;
                    lblSetOdometer.Text = resourceManager.GetString("Caption_No_Of_Reports");
                    lblOdometerReadingUnits.Text = string.Empty;
                    break;
                case "N":
                    // Case N sets both Visible and the display style on the report-interval table,
                    // shows the three fuel-rate rows, and then calls the three fill methods in
                    // turn.
                    tblRPInterval.Visible = true;
                    tblRPInterval.Attributes.Add("style", "display: block;");
                    trFuelDrainRate.Visible = true;
                    trFuelHighRate.Visible = true;
                    trFuelLowRate.Visible = true;
                    FillReportInterval();
                    FillReportIntervalDistance();
                    FillThresholds();
                    break;
                case "t":
                    trSleepTimeSettings.Visible = true;
                    break;
                case "k":
                    trKeyfabSettings.Visible = true;
                    // The keyfab row is shown with its enable and disable radio buttons hidden, so
                    // only the row's other inputs are offered.
                    rbtEnableKeyfab.Visible = false;
                    rbtDisableKeyfab.Visible = false;
                    break;
                case "v":
                    trSleepTimeSettings.Visible = true;
                    trWakeupSettings.Visible = true;
                    break;
                case "w":
                    // FillCommModes runs first. The radio buttons are set before the handler call
                    // so rbtWriteEEPROM_CheckedChanged sees the EEPROM-write option checked. That
                    // handler is invoked directly, with this handler's sender and arguments, to
                    // lay out the row as if that option had been clicked.
                    trWriteEEProm_APNChange.Visible = true;
                    FillCommModes();
                    rbtAPNChange.Checked = false;
                    rbtWriteEEPROM.Checked = true;
                    rbtWriteEEPROM_CheckedChanged(sender, e);
                    break;
                case "p":
                    trWriteEEprom.Visible = true;
                    trEEPROMData.Visible = Convert.ToString(ddlCommands.SelectedItem.Value).Equals("w") ? true : false;
                    // The address, data and byte-count boxes are emptied in one chained assignment
                    // and focus is placed on the address box.
                    txtAddressByte.Text = txtData.Text = txtnoofBytes.Text = string.Empty;
                    txtAddressByte.Focus();
                    break;
                case "y":
                    // Case y shows the same report-interval table as F and N but fills it through
                    // FillReportIntervalBB.
                    tblRPInterval.Visible = true;
                    tblRPInterval.Attributes.Add("style", "display: block;");
                    FillReportIntervalBB();
                    break;
                case "V":
                    // Shows the external-sensor table together with all four temperature rows and
                    // the fuel row.
                    tblSetExtSensorParam.Visible = true;
                    trTemp1.Visible = true;
                    trTemp2.Visible = true;
                    trTemp3.Visible = true;
                    trTemp4.Visible = true;
                    trFuel.Visible = true;
                    // Convert.ToBoolean returns false for a missing entry, so
                    // ImplementUserPrivileges runs again unless IsTalmelinAdmin is set. It runs
                    // after the temperature and fuel rows above have been made visible.
                    if (!Convert.ToBoolean(ViewState["IsTalmelinAdmin"]))
                    {
                        ImplementUserPrivileges();
                    }
                    // The report-interval list for the sensors is filled whether or not the
                    // privilege step above ran.
                    FillExtSensorReportInterval();
                    break;
                case "I":
                    trHarshThreshold.Visible = true;
                    break;
                case "o":
                    trLiveTrack.Visible = true;
                    break;
                case "s":
                    trLiveTrackStatus.Visible = true;
                    break;
                case "i":
                    trSetKeepAlive.Visible = true;
                    break;
                case "W2":
                    trSetSpeedBand.Visible = true;
                    break;
                case "W11":
                    trSetIdling.Visible = true;
                    break;
                case "W13":
                    trSetVehicleParameter.Visible = true;
                    break;
                case "W15":
                    trSetOdoOffsetAndMAFState.Visible = true;
                    break;
                case "W16":
                    trMainBatterySettings.Visible = true;
                    break;
                case "W17":
                    trCameraSettings.Visible = true;
                    break;
                case "W19":
                    trIbuttonParam.Visible = true;
                    break;
                case "W22":
                    trFingerPrint.Visible = true;
                    txtFingerID.Text = "";
                    ddlFingerKey.Visible = false;
                    break;
                case "W31":

                    // The speed list is cleared before its three options are added, so choosing
                    // W31 again does not duplicate items. The item values are the plain numbers 5,
                    // 10 and 15, with a kmph label for display.
                    ddlSpeed.Items.Clear();
                    ddlSpeed.Items.Add(new DevExpress.Web.ListEditItem("5 kmph", "5"));
                    ddlSpeed.Items.Add(new DevExpress.Web.ListEditItem("10 kmph", "10"));
                    ddlSpeed.Items.Add(new DevExpress.Web.ListEditItem("15 kmph", "15"));

                    // The threshold, extended-time and speed tables are shown and each list is set
                    // to its first entry. Label9 is shared with case e, so each of these cases
                    // writes its own caption.
                    tblExttime.Visible = true;
                    tblThresholdtime.Visible = true;
                    tblSPThreshold.Visible = true;
                    ddlSpeed.SelectedIndex = 0;
                    ddlthresholdtime.SelectedIndex = 0;
                    ddlExtTime.SelectedIndex = 0;
                    Label9.Text = "Set Speed Threshold";
                    break;

                case "W34":
                    trEnableBuzzerAlert.Visible = true;
                    break;
                case "W36":
                    trSetParams.Visible = true;
                    break;
                case "W37":
                    trAddDriversRFID.Visible = true;
                    // rdbRFIDAction_SelectedIndexChanged is called directly so the RFID row starts
                    // laid out for whichever action is currently selected in that list.
                    rdbRFIDAction_SelectedIndexChanged(sender, e);
                    break;
                case "e":
                    // Chained assignment makes both tblExttime and TBLLiveTrack visible. Label9,
                    // lblMeters and lblLiveTrack are also written by W31 or W43, so each case sets
                    // every caption it relies on.
                    tblExttime.Visible = TBLLiveTrack.Visible = true;
                    Label9.Text = "Live Data Interval";
                    lblMeters.Text = "Report in meters";
                    lblLiveTrack.Text = "Meters";
                    break;
                case "W43":
                    // W43 reuses the live-track table as a count input with an empty unit label
                    // and leaves tblExttime hidden.
                    TBLLiveTrack.Visible = true;
                    lblMeters.Text = "Report Count";
                    lblLiveTrack.Text = "";
                    break;

                case "W45":
                    trUltraSonicSensor.Visible = true;
                    break;
            }
            // Runs after the switch and overrides both the btnSend assignment above and the
            // IsSchedule choice: while the schedule panel is open, neither the send nor the
            // schedule button is offered.
            if (pnlScheduleCmds.Visible)
            {
                btnSend.Visible = false;
                btnScheduleCommands.Visible = false;
            }
            // Registers a call to the client function HidePopUp to run once the response is
            // loaded. Because it is registered against ddlCommands, a partial update carries it
            // only when that control's update panel is refreshed. With the fixed key Hide, a
            // second registration with the same type and key in one request is ignored.
            ScriptManager.RegisterStartupScript(ddlCommands, ddlCommands.GetType(), "Hide", "HidePopUp();", true);
        }
        catch (Exception ex)
        {
            // On failure the message is shown through TrinetraCustomAlerts. The script tags are
            // written by hand because the last argument of the registration turns automatic tags
            // off. JavaScriptStringEncode escapes quotes and line breaks so the message cannot end
            // the string literal early.
            string script = "<script language='javascript' type='text/javascript'>";
            script += "TrinetraCustomAlerts('" + HttpUtility.JavaScriptStringEncode(ex.Message.ToString()) + "');";
            script += " </script>";
            // A new Guid as the key makes every registration unique, so an alert is never dropped
            // as a duplicate of one registered earlier in the same request.
            ScriptManager.RegisterStartupScript(this, this.GetType(), Guid.NewGuid().ToString(), script, false);

        }
    }
}
