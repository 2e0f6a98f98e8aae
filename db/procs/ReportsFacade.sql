-- Procedures called by ReportsFacade.cs.
DELIMITER //

-- The latest news for the user's pop-up; UpdateRemnder 1 records that the user asked to be
-- reminded later.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetLatestPopupNews(UserId BIGINT, UpdateRemnder INT)
BEGIN
    IF UpdateRemnder = 1 THEN
        INSERT INTO PopupNewsReminders (UserId, DateTimeRemindLater) VALUES (UserId, UTC_TIMESTAMP())
        ON DUPLICATE KEY UPDATE DateTimeRemindLater = UTC_TIMESTAMP();
    END IF;
    SELECT n.NewsId, n.Title, n.Description, n.DateTimeCreated
    FROM PopupNews n
    WHERE NOT EXISTS (SELECT 1 FROM PopupNewsReminders r
                      WHERE r.UserId = UserId AND r.DateTimeRemindLater >= n.DateTimeCreated)
    ORDER BY n.DateTimeCreated DESC LIMIT 1;
END //

-- The report categories.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetReportCategoryTypes(bigUserID BIGINT, bigOrganizationID BIGINT)
BEGIN
    SELECT c.CategoryTypesId, c.CategoryTypeName FROM ReportCategoryTypes c ORDER BY c.CategoryTypesId;
END //

-- Marks the alarms of the list AlarmID as seen (value 1) or not seen (0).
CREATE OR REPLACE PROCEDURE RVLT_SP_UpdateAlarmsByID(AlarmID VARCHAR(4000), value INT)
BEGIN
    UPDATE Alarms a SET a.IsViewed = value WHERE FIND_IN_SET(a.AlarmId, AlarmID);
END //

-- Accepts (bitIsAccept 1) or closes the open alarms of the list vcAlarmIds as the user at the
-- time given; closing keeps the comments and accepts an alarm not yet accepted.
CREATE OR REPLACE PROCEDURE rvlf_sp_AcceptOrCloseAlarms(vcAlarmIds VARCHAR(4000), bitIsAccept BOOLEAN,
    dtTransactionDateTime DATETIME, bigUserId BIGINT, comments VARCHAR(500))
BEGIN
    IF bitIsAccept THEN
        UPDATE Alarms a SET a.AcceptedBy = bigUserId, a.DateTimeAccepted = dtTransactionDateTime
        WHERE FIND_IN_SET(a.AlarmId, vcAlarmIds) AND a.AcceptedBy IS NULL AND a.ClosedBy IS NULL;
    ELSE
        UPDATE Alarms a SET a.AcceptedBy = COALESCE(a.AcceptedBy, bigUserId),
            a.DateTimeAccepted = COALESCE(a.DateTimeAccepted, dtTransactionDateTime),
            a.ClosedBy = bigUserId, a.DateTimeClosed = dtTransactionDateTime, a.Remarks = comments
        WHERE FIND_IN_SET(a.AlarmId, vcAlarmIds) AND a.ClosedBy IS NULL;
    END IF;
END //

-- The report types of a category (all categories when none is given). The facade sends whether
-- the user IS a Talmelin administrator here: only then are the administrators' reports listed.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetReportTypes(bigUserID BIGINT, bigOrganizationID BIGINT,
    bitIsNonTalmelinAdmin BOOLEAN, bigCategoryTypesID BIGINT)
BEGIN
    SELECT t.ReportTypesId, t.ReportTypeName, t.CategoryTypesId, c.CategoryTypeName, t.IsTalmelinAdminOnly
    FROM ReportTypes t JOIN ReportCategoryTypes c ON c.CategoryTypesId = t.CategoryTypesId
    WHERE (bigCategoryTypesID IS NULL OR t.CategoryTypesId = bigCategoryTypesID)
      AND (t.IsTalmelinAdminOnly = 0 OR bitIsNonTalmelinAdmin = 1)
    ORDER BY t.CategoryTypesId, t.ReportTypeName;
END //

-- The kinds of device message, filtered by whichever of violation, severity setting, type and
-- protocol are given.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetBoxMessages(bitIsViolations BOOLEAN, bitCanSeveritySet BOOLEAN,
    tiBoxMsgInTypeId INT, tiBoxProtocolTypeId INT, bigQueryingUser BIGINT)
BEGIN
    SELECT m.BoxMsgInTypeId, m.BoxMsgInTypeName, m.BoxProtocolTypeId, m.IsViolation, m.CanSetSeverity
    FROM BoxMessageTypes m
    WHERE (bitIsViolations IS NULL OR m.IsViolation = bitIsViolations)
      AND (bitCanSeveritySet IS NULL OR m.CanSetSeverity = bitCanSeveritySet)
      AND (tiBoxMsgInTypeId IS NULL OR m.BoxMsgInTypeId = tiBoxMsgInTypeId)
      AND (tiBoxProtocolTypeId IS NULL OR m.BoxProtocolTypeId = tiBoxProtocolTypeId)
    ORDER BY m.BoxMsgInTypeName;
