-- Procedures called by ConfigurationFacade.FleetAndRouteAssignments.cs.
DELIMITER //

-- IntFlag 1 gives the user of that name the key (iButton) BigIntIbuttonId; any other flag is the
-- duplicate check: the users who already have that name.
CREATE OR REPLACE PROCEDURE rvlf_sp_AssignKeys(BigIntIbuttonId VARCHAR(50), vcUserName VARCHAR(50), IntFlag INT)
BEGIN
    IF IntFlag = 1 THEN
        UPDATE Users SET IButtonId = BigIntIbuttonId WHERE UserName = vcUserName;
    ELSE
        SELECT UserId, UserName, IButtonId FROM Users WHERE UserName = vcUserName;
    END IF;
END //

-- IntFlag 1 saves a template (a new one when IntReleaseTemplateId is 0, else that one);
-- 2 lists the templates (only IntReleaseTemplateId when given); 3 finds templates of that name.
CREATE OR REPLACE PROCEDURE rvlf_sp_InsertSelectTemplate(vcTemplateName VARCHAR(100), vcTemplate TEXT,
    IntFlag INT, IntReleaseTemplateId BIGINT)
BEGIN
    IF IntFlag = 1 THEN
        IF IFNULL(IntReleaseTemplateId, 0) = 0 THEN
            INSERT INTO Templates (TemplateName, Template) VALUES (vcTemplateName, vcTemplate);
        ELSE
            UPDATE Templates SET TemplateName = vcTemplateName, Template = vcTemplate
            WHERE TemplateId = IntReleaseTemplateId;
        END IF;
    ELSEIF IntFlag = 2 THEN
        SELECT TemplateId, TemplateName, Template FROM Templates
        WHERE IFNULL(IntReleaseTemplateId, 0) = 0 OR TemplateId = IntReleaseTemplateId
        ORDER BY TemplateName;
    ELSE
        SELECT TemplateId, TemplateName FROM Templates WHERE TemplateName = vcTemplateName;
    END IF;
END //

-- The user of an open login session, with the details the pages keep in their view state.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetLoginUserDetails(SessionId VARCHAR(100))
BEGIN
    SELECT l.LoginId, u.UserId, u.UserName, u.FirstName, u.LastName,
           IFNULL(l.OrganizationId, u.OrganizationId) AS OrgId, o.OrganizationName, u.UserGroupId,
           u.IsTalmelinAdmin, u.DefaultFleetId AS DefaultFleetID, u.UserLang, o.ResourceFileName,
           l.SessionId, l.LoginType AS Type, 0 AS HasPackageId, t.TitleName,
           o.OrganizationId AS CustomerID, o.OrganizationName AS CustomerName,
           o.DistanceUnit AS Distance, o.FuelUnit AS Fuel
    FROM UserLogins l
    JOIN Users u ON u.UserId = l.UserId
    JOIN Organizations o ON o.OrganizationId = IFNULL(l.OrganizationId, u.OrganizationId)
    LEFT JOIN Titles t ON t.TitleId = u.TitleId
    WHERE l.SessionId = SessionId AND l.DateTimeLogOff IS NULL
    ORDER BY l.LoginId DESC LIMIT 1;
END //

-- Records the session's login type and organisation: updates the open login of that session, or
-- starts one.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveUserLoginDetails(SessionId VARCHAR(100), Type VARCHAR(50), OrgId BIGINT)
BEGIN
    UPDATE UserLogins SET LoginType = Type, OrganizationId = OrgId
    WHERE UserLogins.SessionId = SessionId AND DateTimeLogOff IS NULL;
    IF ROW_COUNT() = 0 THEN
        INSERT INTO UserLogins (SessionId, OrganizationId, LoginType, DateTimeLogin)
        VALUES (SessionId, OrgId, Type, UTC_TIMESTAMP());
    END IF;
END //

-- Ends a login.
CREATE OR REPLACE PROCEDURE rvlf_sp_LogOffUser(bigLoginID BIGINT, dtLogOffDateTime DATETIME)
BEGIN
    UPDATE UserLogins SET DateTimeLogOff = dtLogOffDateTime WHERE LoginId = bigLoginID;
