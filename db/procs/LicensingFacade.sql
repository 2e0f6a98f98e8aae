-- Procedures called by LicensingFacade.cs.
DELIMITER //

-- The modules of the header menu (all for a Talmelin admin): those of the organisation's (when not
-- sent, the group's organisation's) packages, within their period, that the user group holds a
-- privilege in.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetOrganizationModules(bigOrganizationID BIGINT, bigUserGroupID BIGINT,
    bitIsTalmelinAdmin BOOLEAN)
BEGIN
    SELECT m.ModuleId AS ModuleID, m.ModuleName, m.PageUrl
    FROM Modules m
    WHERE bitIsTalmelinAdmin = 1
       OR (EXISTS (SELECT 1 FROM UserGroupPrivileges p WHERE p.ModuleId = m.ModuleId AND p.UserGroupId = bigUserGroupID)
           AND EXISTS (SELECT 1 FROM OrganizationPackages op
                       JOIN PackageOperations po ON po.PackageId = op.PackageId AND po.ModuleId = m.ModuleId
                       WHERE op.OrganizationId = IFNULL(bigOrganizationID,
                             (SELECT g.OrganizationId FROM UserGroups g WHERE g.UserGroupId = bigUserGroupID))
                         AND IFNULL(op.PurchasedOn, NOW()) <= NOW()
                         AND IFNULL(op.ExpiresOn, NOW()) >= NOW()))
    ORDER BY m.ModuleName;
END //

-- The same menu as rvlf_sp_GetOrganizationModules.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetOrganizationModules_test(bigOrganizationID BIGINT, bigUserGroupID BIGINT,
    bitIsTalmelinAdmin BOOLEAN)
BEGIN
    CALL rvlf_sp_GetOrganizationModules(bigOrganizationID, bigUserGroupID, bitIsTalmelinAdmin);
END //

-- The operations each module offers (one module when bigModuleId is sent); IsSelected tells
-- whether the package bigPackageId holds the operation.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetModulesOperations(bigModuleId BIGINT, bigPackageId BIGINT)
BEGIN
    SELECT m.ModuleId, m.ModuleName, o.OperationTypeId, o.OperationTypeName,
           EXISTS (SELECT 1 FROM PackageOperations p WHERE p.PackageId = bigPackageId AND p.ModuleId = m.ModuleId
                   AND p.OperationTypeId = o.OperationTypeId) AS IsSelected
    FROM ModuleOperations mo
    JOIN Modules m ON m.ModuleId = mo.ModuleId
    JOIN OperationTypes o ON o.OperationTypeId = mo.OperationTypeId
    WHERE bigModuleId IS NULL OR mo.ModuleId = bigModuleId
    ORDER BY m.ModuleName, o.OperationTypeId;
END //

-- Saves a package (a new one when bigPackageId is not sent) with the operations of the comma
-- lists vcOperationIDs that the modules of vcModuleIDs offer.
CREATE OR REPLACE PROCEDURE rvlf_sp_SavePackage(bigPackageId BIGINT, vcPackageName VARCHAR(100),
    vcPackageDesc VARCHAR(500), vcModuleIDs VARCHAR(4000), vcOperationIDs VARCHAR(4000), bigCreatedBy BIGINT,
    dtCreatedDateTime DATETIME)
BEGIN
    DECLARE nPackageId BIGINT DEFAULT bigPackageId;
    IF nPackageId IS NULL THEN
        INSERT INTO Packages (PackageName, PackageDesc, CreatedBy, DateTimeCreated)
        VALUES (vcPackageName, vcPackageDesc, bigCreatedBy, dtCreatedDateTime);
        SET nPackageId = LAST_INSERT_ID();
    ELSE
        UPDATE Packages SET PackageName = vcPackageName, PackageDesc = vcPackageDesc WHERE PackageId = nPackageId;
        DELETE FROM PackageOperations WHERE PackageId = nPackageId;
    END IF;
    INSERT INTO PackageOperations (PackageId, ModuleId, OperationTypeId)
    SELECT nPackageId, ModuleId, OperationTypeId FROM ModuleOperations
    WHERE FIND_IN_SET(ModuleId, REPLACE(IFNULL(vcModuleIDs, ''), ' ', ''))
      AND FIND_IN_SET(OperationTypeId, REPLACE(IFNULL(vcOperationIDs, ''), ' ', ''));
END //

