-- Procedures called by LicensingFacade.cs.
DELIMITER //

-- The modules of the header menu that the user group holds a privilege in.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetOrganizationModules(bigOrganizationID BIGINT, bigUserGroupID BIGINT,
    bitIsTalmelinAdmin BOOLEAN)
BEGIN
    SELECT m.ModuleId AS ModuleID, m.ModuleName, m.PageUrl
    FROM Modules m
    WHERE bitIsTalmelinAdmin = 1
       OR EXISTS (SELECT 1 FROM UserGroupPrivileges p WHERE p.ModuleId = m.ModuleId AND p.UserGroupId = bigUserGroupID)
    ORDER BY m.ModuleName;
END //

DELIMITER ;
