-- Procedures called by TalmelinAdminProcessFacade.cs.
DELIMITER //

-- Every country of the country list.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetCountries()
BEGIN
    SELECT CountryId AS CountryID, CountryName FROM Countries ORDER BY CountryName;
END //

-- Saves an organisation (a new one when bigOrganizationID is not sent, which also gets an
-- 'Administrators' group and a user 'admin@<code>' with vcAdminPassword), its partners and logo
-- options (comma lists); returns the organisation's id. The app settings not sent stay as stored.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveOrganization(bigOrganizationID BIGINT, vcOrganizationName VARCHAR(100),
    vcOrganizationDisplayName VARCHAR(100), vcOrganizationCode VARCHAR(50), vcVATNumber VARCHAR(50),
    vcAddress VARCHAR(200), vcCityName VARCHAR(100), vcStateName VARCHAR(100), bigCountryID BIGINT,
    vcPhoneNo VARCHAR(50), vcMobileNo VARCHAR(50), vcWebsiteURL VARCHAR(200), vcOrganizationEmailID VARCHAR(100),
    vcDescription VARCHAR(500), vcLogoName VARCHAR(200), intMapGroupId INT, vcContactPerson VARCHAR(100),
    vcDesignation VARCHAR(100), vcContactEmailID VARCHAR(100), vcContactPhoneno VARCHAR(50), bigProcessedBy BIGINT,
    dtProcessedOn DATETIME, intTotalNoOfEmails INT, intTotalNoOfSMS INT, intTotalNoOfFleets INT,
    intTotalNoOfVehicles INT, intTotalNoOfUsers INT, intTotalNoOfPWDChar INT, bitLockIP BOOLEAN,
    intTotalNoOfIPLockDuration INT, bitLockUsers BOOLEAN, bitEnforcesPassword BOOLEAN, bitChangeOnFirstLogin BOOLEAN,
    vcAdminPassword VARCHAR(100), intIPTries INT, intLockUserTries INT, vcPartnerIds VARCHAR(4000), intDistance INT,
    intMapProvider INT, vcLogoOptionIds VARCHAR(4000), vcContactPerson2 VARCHAR(100), vcContactPerson3 VARCHAR(100),
    vcContactPerson4 VARCHAR(100), vcContactPerson5 VARCHAR(100), vcContactPerson6 VARCHAR(100),
    vcContactEmailID2 VARCHAR(100), vcContactEmailID3 VARCHAR(100), vcContactEmailID4 VARCHAR(100),
    vcContactEmailID5 VARCHAR(100), vcContactEmailID6 VARCHAR(100), intCurrId INT, vcOrgLang VARCHAR(50),
    intSmsQryCount INT, vcLangSettings TEXT, intNoOfLandmarks INT, intNoOfGeozones INT, intNoOfUserGroups INT,
    bitAppEnable BOOLEAN, intAppExpiryMonth INT, intAppReminder INT, dtAppInsDate DATETIME)
