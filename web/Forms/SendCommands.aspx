<%@ Page Language="C#" Inherits="Forms_SendCommands" EnableEventValidation="false" %>
<%@ Register Src="~/UserControls/New/Header.ascx" TagPrefix="uc" TagName="Header" %>
<%@ Register Src="~/UserControls/New/Footer.ascx" TagPrefix="uc" TagName="Footer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Send Commands</title>
    <link id="reset" runat="server" rel="stylesheet" type="text/css" href="../css/reset.css" />
    <link id="stylesheet2" runat="server" rel="stylesheet" type="text/css" href="../css/stylesheet2.css" />
    <link id="dropdown" runat="server" rel="stylesheet" type="text/css" href="../css/dropdown.css" />
    <script type="text/javascript">
        // The page's startup scripts call these; without the product's script files they only
        // show the message or do nothing.
        function HidePopUp() { }
        function ManipulateVisibility() { }
        function SetMessages() { }
        function hideControlForOTA() { }
        function Redirect() { }
        function TrinetraCustomAlerts(message) { alert(message); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <uc:Header ID="ucHeader" runat="server" />
        <asp:HiddenField ID="hdnInfoBubbleProcessing" runat="server" />
        <asp:Timer ID="tmrCheck" runat="server" Enabled="false" Interval="1000" OnTick="tmrCheck_Tick" />
        <asp:Panel ID="Pnltopl" runat="server" CssClass="top-l" /><asp:Panel ID="Pnltopr" runat="server" CssClass="top-r" />
        <h2><asp:Label ID="lblControlPanelCaption" runat="server" Text="Control Panel" /></h2>
        <asp:Panel ID="PnlLeft" runat="server" CssClass="left">
        <table id="tblVehicle">
            <tr><td><asp:Label ID="lblVehicleCaption" runat="server" Text="Vehicle" /></td>
                <td><asp:Label ID="lblFleetName" runat="server" /> / <asp:Label ID="lblVehicle" runat="server" /></td></tr>
            <tr id="trDeviceID" runat="server"><td><asp:Label ID="lblDeviceIDCaption" runat="server" Text="Device ID" /></td>
                <td><asp:Label ID="lblBoxId" runat="server" /></td></tr>
            <tr id="trLicPlate" runat="server"><td>Type / plate</td>
                <td><asp:Label ID="lblLicensePlate" runat="server" />
                    <asp:Label ID="lblVehicleMakeCaption" runat="server" Text="Make" /> <asp:Label ID="lblVehicleMake" runat="server" />
                    <asp:Label ID="lblVehicleModelCaption" runat="server" Text="Model" /> <asp:Label ID="lblVehicleModel" runat="server" />
                    Provider <asp:Label ID="lblProvider" runat="server" /></td></tr>
        </table>
        <asp:Panel ID="pnlLastStatus" runat="server">
            <table id="tblLastStatus">
                <tr id="trLastStatusDetails" runat="server"><td>
                    <asp:Label ID="lblCommnDateCaption" runat="server" Text="Communication date" />: <asp:Label ID="lblCommDate" runat="server" /><br />
                    <asp:Label ID="lblSpeedCaption" runat="server" Text="Speed" />: <asp:Label ID="lblSpeed" runat="server" /><br />
                    <asp:Label ID="lblStatusCaption" runat="server" Text="Status" />: <asp:Label ID="lblStatus" runat="server" /><br />
                    <asp:Label ID="lblOdometerCaption" runat="server" Text="Odometer" />: <asp:Label ID="lblOdoMeterValue" runat="server" /><br />
                    <asp:Label ID="lblAddressCaption" runat="server" Text="Address" />: <asp:TextBox ID="txtAddress" runat="server" ReadOnly="true" Columns="60" />
                </td></tr>
                <tr id="trLastStatus" runat="server"><td><asp:Label ID="lblLastStatusNote" runat="server" /></td></tr>
            </table>
        </asp:Panel>
        <asp:Panel ID="pnlSensorStatus" runat="server" />
        </asp:Panel>

        <asp:Panel ID="PnlRight" runat="server" CssClass="right">
        <p><asp:Label ID="lblSelectCmd" runat="server" Text="Select Command" />
            <dx:ASPxComboBox ID="ddlCommands" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCommands_SelectedIndexChanged" /></p>
        <p><asp:Label ID="lblIndicatesMandatory" runat="server" /></p>

        <table id="tblParams">
        <tr id="tr_Temperature" runat="server"><td>
            <asp:Label ID="lblLowTempValue" runat="server" Text="Low" /> <asp:Label ID="lblLowTempValue2" runat="server" />
            <asp:Label ID="lblHighTempValue" runat="server" Text="High" /> <asp:Label ID="lblHighTempValue2" runat="server" />
            <asp:Label ID="lblHighCelsius1" runat="server" /><asp:Label ID="lblHighCelsius2" runat="server" /><asp:Label ID="lblHighCelsius3" runat="server" /><asp:Label ID="lblHighCelsius4" runat="server" />
            <table>
            <tr id="tr_T1" runat="server"><td>T1</td><td><asp:TextBox ID="txt_Temp1Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_Temp1Mx" runat="server" Columns="6" /></td></tr>
            <tr id="tr_T2" runat="server"><td>T2</td><td><asp:TextBox ID="txt_Temp2Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_Temp2Mx" runat="server" Columns="6" /></td></tr>
            <tr id="tr_T3" runat="server"><td>T3</td><td><asp:TextBox ID="txt_Temp3Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_Temp3Mx" runat="server" Columns="6" /></td></tr>
            <tr id="tr_T4" runat="server"><td>T4</td><td><asp:TextBox ID="txt_Temp4Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_Temp4Mx" runat="server" Columns="6" /></td></tr>
            <tr id="tr_T5" runat="server"><td>T5</td><td><asp:TextBox ID="txt_Temp5Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_Temp5Mx" runat="server" Columns="6" /></td></tr>
            </table>
        </td></tr>
        <tr id="tr_Pressure" runat="server"><td>
            <table>
            <tr id="tr_P1" runat="server"><td>P1</td><td><asp:TextBox ID="txt_P1Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_P1Mx" runat="server" Columns="6" /></td></tr>
            <tr id="tr_P2" runat="server"><td>P2</td><td><asp:TextBox ID="txt_P2Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_P2Mx" runat="server" Columns="6" /></td></tr>
            <tr id="tr_P3" runat="server"><td>P3</td><td><asp:TextBox ID="txt_P3Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_P3Mx" runat="server" Columns="6" /></td></tr>
            <tr id="tr_P4" runat="server"><td>P4</td><td><asp:TextBox ID="txt_P4Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_P4Mx" runat="server" Columns="6" /></td></tr>
            <tr id="tr_P5" runat="server"><td>P5</td><td><asp:TextBox ID="txt_P5Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_P5Mx" runat="server" Columns="6" /></td></tr>
            <tr id="tr_P6" runat="server"><td>P6</td><td><asp:TextBox ID="txt_P6Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_P6Mx" runat="server" Columns="6" /></td></tr>
            <tr id="tr_P7" runat="server"><td>P7</td><td><asp:TextBox ID="txt_P7Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_P7Mx" runat="server" Columns="6" /></td></tr>
            <tr id="tr_P8" runat="server"><td>P8</td><td><asp:TextBox ID="txt_P8Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_P8Mx" runat="server" Columns="6" /></td></tr>
            <tr id="tr_P9" runat="server"><td>P9</td><td><asp:TextBox ID="txt_P9Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_P9Mx" runat="server" Columns="6" /></td></tr>
            <tr id="tr_P10" runat="server"><td>P10</td><td><asp:TextBox ID="txt_P10Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_P10Mx" runat="server" Columns="6" /></td></tr>
            <tr id="tr_P11" runat="server"><td>P11</td><td><asp:TextBox ID="txt_P11Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_P11Mx" runat="server" Columns="6" /></td></tr>
            <tr id="tr_DPs" runat="server"><td>DPs</td><td><asp:TextBox ID="txt_DPsMn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_DPsMx" runat="server" Columns="6" /></td></tr>
            <tr id="tr_DPp" runat="server"><td>DPp</td><td><asp:TextBox ID="txt_DPpMn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_DPpMx" runat="server" Columns="6" /></td></tr>
            <tr id="tr_DPp1" runat="server"><td>DPp1</td><td><asp:TextBox ID="txt_DPp1Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_DPp1Mx" runat="server" Columns="6" /></td></tr>
            </table>
        </td></tr>
        <tr id="tr_CurrentRange" runat="server"><td>
            <table>
            <tr><td>V1</td><td><asp:TextBox ID="txt_V1Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_V1Mx" runat="server" Columns="6" /></td><td></td></tr>
            <tr id="tr_V2" runat="server"><td>V2</td><td><asp:TextBox ID="txt_V2Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_V2Mx" runat="server" Columns="6" /></td><td></td></tr>
            <tr id="tr_C1" runat="server"><td>C1</td><td><asp:TextBox ID="txt_C1Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C1Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC1" runat="server" Columns="6" /></td></tr>
            <tr id="tr_C2" runat="server"><td>C2</td><td><asp:TextBox ID="txt_C2Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C2Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC2" runat="server" Columns="6" /></td></tr>
            <tr id="tr_C3" runat="server"><td>C3</td><td><asp:TextBox ID="txt_C3Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C3Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC3" runat="server" Columns="6" /></td></tr>
            <tr id="tr_C4" runat="server"><td>C4</td><td><asp:TextBox ID="txt_C4Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C4Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC4" runat="server" Columns="6" /></td></tr>
            <tr id="tr_C5" runat="server"><td>C5</td><td><asp:TextBox ID="txt_C5Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C5Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC5" runat="server" Columns="6" /></td></tr>
            <tr id="tr_C6" runat="server"><td>C6</td><td><asp:TextBox ID="txt_C6Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C6Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC6" runat="server" Columns="6" /></td></tr>
            <tr id="tr_C7" runat="server"><td>C7</td><td><asp:TextBox ID="txt_C7Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C7Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC7" runat="server" Columns="6" /></td></tr>
            <tr id="tr_C8" runat="server"><td>C8</td><td><asp:TextBox ID="txt_C8Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C8Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC8" runat="server" Columns="6" /></td></tr>
            <tr id="tr_C9" runat="server"><td>C9</td><td><asp:TextBox ID="txt_C9Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C9Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC9" runat="server" Columns="6" /></td></tr>
            <tr id="tr_C10" runat="server"><td>C10</td><td><asp:TextBox ID="txt_C10Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C10Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC10" runat="server" Columns="6" /></td></tr>
            <tr id="tr_C11" runat="server"><td>C11</td><td><asp:TextBox ID="txt_C11Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C11Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC11" runat="server" Columns="6" /></td></tr>
            <tr id="tr_C12" runat="server"><td>C12</td><td><asp:TextBox ID="txt_C12Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C12Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC12" runat="server" Columns="6" /></td></tr>
            <tr id="tr_C13" runat="server"><td>C13</td><td><asp:TextBox ID="txt_C13Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C13Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC13" runat="server" Columns="6" /></td></tr>
            <tr id="tr_C14" runat="server"><td>C14</td><td><asp:TextBox ID="txt_C14Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C14Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC14" runat="server" Columns="6" /></td></tr>
            <tr id="tr_C15" runat="server"><td>C15</td><td><asp:TextBox ID="txt_C15Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C15Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC15" runat="server" Columns="6" /></td></tr>
            <tr id="tr_C16" runat="server"><td>C16</td><td><asp:TextBox ID="txt_C16Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C16Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC16" runat="server" Columns="6" /></td></tr>
            <tr id="tr_C17" runat="server"><td>C17</td><td><asp:TextBox ID="txt_C17Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C17Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC17" runat="server" Columns="6" /></td></tr>
            <tr id="tr_C18" runat="server"><td>C18</td><td><asp:TextBox ID="txt_C18Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C18Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC18" runat="server" Columns="6" /></td></tr>
            <tr id="tr_C19" runat="server"><td>C19</td><td><asp:TextBox ID="txt_C19Mn" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_C19Mx" runat="server" Columns="6" /></td><td><asp:TextBox ID="txt_RC19" runat="server" Columns="6" /></td></tr>
            </table>
        </td></tr>
        <tr><td>
            <table id="tblRPInterval" runat="server">
                <tr><td><asp:Label ID="lblSetReportInterval" runat="server" Text="Report interval" /></td>
                    <td><dx:ASPxComboBox ID="ddlRPTInterval" runat="server" />
                        <asp:RadioButton ID="rdbRPTTime" runat="server" GroupName="RPT" Text="Time" /></td></tr>
            </table>
            <table id="tblRPIntervalT" runat="server"><tr><td></td></tr></table>
            <table id="tblRPIntervaldistance" runat="server">
                <tr><td>Distance</td><td><dx:ASPxComboBox ID="ddlRPTDistance" runat="server" /></td></tr>
            </table>
        </td></tr>
        <tr id="trFuelDrainRate" runat="server"><td><asp:Label ID="lblFuelDrainRate" runat="server" />
            <asp:Label ID="lblFuelDrainValue" runat="server" /> <asp:Label ID="lblFuelFillValue" runat="server" /> <asp:Label ID="lblFuelLtr" runat="server" /></td></tr>
        <tr id="trFuelHighRate" runat="server"><td><asp:Label ID="lblFuelHighLevelThreshold" runat="server" /></td></tr>
        <tr id="trFuelLowRate" runat="server"><td><asp:Label ID="lblFuelLowLevelThreshold" runat="server" /> <asp:Label ID="lblLowFuelValue" runat="server" /></td></tr>
        <tr><td>
            <table id="tblOdometer" runat="server">
                <tr><td><asp:Label ID="lblSetOdometer" runat="server" Text="Odometer" /></td>
                    <td><asp:TextBox ID="txtValues" runat="server" /> <asp:Label ID="lblOdometerReadingUnits" runat="server" Text="km" /></td></tr>
                <tr id="trSetWriteParam" runat="server"><td>Parameter</td><td><dx:ASPxComboBox ID="ddlGetParam" runat="server" /></td></tr>
                <tr id="trViCurve" runat="server"><td>VI curve</td><td></td></tr>
                <tr id="trViCurveReading" runat="server"><td>Reading</td><td></td></tr>
                <tr id="trViCurvePercent" runat="server"><td>Percent</td><td></td></tr>
            </table>
            <table id="tblSPThreshold" runat="server">
                <tr><td><asp:Label ID="Label2" runat="server" Text="Speed threshold" /></td>
                    <td><dx:ASPxComboBox ID="ddlSpeed" runat="server" /><asp:Label ID="lblSpeedMetrics" runat="server" /></td></tr>
            </table>
            <table id="tblExttime" runat="server">
                <tr><td><asp:Label ID="Label9" runat="server" /></td><td><dx:ASPxComboBox ID="ddlExtTime" runat="server" /></td></tr>
            </table>
            <table id="tblThresholdtime" runat="server">
                <tr><td>Threshold time</td><td><dx:ASPxComboBox ID="ddlthresholdtime" runat="server" /></td></tr>
            </table>
            <table id="TBLLiveTrack" runat="server">
                <tr><td><asp:Label ID="lblMeters" runat="server" /></td><td><asp:Label ID="lblLiveTrack" runat="server" /></td></tr>
            </table>
            <table id="tblOutput" runat="server">
                <tr><td><asp:Label ID="lblOutput" runat="server" Text="Output" /></td>
                    <td><dx:ASPxComboBox ID="ddlOutput" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlOutput_SelectedIndexChanged" />
                        <asp:RadioButtonList ID="rblOutput" runat="server" RepeatDirection="Horizontal" /></td></tr>
            </table>
            <table id="tblSensor" runat="server">
                <tr><td><asp:CheckBox ID="chkTempSensor" runat="server" /> <asp:CheckBox ID="chkTempSensor2" runat="server" /> <asp:CheckBox ID="chkFuelSensor" runat="server" /></td></tr>
            </table>
            <table id="tblFirmwareCategory" runat="server">
                <tr><td><asp:Label ID="lblFirmwareCategory" runat="server" Text="Firmware category" /></td>
                    <td><dx:ASPxComboBox ID="ddlFirmwareCategory" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFirmwareCategory_SelectedIndexChanged" /></td></tr>
            </table>
            <table id="tblGeozone" runat="server">
                <tr><td>Version</td><td><dx:ASPxComboBox ID="ddlGeozone" runat="server" /></td></tr>
                <tr><td>Speed</td><td><dx:ASPxComboBox ID="ddlGeozoneSpeedTh" runat="server" /><asp:Label ID="lblGeozoneSpeedThMetrics" runat="server" /></td></tr>
                <tr><td colspan="2">
                    <div id="geozoneListing" runat="server">
                        <asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" />
                        <asp:CheckBoxList ID="cblVehicleGeozones" runat="server" />
                    </div>
                    <asp:DataList ID="dlRestrictedGeozone" runat="server" />
                </td></tr>
            </table>
            <table id="tblOta" runat="server">
                <tr><td><asp:CheckBox ID="chkOTA" runat="server" Text="OTA" /></td><td><asp:TextBox ID="txtOTAPckts" runat="server" /></td></tr>
            </table>
            <table id="tblDeleteGeozones" runat="server"><tr><td></td></tr></table>
            <table id="tblDeleteGeozonesList" runat="server"><tr><td></td></tr></table>
            <table id="tblGeneratorParameters" runat="server">
                <tr><td><asp:CheckBox ID="chkGenSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkGenSelectAll_CheckedChanged" /></td></tr>
            </table>
            <table id="tblGeneratorParametersList" runat="server">
                <tr><td><asp:CheckBoxList ID="chkGenParams" runat="server" /></td></tr>
            </table>
            <table id="tblSetExtSensorParam" runat="server">
                <tr id="trTemp1" runat="server"><td>Temperature sensor 1</td><td><dx:ASPxComboBox ID="ASPxCboTempSensorRI" runat="server" /></td></tr>
                <tr id="trTemp2" runat="server"><td>Temperature sensor 2</td><td><dx:ASPxComboBox ID="ASPxCboTempSensor2RI" runat="server" /></td></tr>
                <tr id="trTemp3" runat="server"><td>Temperature sensor 3</td><td><dx:ASPxComboBox ID="ASPxCboTempSensor3RI" runat="server" /></td></tr>
                <tr id="trTemp4" runat="server"><td>Temperature sensor 4</td><td><dx:ASPxComboBox ID="ASPxCboTempSensor4RI" runat="server" /></td></tr>
                <tr id="trFuel" runat="server"><td>Fuel sensor</td><td><dx:ASPxComboBox ID="ASPxCboFuelSensorRI" runat="server" /></td></tr>
            </table>
        </td></tr>
        <tr id="trCurrVersion" runat="server"><td><asp:Label ID="lblCurrFirmware" runat="server" Text="Current firmware" /> <asp:Label ID="lblCurrVersion" runat="server" /></td></tr>
        <tr id="trSetNormalParam" runat="server"><td>Normal parameters</td></tr>
        <tr id="trGRestrictedZone" runat="server"><td>Restricted zone</td></tr>
        <tr id="trEnableGTimeLimit" runat="server"><td>Time limit</td></tr>
        <tr id="trGeozoneInOutAlarm" runat="server"><td>Geozone in/out alarm</td></tr>
        <tr id="trEnableBuzzerAlert" runat="server"><td>Buzzer alert</td></tr>
        <tr id="trSleepTimeSettings" runat="server"><td>
            <asp:Label ID="lblSetSleepTime" runat="server" Text="Sleep time" /> <asp:Label ID="lblTimeHrs" runat="server" />
            <asp:CheckBox ID="chkAutoArm" runat="server" /> <asp:CheckBox ID="chkExtIdiling" runat="server" />
            <asp:CheckBox ID="chkTamper" runat="server" /> <asp:CheckBox ID="chkTurnPacket" runat="server" />
            <asp:RadioButton ID="rbtIgnitionOnOff" runat="server" GroupName="Ignition" /> <asp:RadioButton ID="rbtIgnitionOff" runat="server" GroupName="Ignition" />
            <asp:Label ID="lblToCaption" runat="server" />
        </td></tr>
        <tr id="trKeyfabSettings" runat="server"><td>Keyfob
            <asp:RadioButton ID="rbtEnableKeyfab" runat="server" GroupName="Keyfab" /> <asp:RadioButton ID="rbtDisableKeyfab" runat="server" GroupName="Keyfab" /></td></tr>
        <tr id="trWakeupSettings" runat="server"><td><asp:Label ID="lblWakeup" runat="server" /> <asp:Label ID="lblWakeuphrs" runat="server" /></td></tr>
        <tr id="trWriteEEProm_APNChange" runat="server"><td>
            <asp:RadioButton ID="rbtWriteEEPROM" runat="server" GroupName="EEPROM" Text="Write EEPROM" AutoPostBack="true" OnCheckedChanged="rbtWriteEEPROM_CheckedChanged" />
            <asp:RadioButton ID="rbtAPNChange" runat="server" GroupName="EEPROM" Text="APN change" AutoPostBack="true" OnCheckedChanged="rbtAPNChange_CheckedChanged" />
            <asp:RadioButton ID="rbtDeleteMDTMsgTable" runat="server" GroupName="EEPROM" Text="Delete MDT message table" AutoPostBack="true" OnCheckedChanged="rbtDeleteMDTMsgTable_CheckedChanged" />
        </td></tr>
        <tr id="trAPNChange" runat="server"><td><asp:Label ID="lblAPNChange" runat="server" Text="Service provider" />
            <dx:ASPxComboBox ID="ddlAPNChange" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlAPNChange_SelectedIndexChanged" /></td></tr>
        <tr id="trWriteEEprom" runat="server"><td>
            <asp:Label ID="lblAddress" runat="server" Text="Address" /> <asp:TextBox ID="txtAddressByte" runat="server" />
            <asp:Label ID="lblNoOfBytes" runat="server" Text="No. of bytes" /> <asp:TextBox ID="txtnoofBytes" runat="server" /></td></tr>
        <tr id="trEEPROMData" runat="server"><td><asp:Label ID="lblData" runat="server" Text="Data" /> <asp:TextBox ID="txtData" runat="server" /></td></tr>
        <tr id="trHarshThreshold" runat="server"><td>Harsh threshold</td></tr>
        <tr id="trLiveTrack" runat="server"><td>
            <asp:Label ID="lblLiveTrackFrequency" runat="server" /> <asp:Label ID="lblFrequencyPeriod" runat="server" />
            <asp:RadioButton ID="rbtLiveEnable" runat="server" GroupName="Live" /> <asp:RadioButton ID="rbtLiveDisable" runat="server" GroupName="Live" /></td></tr>
        <tr id="trLiveTrackStatus" runat="server"><td>Live track status</td></tr>
        <tr id="trSetKeepAlive" runat="server"><td>
            <asp:Label ID="lblKeepAliveInterval" runat="server" /> <asp:Label ID="lblKeepAliveStatus" runat="server" />
            <asp:Label ID="lblInMinutes" runat="server" /> <asp:Label ID="lblInSeconds" runat="server" /> <asp:Label ID="lblFromToMin" runat="server" /></td></tr>
        <tr id="trSetSpeedBand" runat="server"><td>Speed band</td></tr>
        <tr id="trSetIdling" runat="server"><td>Idling <dx:ASPxComboBox ID="ddlIdlingTime" runat="server" /> Extended idling <dx:ASPxComboBox ID="ddlExtIdlingTime" runat="server" /></td></tr>
        <tr id="trSetVehicleParameter" runat="server"><td>
            Engine displacement <dx:ASPxComboBox ID="ddlEngineDisp" runat="server" /> Volumetric efficiency <dx:ASPxComboBox ID="ddlVolEff" runat="server" />
            Idling RPM <dx:ASPxComboBox ID="ddlIdlingRPM" runat="server" /> Engine temperature <dx:ASPxComboBox ID="ddlEngTemp" runat="server" />
            Throttle <dx:ASPxComboBox ID="ddlthrottle" runat="server" /></td></tr>
        <tr id="trSetOdoOffsetAndMAFState" runat="server"><td>Odometer offset <dx:ASPxComboBox ID="ddlOdoOffset" runat="server" /> Fuel offset <dx:ASPxComboBox ID="ddlFuelOffset" runat="server" /></td></tr>
        <tr id="trMainBatterySettings" runat="server"><td>Main battery</td></tr>
        <tr id="trCameraSettings" runat="server"><td>Camera</td></tr>
        <tr id="trIbuttonParam" runat="server"><td>iButton</td></tr>
        <tr id="trFingerPrint" runat="server"><td>Finger ID <asp:TextBox ID="txtFingerID" runat="server" /> <dx:ASPxComboBox ID="ddlFingerKey" runat="server" /></td></tr>
        <tr id="trSetParams" runat="server"><td>Parameters</td></tr>
        <tr id="trAddDriversRFID" runat="server"><td>RFID drivers
            <asp:RadioButtonList ID="rdbRFIDAction" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rdbRFIDAction_SelectedIndexChanged">
                <asp:ListItem Value="1" Text="Add" Selected="True" /><asp:ListItem Value="0" Text="Remove" />
            </asp:RadioButtonList></td></tr>
        <tr id="trUltraSonicSensor" runat="server"><td>Ultrasonic sensor</td></tr>
        </table>

        <p>
            <asp:Button ID="btnSend" runat="server" Text="Send Command" OnClick="btnSend_Click" />
            <asp:Button ID="btnScheduleCommands" runat="server" Text="Schedule Command" OnClick="btnScheduleCommands_Click" />
            <span id="ScheduleCommandButDiv" runat="server"></span>
            <asp:LinkButton ID="lbtnScheduleListing" runat="server" OnClick="btnView"><span id="ViewScheduleButDiv" runat="server">View Schedule</span></asp:LinkButton>
        </p>
        <asp:Panel ID="pnlScheduleCmds" runat="server" Visible="false">
            <span id="ScheduleButDiv" runat="server">Schedule</span>
            <asp:ImageButton ID="ibtnSave" runat="server" AlternateText="Save" /><span id="SaveButDiv" runat="server"></span>
            <asp:LinkButton ID="ibtnCancel" runat="server" OnClick="ibtnCancel_Click"><span id="CancelButDiv" runat="server">Cancel</span></asp:LinkButton>
        </asp:Panel>
        <div id="divMsg" runat="server"></div>
        <asp:Panel ID="pnlResponse" runat="server" Visible="false" />
        <asp:Panel ID="pnlSettings" runat="server">
            <table><tr><td id="tdInformation" runat="server" visible="false"></td>
                <td id="tdSensorMessages" runat="server"><asp:Literal ID="ltlSensorMessage" runat="server" /></td></tr></table>
        </asp:Panel>
        </asp:Panel>
        <asp:Panel ID="Pnlbottoml" runat="server" CssClass="bottom-l" /><asp:Panel ID="Pnlbottomr" runat="server" CssClass="bottom-r" />
        <uc:Footer ID="Footer1" runat="server" />
    </form>
</body>
</html>