-- The packages whose name holds vcPackageName (all when it is empty), with their module count.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetPackageDetails(vcPackageName VARCHAR(100))
BEGIN
    SELECT p.PackageId, p.PackageName, p.PackageDesc,
           (SELECT COUNT(DISTINCT o.ModuleId) FROM PackageOperations o WHERE o.PackageId = p.PackageId) AS NoOfModules,
           p.CreatedBy, p.DateTimeCreated
    FROM Packages p
    WHERE IFNULL(vcPackageName, '') = '' OR p.PackageName LIKE CONCAT('%', vcPackageName, '%')
    ORDER BY p.PackageName;
END //

-- A package, then the module operations it holds.
CREATE OR REPLACE PROCEDURE rvlf_sp_ViewPackageDetails(bigPackageID BIGINT)
BEGIN
    SELECT PackageId, PackageName, PackageDesc, CreatedBy, DateTimeCreated FROM Packages WHERE PackageId = bigPackageID;
    SELECT p.ModuleId, m.ModuleName, p.OperationTypeId, o.OperationTypeName
    FROM PackageOperations p
    JOIN Modules m ON m.ModuleId = p.ModuleId
    JOIN OperationTypes o ON o.OperationTypeId = p.OperationTypeId
    WHERE p.PackageId = bigPackageID
    ORDER BY m.ModuleName, p.OperationTypeId;
END //

-- 1 when another package than bigPackageID already has the name, else 0.
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckDuplicatePackageName(bigPackageID BIGINT, vcPackageName VARCHAR(100))
BEGIN
    SELECT EXISTS (SELECT 1 FROM Packages WHERE PackageName = vcPackageName
                   AND (bigPackageID IS NULL OR PackageId <> bigPackageID)) AS Result;
END //

-- Deletes a package that no organisation holds (Result 1); one that is assigned stays (Result 0).
CREATE OR REPLACE PROCEDURE rvlf_sp_DeletePackage(bigPackageId BIGINT)
BEGIN
    IF EXISTS (SELECT 1 FROM OrganizationPackages WHERE PackageId = bigPackageId) THEN
        SELECT 0 AS Result;
    ELSE
        DELETE FROM PackageOperations WHERE PackageId = bigPackageId;
        DELETE FROM Packages WHERE PackageId = bigPackageId;
        SELECT ROW_COUNT() AS Result;
    END IF;
END //

-- The module operations an organisation holds through its packages (one module when not empty).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetOrganizationRights(bigModuleId BIGINT, bigOrganizationId BIGINT)
BEGIN
    SELECT DISTINCT p.ModuleId, m.ModuleName, m.PageUrl, p.OperationTypeId, o.OperationTypeName
    FROM OrganizationPackages op
    JOIN PackageOperations p ON p.PackageId = op.PackageId
    JOIN Modules m ON m.ModuleId = p.ModuleId
    JOIN OperationTypes o ON o.OperationTypeId = p.OperationTypeId
    WHERE op.OrganizationId = bigOrganizationId AND (IFNULL(bigModuleId, 0) = 0 OR p.ModuleId = bigModuleId)
    ORDER BY m.ModuleName, p.OperationTypeId;
END //

-- The solution the organisation runs.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetOrganizationSolution(bigOrgId BIGINT)
BEGIN
    SELECT o.OrganizationId, s.SolutionId, s.SolutionName
    FROM Organizations o JOIN Solutions s ON s.SolutionId = o.SolutionId
    WHERE o.OrganizationId = bigOrgId;
END //

-- The packages each organisation holds, with the period bought (ConfigurationFacade.SeverityAndStudents assigns it):
-- every organisation's for a Talmelin admin or when no user is given (ConfigurationFacade.SeverityAndStudents), else
-- the querying user's own organisation's.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetPackageAssignments(bigQueryingUser BIGINT)
BEGIN
    SELECT o.OrganizationId, o.OrganizationName, p.PackageId, p.PackageName, op.PurchasedOn, op.ExpiresOn
    FROM OrganizationPackages op
    JOIN Organizations o ON o.OrganizationId = op.OrganizationId
    JOIN Packages p ON p.PackageId = op.PackageId
    LEFT JOIN Users u ON u.UserId = bigQueryingUser
    WHERE bigQueryingUser IS NULL OR u.IsTalmelinAdmin OR u.OrganizationId = op.OrganizationId
    ORDER BY o.OrganizationName, p.PackageName;
END //

DELIMITER ;