BEGIN
    DECLARE nOrganizationId BIGINT DEFAULT bigOrganizationID;
    IF nOrganizationId IS NULL THEN
        INSERT INTO Organizations (OrganizationName) VALUES (vcOrganizationName);
        SET nOrganizationId = LAST_INSERT_ID();
        INSERT INTO UserGroups (OrganizationId, UserGroupName, IsDefault, CreatedBy, DateTimeCreated)
        VALUES (nOrganizationId, 'Administrators', 1, bigProcessedBy, dtProcessedOn);
        INSERT INTO Users (OrganizationId, UserName, Password, UserGroupId)
        VALUES (nOrganizationId, CONCAT('admin@', vcOrganizationCode), vcAdminPassword, LAST_INSERT_ID());
    END IF;
    UPDATE Organizations SET OrganizationName = vcOrganizationName, OrganizationDisplayName = vcOrganizationDisplayName,
        OrganizationCode = vcOrganizationCode, VATNumber = vcVATNumber, Address = vcAddress, CityName = vcCityName,
        StateName = vcStateName, CountryId = bigCountryID, PhoneNo = vcPhoneNo, MobileNo = vcMobileNo,
        WebsiteURL = vcWebsiteURL, OrganizationEmail = vcOrganizationEmailID, Description = vcDescription,
        LogoName = vcLogoName, MapGroupId = intMapGroupId, ContactPerson = vcContactPerson, Designation = vcDesignation,
        ContactEmail = vcContactEmailID, ContactPhone = vcContactPhoneno, ProcessedBy = bigProcessedBy,
        DateTimeProcessed = dtProcessedOn, TotalNoOfEmails = intTotalNoOfEmails, TotalNoOfSMS = intTotalNoOfSMS,
        TotalNoOfFleets = intTotalNoOfFleets, TotalNoOfVehicles = intTotalNoOfVehicles, TotalNoOfUsers = intTotalNoOfUsers,
        TotalNoOfPWDChar = intTotalNoOfPWDChar, LockIP = bitLockIP, IPLockDuration = intTotalNoOfIPLockDuration,
        LockUsers = bitLockUsers, EnforcesPassword = bitEnforcesPassword, ChangeOnFirstLogin = bitChangeOnFirstLogin,
        IPTries = intIPTries, LockUserTries = intLockUserTries, Distance = intDistance, MapProvider = intMapProvider,
        ContactPerson2 = vcContactPerson2, ContactPerson3 = vcContactPerson3, ContactPerson4 = vcContactPerson4,
        ContactPerson5 = vcContactPerson5, ContactPerson6 = vcContactPerson6, ContactEmail2 = vcContactEmailID2,
        ContactEmail3 = vcContactEmailID3, ContactEmail4 = vcContactEmailID4, ContactEmail5 = vcContactEmailID5,
        ContactEmail6 = vcContactEmailID6, CurrencyId = intCurrId, OrgLang = vcOrgLang, SmsQryCount = intSmsQryCount,
        LangSettings = vcLangSettings, NoOfLandmarks = intNoOfLandmarks, NoOfGeozones = intNoOfGeozones,
        NoOfUserGroups = intNoOfUserGroups, AppEnable = IFNULL(bitAppEnable, AppEnable),
        AppExpiryMonth = IFNULL(intAppExpiryMonth, AppExpiryMonth), AppReminder = IFNULL(intAppReminder, AppReminder),
        AppInstallDate = IFNULL(dtAppInsDate, AppInstallDate)
    WHERE OrganizationId = nOrganizationId;
    DELETE FROM OrganizationPartners WHERE OrganizationId = nOrganizationId;
    INSERT INTO OrganizationPartners (OrganizationId, PartnerId)
    SELECT nOrganizationId, PartnerId FROM Partners WHERE FIND_IN_SET(PartnerId, REPLACE(IFNULL(vcPartnerIds, ''), ' ', ''));
    DELETE FROM OrganizationLogoOptions WHERE OrganizationId = nOrganizationId;
    INSERT INTO OrganizationLogoOptions (OrganizationId, LogoOptionId)
    SELECT nOrganizationId, LogoOptionId FROM LogoOptions
    WHERE FIND_IN_SET(LogoOptionId, REPLACE(IFNULL(vcLogoOptionIds, ''), ' ', ''));
    SELECT nOrganizationId AS OrganizationID;
END //

-- Per organisation (one when bigOrganizationId is not empty): the vehicles it may have, has, and may
-- still add.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehicleStatistics(bigOrganizationId BIGINT)
BEGIN
    SELECT o.OrganizationId, o.OrganizationName, o.TotalNoOfVehicles,
           COUNT(v.BoxId) AS NoOfVehicles, o.TotalNoOfVehicles - COUNT(v.BoxId) AS RemainingVehicles
    FROM Organizations o
    LEFT JOIN Fleets f ON f.OrganizationId = o.OrganizationId
    LEFT JOIN Vehicles v ON v.FleetId = f.FleetId
    WHERE IFNULL(bigOrganizationId, 0) = 0 OR o.OrganizationId = bigOrganizationId
    GROUP BY o.OrganizationId, o.OrganizationName, o.TotalNoOfVehicles
    ORDER BY o.OrganizationName;
END //

-- The logo options, IsSelected telling which the organisation chose.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetLogoOption(bigOrganizationId BIGINT)
BEGIN
    SELECT l.LogoOptionId, l.LogoOptionName,
           EXISTS (SELECT 1 FROM OrganizationLogoOptions ol WHERE ol.LogoOptionId = l.LogoOptionId
                   AND ol.OrganizationId = bigOrganizationId) AS IsSelected
    FROM LogoOptions l ORDER BY l.LogoOptionId;
END //

