/*
 * Builds a bracketed command frame for a device from a semicolon-separated key=value packet and
 * renders it as hex text. Page_Load parses the packet into a Hashtable and reads DeviceID, Message
 * and Param from it. It passes them to FrameMessageToDevice, which wraps the command byte, a
 * six-character ASCII device ID and the payload from FrameParameters with a length byte, an XOR
 * checksum and delimiters. Numeric payload fields become fixed-width little-endian byte groups
 * through GetReverseData, and coordinates go through FrameLatOrLon. FrameMessageInHex logs the
 * finished frame and returns it as space-separated hex pairs, which Page_Load then turns into
 * eight-digit binary strings.
 */
using log4net;
using System;
using System.Web;
using System.Data;
using Newtonsoft.Json;
using System.Text;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Configuration;
using System.Collections;
using System.Collections.Generic;
using System.Net.Mail;

public partial class Forms_CommandtoHex : System.Web.UI.Page
{
    string commandToBeSent = string.Empty;
    public string deviceID = string.Empty;
    public string commandToDevice = string.Empty;
    string parametersToCommand = string.Empty;
    string dclSystemInfor = string.Empty;
    string userID = string.Empty;
    /// <summary>
    /// Static logger shared by every request; Page_Load passes it to FrameMessageToDevice, which
    /// forwards it to FrameMessageInHex, and the W45 and W46 payload cases also write to it.
    /// </summary>
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger("LogMessages");
    private static readonly log4net.ILog errorPacketsLog = log4net.LogManager.GetLogger("LogErrorPackets");
    Hashtable commands;
    bool hasError = false;
    Hashtable commandInformation;
    protected void Page_Load(object sender, EventArgs e)
    {
        string dataToBeSent = "IP=203.0.113.10;Port=33280;Message=?;DeviceID=999992;DCLID=Talmelin90;UserID=113";
        // This assignment replaces the previous one, so only this string, with the "w" command and
        // a Param entry, is parsed.
        dataToBeSent = "IP=203.0.113.11;Port=33280;Message=w;DeviceID=999992;Param=DD 00,4,FE FE FE FE;DCLID=Talmelin90;UserID=113";
        commandInformation = GetDataFromPacket(dataToBeSent);

        // The Hashtable indexer returns null for a missing key, so ToString throws
        // NullReferenceException when DeviceID, Message or Param is absent; the earlier literal,
        // which has no Param, would fail at the third lookup.
        deviceID = (commandInformation["DeviceID"]).ToString();
        commandToDevice = (commandInformation["Message"]).ToString();
        parametersToCommand = (commandInformation["Param"]).ToString();
        StringBuilder frameMessageInHex = FrameMessageToDevice(deviceID, commandToDevice, parametersToCommand, log);
        // The frame text uses single spaces between two-digit hex pairs, so splitting on a space
        // yields one entry per frame byte.
        string[] hexNumbers = frameMessageInHex.ToString().Split(' ');
        string[] binaryNumbers = new string[hexNumbers.Length];
        for (int i = 0; i < hexNumbers.Length; i++)
        {
            // Each pair is read as base 16 and written in base 2, padded to eight digits; "5B" is
            // 91, which gives "1011011" and then "01011011".
            binaryNumbers[i] = Convert.ToString(Convert.ToInt32(hexNumbers[i].ToString(), 16), 2).PadLeft(8, '0');
        }
       
    }

