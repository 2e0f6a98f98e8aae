-- Procedures called by ConfigurationFacade.VendorsAndUserGroups.cs.
DELIMITER //

-- Adds a scheduled vehicle request (no id) or changes it: the period, the service, the approval
-- (P, A or R), the pick-up point and each weekday's shift-in and shift-out time.
CREATE OR REPLACE PROCEDURE weldera_sp_SaveScheduledVehicleReq(bigRequisitionId BIGINT, bigEmployeeId BIGINT,
    dtRequisitionDate DATETIME, vcFromAddress VARCHAR(200), vcToAddress VARCHAR(200), intDistanceKM INT,
    vcRequisitionService VARCHAR(50), dtRequisitionFromDate DATETIME, dtRequisitionToDate DATETIME,
    vcPurpose VARCHAR(500), vcComments VARCHAR(500), cApproval CHAR(1),
    dtMondayShiftIn TIME, dtMondayShiftOut TIME, dtTuesdayShiftIn TIME, dtTuesdayShiftOut TIME,
    dtWednesdayShiftIn TIME, dtWednesdayShiftOut TIME, dtThursdayShiftIn TIME, dtThursdayShiftOut TIME,
    dtFridayShiftIn TIME, dtFridayShiftOut TIME, dtSaturdayShiftIn TIME, dtSaturdayShiftOut TIME,
    dtSundayShiftIn TIME, dtSundayShiftOut TIME, vcClosedComments VARCHAR(500), nuLatitude DOUBLE, nuLongitude DOUBLE)
BEGIN
    DECLARE cAction CHAR(1) DEFAULT IF(cApproval IN ('A', 'R'), cApproval, 'P');
    IF IFNULL(bigRequisitionId, 0) = 0 THEN
        INSERT INTO VehicleRequisitions (EmployeeId, IsScheduled, DateRequested, RequisitionDate, RequisitionToDate,
            RequisitionService, FromPlace, ToPlace, DistanceKM, Purpose, Comments, ManagerAction, ClosedComments,
            Latitude, Longitude, MondayShiftIn, MondayShiftOut, TuesdayShiftIn, TuesdayShiftOut, WednesdayShiftIn,
            WednesdayShiftOut, ThursdayShiftIn, ThursdayShiftOut, FridayShiftIn, FridayShiftOut, SaturdayShiftIn,
            SaturdayShiftOut, SundayShiftIn, SundayShiftOut)
        VALUES (bigEmployeeId, 1, dtRequisitionDate, DATE(dtRequisitionFromDate), DATE(dtRequisitionToDate),
            vcRequisitionService, vcFromAddress, vcToAddress, NULLIF(intDistanceKM, 0), vcPurpose, vcComments, cAction,
            vcClosedComments, nuLatitude, nuLongitude, dtMondayShiftIn, dtMondayShiftOut, dtTuesdayShiftIn,
            dtTuesdayShiftOut, dtWednesdayShiftIn, dtWednesdayShiftOut, dtThursdayShiftIn, dtThursdayShiftOut,
            dtFridayShiftIn, dtFridayShiftOut, dtSaturdayShiftIn, dtSaturdayShiftOut, dtSundayShiftIn, dtSundayShiftOut);
    ELSE
        UPDATE VehicleRequisitions q SET q.EmployeeId = bigEmployeeId, q.DateRequested = dtRequisitionDate,
            q.RequisitionDate = DATE(dtRequisitionFromDate), q.RequisitionToDate = DATE(dtRequisitionToDate),
            q.RequisitionService = vcRequisitionService, q.FromPlace = vcFromAddress, q.ToPlace = vcToAddress,
            q.DistanceKM = NULLIF(intDistanceKM, 0), q.Purpose = vcPurpose, q.Comments = vcComments,
            q.ManagerAction = cAction, q.ClosedComments = vcClosedComments, q.Latitude = nuLatitude,
            q.Longitude = nuLongitude, q.MondayShiftIn = dtMondayShiftIn, q.MondayShiftOut = dtMondayShiftOut,
            q.TuesdayShiftIn = dtTuesdayShiftIn, q.TuesdayShiftOut = dtTuesdayShiftOut,
            q.WednesdayShiftIn = dtWednesdayShiftIn, q.WednesdayShiftOut = dtWednesdayShiftOut,
            q.ThursdayShiftIn = dtThursdayShiftIn, q.ThursdayShiftOut = dtThursdayShiftOut,
            q.FridayShiftIn = dtFridayShiftIn, q.FridayShiftOut = dtFridayShiftOut,
            q.SaturdayShiftIn = dtSaturdayShiftIn, q.SaturdayShiftOut = dtSaturdayShiftOut,
            q.SundayShiftIn = dtSundayShiftIn, q.SundayShiftOut = dtSundayShiftOut
        WHERE q.RequisitionId = bigRequisitionId AND q.IsScheduled = 1;
    END IF;