END //

-- bitType 1: the organisation's vehicles, else its drivers (RFID cards), that no route schedule holds within
-- the period.
CREATE OR REPLACE PROCEDURE rvlf_sp_Route_GetUnassignedVehiclesDrivers(bitType BOOLEAN, bigRouteId BIGINT,
    dtFromDateTime DATETIME, dtToDateTime DATETIME, bigOrganizationId BIGINT, bigQueryingUser BIGINT)
BEGIN
    IF bitType THEN
        SELECT v.BoxId, v.VehicleDescription FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
        WHERE f.OrganizationId = bigOrganizationId AND NOT EXISTS (
            SELECT 1 FROM RouteScheduleVehicles sv JOIN RouteSchedules s ON s.ScheduleId = sv.ScheduleId
            WHERE sv.BoxId = v.BoxId AND s.FromDateTime <= dtToDateTime AND s.ToDateTime >= dtFromDateTime)
        ORDER BY v.VehicleDescription;
    ELSE
        SELECT d.IButtonId AS DriverId, d.DriverName FROM RFIDDrivers d
        WHERE d.OrganizationId = bigOrganizationId AND NOT EXISTS (
            SELECT 1 FROM RouteScheduleDrivers sd JOIN RouteSchedules s ON s.ScheduleId = sd.ScheduleId
            WHERE sd.IButtonId = d.IButtonId AND s.FromDateTime <= dtToDateTime AND s.ToDateTime >= dtFromDateTime)
        ORDER BY d.DriverName;
    END IF;
END //

-- The vehicles of the fleet (all fleets of the organisation when the fleet is 0).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetRouteVehicles(bigFleetID BIGINT, bigOrganizationID BIGINT)
BEGIN
    SELECT v.BoxId, v.VehicleDescription, v.FleetId AS FleetID, f.FleetName
    FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationID AND (IFNULL(bigFleetID, 0) = 0 OR v.FleetId = bigFleetID)
    ORDER BY v.VehicleDescription;
END //

-- Takes the listed vehicles out of the fleet.
CREATE OR REPLACE PROCEDURE rvlf_sp_UnAssignFleetVehicle(bigFleetID BIGINT, bigOrganizationID BIGINT, vcVehicleIDs VARCHAR(4000))
BEGIN
    DELETE FROM FleetVehicles
    WHERE FleetId = bigFleetID AND FIND_IN_SET(BoxId, REPLACE(vcVehicleIDs, ' ', ''))
      AND FleetId IN (SELECT FleetId FROM Fleets WHERE OrganizationId = bigOrganizationID);
END //

-- bitIsAssigned 1: the fleet's vehicles (its own and those assigned to it); 0: the organisation's
-- other vehicles.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetFleetVehicles(bigFleetID BIGINT, bigOrganizationID BIGINT, bitIsAssigned BOOLEAN)
BEGIN
    SELECT v.BoxId, v.VehicleDescription, v.CustomerName
    FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationID
      AND (v.FleetId = bigFleetID OR EXISTS (SELECT 1 FROM FleetVehicles fv WHERE fv.FleetId = bigFleetID AND fv.BoxId = v.BoxId))
          = IFNULL(bitIsAssigned, 0)
    ORDER BY v.VehicleDescription;
END //

-- Assigns the listed vehicles of the organisation to the fleet.
CREATE OR REPLACE PROCEDURE rvlf_sp_AssignVehicles(bigFleetID BIGINT, bigAssignedBy BIGINT, dtAssignedDate DATETIME,
    bigOrganizationID BIGINT, vcVehicleIDs VARCHAR(4000))
BEGIN
    INSERT IGNORE INTO FleetVehicles (FleetId, BoxId, AssignedBy, DateTimeAssigned)
    SELECT bigFleetID, v.BoxId, bigAssignedBy, dtAssignedDate
    FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationID AND FIND_IN_SET(v.BoxId, REPLACE(vcVehicleIDs, ' ', ''));
END //