    /// <summary>
    /// Splits on ';' with empty entries dropped, then cuts each entry at its first '=', so
    /// "Param=DD 00,4,FE FE FE FE" maps Param to everything after the sign and later '=' characters
    /// stay in the value. An entry with no '=' makes IndexOf return -1 and Substring throw
    /// ArgumentOutOfRangeException; a repeated key makes Hashtable.Add throw ArgumentException. The
    /// catch rethrows with the original stack.
    /// </summary>
    private Hashtable GetDataFromPacket(string dataToBeSent)
    {
        Hashtable commandInformation = new Hashtable();
        try
        {
            string[] commands = dataToBeSent.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string command in commands)
            {
                commandInformation.Add(command.Substring(0, command.IndexOf("=")), command.Substring(command.IndexOf("=") + 1));
            }
        }
        catch
        {
            throw;
        }
        return commandInformation;
    }
    /// <summary>
    /// Picks the payload layout by the full command string and returns an empty list for cases that
    /// only break and for commands with no case. Decimal fields pass through Convert.ToByte, which
    /// throws FormatException on non-numbers and OverflowException outside 0 to 255; GetReverseData
    /// with padLength 4 gives two bytes and with 6 gives three, least significant first.
    /// </summary>
    private List<byte> FrameParameters(string command, string parameters)
    {
        List<byte> synthesizedString = new List<byte>();
        string[] emailIDs;
        int i;
        int j;
        string[] paramDelimeters;
        switch (command)
        {
            case "R":   //Reset
                {
                    break;
                }

            case "K"://Impulse count configuration;
                {
                    string[] impulseConfiguration = parameters.Split(',');
                    // With four or more fields, three single bytes precede a two-byte value taken
                    // from the fourth field; otherwise two bytes precede the value from the third
                    // field. For example, "1,2,300" gives 01 02 2C 01.
                    if (impulseConfiguration.Length > 3)
                    {
                        synthesizedString.Add(Convert.ToByte(impulseConfiguration[0]));
                        synthesizedString.Add(Convert.ToByte(impulseConfiguration[1]));
                        synthesizedString.Add(Convert.ToByte(impulseConfiguration[2]));
                        synthesizedString.AddRange(GetReverseData(impulseConfiguration[3], 4, false, 0));
                    }
                    else
                    {
                        synthesizedString.Add(Convert.ToByte(impulseConfiguration[0]));
                        synthesizedString.Add(Convert.ToByte(impulseConfiguration[1]));
                        synthesizedString.AddRange(GetReverseData(impulseConfiguration[2], 4, false, 0));
                    }
                    break;
                }
            case "r":
                {
                    // The split is on both ':' and ',', so in label:value input the values sit at
                    // odd indices; only indices 1, 3 and 5 are read, as three bytes, one byte and
                    // two bytes.
                    string[] parameterValues = parameters.Split(new char[] { ':', ',' });
                    synthesizedString.AddRange(GetReverseData(parameterValues[1], 6, false, 0));
                    synthesizedString.Add(Convert.ToByte(parameterValues[3]));
                    synthesizedString.AddRange(GetReverseData(parameterValues[5], 4, false, 0));
                    break;
                }
            case "S":
                {
                    synthesizedString.Add(Convert.ToByte(parameters));
                    break;
                }
            case "E":
                {
                    // The fields are concatenated and parsed as base 2, so "1,0,1" becomes "101",
                    // which is 5; more than eight digits overflows the byte.
                    synthesizedString.Add(Convert.ToByte((string.Join("", parameters.Split(','))), 2));
                    break;
                }
            case "O":
                {
                    // The commas are removed and each remaining character is sent as one ASCII
                    // byte.
                    synthesizedString.AddRange(Encoding.ASCII.GetBytes(parameters.Replace(",", "")));
                    break;
                }
            case "X":
                {
                    // The text is left-padded with '0' to at least 20 characters; longer text is
                    // sent whole.
                    synthesizedString.AddRange(Encoding.ASCII.GetBytes(parameters.PadLeft(20, '0')));
                    break;
                }
            // This and the other cases that only break add no payload, so the frame carries just
            // the delimiters, length, command byte, device ID and checksum.
            case "?":
            case "M":
                {
                    break;
                }

            case "B":
                {
                    break;
                }
            case "C":
                {
                    break;
                }

            case "H":
                {
                    string[] values = parameters.Split(',');
                    // With three or more fields, two bytes precede a two-byte value from the third
                    // field; otherwise one byte precedes the value from the second field.
                    if (values.Length > 2)
                    {
                        synthesizedString.Add(Convert.ToByte(values[0]));
                        synthesizedString.Add(Convert.ToByte(values[1]));
                        synthesizedString.AddRange(GetReverseData(values[2], 4, false, 0));
                    }
                    else
                    {
                        synthesizedString.Add(Convert.ToByte(values[0]));
                        synthesizedString.AddRange(GetReverseData(values[1], 4, false, 0));
                    }
                    break;
                }
            case "G":
                {
                    break;
                }
            case "A":
                {
                    break;
                }
            case "Q":
                {
                    break;
                }
            case "l":  //Inport or output configuration of parameteres;
                {
                    break;
                }
            case "e":
                {
                    break;
                }
            case "T":
                {
                    break;
                }
            case "J":
                {
                    break;
                }
            case "u":       //Battery voltage levels 
                {
                    break;
                }
            case "x":   //Device reset mode;
                {
                    break;
                }

            case "U":
                {
                    break;
                }
            case "Y": //Set Diagnostic Mode  Disable, Active,
                {
                    break;
                }
            case "d":
                {
                    break;
                }
            case "j":
                {
                    break;
                }

            case "f":

                {
                    break;
                }

            case "P":      //301	Always the same packet number;
                {
                    break;
                }
            case "a":      //404	Continuous position records have been preceded;
                {
                    break;
                }
            case "q":       //405	Vehicle departures from stopped position;

                {
                    break;
                }
            case "m":
                {
                    break;
                }
            case "c":
                {
                    break;
                }
            case "F":       //Always this parameter has only one field;
                {
                    // The whole parameter is one integer sent as two little-endian bytes, so
                    // "1000" (0x3E8) becomes E8 03.
                    synthesizedString.AddRange(GetReverseData(parameters, 4, false, 0));
                    break;
                }
            case "Z":       //206 Mode for collecting GPS data
                {
                    string[] parameterDelimeters = parameters.Split(new char[] { ':', ',' });
                    // The value at index 1 becomes two little-endian bytes, followed by a fixed
                    // zero byte.
                    synthesizedString.AddRange(GetReverseData(parameterDelimeters[1], 4, false, 0));
                    synthesizedString.Add(0);
                    String bitString = "00";
                    // The first character of the index-3 value is read as one hex digit and
                    // expanded to four bits, and the rest of that value is appended as binary
                    // digits after "00". For example, "A11" gives "00" + "1010" + "11", which is
                    // "00101011" or 0x2B. More than two trailing digits overflows the byte.
                    bitString += ToBitArray((Convert.ToInt32(parameterDelimeters[3][0].ToString(), 16)), 4) + (parameterDelimeters[3].Substring(1));
                    synthesizedString.Add(Convert.ToByte(bitString, 2));
                    // Odd indices from 5 are framed as four-byte coordinates. The loop stops
                    // before the last two entries, so the final entry is sent as a single byte
                    // instead.
                    for (i = 5; i < parameterDelimeters.Length - 2; i += 2)
                    {
                        synthesizedString.AddRange(FrameLatOrLon(parameterDelimeters[i]));
                    }
                    synthesizedString.Add(Convert.ToByte(parameterDelimeters[parameterDelimeters.Length - 1]));
                    break;
                }
            case "z":           //213 Mode for collecting GPS data(Compressed)
                {
                    // Each non-empty comma field becomes two little-endian bytes, so "10,20" gives
                    // 0A 00 14 00.
                    string[] paramDelimeter = parameters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    for (i = 0; i < paramDelimeter.Length; i++)
                    {
                        synthesizedString.AddRange(GetReverseData(paramDelimeter[i], 4, false, 0));
                    }
                    break;
                }
            case "N":  //Configuring outputs
                {
                    string[] paramValueAndDuration;
                    paramValueAndDuration = parameters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // The first field becomes three little-endian bytes, followed by the next
                    // three fields as single bytes; further fields are ignored.
                    synthesizedString.AddRange(GetReverseData(paramValueAndDuration[0], 6, false, 0));
                    synthesizedString.Add(Convert.ToByte(paramValueAndDuration[1]));
                    synthesizedString.Add(Convert.ToByte(paramValueAndDuration[2]));
                    synthesizedString.Add(Convert.ToByte(paramValueAndDuration[3]));
                    break;
                }
            case "n":       //Send SMS
                {
                    string[] fieldValue;

                    // The text before the first ':' is a comma-separated bit list that is joined
                    // and parsed as binary. Two zero bytes follow, then the text after the colon,
                    // also parsed as binary. For example, "1,1,0:101" gives 06 00 00 05.
                    fieldValue = parameters.Split(new char[] { ':' });
                    synthesizedString.Add(Convert.ToByte(string.Join("", (fieldValue[0].Split(','))), 2));
                    synthesizedString.Add(0);
                    synthesizedString.Add(0);
                    synthesizedString.Add(Convert.ToByte(fieldValue[1], 2));
                    break;
                }
            case "k":       //periodic //analog reporting enabled//Synchron sending of program status;
                {
                    // The parameter must be Boolean text: true sends 7 and false sends 0, and any
                    // other text makes Convert.ToBoolean throw FormatException.
                    synthesizedString.Add(Convert.ToByte(Convert.ToBoolean(parameters) ? 7 : 0));
                    break;
                }
            case "v":  //501,502,503 Configuration Send Modes for the  IN1  IN2 IN3 and IN4.;
                {
                    string[] thresholdOne;

                    // Exactly the first four fields are sent as single bytes; fewer fields throw
                    // IndexOutOfRangeException.
                    thresholdOne = parameters.Split(',');
                    synthesizedString.Add(Convert.ToByte(thresholdOne[0]));
                    synthesizedString.Add(Convert.ToByte(thresholdOne[1]));
                    synthesizedString.Add(Convert.ToByte(thresholdOne[2]));
                    synthesizedString.Add(Convert.ToByte(thresholdOne[3]));
                    break;
                }
            case "w":             //DD: DOUT controlling;
            case "p":                   //PWM generator controll;
                {
                    string[] wControl;
                    wControl = parameters.Split(',');

                    // After the join, commas and spaces both act as separators and each token is
                    // parsed as hex. For example, "DD 00,4,FE FE FE FE" becomes "DD 00 4 FE FE FE
                    // FE" and then DD 00 04 FE FE FE FE.
                    string moduleValue = string.Join(" ", wControl);
                    wControl = moduleValue.Split(' ');
                    foreach (string wValue in wControl)
                    {
                        synthesizedString.Add(Convert.ToByte(wValue, 16));
                    }
                    break;
                }

            case "y":               //801 Send when geolocation enabled
                {
                    string[] valuestoByte;
                    valuestoByte = parameters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // The first field becomes three little-endian bytes, and every later field is
                    // sent as one byte.
                    synthesizedString.AddRange(GetReverseData(valuestoByte[0], 6, false, 0));
                    for (i = 1; i < valuestoByte.Length; i++)
                    {
                        synthesizedString.Add(Convert.ToByte(valuestoByte[i]));
                    }
                    break;
                }
            case "V":
                {
                    string[] commandValues;
                    int p, report;
                    // The first '|' segment gives the number of groups to read, and each following
                    // segment holds five comma fields: a byte, a three-byte value and three bytes.
                    // For example, "1|2,100,3,4,5" gives 02 64 00 00 03 04 05. A count larger than
                    // the number of segments throws IndexOutOfRangeException, and extra segments
                    // are ignored.
                    commandValues = parameters.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    report = Convert.ToInt32(commandValues[0]);
                    for (p = 1; p <= report; p++)
                    {
                        paramDelimeters = commandValues[p].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        synthesizedString.Add(Convert.ToByte(paramDelimeters[0]));
                        synthesizedString.AddRange(GetReverseData(paramDelimeters[1], 6, false, 0));
                        synthesizedString.Add(Convert.ToByte(paramDelimeters[2]));
                        synthesizedString.Add(Convert.ToByte(paramDelimeters[3]));
                        synthesizedString.Add(Convert.ToByte(paramDelimeters[4]));
                    }
                    break;
                }
            case "D":
            case "L":
                {
                    // Empty fields are dropped by the split, so later fields shift left. Fields 0
                    // to 2 go out as raw ASCII with no separators or lengths, field 3 as one
                    // decimal byte, and every remaining field as ASCII.
                    emailIDs = parameters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    synthesizedString.AddRange(Encoding.ASCII.GetBytes(emailIDs[0]));
                    synthesizedString.AddRange(Encoding.ASCII.GetBytes(emailIDs[1]));
                    synthesizedString.AddRange(Encoding.ASCII.GetBytes(emailIDs[2]));
                    synthesizedString.Add(Convert.ToByte(emailIDs[3]));
                    for (i = 4; i < emailIDs.Length; i++)
                    {
                        synthesizedString.AddRange(Encoding.ASCII.GetBytes(emailIDs[i]));
                    }
                    break;
                }
            case "&":
                {
                    emailIDs = parameters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    synthesizedString.AddRange(Encoding.ASCII.GetBytes(emailIDs[0]));
                    synthesizedString.AddRange(Encoding.ASCII.GetBytes(emailIDs[1]));
                    synthesizedString.AddRange(Encoding.ASCII.GetBytes(emailIDs[2]));
                    synthesizedString.AddRange(Encoding.ASCII.GetBytes(emailIDs[3]));
                    // The temporary list only tracks the byte length of field 4, so the loop pads
                    // the payload with zero bytes until that field fills at least two bytes; "7"
                    // becomes 37 00, while "12" gets no padding.
                    List<byte> temporaryBytesList = new List<byte>();
                    temporaryBytesList.AddRange(Encoding.ASCII.GetBytes(emailIDs[4]));
                    synthesizedString.AddRange(Encoding.ASCII.GetBytes(emailIDs[4]));
                    int count = 0;
                    while (temporaryBytesList.Count < 2)
                    {
                        temporaryBytesList.Add(Convert.ToByte(0));
                        synthesizedString.Add(Convert.ToByte(0));
                        count++;
                    }
                    synthesizedString.AddRange(Encoding.ASCII.GetBytes(emailIDs[5]));
                    synthesizedString.Add(Convert.ToByte(emailIDs[6]));
                    // Field 7 is sent only when field 3 is exactly "0"; otherwise it is ignored.
                    // Field 3 itself was already sent above as ASCII text.
                    if (emailIDs[3] == "0")
                    {
                        synthesizedString.AddRange(Encoding.ASCII.GetBytes(emailIDs[7]));
                    }
                    break;
                }
            case "*":
                {
                    emailIDs = parameters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // Fields 0 and 1 are sent as ASCII, field 2 is padded with zero bytes to at
                    // least four bytes, and fields 3 to 8 become single decimal bytes.
                    synthesizedString.AddRange(Encoding.ASCII.GetBytes(emailIDs[0]));
                    synthesizedString.AddRange(Encoding.ASCII.GetBytes(emailIDs[1]));
                    List<byte> temporaryBytesList = new List<byte>();
                    temporaryBytesList.AddRange(Encoding.ASCII.GetBytes(emailIDs[2]));
                    synthesizedString.AddRange(Encoding.ASCII.GetBytes(emailIDs[2]));
                    int count = 0;
                    while (temporaryBytesList.Count < 4)
                    {
                        temporaryBytesList.Add(Convert.ToByte(0));
                        synthesizedString.Add(Convert.ToByte(0));
                        count++;
                    }
                    synthesizedString.Add(Convert.ToByte(emailIDs[3]));
                    synthesizedString.Add(Convert.ToByte(emailIDs[4]));
                    synthesizedString.Add(Convert.ToByte(emailIDs[5]));
                    synthesizedString.Add(Convert.ToByte(emailIDs[6]));
                    synthesizedString.Add(Convert.ToByte(emailIDs[7]));
                    synthesizedString.Add(Convert.ToByte(emailIDs[8]));
                    break;
                }
            case "b":
                {
                    // The parameter text is sent as ASCII between two '|' bytes.
                    synthesizedString.AddRange(Encoding.ASCII.GetBytes("|"));
                    synthesizedString.AddRange(Encoding.ASCII.GetBytes(parameters));
                    synthesizedString.AddRange(Encoding.ASCII.GetBytes("|"));
                    break;
                }
            case "I":
                {
                    string[] values = parameters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    synthesizedString.Add(Convert.ToByte(values[0]));
                    synthesizedString.Add(Convert.ToByte(values[1]));
                    synthesizedString.Add(Convert.ToByte(values[2]));
                    synthesizedString.Add(Convert.ToByte(values[3]));
                    synthesizedString.Add(Convert.ToByte(values[4]));
                    synthesizedString.Add(Convert.ToByte(values[5]));
                    break;
                }
            case "W1":
                {
                    string[] voltageValues = parameters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    synthesizedString.Add(Convert.ToByte(voltageValues[0]));
                    break;
                }
            case "W2":
                {
                    string[] IoRepValues = parameters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    for (i = 0; i < IoRepValues.Length; i++)
                    {
                        synthesizedString.Add(Convert.ToByte(IoRepValues[i]));
                    }
                    break;
                }
            case "W37":
                {
                    // The first three fields are decimal bytes. Each later field emits FF FF and
                    // then its text read as hex pairs, so "1,2,3,0A0B" gives 01 02 03 FF FF 0A 0B.
                    // A field with an odd number of hex digits makes the last Substring run past
                    // the end and throw.
                    string[] W37Values = parameters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    for (i = 0; i < W37Values.Length; i++)
                    {
                        if (i > 2)
                        {
                            synthesizedString.Add(Convert.ToByte(255));
                            synthesizedString.Add(Convert.ToByte(255));
                            for (j = 0; j < W37Values[i].ToString().Length; j += 2)
                            {
                                synthesizedString.Add(Convert.ToByte(Convert.ToInt32(W37Values[i].ToString().Substring(j, 2), 16)));
                            }
                        }
                        else
                        {
                            synthesizedString.Add(Convert.ToByte(W37Values[i]));

                        }
                    }
                    break;
                }
            case "W43":
                {
                    // The split keeps empty entries; the first two entries become bytes, followed
                    // by two fixed zero bytes.
                    paramDelimeters = parameters.Split(new char[] { ':', ',' });
                    synthesizedString.Add(Convert.ToByte(paramDelimeters[0]));
                    synthesizedString.Add(Convert.ToByte(paramDelimeters[1]));
                    synthesizedString.Add(Convert.ToByte("0"));
                    synthesizedString.Add(Convert.ToByte("0"));
                    break;
                }
            case "W44":
                {
                    string[] xPakcets = parameters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    synthesizedString.Add(Convert.ToByte(xPakcets[0]));
                    break;
                }
            case "W45":
                {
                    log.InfoFormat("Get Extended Report Interval W44");
                    log.InfoFormat(parameters);
                    // The payload is nine bytes: one byte, three two-byte little-endian values,
                    // then two single bytes.
                    string[] paramValue = parameters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    synthesizedString.Add(Convert.ToByte(paramValue[0]));
                    synthesizedString.AddRange(GetReverseData(paramValue[1], 4, false, 0));
                    synthesizedString.AddRange(GetReverseData(paramValue[2], 4, false, 0));
                    synthesizedString.AddRange(GetReverseData(paramValue[3], 4, false, 0));
                    synthesizedString.Add(Convert.ToByte(paramValue[4]));
                    synthesizedString.Add(Convert.ToByte(paramValue[5]));
                    break;
                }
            case "W46":
                {
                    log.InfoFormat("Get Extended Report Interval W44");
                    log.InfoFormat(parameters);
                    string[] paramValue = parameters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    synthesizedString.Add(Convert.ToByte(paramValue[0]));
                    break;
                }
            case "o":
                {
                    string[] paramValue = parameters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    synthesizedString.Add(Convert.ToByte(paramValue[0]));
                    synthesizedString.Add(Convert.ToByte(paramValue[1]));
                    break;
                }
            case "s":
                {
                    string[] values = parameters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    synthesizedString.Add(Convert.ToByte(values[0]));
                    break;
                }
            case "i":
                {
                    // Only the first two fields are read, one byte each.
                    string[] values = parameters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    synthesizedString.Add(Convert.ToByte(values[0]));
                    synthesizedString.Add(Convert.ToByte(values[1]));
                    break;
                }
        }
        return synthesizedString;
    }

    /// <summary>
    /// Uses the same pair grouping as GetReverseData but keeps the most significant byte first.
    /// When IsMSBFromRight is true, the hex digits are padded on the right instead of the left. For
    /// example, "300" with padLength 4 gives "012C", which is 01 2C, or with right padding gives
    /// "12C0", which is 12 C0.
    /// </summary>
    public byte[] GetByteData(string parameters, int padLength, bool isCoordinate, int prefix, bool IsMSBFromRight)
    {
        StringBuilder hexString;
        int i;
        string[] hexNumbers;
        List<byte> stringToArray;
        int k;
        if (!IsMSBFromRight)
        {
            hexString = new StringBuilder(Math.Abs(Convert.ToInt32(parameters)).ToString(string.Format("X{0}", 2)).PadLeft(padLength, '0'));
        }
        else
        {
            hexString = new StringBuilder(Math.Abs(Convert.ToInt32(parameters)).ToString(string.Format("X{0}", 2)).PadRight(padLength, '0'));
        }
        // Spaces are inserted from the right end toward the front, so each insert leaves the
        // earlier positions unshifted; "012C" with padLength 4 gets a single space at 2.
        for (i = padLength - 2; i >= 2; i -= 2)
        {
            hexString.Insert(i, " ");
        }
        hexNumbers = hexString.ToString().Split(' ');
        if (isCoordinate)
        {
            hexNumbers[0] = prefix.ToString() + hexNumbers[0].Substring(1, 1);
        }
        stringToArray = new List<byte>();
        for (k = 0; k <= hexNumbers.Length - 1; k++)
        {
            stringToArray.Add(Convert.ToByte(hexNumbers[k], 16));
        }
        return stringToArray.ToArray();
    }

    /// <summary>
    /// The frame order is '[', length, command byte, device ID, payload, checksum, ']'. Only the
    /// first character of the command is sent, so "W1", "W37" and "W45" all send 'W', while
    /// FrameParameters still receives the full string.
    /// </summary>
    public StringBuilder FrameMessageToDevice(string deviceID, string command, string parameters, ILog log)
    {
        List<byte> frameMassage = new List<byte>();
        if (!command.Equals("A"))
        {
            frameMassage.Add(Convert.ToByte('['));
            frameMassage.Add(Convert.ToByte(command[0]));
            frameMassage.AddRange(FrameDeviceID(deviceID));
            frameMassage.AddRange(FrameParameters(command, parameters));
            // The length byte is inserted once the payload is known. Adding 3 counts this byte,
            // the checksum and ']', so the value equals the whole frame length; in the "w"
            // example, 1 + 1 + 6 + 7 = 15 gives 18. A frame longer than 255 bytes makes
            // Convert.ToByte throw OverflowException.
            frameMassage.Insert(1, Convert.ToByte(frameMassage.Count + 3));
            // The checksum is computed after the length byte is in place and before ']' is added,
            // so it covers the length, command, device ID and payload.
            frameMassage.Add(GetChecksum(frameMassage));
            frameMassage.Add(Convert.ToByte(']'));
        }
        else
        {
            // Command "A" uses a fixed five-byte frame with no device ID or payload.
            frameMassage.AddRange(new byte[] { 0x5B, 0x05, 0x41, 0x44, 0x5D });
        }

        return FrameMessageInHex(deviceID, log, frameMassage.ToArray());
    }

    /// <summary>
    /// Writes each byte as two uppercase hex digits with single spaces between them and none at the
    /// end, so 0x5B 0x12 gives "5B 12". Any exception is logged by its message, and whatever text
    /// was built so far is returned.
    /// </summary>
    public StringBuilder FrameMessageInHex(string deviceID, ILog log, byte[] dataToBeParsed)
    {
        StringBuilder hexString = new StringBuilder();
        try
        {
            for (int i = 0; i < dataToBeParsed.Length; i++)
            {
                hexString.Append(Convert.ToInt32(dataToBeParsed[i]).ToString(string.Format("X{0}", 2)));
                if (i != dataToBeParsed.Length - 1)
                {
                    hexString.Append(" ");
                }
            }
            log.InfoFormat("The command to be sent to the Device {0} is {1}.", deviceID, hexString);
        }
        catch (Exception ex)
        {
            log.Error(ex.Message);
        }
        return hexString;
    }

    /// <summary>
    /// XORs every byte from index 1 onward, which skips the leading '['; for example, 0x12 ^ 0x57
    /// is 0x45. A result of 0x5B, 0x5D or 0 becomes 0x40, so the checksum never equals zero or the
    /// '[' and ']' bytes. An empty or one-byte list also yields 0x40.
    /// </summary>
    public byte GetChecksum(List<byte> data)
    {
        byte checksum = 0;
        for (int i = 1; i < data.Count; i++)
        {
            checksum ^= data[i];
        }
        switch (checksum)
        {
            case 0x5B:
            case 0x5D:
            case 0x00:
                {
                    checksum = 0x40;
                    break;
                }
        }
        return checksum;
    }

    /// <summary>
    /// The ID is left-padded with '0' to six characters and each character is sent as one ASCII
    /// byte, so "42" becomes "000042"; longer IDs are sent whole.
    /// </summary>
    private byte[] FrameDeviceID(string deviceID)
    {
        return Encoding.ASCII.GetBytes(deviceID.PadLeft(6, '0'));
    }

    /// <summary>
    /// Takes the absolute value of the integer text and formats it as uppercase hex of at least two
    /// digits, left-padded to padLength. The result is split into pairs and emitted least
    /// significant first; "300" with padLength 4 gives "012C" and then 2C 01. If the hex is longer
    /// than padLength, one group holds more than two digits: 70000 (0x11170) becomes "11 170", and
    /// 0x170 overflows Convert.ToByte.
    /// </summary>
    public byte[] GetReverseData(string parameters, int padLength, bool isCoordinate, int prefix)
    {
        StringBuilder hexString = new StringBuilder(Math.Abs(Convert.ToInt32(parameters)).ToString(string.Format("X{0}", 2)).PadLeft(padLength, '0'));
        int i;
        string[] hexNumbers;
        List<byte> stringToArray;
        int k;
        for (i = padLength - 2; i >= 2; i -= 2)
        {
            hexString.Insert(i, " ");
        }
        hexNumbers = hexString.ToString().Split(' ');
        if (isCoordinate)
        {
            // The high digit of the most significant pair is replaced by the prefix digit; prefix
            // 8 turns "00" into "80", which sets the top bit of the last emitted byte.
            hexNumbers[0] = prefix.ToString() + hexNumbers[0].Substring(1, 1);
        }
        stringToArray = new List<byte>();
        for (k = hexNumbers.Length - 1; k >= 0; k--)
        {
            stringToArray.Add(Convert.ToByte(hexNumbers[k], 16));
        }
        return stringToArray.ToArray();
    }

    /// <summary>
    /// Produces numBits characters, most significant first, by testing against a mask that starts
    /// at 2^(numBits-1) and shifts right. Bits above numBits are ignored, so 10 with 4 bits gives
    /// "1010" and 18 gives "0010".
    /// </summary>
    public string ToBitArray(int data, int numBits)
    {
        StringBuilder bitString = new StringBuilder();
        int i;
        int bitFilter = Convert.ToInt32(Math.Pow(2, numBits - 1));
        for (i = numBits - 1; i >= 0; --i)
        {
            if ((data & bitFilter) > 0)
            {
                bitString.Append("1");
            }
            else
            {
                bitString.Append("0");
            }
            bitFilter >>= 1;
        }
        return bitString.ToString();
    }

    public byte[] FrameLatOrLon(string latOrLonValue)
    {
        byte[] latorLonReverseBytes = new byte[4];
        string latorLonValue = latOrLonValue.Substring(0, latOrLonValue.Length - 1);
        // The trailing hemisphere letter is removed, the integer part is kept and the fractional
        // part is scaled by 60/100, then the result is formatted to six decimals. For example,
        // "12.5N" gives 12 + 0.5 * 0.6 = 12.3, which is "12.300000". Input without a '.' makes
        // Substring(-1) throw ArgumentOutOfRangeException.
        string coordinateValue = (Convert.ToDecimal(Convert.ToInt32(Math.Floor(Convert.ToDecimal(latorLonValue)))) + ((Convert.ToDecimal(latorLonValue.Substring(latorLonValue.IndexOf('.')))) * 60 / 100)).ToString("#0.000000");
        coordinateValue = coordinateValue.Replace(".", "");
        // With the point removed, "12300000" is 0xBBAEE0, padded to "00BBAEE0". An N or W suffix
        // selects prefix 8, making the top pair "80", so the bytes sent are E0 AE BB 80; any other
        // suffix selects 0.
        latorLonReverseBytes = GetReverseData(coordinateValue, 8, true, latOrLonValue.EndsWith("N") || latOrLonValue.EndsWith("W") ? 8 : 0);
        return latorLonReverseBytes;
    }
}
