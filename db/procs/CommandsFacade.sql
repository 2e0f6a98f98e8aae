-- Procedures called by CommandsFacade.cs.
DELIMITER //

-- How to reach a device: its box id, address (ip:port) and installed system; by box id or vehicle id
-- (the vehicle is keyed by its box id). No row for a vehicle without an address.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetBoxCommInfo(bigVehicleID BIGINT, intBoxID BIGINT)
BEGIN
    SELECT v.BoxId AS BoxID, v.BoxId AS VehicleID, v.VehicleDescription, v.CommAddressValue,
           v.SystemInstalled, v.CommModeId
    FROM Vehicles v
    WHERE v.BoxId = COALESCE(NULLIF(intBoxID, 0), bigVehicleID) AND v.CommAddressValue <> '';
END //

-- The temperature and pressure ranges set for a device.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetParamRang(boxid BIGINT)
BEGIN
    SELECT * FROM ParamRanges r WHERE r.BoxId = boxid;
END //

-- The default scheduling properties of a command, with the device's address when a box is given.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetSchedulingOfCommandMaster(commandCode VARCHAR(20), boxId BIGINT)
BEGIN
    SELECT c.CommandCode, c.BoxCmdOutTypeCode, c.BoxcmdTypeDesc AS CommandName, c.PacketInfo, c.ExecutionType,
           c.NoofRetries, c.IsGarmin, v.BoxId, v.CommAddressValue
    FROM CommandTypes c
    LEFT JOIN Vehicles v ON v.BoxId = NULLIF(boxId, 0)
    WHERE c.CommandCode = commandCode;
END //

-- tiOpr 2 with a vehicle: the messages assigned to it, then the ones not assigned; otherwise the
-- organisation's messages (one when bigCannedId is given), by type and Garmin flag.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetPreCannedMsg(bigCannedId BIGINT, tiMsgType INT, bigVehId BIGINT,
    tiOpr INT, bigOrganizationID BIGINT, IsGarmin BOOLEAN)
BEGIN
    IF tiOpr = 2 AND bigVehId > 0 THEN
        SELECT m.CannedId, m.Message, m.MsgType, m.IsGarmin
        FROM PreCannedMessages m JOIN VehiclePreCannedMessages a ON a.CannedId = m.CannedId
        WHERE a.BoxId = bigVehId AND (NULLIF(tiMsgType, 0) IS NULL OR m.MsgType = tiMsgType)
          AND m.IsGarmin = IFNULL(IsGarmin, 0)
        ORDER BY m.CannedId;
        SELECT m.CannedId, m.Message, m.MsgType, m.IsGarmin
        FROM PreCannedMessages m
        WHERE m.OrganizationId = bigOrganizationID AND (NULLIF(tiMsgType, 0) IS NULL OR m.MsgType = tiMsgType)
          AND m.IsGarmin = IFNULL(IsGarmin, 0)
          AND m.CannedId NOT IN (SELECT a.CannedId FROM VehiclePreCannedMessages a WHERE a.BoxId = bigVehId)
        ORDER BY m.CannedId;
    ELSE
        SELECT m.CannedId, m.Message, m.MsgType, m.IsGarmin
        FROM PreCannedMessages m
        WHERE m.OrganizationId = bigOrganizationID AND (NULLIF(bigCannedId, 0) IS NULL OR m.CannedId = bigCannedId)
          AND (NULLIF(tiMsgType, 0) IS NULL OR m.MsgType = tiMsgType)
          AND (IsGarmin IS NULL OR m.IsGarmin = IsGarmin)
        ORDER BY m.CannedId;
    END IF;
END //