END //

-- Result 1 when another vendor of the branch (not bigVendorId) has this name, else 0.
CREATE OR REPLACE PROCEDURE weldera_sp_CheckVendorInfo(bigVendorId BIGINT, vcVendorName VARCHAR(100), bigBranchId BIGINT)
BEGIN
    SELECT IF(EXISTS (SELECT 1 FROM Vendors v WHERE v.OrganizationId = bigBranchId AND v.VendorName = vcVendorName
                      AND v.VendorId <> IFNULL(bigVendorId, 0)), 1, 0) AS Result;
END //

-- Adds a vendor to the branch (no id) or changes the branch's vendor bigVendorId.
CREATE OR REPLACE PROCEDURE weldera_sp_SaveAndUpdateVendorInfo(bigVendorId BIGINT, vcVendorName VARCHAR(100),
    vcDisplayName VARCHAR(100), vcAddress VARCHAR(500), bitSex BOOLEAN, vcPhoneNo VARCHAR(50), vcMobileNo VARCHAR(50),
    vcFaxNo VARCHAR(50), vcEmailId VARCHAR(200), vcWebsite VARCHAR(200), vcCountry VARCHAR(100), vcState VARCHAR(100),
    vcZipCode VARCHAR(20), dtExpiresOn DATETIME, bigBranchId BIGINT)
BEGIN
    -- An empty date arrives as 1900-01-01: no expiry.
    DECLARE dtExpires DATETIME DEFAULT NULLIF(dtExpiresOn, '1900-01-01 00:00:00');
    IF IFNULL(bigVendorId, 0) = 0 THEN
        INSERT INTO Vendors (OrganizationId, VendorName, DisplayName, Address, Sex, PhoneNo, MobileNo, FaxNo, EmailId,
            Website, Country, State, Zipcode, ExpiresOn, DateTimeCreated)
        VALUES (bigBranchId, vcVendorName, vcDisplayName, vcAddress, bitSex, vcPhoneNo, vcMobileNo, vcFaxNo, vcEmailId,
            vcWebsite, vcCountry, vcState, vcZipCode, dtExpires, UTC_TIMESTAMP());
    ELSE
        UPDATE Vendors v SET v.VendorName = vcVendorName, v.DisplayName = vcDisplayName, v.Address = vcAddress,
            v.Sex = bitSex, v.PhoneNo = vcPhoneNo, v.MobileNo = vcMobileNo, v.FaxNo = vcFaxNo, v.EmailId = vcEmailId,
            v.Website = vcWebsite, v.Country = vcCountry, v.State = vcState, v.Zipcode = vcZipCode, v.ExpiresOn = dtExpires
        WHERE v.VendorId = bigVendorId AND v.OrganizationId = bigBranchId;
    END IF;
END //