-- bitIsAssigned 1: the users assigned to the fleet; 0: the organisation's other users.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetFleetUsers(bigFleetID BIGINT, bigOrganizationID BIGINT, bitIsAssigned BOOLEAN, intUserid BIGINT)
BEGIN
    SELECT u.UserId, u.UserName, u.FirstName, u.LastName
    FROM Users u
    WHERE u.OrganizationId = bigOrganizationID
      AND EXISTS (SELECT 1 FROM FleetUsers fu WHERE fu.FleetId = bigFleetID AND fu.UserId = u.UserId) = IFNULL(bitIsAssigned, 0)
    ORDER BY u.UserName;
END //

-- Assigns the listed users of the organisation to the fleet.
CREATE OR REPLACE PROCEDURE rvlf_sp_AssignUsers(bigFleetID BIGINT, bigAssignedBy BIGINT, dtAssignedDate DATETIME,
    bigOrganizationID BIGINT, vcUserIDs VARCHAR(4000))
BEGIN
    INSERT IGNORE INTO FleetUsers (FleetId, UserId, AssignedBy, DateTimeAssigned)
    SELECT bigFleetID, UserId, bigAssignedBy, dtAssignedDate FROM Users
    WHERE OrganizationId = bigOrganizationID AND FIND_IN_SET(UserId, REPLACE(vcUserIDs, ' ', ''));
END //

-- Takes the listed users out of the fleet.
CREATE OR REPLACE PROCEDURE rvlf_sp_UnAssignFleetUser(bigFleetID BIGINT, vcUserIDs VARCHAR(4000))
BEGIN
    DELETE FROM FleetUsers WHERE FleetId = bigFleetID AND FIND_IN_SET(UserId, REPLACE(vcUserIDs, ' ', ''));
END //

-- Schedules the route for the listed vehicles and drivers (RFID card ids) over the period.
CREATE OR REPLACE PROCEDURE rvlf_sp_AssignRoute_Vehicles_Drivers(bigRouteId BIGINT, dtFromDateTime DATETIME,
    dtToDateTime DATETIME, vcVehicleIDs VARCHAR(4000), vcDriverIDs VARCHAR(4000), bigAssignedBy BIGINT,
    Frequency VARCHAR(20), WeekDays VARCHAR(50), DayOfMonth VARCHAR(50), dtAssignedDate DATETIME)
BEGIN
    DECLARE nScheduleId BIGINT;
    INSERT INTO RouteSchedules (RouteId, FromDateTime, ToDateTime, Frequency, WeekDays, DayOfMonth, OrganizationId,
        AssignedBy, DateTimeAssigned)
    SELECT RouteId, dtFromDateTime, dtToDateTime, Frequency, WeekDays, DayOfMonth, OrganizationId, bigAssignedBy, dtAssignedDate
    FROM Routes WHERE RouteId = bigRouteId;
    SET nScheduleId = LAST_INSERT_ID();
    INSERT INTO RouteScheduleVehicles (ScheduleId, BoxId)
    SELECT nScheduleId, BoxId FROM Vehicles WHERE FIND_IN_SET(BoxId, REPLACE(IFNULL(vcVehicleIDs, ''), ' ', ''));
    INSERT INTO RouteScheduleDrivers (ScheduleId, IButtonId)
    SELECT nScheduleId, IButtonId FROM RFIDDrivers WHERE FIND_IN_SET(IButtonId, REPLACE(IFNULL(vcDriverIDs, ''), ' ', ''));
END //

