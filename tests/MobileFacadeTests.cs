/*
 * Tests the mobile feedback calls of MobileFacade against the shared database. One test follows an
 * existing feedback through lookup, reply and reading the reply back with both load calls. The
 * other checks that unknown ids find nothing.
 */
using System;
using System.Data;
using System.Linq;
using BusinessFacade;
using Xunit;

[Collection("Database")]
public class MobileFacadeTests
{
    [Fact]
    public void AReplyToAFeedbackIsStoredAndShownToTheUser()
    {
        Assert.True(MobileFacade.DeviceIDExists(15001));
        DataRow listed = MobileFacade.GetUserFeedbacks().Tables[0].Rows.Cast<DataRow>().Single(row => Convert.ToInt64(row["UserFeedbackId"]) == 15001);
        Assert.Equal("driver15", listed["UserName"]);

        // SaveFeedbackReply reports its outcome as a string: "1" for this feedback, and "0" for an
        // unknown id, as the second test expects.
        Assert.Equal("1", MobileFacade.SaveFeedbackReply(15001, "Fixed in the new release"));

        Assert.Equal("Fixed in the new release", MobileFacade.LoadFeedbackText(15001).Tables[0].Rows[0]["ReplyText"]);
        Assert.Equal("Fixed in the new release", MobileFacade.LoadFeedbackforUsers(15001).Tables[0].Rows[0]["ReplyText"]);
    }

    [Fact]
    public void AnUnknownFeedbackOrUserFindsNothing()
    {
        Assert.False(MobileFacade.DeviceIDExists(1));
        Assert.False(MobileFacade.DeviceIDExists(99999));
        Assert.Equal("0", MobileFacade.SaveFeedbackReply(99999, "Nobody asked"));
        Assert.Empty(MobileFacade.LoadFeedbackText(99999).Tables[0].Rows);
        Assert.Empty(MobileFacade.LoadFeedbackforUsers(1).Tables[0].Rows);
    }
}
