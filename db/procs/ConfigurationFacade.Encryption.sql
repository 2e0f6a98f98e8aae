-- Procedures called by ConfigurationFacade.Encryption.cs.
DELIMITER //

-- The organisation's users (one when bigUserId is not 0), narrowed by the values sent, with the
-- details the user lists show.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetUserDetails(bigUserId BIGINT, bigOrganizationId BIGINT, bitIsActive BOOLEAN,
    bigUserGroupId BIGINT, bigFleetId BIGINT, vcUserName VARCHAR(50), vcSearchText VARCHAR(100), intQueryingUserId BIGINT)
BEGIN
    SELECT u.UserId AS UserID, u.UserName, TRIM(CONCAT(IFNULL(u.FirstName, ''), ' ', IFNULL(u.LastName, ''))) AS DisplayName,
           g.UserGroupName AS GroupBelongsTo, CASE WHEN u.IsLocked THEN 'Locked' ELSE 'Active' END AS LockedStatus,
           u.Email, u.MobileNo
    FROM Users u LEFT JOIN UserGroups g ON g.UserGroupId = u.UserGroupId
    WHERE u.OrganizationId = bigOrganizationId
      AND (IFNULL(bigUserId, 0) = 0 OR u.UserId = bigUserId)
      AND (bitIsActive IS NULL OR u.IsActive = bitIsActive)
      AND (bigUserGroupId IS NULL OR u.UserGroupId = bigUserGroupId)
      AND (bigFleetId IS NULL OR u.DefaultFleetId = bigFleetId)
      AND (IFNULL(vcUserName, '') = '' OR u.UserName = vcUserName)
      AND (IFNULL(vcSearchText, '') = '' OR u.UserName LIKE CONCAT('%', vcSearchText, '%'))
    ORDER BY u.UserName;
END //

-- A vehicle's device (box id, vehicle type 1 to 4, fan count, additional parameters, report
-- interval) in its organisation; VehicleID 0 gives every vehicle of the fleet bigFleetId.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehicleInfo(VehicleID BIGINT, OrganizationID BIGINT, bigFleetId BIGINT)
BEGIN
    SELECT v.BoxId, v.VehicleDescription, v.LicensePlate, t.VehicleTypeName, v.VehicleTypeId, v.Fantype,
           IF(v.IsAddParams, 'true', 'false') AS isAddParams, v.RptInterval
    FROM Vehicles v
    JOIN Fleets f ON f.FleetId = v.FleetId
    LEFT JOIN VehicleTypes t ON t.VehicleTypeId = v.VehicleTypeId
    WHERE f.OrganizationId = OrganizationID
      AND IF(IFNULL(VehicleID, 0) = 0, v.FleetId = bigFleetId, v.BoxId = VehicleID)
    ORDER BY v.BoxId;
END //

DELIMITER ;