-- The MDT users of an organisation, narrowed to one user (bigUserId) or one vehicle when given.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetMDTUsers(bigUserId BIGINT, bigVehId BIGINT, bigOrganizationId BIGINT, tiOpr INT)
BEGIN
    SELECT u.MDTUserRowId AS UserId, u.MDTUserId, u.MDTUserName, u.MDTUserPassword, u.BoxId,
           v.VehicleDescription
    FROM MDTUsers u LEFT JOIN Vehicles v ON v.BoxId = u.BoxId
    WHERE u.OrganizationId = bigOrganizationId
      AND (NULLIF(bigUserId, 0) IS NULL OR u.MDTUserRowId = bigUserId)
      AND (NULLIF(bigVehId, 0) IS NULL OR u.BoxId = bigVehId)
    ORDER BY u.MDTUserId;
END //

-- tiOprType 1 adds an MDT user, 2 updates user bigUserId, 3 deletes it. Without bigUserId and
-- bigOrganizationId (ConfigurationFacade.SeverityAndStudents), the user is the vehicle's one of id vcMDTUserId and the
-- organisation the vehicle's.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveMDTUserTable(tiOprType INT, bigVehId BIGINT, vcMDTUserId VARCHAR(50),
    vcMDTUserName VARCHAR(100), vcMDTUserPassword VARCHAR(100), bigUserId BIGINT, bigOrganizationId BIGINT)
BEGIN
    IF tiOprType = 1 THEN
        INSERT INTO MDTUsers (OrganizationId, BoxId, MDTUserId, MDTUserName, MDTUserPassword)
        VALUES (IFNULL(bigOrganizationId, (SELECT f.OrganizationId FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
                                           WHERE v.BoxId = bigVehId)),
                NULLIF(bigVehId, 0), vcMDTUserId, vcMDTUserName, vcMDTUserPassword);
    ELSEIF tiOprType = 2 THEN
        UPDATE MDTUsers SET BoxId = NULLIF(bigVehId, 0), MDTUserId = vcMDTUserId, MDTUserName = vcMDTUserName,
               MDTUserPassword = vcMDTUserPassword
        WHERE IF(bigUserId IS NULL, BoxId = bigVehId AND MDTUserId = vcMDTUserId,
                 MDTUserRowId = bigUserId AND OrganizationId = bigOrganizationId);
    ELSE
        DELETE FROM MDTUsers
        WHERE IF(bigUserId IS NULL, BoxId = bigVehId AND MDTUserId = vcMDTUserId,
                 MDTUserRowId = bigUserId AND OrganizationId = bigOrganizationId);
    END IF;
END //

-- operation 1 assigns the RFID drivers of the comma list to the vehicle, any other unassigns them.
CREATE OR REPLACE PROCEDURE rvlf_sp_AssignRFIDDriversToVehicles(bigVehicleID BIGINT, bigIButtonIDs VARCHAR(4000),
    bigOrganizationID BIGINT, bigQueryingUser BIGINT, operation INT, IsCmdPage BOOLEAN)
BEGIN
    IF operation = 1 THEN
        INSERT IGNORE INTO VehicleRFIDDrivers (BoxId, IButtonId)
        SELECT bigVehicleID, d.IButtonId FROM RFIDDrivers d
        WHERE d.OrganizationId = bigOrganizationID AND FIND_IN_SET(d.IButtonId, bigIButtonIDs);
    ELSE
        DELETE FROM VehicleRFIDDrivers WHERE BoxId = bigVehicleID AND FIND_IN_SET(IButtonId, bigIButtonIDs);
    END IF;
END //

-- Records which APN (provider setting) a device now uses.
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdateBoxSettingsForAPN(BoxId BIGINT, CommModeId BIGINT)
BEGIN
    UPDATE Vehicles v SET v.CommModeId = CommModeId WHERE v.BoxId = BoxId;
END //

-- Result 0 when no other MDT user of the organisation has this id (when vcMDTUserId is given), or no
-- other message of the same type and Garmin flag has this text; otherwise the number found.
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckMDTUserId(bigUserId BIGINT, vcMDTUserId VARCHAR(50), vcMsg VARCHAR(500),
    bigMsgId BIGINT, bitMsgType INT, bigOrganizationId BIGINT, IsGarmin BOOLEAN)
