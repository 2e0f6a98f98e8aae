-- Procedures called by ConfigurationFacade.7.cs.
DELIMITER //

-- The user with this name and password, with the details the pages read; then the user group's
-- privileges. Nothing is returned for a wrong name or password.
CREATE OR REPLACE PROCEDURE weldera_sp_AuthenticateUsers(vcUserName VARCHAR(50), vcPassword VARCHAR(100),
    vcIPAddress VARCHAR(50), cOrganizationCode VARCHAR(50), dtLoginDateTime DATETIME)
BEGIN
    DECLARE nUserId BIGINT;
    SELECT u.UserId INTO nUserId FROM Users u
    WHERE u.UserName = vcUserName AND BINARY u.Password = BINARY vcPassword;
    UPDATE Users SET LastLoginIP = vcIPAddress, DateTimeLastLogin = dtLoginDateTime WHERE UserId = nUserId;
    SELECT u.UserId, u.UserName, u.FirstName, u.LastName, u.OrganizationId AS OrgId, o.OrganizationName,
           u.UserGroupId, u.IsTalmelinAdmin, u.DefaultFleetId AS DefaultFleetID, u.UserLang,
           o.ResourceFileName, '' AS SessionId
    FROM Users u JOIN Organizations o ON o.OrganizationId = u.OrganizationId
    WHERE u.UserId = nUserId;
    SELECT p.ModuleId AS ModuleID, p.OperationTypeId
    FROM Users u JOIN UserGroupPrivileges p ON p.UserGroupId = u.UserGroupId
    WHERE u.UserId = nUserId;
END //

DELIMITER ;