-- The branch's vendors (only bigVendorId when given).
CREATE OR REPLACE PROCEDURE weldera_sp_GetVendorInfo(bigVendorId BIGINT, bigBranchId BIGINT)
BEGIN
    SELECT v.VendorId, v.VendorName, v.DisplayName, v.Address, v.Sex, v.PhoneNo, v.MobileNo, v.FaxNo, v.EmailId,
           v.Website, v.Country, v.State, v.Zipcode AS ZipCode, v.ExpiresOn
    FROM Vendors v
    WHERE v.OrganizationId = bigBranchId AND (IFNULL(bigVendorId, 0) = 0 OR v.VendorId = bigVendorId)
    ORDER BY v.VendorName;
END //

-- Adds a driver of vendor bigVendorId to the branch (no id) or changes the branch's driver bigDriverId.
CREATE OR REPLACE PROCEDURE weldera_sp_SaveAndUpdateDriverDetails(bigDriverId BIGINT, vcName VARCHAR(100),
    vcDisplayName VARCHAR(100), vcAddress VARCHAR(500), bitSex BOOLEAN, vcPhoneNo VARCHAR(50), vcMobileNo VARCHAR(50),
    dtDateOfBirth DATETIME, vcLicenseNo VARCHAR(50), dtExpiresOn DATETIME, bigVendorId BIGINT, bigBranchId BIGINT)
BEGIN
    IF IFNULL(bigDriverId, 0) = 0 THEN
        INSERT INTO Drivers (OrganizationId, VendorId, DriverName, DisplayName, Address, Sex, PhoneNo, MobileNo,
            DateOfBirth, LicenseNo, LicenseExpiresOn)
        VALUES (bigBranchId, NULLIF(bigVendorId, 0), vcName, vcDisplayName, vcAddress, bitSex, vcPhoneNo, vcMobileNo,
            DATE(dtDateOfBirth), vcLicenseNo, DATE(dtExpiresOn));
    ELSE
        UPDATE Drivers d SET d.VendorId = NULLIF(bigVendorId, 0), d.DriverName = vcName, d.DisplayName = vcDisplayName,
            d.Address = vcAddress, d.Sex = bitSex, d.PhoneNo = vcPhoneNo, d.MobileNo = vcMobileNo,
            d.DateOfBirth = DATE(dtDateOfBirth), d.LicenseNo = vcLicenseNo, d.LicenseExpiresOn = DATE(dtExpiresOn)
        WHERE d.DriverId = bigDriverId AND d.OrganizationId = bigBranchId;
    END IF;
END //

-- The branch's users in the user group, then those not in it.
CREATE OR REPLACE PROCEDURE weldera_sp_GetUserGroupAssignments(bigUserGroupId BIGINT, bigBranchId BIGINT)
BEGIN
    SELECT u.UserId, u.UserName, u.FirstName, u.LastName FROM Users u
    WHERE u.OrganizationId = bigBranchId AND u.UserGroupId = bigUserGroupId ORDER BY u.UserName;
    SELECT u.UserId, u.UserName, u.FirstName, u.LastName FROM Users u
    WHERE u.OrganizationId = bigBranchId AND u.UserGroupId <> bigUserGroupId ORDER BY u.UserName;
END //

-- How many other user groups of the branch (not bigUserGroupId) have this name: 0 when none.
CREATE OR REPLACE PROCEDURE weldera_sp_CheckDuplicateUserGroupName(bigUserGroupId BIGINT, vcUserGroupName VARCHAR(100),
    bigBranchId BIGINT)
BEGIN
    SELECT COUNT(*) AS Result FROM UserGroups g
    WHERE g.OrganizationId = bigBranchId AND g.UserGroupName = vcUserGroupName AND g.UserGroupId <> IFNULL(bigUserGroupId, 0);
END //

-- Adds a user group (id 0) or changes it, and gives it the operations of the comma lists: the n-th
-- module of vcModuleIDs with the n-th operation of vcOperationIDs. The organisation is organizationId,
-- or bigBranchId when that is not sent.
CREATE OR REPLACE PROCEDURE weldera_sp_SaveUserGroup(userGroupId BIGINT, userGroupName VARCHAR(100),
    userGroupDescription VARCHAR(500), isDefault BOOLEAN, organizationId BIGINT, createdBy BIGINT, createdDate DATETIME,
    modifiedBy BIGINT, modifiedDate DATETIME, vcModuleIDs TEXT, vcOperationIDs TEXT, LockUserTries INT, bigBranchId BIGINT)