-- The route schedules of the user's organisation (only Scheduleid when given, not 0), with their
-- vehicles and drivers; Operation 1 keeps only those not yet ended.
CREATE OR REPLACE PROCEDURE rvlf_sp_AssignRoute(Scheduleid BIGINT, bigQueryingUser BIGINT, Operation BOOLEAN)
BEGIN
    SELECT s.ScheduleId, s.RouteId, r.RouteName, s.FromDateTime, s.ToDateTime, s.Frequency, s.WeekDays, s.DayOfMonth,
           (SELECT GROUP_CONCAT(sv.BoxId ORDER BY sv.BoxId) FROM RouteScheduleVehicles sv WHERE sv.ScheduleId = s.ScheduleId) AS VehicleIDs,
           (SELECT GROUP_CONCAT(v.VehicleDescription ORDER BY sv.BoxId SEPARATOR ', ') FROM RouteScheduleVehicles sv
            JOIN Vehicles v ON v.BoxId = sv.BoxId WHERE sv.ScheduleId = s.ScheduleId) AS Vehicles,
           (SELECT GROUP_CONCAT(sd.IButtonId ORDER BY sd.IButtonId) FROM RouteScheduleDrivers sd WHERE sd.ScheduleId = s.ScheduleId) AS DriverIDs,
           (SELECT GROUP_CONCAT(d.DriverName ORDER BY sd.IButtonId SEPARATOR ', ') FROM RouteScheduleDrivers sd
            JOIN RFIDDrivers d ON d.IButtonId = sd.IButtonId WHERE sd.ScheduleId = s.ScheduleId) AS Drivers
    FROM RouteSchedules s
    JOIN Routes r ON r.RouteId = s.RouteId
    JOIN Users u ON u.UserId = bigQueryingUser AND u.OrganizationId = r.OrganizationId
    WHERE (IFNULL(Scheduleid, 0) = 0 OR s.ScheduleId = Scheduleid)
      AND (NOT IFNULL(Operation, 0) OR s.ToDateTime >= UTC_TIMESTAMP())
    ORDER BY s.ScheduleId;
END //

-- Those of the listed vehicles that another route's schedule already holds within the period.
CREATE OR REPLACE PROCEDURE rvlf_sp_checkEnggedVehicle(bigRouteId BIGINT, dtFromDateTime DATETIME, dtToDateTime DATETIME,
    vcVehicleIDs VARCHAR(4000), bigAssignedBy BIGINT, Frequency VARCHAR(20), WeekDays VARCHAR(50), DayOfMonth VARCHAR(50))
BEGIN
    SELECT v.BoxId, v.VehicleDescription, s.RouteId, r.RouteName, s.FromDateTime, s.ToDateTime
    FROM RouteScheduleVehicles sv
    JOIN RouteSchedules s ON s.ScheduleId = sv.ScheduleId
    JOIN Routes r ON r.RouteId = s.RouteId
    JOIN Vehicles v ON v.BoxId = sv.BoxId
    WHERE FIND_IN_SET(sv.BoxId, REPLACE(vcVehicleIDs, ' ', '')) AND s.RouteId <> bigRouteId
      AND s.FromDateTime <= dtToDateTime AND s.ToDateTime >= dtFromDateTime
    ORDER BY v.BoxId;
END //

-- Schedules the route for the listed vehicles of the fleet (the text dates stand in for missing
-- ones).
CREATE OR REPLACE PROCEDURE rvlf_sp_AssignRouteVehicles(bigRouteID BIGINT, dtFromDate DATETIME, dtToDate DATETIME,
    ScheduleType VARCHAR(20), bigOrganizationID BIGINT, bigFleetID BIGINT, bigAssignedBy BIGINT, dtAssignedDate DATETIME,
    vcFromDate VARCHAR(30), vcToDate VARCHAR(30), vcVehicleIDs VARCHAR(4000))
BEGIN
    INSERT INTO RouteSchedules (RouteId, FromDateTime, ToDateTime, ScheduleType, OrganizationId, FleetId, AssignedBy, DateTimeAssigned)
    VALUES (bigRouteID, IFNULL(dtFromDate, vcFromDate), IFNULL(dtToDate, vcToDate), ScheduleType, bigOrganizationID,
            bigFleetID, bigAssignedBy, dtAssignedDate);
    INSERT INTO RouteScheduleVehicles (ScheduleId, BoxId)
    SELECT LAST_INSERT_ID(), BoxId FROM Vehicles WHERE FIND_IN_SET(BoxId, REPLACE(vcVehicleIDs, ' ', ''));
END //