-- The organisations the querying user may see (all for a Talmelin admin, else the user's own),
-- narrowed by the id, country and map group when sent, by the texts sent (a part of each) and by
-- the day a package of theirs expires on.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetOrganizationNew(bigOrganizationID BIGINT, vcOrganizationName VARCHAR(100),
    vcOrganizationCode VARCHAR(50), vcOrganizationDisplayName VARCHAR(100), vcVATNumber VARCHAR(50),
    vcAddress VARCHAR(200), vcCityName VARCHAR(100), vcStateName VARCHAR(100), bigCountryID BIGINT,
    vcPhoneNo VARCHAR(50), vcMobileNo VARCHAR(50), vcWebsiteURL VARCHAR(200), vcOrganizationEmailID VARCHAR(100),
    vcDescription VARCHAR(500), vcLogoName VARCHAR(200), siMapGroupId INT, vcContactPerson VARCHAR(100),
    vcDesignation VARCHAR(100), vcContactEmailID VARCHAR(100), vcContactPhoneno VARCHAR(50), dtExpiresOn DATETIME,
    bigQueryingUser BIGINT)
BEGIN
    SELECT o.OrganizationId AS OrganizationID, o.OrganizationName, o.OrganizationDisplayName, o.OrganizationCode,
           o.VATNumber, o.Address, o.CityName, o.StateName, o.CountryId AS CountryID, c.CountryName, o.PhoneNo,
           o.MobileNo, o.WebsiteURL, o.OrganizationEmail AS OrganizationEmailID, o.Description, o.LogoName,
           o.MapGroupId, o.ContactPerson, o.Designation, o.ContactEmail AS ContactEmailID,
           o.ContactPhone AS ContactPhoneno, o.TotalNoOfVehicles, o.TotalNoOfUsers, o.TotalNoOfFleets,
           (SELECT GROUP_CONCAT(PartnerId ORDER BY PartnerId) FROM OrganizationPartners p
            WHERE p.OrganizationId = o.OrganizationId) AS PartnerIds
    FROM Organizations o
    LEFT JOIN Countries c ON c.CountryId = o.CountryId
    JOIN Users u ON u.UserId = bigQueryingUser AND (u.IsTalmelinAdmin OR u.OrganizationId = o.OrganizationId)
    WHERE (bigOrganizationID IS NULL OR o.OrganizationId = bigOrganizationID)
      AND (bigCountryID IS NULL OR o.CountryId = bigCountryID)
      AND (siMapGroupId IS NULL OR o.MapGroupId = siMapGroupId)
      AND (IFNULL(vcOrganizationName, '') = '' OR o.OrganizationName LIKE CONCAT('%', vcOrganizationName, '%'))
      AND (IFNULL(vcOrganizationCode, '') = '' OR o.OrganizationCode LIKE CONCAT('%', vcOrganizationCode, '%'))
      AND (IFNULL(vcOrganizationDisplayName, '') = '' OR o.OrganizationDisplayName LIKE CONCAT('%', vcOrganizationDisplayName, '%'))
      AND (IFNULL(vcVATNumber, '') = '' OR o.VATNumber LIKE CONCAT('%', vcVATNumber, '%'))
      AND (IFNULL(vcCityName, '') = '' OR o.CityName LIKE CONCAT('%', vcCityName, '%'))
      AND (IFNULL(vcContactPerson, '') = '' OR o.ContactPerson LIKE CONCAT('%', vcContactPerson, '%'))
      AND (IFNULL(vcOrganizationEmailID, '') = '' OR o.OrganizationEmail LIKE CONCAT('%', vcOrganizationEmailID, '%'))
      AND (IFNULL(vcAddress, '') = '' OR o.Address LIKE CONCAT('%', vcAddress, '%'))
      AND (IFNULL(vcStateName, '') = '' OR o.StateName LIKE CONCAT('%', vcStateName, '%'))
      AND (IFNULL(vcPhoneNo, '') = '' OR o.PhoneNo LIKE CONCAT('%', vcPhoneNo, '%'))
      AND (IFNULL(vcMobileNo, '') = '' OR o.MobileNo LIKE CONCAT('%', vcMobileNo, '%'))
      AND (IFNULL(vcWebsiteURL, '') = '' OR o.WebsiteURL LIKE CONCAT('%', vcWebsiteURL, '%'))
      AND (IFNULL(vcDescription, '') = '' OR o.Description LIKE CONCAT('%', vcDescription, '%'))
      AND (IFNULL(vcLogoName, '') = '' OR o.LogoName LIKE CONCAT('%', vcLogoName, '%'))
      AND (IFNULL(vcDesignation, '') = '' OR o.Designation LIKE CONCAT('%', vcDesignation, '%'))
      AND (IFNULL(vcContactEmailID, '') = '' OR o.ContactEmail LIKE CONCAT('%', vcContactEmailID, '%'))
      AND (IFNULL(vcContactPhoneno, '') = '' OR o.ContactPhone LIKE CONCAT('%', vcContactPhoneno, '%'))
      AND (dtExpiresOn IS NULL OR EXISTS (SELECT 1 FROM OrganizationPackages op
           WHERE op.OrganizationId = o.OrganizationId AND DATE(op.ExpiresOn) = DATE(dtExpiresOn)))
    ORDER BY o.OrganizationName;
END //

-- Result 1 when another organisation than bigOrganizationID has the same code, name, display
-- name or VAT number (empty ones aside), else 0.
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckOganizationInfo(bigOrganizationID BIGINT,
    vcOrganizationDisplayName VARCHAR(100), vcOrganizationCode VARCHAR(50), vcVATNumber VARCHAR(50),
    vcOrganizationName VARCHAR(100))
BEGIN
    SELECT EXISTS (SELECT 1 FROM Organizations
                   WHERE (bigOrganizationID IS NULL OR OrganizationId <> bigOrganizationID)
                     AND (OrganizationName = vcOrganizationName OR OrganizationCode = NULLIF(vcOrganizationCode, '')
                          OR OrganizationDisplayName = NULLIF(vcOrganizationDisplayName, '')
                          OR VATNumber = NULLIF(vcVATNumber, ''))) AS Result;
END //

-- Result 1 when the organisation already has more vehicles than intVehicleCount, else 0.
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckVehicleCount(bigOrganizationID BIGINT, intVehicleCount INT)
BEGIN
    SELECT (SELECT COUNT(*) FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
            WHERE f.OrganizationId = bigOrganizationID) > intVehicleCount AS Result;
END //

DELIMITER ;