BEGIN
    IF IFNULL(vcMDTUserId, '') <> '' THEN
        SELECT COUNT(*) AS Result FROM MDTUsers u
        WHERE u.OrganizationId = bigOrganizationId AND u.MDTUserId = vcMDTUserId
          AND (NULLIF(bigUserId, 0) IS NULL OR u.MDTUserRowId <> bigUserId);
    ELSE
        SELECT COUNT(*) AS Result FROM PreCannedMessages m
        WHERE m.OrganizationId = bigOrganizationId AND m.Message = vcMsg
          AND (bitMsgType IS NULL OR m.MsgType = bitMsgType) AND m.IsGarmin = IFNULL(IsGarmin, 0)
          AND (NULLIF(bigMsgId, 0) IS NULL OR m.CannedId <> bigMsgId);
    END IF;
END //

-- Deletes message bigCannedId (and its assignments) when bitIsDelete, else updates it, or adds a
-- new one when no id is given.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveUpdateAndDeletePreCanMsgs(bigCannedId BIGINT, vcMsg VARCHAR(500),
    bitIsDelete BOOLEAN, tiMsgType INT, bigOrganizationID BIGINT, IsGarmin BOOLEAN)
BEGIN
    IF bitIsDelete THEN
        DELETE FROM VehiclePreCannedMessages WHERE CannedId = bigCannedId;
        DELETE FROM PreCannedMessages WHERE CannedId = bigCannedId AND OrganizationId = bigOrganizationID;
    ELSEIF NULLIF(bigCannedId, 0) IS NOT NULL THEN
        UPDATE PreCannedMessages SET Message = vcMsg, MsgType = IFNULL(NULLIF(tiMsgType, 0), MsgType)
        WHERE CannedId = bigCannedId AND OrganizationId = bigOrganizationID;
    ELSE
        INSERT INTO PreCannedMessages (OrganizationId, MsgType, Message, IsGarmin)
        VALUES (bigOrganizationID, IFNULL(NULLIF(tiMsgType, 0), 1), vcMsg, IFNULL(IsGarmin, 0));
    END IF;
END //

-- tiOprType 1 assigns the messages of the comma list (or the one message intPrecannedMsgId, which
-- ConfigurationFacade.SeverityAndStudents sends without an organisation) to the vehicle, any other unassigns them.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveMDTMessageTable(tiOprType INT, bigVehId BIGINT, tiMsgType INT,
    vcPrecannedMsgId VARCHAR(4000), bigOrganizationId BIGINT, isGarmin BOOLEAN, intPrecannedMsgId BIGINT)
BEGIN
    DECLARE ids VARCHAR(4000) DEFAULT IFNULL(vcPrecannedMsgId, intPrecannedMsgId);
    IF tiOprType = 1 THEN
        INSERT IGNORE INTO VehiclePreCannedMessages (BoxId, CannedId)
        SELECT bigVehId, m.CannedId FROM PreCannedMessages m
        WHERE (bigOrganizationId IS NULL OR m.OrganizationId = bigOrganizationId) AND FIND_IN_SET(m.CannedId, ids);
    ELSE
        DELETE FROM VehiclePreCannedMessages
        WHERE BoxId = bigVehId AND FIND_IN_SET(CannedId, ids);
    END IF;
END //

-- Deletes schedule bigSchedulingId when bitIsDelete, else updates it, or adds a new schedule when
-- no id is given (dates sent empty arrive as 1900-01-01 and are stored as NULL).
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveAndUpdateAndDeleteSchedulingOfCommands(bitIsDelete BOOLEAN,
    bigSchedulingId BIGINT, vcCommandCode VARCHAR(20), vcPacketInfo VARCHAR(200), dtEffectiveFrom DATETIME,
    dtEffectiveTo DATETIME, tintExecutionType INT, tintNoofRetries INT, bigUserId BIGINT, bigOrganizationId BIGINT,
    bigVehicleId BIGINT, vcExecutionOn VARCHAR(100), bigFleetId BIGINT, bigBoxid BIGINT,
    VIcurveValue INT, Percent INT, Count INT, ControllerID INT)
