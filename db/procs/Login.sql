-- Procedures called by the login page (web/Login.aspx.cs).
DELIMITER //

-- Opens a web login of the user under the session id, for rvlf_sp_GetLoginUserDetails.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveLoginSession(SessionId VARCHAR(100), UserId BIGINT, OrgId BIGINT)
BEGIN
    INSERT INTO UserLogins (SessionId, UserId, OrganizationId, LoginType, DateTimeLogin)
    VALUES (SessionId, UserId, OrgId, 'Web', UTC_TIMESTAMP());
END //

DELIMITER ;
