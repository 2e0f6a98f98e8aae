-- Procedures called by MobileFacade.cs.
DELIMITER //

-- 'True' when the user is logged in on a mobile device (a mobile login not logged off), 'False' otherwise.
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckDeviceAvailability(bigUserID BIGINT)
BEGIN
    SELECT IF(EXISTS (SELECT 1 FROM UserLogins l WHERE l.UserId = bigUserID AND l.LoginType = 'Mobile'
                      AND l.DateTimeLogOff IS NULL), 'True', 'False') AS DeviceExists;
END //

-- Every feedback users sent, latest first, with its reply if any.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetUserFeedbacks()
BEGIN
    SELECT fb.UserFeedbackId, fb.UserId, u.UserName, fb.FeedbackText, fb.DateTimeCreated, fb.ReplyText,
           fb.DateTimeReplied, IF(fb.ReplyText IS NULL, 'Open', 'Replied') AS FeedbackStatus
    FROM UserFeedbacks fb JOIN Users u ON u.UserId = fb.UserId
    ORDER BY fb.DateTimeCreated DESC, fb.UserFeedbackId DESC;
END //

-- One feedback's text and reply.
CREATE OR REPLACE PROCEDURE rvlf_sp_LoadFeedbackText(bigUserFeedbackId BIGINT)
BEGIN
    SELECT fb.UserFeedbackId, u.UserName, fb.FeedbackText, fb.DateTimeCreated, fb.ReplyText, fb.DateTimeReplied
    FROM UserFeedbacks fb JOIN Users u ON u.UserId = fb.UserId
    WHERE fb.UserFeedbackId = bigUserFeedbackId;
END //

-- Stores the reply to a feedback; returns how many feedbacks were answered (0 when there is no such feedback).
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveFeedbackReply(bigUserFeedbackId BIGINT, vcReplyText VARCHAR(2000))
BEGIN
    UPDATE UserFeedbacks fb SET fb.ReplyText = vcReplyText, fb.DateTimeReplied = UTC_TIMESTAMP()
    WHERE fb.UserFeedbackId = bigUserFeedbackId;
    SELECT ROW_COUNT() AS Result;
END //

-- The feedbacks one user sent, latest first, with the replies.
CREATE OR REPLACE PROCEDURE rvlf_sp_LoadFeedbackforUsers(bigUserId BIGINT)
BEGIN
    SELECT fb.UserFeedbackId, fb.FeedbackText, fb.DateTimeCreated, fb.ReplyText, fb.DateTimeReplied
    FROM UserFeedbacks fb WHERE fb.UserId = bigUserId
    ORDER BY fb.DateTimeCreated DESC, fb.UserFeedbackId DESC;
END //

DELIMITER ;