-- Saves a fleet (a new one when bigFleetID is not sent) and its notification list, the XML of a
-- table of Email rows (one Notifications row of owner type Fleet each).
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdateFleet(bigFleetID BIGINT, vcFleetName VARCHAR(100), bigOrganizationId BIGINT,
    vcDescription VARCHAR(200), intTimeZone INT, bitNotify BOOLEAN, bitWarning BOOLEAN, bitCritical BOOLEAN,
    bigProcessedBy BIGINT, dtProcessedDateTime DATETIME, tblNotificationsList TEXT, vcPowerplantRating VARCHAR(50),
    vcRatingOfHVREquip VARCHAR(50), tintControllerType SMALLINT)
BEGIN
    DECLARE nFleetId BIGINT DEFAULT bigFleetID;
    DECLARE vEmails TEXT;
    IF nFleetId IS NULL THEN
        INSERT INTO Fleets (OrganizationId, FleetName) VALUES (bigOrganizationId, vcFleetName);
        SET nFleetId = LAST_INSERT_ID();
    END IF;
    UPDATE Fleets SET FleetName = vcFleetName, Description = vcDescription, TimeZone = intTimeZone,
        IsNotify = bitNotify, IsWarning = bitWarning, IsCritical = bitCritical, PowerplantRating = vcPowerplantRating,
        RatingOfHVREquip = vcRatingOfHVREquip, ControllerType = tintControllerType, ProcessedBy = bigProcessedBy,
        DateTimeProcessed = dtProcessedDateTime
    WHERE FleetId = nFleetId AND OrganizationId = bigOrganizationId;
    DELETE FROM Notifications WHERE OwnerType = 'Fleet' AND OwnerId = nFleetId;
    SET vEmails = TRIM(ExtractValue(IFNULL(tblNotificationsList, ''), '//Notification/Email'));
    WHILE vEmails <> '' DO
        INSERT INTO Notifications (OwnerType, OwnerId, Email) VALUES ('Fleet', nFleetId, SUBSTRING_INDEX(vEmails, ' ', 1));
        SET vEmails = TRIM(SUBSTRING(vEmails, LENGTH(SUBSTRING_INDEX(vEmails, ' ', 1)) + 1));
    END WHILE;
END //

-- The user groups of the organisation.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAllUserGroups(bigOrganizationId BIGINT)
BEGIN
    SELECT UserGroupId, UserGroupName FROM UserGroups WHERE OrganizationId = bigOrganizationId ORDER BY UserGroupName;
END //

-- bitAll 1: every partner of the type (bitType 1 resellers); else the partner bigPartnerId's name
-- (bitType 0) or address (bitType 1).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetPartnerDetails(bigPartnerId BIGINT, bitType BOOLEAN, bitAll BOOLEAN)
BEGIN
    IF bitAll THEN
        SELECT PartnerId, PartnerName, IsReseller, ContactPerson, Email, Phone FROM Partners
        WHERE IsReseller = IFNULL(bitType, 0) ORDER BY PartnerName;
    ELSEIF bitType THEN
        SELECT PartnerId, Address FROM Partners WHERE PartnerId = bigPartnerId;
    ELSE
        SELECT PartnerId, PartnerName FROM Partners WHERE PartnerId = bigPartnerId;
    END IF;
END //

-- The documents uploaded for a vehicle.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetUploadedVehiclesDocs(bigVehicleID BIGINT)
BEGIN
    SELECT DocumentId, BoxId, DocumentName, FilePath, UploadedBy, DateTimeUploaded
    FROM VehicleDocuments WHERE BoxId = bigVehicleID ORDER BY DateTimeUploaded DESC;
END //