BEGIN
    DECLARE nOrg BIGINT DEFAULT COALESCE(NULLIF(organizationId, 0), bigBranchId);
    DECLARE nGroup BIGINT DEFAULT userGroupId;
    DECLARE vcModules TEXT DEFAULT REPLACE(IFNULL(vcModuleIDs, ''), ' ', '');
    DECLARE vcOperations TEXT DEFAULT REPLACE(IFNULL(vcOperationIDs, ''), ' ', '');
    DECLARE i INT DEFAULT 1;
    IF IFNULL(nGroup, 0) = 0 THEN
        INSERT INTO UserGroups (OrganizationId, UserGroupName, Description, IsDefault, LockUserTries, CreatedBy, DateTimeCreated)
        VALUES (nOrg, userGroupName, userGroupDescription, IFNULL(isDefault, 0), NULLIF(LockUserTries, 0),
            NULLIF(createdBy, 0), IFNULL(NULLIF(createdDate, '1900-01-01 00:00:00'), UTC_TIMESTAMP()));
        SET nGroup = LAST_INSERT_ID();
    ELSE
        UPDATE UserGroups g SET g.UserGroupName = userGroupName, g.Description = userGroupDescription,
            g.IsDefault = IFNULL(isDefault, 0), g.LockUserTries = NULLIF(LockUserTries, 0),
            g.ModifiedBy = NULLIF(modifiedBy, 0), g.DateTimeModified = IFNULL(NULLIF(modifiedDate, '1900-01-01 00:00:00'), UTC_TIMESTAMP())
        WHERE g.UserGroupId = nGroup AND g.OrganizationId = nOrg;
        IF ROW_COUNT() = 0 AND NOT EXISTS (SELECT 1 FROM UserGroups g WHERE g.UserGroupId = nGroup AND g.OrganizationId = nOrg) THEN
            SET vcModules = '';
        ELSE
            DELETE FROM UserGroupPrivileges WHERE UserGroupPrivileges.UserGroupId = nGroup;
        END IF;
    END IF;
    WHILE vcModules <> '' AND i <= 1 + LENGTH(vcModules) - LENGTH(REPLACE(vcModules, ',', '')) DO
        INSERT IGNORE INTO UserGroupPrivileges (UserGroupId, ModuleId, OperationTypeId)
        VALUES (nGroup, CAST(SUBSTRING_INDEX(SUBSTRING_INDEX(vcModules, ',', i), ',', -1) AS INT),
            CAST(SUBSTRING_INDEX(SUBSTRING_INDEX(vcOperations, ',', i), ',', -1) AS INT));
        SET i = i + 1;
    END WHILE;
END //

-- Deletes the branch's user group and its operations.
CREATE OR REPLACE PROCEDURE weldera_sp_DeleteUserGroup(bigUserGroupId BIGINT, bigBranchId BIGINT)
BEGIN
    DELETE p FROM UserGroupPrivileges p JOIN UserGroups g ON g.UserGroupId = p.UserGroupId
    WHERE g.UserGroupId = bigUserGroupId AND g.OrganizationId = bigBranchId;
    DELETE FROM UserGroups WHERE UserGroupId = bigUserGroupId AND OrganizationId = bigBranchId;
END //

-- The branch's user groups (only bigUserGroupId when given), with how many users each has.
CREATE OR REPLACE PROCEDURE weldera_sp_GetAllUserGroups(bigUserGroupId BIGINT, bigBranchId BIGINT)
BEGIN
    SELECT g.UserGroupId, g.UserGroupName, g.Description AS UserGroupDescription, g.IsDefault, g.LockUserTries,
           (SELECT COUNT(*) FROM Users u WHERE u.UserGroupId = g.UserGroupId) AS NoOfUsers
    FROM UserGroups g
    WHERE g.OrganizationId = bigBranchId AND (IFNULL(bigUserGroupId, 0) = 0 OR g.UserGroupId = bigUserGroupId)
    ORDER BY g.UserGroupName;
