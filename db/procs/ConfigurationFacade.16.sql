-- Procedures called by ConfigurationFacade.16.cs.
DELIMITER //

-- The parameters that can be written to a device of this type (the page sends the vehicle type).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetWriteParam(bigVehicleID BIGINT)
BEGIN
    SELECT w.ParamId AS ParamID, w.ParamName FROM WriteParams w WHERE w.VehicleTypeId = bigVehicleID ORDER BY w.ParamId;
END //

DELIMITER ;