-- The students of an organisation, by Mode: 1 the student StudentMasterID (every student when 0);
-- 2 deletes the students of a comma list (also the student import of ConfigurationFacade.SchoolsAndVendors);
-- 3 adds a student (the next StudentMasterID when none is given), 4 updates one; 5 Result: how many
-- other students have StudentID; 6 sets Active; 7 Result: how many other students have RFID;
-- 8 RFID_Existence: how many students have RFID; 9 sets AllowmobAccess of a parent's students.
CREATE OR REPLACE PROCEDURE rvlf_SP_GetStudentInfo(Mode INT, StudentMasterID VARCHAR(4000), OrganizationID BIGINT,
    StudentID VARCHAR(50), StudentFirstName VARCHAR(100), StudentMiddleName VARCHAR(100), StudentLastName VARCHAR(100),
    FleetName VARCHAR(100), SchoolID BIGINT, Grade VARCHAR(20), Gender VARCHAR(10), GuardianFirstName VARCHAR(100),
    Relationship VARCHAR(50), ContactNo VARCHAR(50), AlternateContactNo VARCHAR(50), EmailAddress VARCHAR(100),
    LandmarkName VARCHAR(100), PickupTime VARCHAR(20), DropOffTime VARCHAR(20), AddressLine1 VARCHAR(200),
    AddressLine2 VARCHAR(200), City VARCHAR(100), Region VARCHAR(100), Street VARCHAR(100), Country VARCHAR(100),
    ModifiedDate DATETIME, ModifiedBy BIGINT, CreatedBy BIGINT, CreatedDateTime DATETIME, FutureUse1 VARCHAR(200),
    FutureUse2 VARCHAR(200), FutureUse3 VARCHAR(200), Active BOOLEAN, StationID BIGINT, RFID VARCHAR(50),
    SMSSettings VARCHAR(50), GeozoneId BIGINT, ParentUserId BIGINT, AllowmobAccess BOOLEAN)