BEGIN
    DECLARE fromDate DATETIME DEFAULT IF(dtEffectiveFrom < '1901-01-01', NULL, dtEffectiveFrom);
    DECLARE toDate DATETIME DEFAULT IF(dtEffectiveTo < '1901-01-01', NULL, dtEffectiveTo);
    IF bitIsDelete THEN
        DELETE FROM CommandSchedules WHERE SchedulingId = bigSchedulingId AND OrganizationId = bigOrganizationId;
    ELSEIF NULLIF(bigSchedulingId, 0) IS NOT NULL THEN
        UPDATE CommandSchedules SET CommandCode = vcCommandCode, PacketInfo = vcPacketInfo,
               EffectiveFrom = fromDate, EffectiveTo = toDate, ExecutionType = tintExecutionType,
               NoofRetries = tintNoofRetries, ExecutionOn = vcExecutionOn,
               BoxId = COALESCE(NULLIF(bigBoxid, 0), NULLIF(bigVehicleId, 0)), FleetId = NULLIF(bigFleetId, 0),
               VICurveValue = VIcurveValue, Percent = Percent, Count = Count, ControllerID = ControllerID
        WHERE SchedulingId = bigSchedulingId AND OrganizationId = bigOrganizationId;
    ELSE
        INSERT INTO CommandSchedules (OrganizationId, CommandCode, PacketInfo, EffectiveFrom, EffectiveTo,
               ExecutionType, NoofRetries, ExecutionOn, BoxId, FleetId, VICurveValue, Percent, Count,
               ControllerID, CreatedBy, DateTimeCreated)
        VALUES (bigOrganizationId, vcCommandCode, vcPacketInfo, fromDate, toDate, tintExecutionType,
               tintNoofRetries, vcExecutionOn, COALESCE(NULLIF(bigBoxid, 0), NULLIF(bigVehicleId, 0)),
               NULLIF(bigFleetId, 0), VIcurveValue, Percent, Count, ControllerID, NULLIF(bigUserId, 0), NOW());
    END IF;
END //

-- The organisation's command schedules, newest first (one when bigSchedulingId is given).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetSchedulingOfCommands(bigSchedulingId BIGINT, bigOrganizationId BIGINT)
BEGIN
    SELECT s.SchedulingId, s.CommandCode, c.BoxcmdTypeDesc AS CommandName, s.PacketInfo, s.EffectiveFrom, s.EffectiveTo,
           s.ExecutionType, s.NoofRetries, s.ExecutionOn, s.BoxId, v.VehicleDescription, s.FleetId,
           f.FleetName, s.VICurveValue, s.Percent, s.Count, s.ControllerID
    FROM CommandSchedules s
    LEFT JOIN CommandTypes c ON c.CommandCode = s.CommandCode
    LEFT JOIN Vehicles v ON v.BoxId = s.BoxId
    LEFT JOIN Fleets f ON f.FleetId = s.FleetId
    WHERE s.OrganizationId = bigOrganizationId
      AND (NULLIF(bigSchedulingId, 0) IS NULL OR s.SchedulingId = bigSchedulingId)
    ORDER BY s.SchedulingId DESC;
END //

-- The VI curves a schedule may use.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVICurve()
BEGIN
    SELECT VICurveId, VICurveName FROM VICurves ORDER BY VICurveId;
END //

