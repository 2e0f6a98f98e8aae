-- Procedures called by name by SendCommands.3.aspx.cs (through ReportsFacade.ExecuteDataset).
DELIMITER //

-- The outputs of a vehicle's device in the organisation, with the texts of their on and off states.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetBoxOutputs(bigVehicleID BIGINT, bigOrganizationID BIGINT)
BEGIN
    SELECT o.OutputId AS OutputID, o.OutputName, IFNULL(o.OutputOn, 'On') AS OutputOn, IFNULL(o.OutputOff, 'Off') AS OutputOff
    FROM Outputs o
    JOIN Vehicles v ON v.BoxId = o.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE o.BoxId = bigVehicleID AND f.OrganizationId = bigOrganizationID
    ORDER BY o.OutputId;
END //

DELIMITER ;
