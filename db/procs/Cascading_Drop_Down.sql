-- Procedures called by Cascading_Drop_Down.cs.
DELIMITER //

-- The items of a dependent list: for vcCategory "Version", the firmware versions that fit the
-- device type of the vehicle bigVehicleId.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetCascadingInformation(vcCategory VARCHAR(50), bigVehicleId BIGINT)
BEGIN
    SELECT f.FwName, f.Paraminfo
    FROM FirmwareVersions f JOIN Vehicles v ON v.VehicleTypeId = f.VehicleTypeId
    WHERE vcCategory = 'Version' AND v.BoxId = bigVehicleId
    ORDER BY f.FwName;
END //

DELIMITER ;