END //

-- Adds a report schedule (no id) or updates the one given, with the people it is mailed to.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveScheduleReportsSettings(bigReportScheduleId BIGINT,
    bigOrganizationID BIGINT, bigReportTypesId BIGINT, bigFleetId BIGINT, bigVehicleId BIGINT,
    dtEffectiveFrom DATETIME, dtEffectiveTo DATETIME, dtReportFrom VARCHAR(50), dtReportTo VARCHAR(50),
    dtGenerateReportOn VARCHAR(50), dtReportStartDate DATETIME, dtReportEndDate DATETIME,
    bitIsSummaryVisible BOOLEAN, bitIsDetailsVisible BOOLEAN, vcShowHideOptions VARCHAR(500),
    vcReportParameters VARCHAR(1000), vcSortBy VARCHAR(100), intSortDirection INT, intFileExtension INT,
    intFrequency INT, dtNextGenerationDateTime DATETIME, dtCreatedDateTime DATETIME, bigCreatedBy BIGINT,
    ModifiedDateTime DATETIME, bigModifiedBy BIGINT, tiWeekDayFrom INT, tiWeekDayTo INT, tiWeekDayOn INT,
    tiDayOfMonth INT, tblNotificationsList LONGTEXT, bitIsScheduled BOOLEAN)
BEGIN
    DECLARE id BIGINT DEFAULT bigReportScheduleId;
    IF id IS NULL THEN
        INSERT INTO ScheduledReports (OrganizationId, ReportTypesId, FleetId, VehicleId, EffectiveFrom, EffectiveTo,
            ReportFrom, ReportTo, GenerateReportOn, ReportStartDate, ReportEndDate, IsSummaryVisible, IsDetailsVisible,
            ShowHideOptions, ReportParameters, SortBy, SortDirection, FileExtension, Frequency, WeekDayFrom, WeekDayTo,
            WeekDayOn, DayOfMonth, IsScheduled, NextGenerationDateTime, CreatedBy, DateTimeCreated, ModifiedBy, DateTimeModified)
        VALUES (bigOrganizationID, bigReportTypesId, NULLIF(bigFleetId, 0), NULLIF(bigVehicleId, 0), dtEffectiveFrom,
            dtEffectiveTo, dtReportFrom, dtReportTo, dtGenerateReportOn, dtReportStartDate, dtReportEndDate,
            bitIsSummaryVisible, bitIsDetailsVisible, vcShowHideOptions, vcReportParameters, vcSortBy, intSortDirection,
            intFileExtension, intFrequency, tiWeekDayFrom, tiWeekDayTo, tiWeekDayOn, tiDayOfMonth,
            COALESCE(bitIsScheduled, 1), dtNextGenerationDateTime, bigCreatedBy, dtCreatedDateTime, bigModifiedBy,
            ModifiedDateTime);
        SET id = LAST_INSERT_ID();
    ELSE
        UPDATE ScheduledReports s SET s.ReportTypesId = bigReportTypesId, s.FleetId = NULLIF(bigFleetId, 0),
            s.VehicleId = NULLIF(bigVehicleId, 0), s.EffectiveFrom = dtEffectiveFrom, s.EffectiveTo = dtEffectiveTo,
            s.ReportFrom = dtReportFrom, s.ReportTo = dtReportTo, s.GenerateReportOn = dtGenerateReportOn,
            s.ReportStartDate = dtReportStartDate, s.ReportEndDate = dtReportEndDate,
            s.IsSummaryVisible = bitIsSummaryVisible, s.IsDetailsVisible = bitIsDetailsVisible,
            s.ShowHideOptions = vcShowHideOptions, s.ReportParameters = vcReportParameters, s.SortBy = vcSortBy,
            s.SortDirection = intSortDirection, s.FileExtension = intFileExtension, s.Frequency = intFrequency,
            s.WeekDayFrom = tiWeekDayFrom, s.WeekDayTo = tiWeekDayTo, s.WeekDayOn = tiWeekDayOn,
            s.DayOfMonth = tiDayOfMonth, s.IsScheduled = COALESCE(bitIsScheduled, s.IsScheduled),
            s.NextGenerationDateTime = dtNextGenerationDateTime, s.ModifiedBy = bigModifiedBy,
            s.DateTimeModified = ModifiedDateTime
        WHERE s.ReportScheduleId = id AND s.OrganizationId = bigOrganizationID;
    END IF;
    CALL SaveNotificationList('ReportSchedule', id, tblNotificationsList);
END //