BEGIN
    DECLARE masterId BIGINT DEFAULT IF(StudentMasterID REGEXP '^[0-9]+$', CAST(StudentMasterID AS UNSIGNED), NULL);
    IF Mode = 1 THEN
        SELECT s.StudentMasterID, s.StudentID, s.StudentFirstName, s.StudentMiddleName, s.StudentLastName, s.FleetName,
               s.SchoolID, sc.SchoolName, s.StationID, st.StationName, s.Grade, s.Gender, s.GuardianFirstName,
               s.Relationship, s.ContactNo, s.AlternateContactNo, s.EmailAddress, s.LandmarkName, s.PickupTime,
               s.DropOffTime, s.AddressLine1, s.AddressLine2, s.Street, s.City, s.Region, s.Country, s.RFID,
               s.SMSSettings, s.GeozoneId, s.Active, s.ParentUserId, s.AllowmobAccess, s.OrganizationID
        FROM rvlfStudentMaster s
        LEFT JOIN rvlfSchoolMaster sc ON sc.SchoolID = s.SchoolID
        LEFT JOIN Stations st ON st.StationID = s.StationID
        WHERE s.OrganizationID = OrganizationID AND (IFNULL(masterId, 0) = 0 OR s.StudentMasterID = masterId)
        ORDER BY s.StudentFirstName, s.StudentMasterID;
    ELSEIF Mode = 2 THEN
        DELETE FROM rvlfStudentMaster
        WHERE FIND_IN_SET(rvlfStudentMaster.StudentMasterID, REPLACE(StudentMasterID, ' ', ''))
          AND rvlfStudentMaster.OrganizationID = OrganizationID;
    ELSEIF Mode = 3 THEN
        INSERT INTO rvlfStudentMaster (StudentMasterID, StudentID, StudentFirstName, StudentMiddleName, StudentLastName,
            FleetName, SchoolID, StationID, Grade, Gender, GuardianFirstName, Relationship, ContactNo,
            AlternateContactNo, EmailAddress, LandmarkName, PickupTime, DropOffTime, AddressLine1, AddressLine2,
            Street, City, Region, Country, RFID, OrganizationID, Active, SMSSettings, GeozoneId, FutureUse1,
            FutureUse2, FutureUse3, CreatedBy, CreatedDateTime)
        SELECT IF(IFNULL(masterId, 0) = 0, IFNULL(MAX(m.StudentMasterID), 0) + 1, masterId), StudentID,
            StudentFirstName, StudentMiddleName, StudentLastName, FleetName, NULLIF(SchoolID, 0), NULLIF(StationID, 0),
            Grade, Gender, GuardianFirstName, Relationship, ContactNo, AlternateContactNo, EmailAddress, LandmarkName,
            PickupTime, DropOffTime, AddressLine1, AddressLine2, Street, City, Region, Country, RFID, OrganizationID,
            IFNULL(Active, 1), SMSSettings, NULLIF(GeozoneId, 0), FutureUse1, FutureUse2, FutureUse3, CreatedBy,
            IFNULL(CreatedDateTime, UTC_TIMESTAMP())
        FROM rvlfStudentMaster m;
    ELSEIF Mode = 4 THEN
        UPDATE rvlfStudentMaster s SET s.StudentID = StudentID, s.StudentFirstName = StudentFirstName,
            s.StudentMiddleName = StudentMiddleName, s.StudentLastName = StudentLastName, s.FleetName = FleetName,
            s.SchoolID = NULLIF(SchoolID, 0), s.StationID = NULLIF(StationID, 0), s.Grade = Grade, s.Gender = Gender,
            s.GuardianFirstName = GuardianFirstName, s.Relationship = Relationship, s.ContactNo = ContactNo,
            s.AlternateContactNo = AlternateContactNo, s.EmailAddress = EmailAddress, s.LandmarkName = LandmarkName,
            s.PickupTime = PickupTime, s.DropOffTime = DropOffTime, s.AddressLine1 = AddressLine1,
            s.AddressLine2 = AddressLine2, s.Street = Street, s.City = City, s.Region = Region, s.Country = Country,
            s.RFID = RFID, s.Active = IFNULL(Active, s.Active), s.SMSSettings = SMSSettings,
            s.GeozoneId = NULLIF(GeozoneId, 0), s.FutureUse1 = FutureUse1, s.FutureUse2 = FutureUse2,
            s.FutureUse3 = FutureUse3, s.ModifiedBy = ModifiedBy, s.ModifiedDate = IFNULL(ModifiedDate, UTC_TIMESTAMP())
        WHERE s.StudentMasterID = masterId AND s.OrganizationID = OrganizationID;
    ELSEIF Mode = 5 THEN
        SELECT COUNT(*) AS Result FROM rvlfStudentMaster s
        WHERE s.StudentID = StudentID AND s.StudentMasterID <> IFNULL(masterId, 0);
    ELSEIF Mode = 6 THEN
        UPDATE rvlfStudentMaster s SET s.Active = IFNULL(Active, 0)
        WHERE s.StudentMasterID = masterId AND s.OrganizationID = OrganizationID;
    ELSEIF Mode = 7 THEN
        SELECT COUNT(*) AS Result FROM rvlfStudentMaster s
        WHERE s.RFID = RFID AND s.StudentMasterID <> IFNULL(masterId, 0);
    ELSEIF Mode = 8 THEN
        SELECT COUNT(*) AS RFID_Existence FROM rvlfStudentMaster s WHERE s.RFID = RFID;
    ELSEIF Mode = 9 THEN
        UPDATE rvlfStudentMaster s SET s.AllowmobAccess = IFNULL(AllowmobAccess, 0)
        WHERE s.ParentUserId = ParentUserId AND s.OrganizationID = OrganizationID;
    END IF;
END //

-- The schools of an organisation, by Mode: 1 the school SchoolID (every school when 0); 2 deletes the
-- schools of a comma list; 3 adds a school (the next SchoolID when none is given), 4 updates one;
-- 5 Result: how many schools have SchoolID; 6 Result: how many other schools (of the organisation,
-- when given) have SchoolName; 7 checks a delete: the listed schools with their students.
CREATE OR REPLACE PROCEDURE rvlf_SP_GetSchoolInfo(Mode INT, SchoolID VARCHAR(4000), OrganizationID BIGINT,
    SchoolName VARCHAR(100), FleetName VARCHAR(100), StationID BIGINT, StartTime VARCHAR(20), EndTime VARCHAR(20),
    AddressLine1 VARCHAR(200), AddressLine2 VARCHAR(200), City VARCHAR(100), Street VARCHAR(100), Region VARCHAR(100),
    Country VARCHAR(100), ModifiedBy BIGINT, CreatedBy BIGINT, GeozoneId BIGINT, WaitingTime VARCHAR(20),
    MobileNo VARCHAR(50), ReportingPerson VARCHAR(100))