END //

-- The modules (only bigModuleId when given), then the operations the user group may do in them
-- (only bigOperationTypeId when given).
CREATE OR REPLACE PROCEDURE weldera_sp_GetAllModules(bigModuleId BIGINT, bigOperationTypeId BIGINT, bigUserGroupId BIGINT)
BEGIN
    SELECT m.ModuleId, m.ModuleName, m.PageUrl FROM Modules m
    WHERE IFNULL(bigModuleId, 0) = 0 OR m.ModuleId = bigModuleId ORDER BY m.ModuleId;
    SELECT p.UserGroupId, p.ModuleId, m.ModuleName, p.OperationTypeId
    FROM UserGroupPrivileges p JOIN Modules m ON m.ModuleId = p.ModuleId
    WHERE p.UserGroupId = bigUserGroupId AND (IFNULL(bigModuleId, 0) = 0 OR p.ModuleId = bigModuleId)
      AND (IFNULL(bigOperationTypeId, 0) = 0 OR p.OperationTypeId = bigOperationTypeId)
    ORDER BY p.ModuleId, p.OperationTypeId;
END //

-- Puts the branch's users of the comma list vcUserIDs into the user group.
CREATE OR REPLACE PROCEDURE weldera_sp_AssignUserGroup(intUserGroupId BIGINT, bigAssignedBy BIGINT, dtAssignedDate DATETIME,
    vcUserIDs TEXT, bigBranchId BIGINT)
BEGIN
    UPDATE Users u SET u.UserGroupId = intUserGroupId
    WHERE u.OrganizationId = bigBranchId AND FIND_IN_SET(u.UserId, REPLACE(IFNULL(vcUserIDs, ''), ' ', '')) > 0;
END //

-- Takes the branch's users of the comma list vcUserIDs out of the user group (group 0: none).
CREATE OR REPLACE PROCEDURE weldera_sp_UnAssignUserGroup(UserGroupId BIGINT, vcUserIDs TEXT, bigBranchId BIGINT)
BEGIN
    UPDATE Users u SET u.UserGroupId = 0
    WHERE u.UserGroupId = UserGroupId AND u.OrganizationId = bigBranchId
      AND FIND_IN_SET(u.UserId, REPLACE(IFNULL(vcUserIDs, ''), ' ', '')) > 0;
END //

-- IntMode 1 changes, other modes only list: IntAssignUnassign 1 puts the organisation's students of the
-- comma list vcStudentIDs on the vehicle, 0 takes them off it. Then the students on the vehicle, and the
-- organisation's students on no vehicle.
CREATE OR REPLACE PROCEDURE weldera_sp_AssignUnassignStudent(intVehicleId BIGINT, bigAssignedBy BIGINT,
    dtAssignedDate DATETIME, vcStudentIDs TEXT, bigOrganizationId BIGINT, IntAssignUnassign INT, IntMode INT)
BEGIN
    DECLARE vcIds TEXT DEFAULT REPLACE(IFNULL(vcStudentIDs, ''), ' ', '');
    IF IntMode = 1 AND IntAssignUnassign = 1 THEN
        UPDATE rvlfStudentMaster s SET s.BoxId = intVehicleId
        WHERE s.OrganizationID = bigOrganizationId AND FIND_IN_SET(s.StudentMasterID, vcIds) > 0;
    ELSEIF IntMode = 1 THEN
        UPDATE rvlfStudentMaster s SET s.BoxId = NULL
        WHERE s.OrganizationID = bigOrganizationId AND s.BoxId = intVehicleId AND FIND_IN_SET(s.StudentMasterID, vcIds) > 0;
    END IF;
    SELECT s.StudentMasterID AS StudentId, s.StudentID AS StudentCode,
           CONCAT_WS(' ', s.StudentFirstName, s.StudentLastName) AS StudentName, s.BoxId AS VehicleId
    FROM rvlfStudentMaster s WHERE s.OrganizationID = bigOrganizationId AND s.BoxId = intVehicleId ORDER BY StudentName;
    SELECT s.StudentMasterID AS StudentId, s.StudentID AS StudentCode,
           CONCAT_WS(' ', s.StudentFirstName, s.StudentLastName) AS StudentName
    FROM rvlfStudentMaster s WHERE s.OrganizationID = bigOrganizationId AND s.Active = 1 AND s.BoxId IS NULL
    ORDER BY StudentName;
