using System.Collections.Generic;
using System.IO;
using System.Net;
using log4net;
using Xunit;

/// <summary>The framing of commands for a device (Forms_CommandtoHex).</summary>
[Collection("Database")]
public class CommandtoHexTests
{
    private static readonly ILog log = LogManager.GetLogger("LogMessages");
    private readonly Forms_CommandtoHex framer = new Forms_CommandtoHex();

    [Fact]
    public void ThePageFramesItsOutputCommandAndLogsTheFrame()
    {
        SiteBrowser browser = new SiteBrowser();
        browser.LogIn();

        Assert.Equal(HttpStatusCode.OK, browser.Get("Forms/CommandtoHex.aspx").StatusCode);

        string logged = File.ReadAllText(Path.Combine(FleetDatabase.RepositoryRoot, "web", "App_Data", "logs", "fleet.log"));
        Assert.Contains("The command to be sent to the Device 999992 is 5B 12 77 39 39 39 39 39 32 DD 00 04 FE FE FE FE B7 5D.", logged);
    }

    [Fact]
    public void ACommandWithoutParametersIsHeaderDeviceChecksumAndEnd()
    {
        Assert.Equal("5B 0B 52 30 30 30 31 32 33 59 5D", framer.FrameMessageToDevice("123", "R", "", log).ToString());
        Assert.Equal("5B 05 41 44 5D", framer.FrameMessageToDevice("999992", "A", "", log).ToString());
    }

    [Fact]
    public void AChecksumThatLooksLikeAMarkerOrZeroBecomes40()
    {
        Assert.Equal(0x40, framer.GetChecksum(new List<byte> { 0x5B, 0x5B }));
        Assert.Equal(0x40, framer.GetChecksum(new List<byte> { 0x5B, 0x01, 0x01 }));
        Assert.Equal(0x03, framer.GetChecksum(new List<byte> { 0x5B, 0x01, 0x02 }));
    }

    [Fact]
    public void NumbersArePaddedAndSentLowByteFirstOrHighByteFirst()
    {
        Assert.Equal(new byte[] { 0x2C, 0x01 }, framer.GetReverseData("300", 4, false, 0));
        Assert.Equal(new byte[] { 0x01, 0x2C }, framer.GetByteData("300", 4, false, 0, false));
        Assert.Equal(new byte[] { 0x12, 0xC0 }, framer.GetByteData("300", 4, false, 0, true));
        Assert.Equal("00001010", framer.ToBitArray(10, 8));
    }

    [Fact]
    public void CoordinatesAreScaledAndTheHemisphereSetsTheTopDigit()
    {
        Assert.Equal(new byte[] { 0xE0, 0xAE, 0xBB, 0x80 }, framer.FrameLatOrLon("12.5N"));
        Assert.Equal(new byte[] { 0xE0, 0xAE, 0xBB, 0x00 }, framer.FrameLatOrLon("12.5S"));
    }
}