-- The schedules of the organisation in force during the period, by vehicle or fleet when given.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetSchedulingDetails(bigVehicleId BIGINT, bigFleetId BIGINT,
    dtFromdateTime DATETIME, dtTodateTime DATETIME, bigOrganizationId BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT s.SchedulingId, s.CommandCode, c.BoxcmdTypeDesc AS CommandName, s.PacketInfo, s.EffectiveFrom, s.EffectiveTo,
           s.ExecutionType, s.NoofRetries, s.ExecutionOn, s.BoxId, v.VehicleDescription, s.FleetId
    FROM CommandSchedules s
    LEFT JOIN CommandTypes c ON c.CommandCode = s.CommandCode
    LEFT JOIN Vehicles v ON v.BoxId = s.BoxId
    WHERE s.OrganizationId = bigOrganizationId
      AND (NULLIF(bigVehicleId, 0) IS NULL OR s.BoxId = bigVehicleId)
      AND (NULLIF(bigFleetId, 0) IS NULL OR s.FleetId = bigFleetId OR v.FleetId = bigFleetId)
      AND (dtTodateTime IS NULL OR dtTodateTime < '1901-01-01' OR s.EffectiveFrom IS NULL OR s.EffectiveFrom <= dtTodateTime)
      AND (dtFromdateTime IS NULL OR dtFromdateTime < '1901-01-01' OR s.EffectiveTo IS NULL OR s.EffectiveTo >= dtFromdateTime)
    ORDER BY s.EffectiveFrom;
END //

-- The commands sent by a schedule during the period, by vehicle or fleet when given.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetScheduledHistory(bigVehicleId BIGINT, bigFleetId BIGINT,
    dtFromdateTime DATETIME, dtTodateTime DATETIME, bigOrganizationId BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT c.MessageId, c.BoxId, v.VehicleDescription, IFNULL(c.CommandCode, m.CommandCode) AS CommandCode,
           m.BoxcmdTypeDesc AS CommandName, c.DateTimeSent, c.CommandText, c.SchedulingId, u.UserName
    FROM SentCommands c
    JOIN Vehicles v ON v.BoxId = c.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    LEFT JOIN CommandTypes m ON m.BoxCmdOutTypeCode = c.BoxCmdOutTypeCode
    LEFT JOIN Users u ON u.UserId = c.UserId
    WHERE f.OrganizationId = bigOrganizationId AND c.IsScheduled = 1
      AND (NULLIF(bigVehicleId, 0) IS NULL OR c.BoxId = bigVehicleId)
      AND (NULLIF(bigFleetId, 0) IS NULL OR v.FleetId = bigFleetId)
      AND (dtFromdateTime IS NULL OR dtFromdateTime < '1901-01-01' OR c.DateTimeSent >= dtFromdateTime)
      AND (dtTodateTime IS NULL OR dtTodateTime < '1901-01-01' OR c.DateTimeSent <= dtTodateTime)
    ORDER BY c.DateTimeSent DESC;
END //

-- Every command sent out to the devices during the period, by vehicle or fleet when given.
CREATE OR REPLACE PROCEDURE rvlf_SP_GetHistoryOut(bigVehicleId BIGINT, bigFleetId BIGINT,
    dtFromdateTime DATETIME, dtTodateTime DATETIME, bigOrganizationId BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT c.MessageId, c.BoxId, v.VehicleDescription, IFNULL(c.CommandCode, m.CommandCode) AS CommandCode,
           m.BoxcmdTypeDesc AS CommandName, c.DateTimeSent, c.CommandText, c.IsScheduled, c.DateTimeAck, c.AckText,
           u.UserName
    FROM SentCommands c
    JOIN Vehicles v ON v.BoxId = c.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    LEFT JOIN CommandTypes m ON m.BoxCmdOutTypeCode = c.BoxCmdOutTypeCode
    LEFT JOIN Users u ON u.UserId = c.UserId
    WHERE f.OrganizationId = bigOrganizationId
      AND (NULLIF(bigVehicleId, 0) IS NULL OR c.BoxId = bigVehicleId)
      AND (NULLIF(bigFleetId, 0) IS NULL OR v.FleetId = bigFleetId)
      AND (dtFromdateTime IS NULL OR dtFromdateTime < '1901-01-01' OR c.DateTimeSent >= dtFromdateTime)
      AND (dtTodateTime IS NULL OR dtTodateTime < '1901-01-01' OR c.DateTimeSent <= dtTodateTime)
    ORDER BY c.DateTimeSent DESC;
END //

-- Hands out the vehicle's next MDT message id (1, 2, ...).
CREATE OR REPLACE PROCEDURE rvlf_sp_GenerateMDTMsgID(bigVehId BIGINT)
BEGIN
    INSERT INTO MDTMessageIds (BoxId, LastMsgId) VALUES (bigVehId, 1)
    ON DUPLICATE KEY UPDATE LastMsgId = LastMsgId + 1;
    SELECT BoxId, LastMsgId AS MsgID FROM MDTMessageIds WHERE BoxId = bigVehId;
END //

-- Operation 1 saves an MDT form message, 2 deletes the one with this title and code; then the
-- organisation's form messages (of the vehicle when given).
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveAndDeleteMDTFormMessages(vehID BIGINT, Title VARCHAR(100), MsgCode INT,
    MsgName VARCHAR(200), Userid BIGINT, Operation INT, OrgId BIGINT, typeId INT)
BEGIN
    IF Operation = 1 THEN
        INSERT INTO MDTFormMessages (OrganizationId, BoxId, Title, MsgCode, MsgName, TypeId, CreatedBy)
        VALUES (OrgId, NULLIF(vehID, 0), Title, MsgCode, MsgName, typeId, Userid);
    ELSEIF Operation = 2 THEN
        DELETE FROM MDTFormMessages
        WHERE OrganizationId = OrgId AND MDTFormMessages.Title = Title AND MDTFormMessages.MsgCode = MsgCode;
    END IF;
    SELECT m.FormMessageId, m.BoxId, m.Title, m.MsgCode, m.MsgName, m.TypeId
    FROM MDTFormMessages m
    WHERE m.OrganizationId = OrgId AND (NULLIF(vehID, 0) IS NULL OR m.BoxId = vehID)
    ORDER BY m.Title, m.MsgCode;
END //

-- The entries of a filter list: FlagType C the customers, S the sites of CustomerID, F the fleets
-- (the default fleet first); EnableAlloption puts an "All" entry (id 0) on top.
CREATE OR REPLACE PROCEDURE rvlf_sp_CustomerFilterddl(CustomerID BIGINT, SiteID BIGINT, OrgId BIGINT,
    UserID BIGINT, FlagType VARCHAR(20), defaultFleet BIGINT, EnableAlloption BOOLEAN)
BEGIN
    IF LEFT(FlagType, 1) = 'C' THEN
        SELECT 0 AS Id, 'All' AS Name FROM DUAL WHERE EnableAlloption
        UNION ALL
        SELECT * FROM (SELECT c.CustomerId, c.CustomerName FROM Customers c
                       WHERE c.OrganizationId = OrgId ORDER BY c.CustomerName) x;
    ELSEIF LEFT(FlagType, 1) = 'S' THEN
        SELECT 0 AS Id, 'All' AS Name FROM DUAL WHERE EnableAlloption
        UNION ALL
        SELECT * FROM (SELECT s.SiteId, s.SiteName FROM Sites s JOIN Customers c ON c.CustomerId = s.CustomerId
                       WHERE c.OrganizationId = OrgId AND (NULLIF(CustomerID, 0) IS NULL OR s.CustomerId = CustomerID)
                       ORDER BY s.SiteName) x;
    ELSE
        SELECT 0 AS Id, 'All' AS Name FROM DUAL WHERE EnableAlloption
        UNION ALL
        SELECT * FROM (SELECT f.FleetId, f.FleetName FROM Fleets f WHERE f.OrganizationId = OrgId
                       ORDER BY f.FleetId <> defaultFleet, f.FleetName) x;
    END IF;
END //

-- The commands a Garmin unit understands.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetGarminCommands()
BEGIN
    SELECT CommandCode, BoxCmdOutTypeCode, BoxcmdTypeDesc AS CommandName, PacketInfo FROM CommandTypes
    WHERE IsGarmin = 1 ORDER BY BoxcmdTypeDesc;
END //

-- Moves a schedule's window to start now, keeping its length, so it does not expire unsent.
CREATE OR REPLACE PROCEDURE rvlf_sp_rescheduleToExpireCommands(ScheduleID INT)
BEGIN
    UPDATE CommandSchedules
    SET EffectiveTo = NOW() + INTERVAL TIMESTAMPDIFF(SECOND, EffectiveFrom, EffectiveTo) SECOND,
        EffectiveFrom = NOW()
    WHERE SchedulingId = ScheduleID;
END //

-- Records a command sent to a device (its type found by the code the page sends, or the code itself
-- when numeric).
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdateCommandSent(intBoxID BIGINT, dtSentDateTime DATETIME, bigUserId BIGINT,
    tiPriority INT, tiBoxMsgOutCmdTypeId VARCHAR(20), vcCommInfo1 VARCHAR(50), siCommInfo2 VARCHAR(50),
    vcCustomProp VARCHAR(500), bigSequenceNum BIGINT, bitScheduled BOOLEAN)
BEGIN
    INSERT INTO SentCommands (BoxId, BoxCmdOutTypeCode, CommandCode, CommandText, UserId, DateTimeSent, Priority,
           CommInfo1, CommInfo2, SequenceNum, IsScheduled)
    VALUES (intBoxID, COALESCE((SELECT t.BoxCmdOutTypeCode FROM CommandTypes t WHERE t.CommandCode = tiBoxMsgOutCmdTypeId LIMIT 1),
                               IF(tiBoxMsgOutCmdTypeId REGEXP '^[0-9]+$', CAST(tiBoxMsgOutCmdTypeId AS INT), 0)),
           tiBoxMsgOutCmdTypeId, vcCustomProp, NULLIF(bigUserId, 0), dtSentDateTime, IFNULL(tiPriority, 0),
           vcCommInfo1, siCommInfo2, bigSequenceNum, IFNULL(bitScheduled, 0));
END //

-- APN (provider) settings: IntFlag 1 adds one, 2 updates BigIntCommModeId, 3 returns it, 4 returns
-- all, 5 returns those named vcProviderName (the duplicate check).
CREATE OR REPLACE PROCEDURE rvlf_sp_InsertUpdateSelectAPNSettings(BigIntCommModeId BIGINT,
    vcProviderName VARCHAR(100), vcDisplayName VARCHAR(100), vcDesc VARCHAR(200), vcAPNName VARCHAR(100),
    vcAPNHex VARCHAR(200), vcUser VARCHAR(100), vcUserHex VARCHAR(200), vcPwd VARCHAR(100),
    vcPwdHex VARCHAR(200), vcSystemInstalled VARCHAR(50), vcTotalChunks VARCHAR(10), IntFlag INT)
BEGIN
    IF IntFlag = 1 THEN
        INSERT INTO APNSettings (ProviderName, DisplayName, Description, APNName, APNHex, APNUser, APNUserHex,
               APNPassword, APNPasswordHex, SystemInstalled, TotalChunks)
        VALUES (vcProviderName, vcDisplayName, vcDesc, vcAPNName, vcAPNHex, vcUser, vcUserHex, vcPwd, vcPwdHex,
               vcSystemInstalled, vcTotalChunks);
    ELSEIF IntFlag = 2 THEN
        UPDATE APNSettings SET ProviderName = vcProviderName, DisplayName = vcDisplayName, Description = vcDesc,
               APNName = vcAPNName, APNHex = vcAPNHex, APNUser = vcUser, APNUserHex = vcUserHex,
               APNPassword = vcPwd, APNPasswordHex = vcPwdHex, SystemInstalled = vcSystemInstalled,
               TotalChunks = vcTotalChunks
        WHERE CommModeId = BigIntCommModeId;
    ELSE
        SELECT a.CommModeId, a.ProviderName, a.DisplayName, a.Description, a.APNName, a.APNHex, a.APNUser,
               a.APNUserHex, a.APNPassword, a.APNPasswordHex, a.SystemInstalled, a.TotalChunks
        FROM APNSettings a
        WHERE (IntFlag <> 3 OR a.CommModeId = BigIntCommModeId)
          AND (IntFlag <> 5 OR a.ProviderName = vcProviderName)
        ORDER BY a.ProviderName;
    END IF;
END //

DELIMITER ;