-- The report schedules of an organisation (or the one given) with report, fleet and vehicle
-- names; then the people each is mailed to.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetScheduleReportsSettings(bigReportScheduleId BIGINT,
    bigOrganizationID BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT s.ReportScheduleId, s.ReportTypesId, t.ReportTypeName, s.FleetId, f.FleetName, s.VehicleId,
           v.VehicleDescription, s.EffectiveFrom, s.EffectiveTo, s.ReportFrom, s.ReportTo, s.GenerateReportOn,
           s.ReportStartDate, s.ReportEndDate, s.IsSummaryVisible, s.IsDetailsVisible, s.ShowHideOptions,
           s.ReportParameters, s.SortBy, s.SortDirection, s.FileExtension, s.Frequency, s.WeekDayFrom,
           s.WeekDayTo, s.WeekDayOn, s.DayOfMonth, s.IsScheduled, s.CanGenerate, s.NextGenerationDateTime,
           s.LastGeneratedDateTime, s.CreatedBy, s.DateTimeCreated
    FROM ScheduledReports s
    JOIN ReportTypes t ON t.ReportTypesId = s.ReportTypesId
    LEFT JOIN Fleets f ON f.FleetId = s.FleetId
    LEFT JOIN Vehicles v ON v.BoxId = s.VehicleId
    WHERE s.OrganizationId = bigOrganizationID AND (bigReportScheduleId IS NULL OR s.ReportScheduleId = bigReportScheduleId)
    ORDER BY s.ReportScheduleId;
    SELECT n.OwnerId AS ReportScheduleId, n.UserId, n.Email, n.MobileNo
    FROM Notifications n JOIN ScheduledReports s ON s.ReportScheduleId = n.OwnerId
    WHERE n.OwnerType = 'ReportSchedule' AND s.OrganizationId = bigOrganizationID
      AND (bigReportScheduleId IS NULL OR s.ReportScheduleId = bigReportScheduleId)
    ORDER BY n.NotificationId;
END //

-- Deletes a report schedule with its mailing list and log.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteScheduleReportsSettings(bigReportScheduleId BIGINT)
BEGIN
    DELETE FROM Notifications WHERE Notifications.OwnerType = 'ReportSchedule' AND Notifications.OwnerId = bigReportScheduleId;
    DELETE FROM ScheduledReportLog WHERE ScheduledReportLog.ReportScheduleId = bigReportScheduleId;
    DELETE FROM ScheduledReports WHERE ScheduledReports.ReportScheduleId = bigReportScheduleId;
END //

-- Sets whether a schedule may generate and, for each date given, its next period and next
-- generation time; a last-generated time given also logs that run.
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdateScheduledReports(bigScheduledID BIGINT, dtNextStartDate DATETIME,
    dtNextEndDate DATETIME, bitCanGenerate BOOLEAN, dtNextGenerationDate DATETIME, dtLastGeneratedDateTime DATETIME)
BEGIN
    UPDATE ScheduledReports s SET s.CanGenerate = bitCanGenerate,
        s.ReportStartDate = COALESCE(dtNextStartDate, s.ReportStartDate),
        s.ReportEndDate = COALESCE(dtNextEndDate, s.ReportEndDate),
        s.NextGenerationDateTime = COALESCE(dtNextGenerationDate, s.NextGenerationDateTime),
        s.LastGeneratedDateTime = COALESCE(dtLastGeneratedDateTime, s.LastGeneratedDateTime)
    WHERE s.ReportScheduleId = bigScheduledID;
    IF dtLastGeneratedDateTime IS NOT NULL
       AND EXISTS (SELECT 1 FROM ScheduledReports s WHERE s.ReportScheduleId = bigScheduledID) THEN
        INSERT INTO ScheduledReportLog (ReportScheduleId, ReportRef, DateTimeGenerated, Status)
        VALUES (bigScheduledID, UUID(), dtLastGeneratedDateTime, 'Generated');
    END IF;
END //

-- The runs of an organisation's scheduled reports, of one schedule and one run reference when
-- given (0 or empty: all), latest first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetScheduledReportLog(bigReportScheduleID BIGINT, uiReportRef VARCHAR(36),
    bigOrganizationID BIGINT)
BEGIN
    SELECT g.LogId, g.ReportScheduleId, g.ReportRef, g.DateTimeGenerated, g.Status, g.FileName,
           t.ReportTypeName
    FROM ScheduledReportLog g
    JOIN ScheduledReports s ON s.ReportScheduleId = g.ReportScheduleId
    JOIN ReportTypes t ON t.ReportTypesId = s.ReportTypesId
    WHERE (COALESCE(bigOrganizationID, 0) = 0 OR s.OrganizationId = bigOrganizationID)
      AND (COALESCE(bigReportScheduleID, 0) = 0 OR g.ReportScheduleId = bigReportScheduleID)
      AND (COALESCE(uiReportRef, '') = '' OR g.ReportRef = uiReportRef)
    ORDER BY g.DateTimeGenerated DESC, g.LogId DESC;
END //

DELIMITER ;