BEGIN
    DECLARE schoolNo BIGINT DEFAULT IF(SchoolID REGEXP '^[0-9]+$', CAST(SchoolID AS UNSIGNED), NULL);
    IF Mode = 1 THEN
        SELECT s.SchoolID, s.SchoolName, s.StationID, st.StationName, s.FleetName, s.StartTime, s.EndTime,
               s.AddressLine1, s.AddressLine2, s.Street, s.City, s.Region, s.Country, s.GeozoneId, s.WaitingTime,
               s.MobileNo, s.ReportingPerson, s.OrganizationID
        FROM rvlfSchoolMaster s LEFT JOIN Stations st ON st.StationID = s.StationID
        WHERE s.OrganizationID = OrganizationID AND (IFNULL(schoolNo, 0) = 0 OR s.SchoolID = schoolNo)
        ORDER BY s.SchoolName;
    ELSEIF Mode = 2 THEN
        DELETE FROM rvlfSchoolMaster
        WHERE FIND_IN_SET(rvlfSchoolMaster.SchoolID, REPLACE(SchoolID, ' ', ''))
          AND rvlfSchoolMaster.OrganizationID = OrganizationID;
    ELSEIF Mode = 3 THEN
        INSERT INTO rvlfSchoolMaster (SchoolID, SchoolName, StationID, FleetName, StartTime, EndTime, AddressLine1,
            AddressLine2, Street, City, Region, Country, OrganizationID, GeozoneId, WaitingTime, MobileNo,
            ReportingPerson, CreatedBy)
        SELECT IF(IFNULL(schoolNo, 0) = 0, IFNULL(MAX(m.SchoolID), 0) + 1, schoolNo), SchoolName, NULLIF(StationID, 0),
            FleetName, StartTime, EndTime, AddressLine1, AddressLine2, Street, City, Region, Country, OrganizationID,
            NULLIF(GeozoneId, 0), WaitingTime, MobileNo, ReportingPerson, CreatedBy
        FROM rvlfSchoolMaster m;
    ELSEIF Mode = 4 THEN
        UPDATE rvlfSchoolMaster s SET s.SchoolName = SchoolName, s.StationID = NULLIF(StationID, 0),
            s.FleetName = FleetName, s.StartTime = StartTime, s.EndTime = EndTime, s.AddressLine1 = AddressLine1,
            s.AddressLine2 = AddressLine2, s.Street = Street, s.City = City, s.Region = Region, s.Country = Country,
            s.GeozoneId = NULLIF(GeozoneId, 0), s.WaitingTime = WaitingTime, s.MobileNo = MobileNo,
            s.ReportingPerson = ReportingPerson, s.ModifiedBy = ModifiedBy
        WHERE s.SchoolID = schoolNo AND s.OrganizationID = OrganizationID;
    ELSEIF Mode = 5 THEN
        SELECT COUNT(*) AS Result FROM rvlfSchoolMaster s WHERE s.SchoolID = schoolNo;
    ELSEIF Mode = 6 THEN
        SELECT COUNT(*) AS Result FROM rvlfSchoolMaster s
        WHERE s.SchoolName = SchoolName AND s.SchoolID <> IFNULL(schoolNo, 0)
          AND (OrganizationID IS NULL OR s.OrganizationID = OrganizationID);
    ELSEIF Mode = 7 THEN
        SELECT s.SchoolID, s.SchoolName,
               (SELECT COUNT(*) FROM rvlfStudentMaster st WHERE st.SchoolID = s.SchoolID) AS StudentCount
        FROM rvlfSchoolMaster s
        WHERE FIND_IN_SET(s.SchoolID, REPLACE(SchoolID, ' ', '')) AND s.OrganizationID = OrganizationID
        ORDER BY s.SchoolID;
    END IF;
END //

DELIMITER ;