END //

-- The organisation's news (only bigNewsId when given), latest first.
CREATE OR REPLACE PROCEDURE weldera_sp_GetNewsDetails(bigOrganizationId BIGINT, bigNewsId BIGINT)
BEGIN
    SELECT n.NewsId, n.Title AS NewsName, n.Description AS NewsDesc, n.NewsType AS Type, n.NavigateURL, n.PublishDate,
           n.ExpiryDate, n.AuthorName, n.ImageName, n.ReleasePDF, n.IsPushNotification, n.DateTimeCreated
    FROM PopupNews n
    WHERE n.OrganizationId = bigOrganizationId AND (IFNULL(bigNewsId, 0) = 0 OR n.NewsId = bigNewsId)
    ORDER BY n.PublishDate DESC, n.NewsId DESC;
END //

-- bitIsDelete deletes the organisation's news bigNewsId; otherwise adds a news item (no id) or changes it.
CREATE OR REPLACE PROCEDURE weldera_sp_SaveAndUpdateAndDeleteNews(bitIsDelete BOOLEAN, bigNewsId BIGINT,
    vcNewsName VARCHAR(200), vcNewsDesc VARCHAR(2000), vcType VARCHAR(50), vcNavigateURL VARCHAR(500),
    dtPublishDate DATETIME, dtExpiryDate DATETIME, bigOrganizationId BIGINT, bigUserId BIGINT,
    vcAuthorName VARCHAR(100), vcImageName VARCHAR(200), vcReleasePDF VARCHAR(200), bitIsPushNotification BOOLEAN)
BEGIN
    -- An empty date arrives as 1900-01-01: none.
    DECLARE dtPublish DATETIME DEFAULT NULLIF(dtPublishDate, '1900-01-01 00:00:00');
    DECLARE dtExpiry DATETIME DEFAULT NULLIF(dtExpiryDate, '1900-01-01 00:00:00');
    IF bitIsDelete THEN
        DELETE FROM PopupNews WHERE NewsId = bigNewsId AND OrganizationId = bigOrganizationId;
    ELSEIF IFNULL(bigNewsId, 0) = 0 THEN
        INSERT INTO PopupNews (OrganizationId, Title, Description, NewsType, NavigateURL, PublishDate, ExpiryDate,
            AuthorName, ImageName, ReleasePDF, IsPushNotification, CreatedBy, DateTimeCreated)
        VALUES (bigOrganizationId, vcNewsName, IFNULL(vcNewsDesc, ''), vcType, vcNavigateURL, dtPublish, dtExpiry,
            vcAuthorName, vcImageName, vcReleasePDF, IFNULL(bitIsPushNotification, 0), NULLIF(bigUserId, 0), UTC_TIMESTAMP());
    ELSE
        UPDATE PopupNews n SET n.Title = vcNewsName, n.Description = IFNULL(vcNewsDesc, ''), n.NewsType = vcType,
            n.NavigateURL = vcNavigateURL, n.PublishDate = dtPublish, n.ExpiryDate = dtExpiry, n.AuthorName = vcAuthorName,
            n.ImageName = vcImageName, n.ReleasePDF = vcReleasePDF, n.IsPushNotification = IFNULL(bitIsPushNotification, 0)
        WHERE n.NewsId = bigNewsId AND n.OrganizationId = bigOrganizationId;
    END IF;
END //

DELIMITER ;
