-- Procedures called by ConfigurationFacade.AccidentsLeasesAndEsp.cs.
DELIMITER //

-- The parameters that can be written to a device of this type (the page sends the vehicle type).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetWriteParam(bigVehicleID BIGINT)
BEGIN
    SELECT w.ParamId AS ParamID, w.ParamName FROM WriteParams w WHERE w.VehicleTypeId = bigVehicleID ORDER BY w.ParamId;
END //

-- Imports fuel filled into containers (refrigeration units) from the rows of a table as
-- DataTable.WriteXml writes them (<DataSet><Table><ContainerName/><FuelDate/><FuelQty/><Value/></Table>...):
-- each row becomes a fuel entry (Mode 2) of the organisation's container of that name.
CREATE OR REPLACE PROCEDURE rvlf_sp_ImportContainerFuelDetails(TableXML LONGTEXT, OrgID BIGINT, UserID BIGINT)
BEGIN
    DECLARE i INT DEFAULT 1;
    DECLARE n INT DEFAULT IFNULL(ExtractValue(TableXML, 'count(/*/*)'), 0);
    WHILE i <= n DO
        INSERT INTO FuelEntries (Mode, RefId, FuelQty, Value, FuelDate, CreatedBy, DateTimeCreated)
        SELECT 2, r.RefrigerationId, ExtractValue(TableXML, '/*/*[$i]/FuelQty'),
               ExtractValue(TableXML, '/*/*[$i]/Value'), NULLIF(ExtractValue(TableXML, '/*/*[$i]/FuelDate'), ''),
               UserID, UTC_TIMESTAMP()
        FROM Refrigerations r
        WHERE r.OrganizationId = OrgID AND r.RefrigerationName = ExtractValue(TableXML, '/*/*[$i]/ContainerName');
        SET i = i + 1;
    END WHILE;
END //

-- nOperationType 1 records an accident, 2 updates accident nAccidentId, 3 deletes it.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveAccidentDetails(nAccidentId BIGINT, nFleetId BIGINT, nVehicleId BIGINT,
    nDriverId BIGINT, nAccidentTypeId BIGINT, dAccidentDate DATETIME, vLocation VARCHAR(200), nTrip INT,
    vRouteName VARCHAR(100), vSupervisorName VARCHAR(100), nAccidentReasonId BIGINT, bIsAnyOneInjured BOOLEAN,
    vAnyOneInjuredComments VARCHAR(500), nNoOfPassengers INT, nNoOfPassengersInjured INT,
    vDamageDetails VARCHAR(500), vDamageCost VARCHAR(50), vCompensationPaid VARCHAR(50),
    bIsInsuraceCoverage BOOLEAN, bIsInsuranceClaimed BOOLEAN, vInsuranceComents VARCHAR(500),
    vClaimedCost VARCHAR(50), dClaimedOn DATETIME, vActionTaken VARCHAR(500), nUserId BIGINT,
    nOrganizationId BIGINT, nCorrectiveActionId BIGINT, nOperationType INT)
BEGIN
    IF nOperationType = 1 THEN
        INSERT INTO Accidents (OrganizationId, FleetId, BoxId, DriverId, AccidentTypeId, AccidentDate, Location, Trip,
            RouteName, SupervisorName, AccidentReasonId, IsAnyOneInjured, AnyOneInjuredComments, NoOfPassengers,
            NoOfPassengersInjured, DamageDetails, DamageCost, CompensationPaid, IsInsuranceCoverage,
            IsInsuranceClaimed, InsuranceComments, ClaimedCost, ClaimedOn, CorrectiveActionId, ActionTaken,
            CreatedBy, DateTimeCreated)
        VALUES (nOrganizationId, nFleetId, nVehicleId, NULLIF(nDriverId, 0), nAccidentTypeId, dAccidentDate,
            vLocation, nTrip, vRouteName, vSupervisorName, nAccidentReasonId, IFNULL(bIsAnyOneInjured, 0),
            vAnyOneInjuredComments, nNoOfPassengers, nNoOfPassengersInjured, vDamageDetails, vDamageCost,
            vCompensationPaid, IFNULL(bIsInsuraceCoverage, 0), IFNULL(bIsInsuranceClaimed, 0), vInsuranceComents,
            vClaimedCost, dClaimedOn, nCorrectiveActionId, vActionTaken, nUserId, UTC_TIMESTAMP());
    ELSEIF nOperationType = 2 THEN
        UPDATE Accidents SET FleetId = nFleetId, BoxId = nVehicleId, DriverId = NULLIF(nDriverId, 0),
            AccidentTypeId = nAccidentTypeId, AccidentDate = dAccidentDate, Location = vLocation, Trip = nTrip,
            RouteName = vRouteName, SupervisorName = vSupervisorName, AccidentReasonId = nAccidentReasonId,
            IsAnyOneInjured = IFNULL(bIsAnyOneInjured, 0), AnyOneInjuredComments = vAnyOneInjuredComments,
            NoOfPassengers = nNoOfPassengers, NoOfPassengersInjured = nNoOfPassengersInjured,
            DamageDetails = vDamageDetails, DamageCost = vDamageCost, CompensationPaid = vCompensationPaid,
            IsInsuranceCoverage = IFNULL(bIsInsuraceCoverage, 0), IsInsuranceClaimed = IFNULL(bIsInsuranceClaimed, 0),
            InsuranceComments = vInsuranceComents, ClaimedCost = vClaimedCost, ClaimedOn = dClaimedOn,
            CorrectiveActionId = nCorrectiveActionId, ActionTaken = vActionTaken
        WHERE AccidentId = nAccidentId AND OrganizationId = nOrganizationId;
    ELSEIF nOperationType = 3 THEN
        DELETE FROM Accidents WHERE AccidentId = nAccidentId AND OrganizationId = nOrganizationId;
    END IF;
END //

-- The organisation's accident types by Operation: S lists them (the one nId when given), I adds
-- vName, U renames nId, D deletes nId.
CREATE OR REPLACE PROCEDURE rvlf_sp_AMSTypeMstr(Operation CHAR(1), nId BIGINT, vName VARCHAR(100),
    bigOrganizationId BIGINT, nUserId BIGINT)
BEGIN
    IF Operation = 'I' THEN
        INSERT INTO AccidentTypes (OrganizationId, AccidentTypeName) VALUES (bigOrganizationId, vName);
    ELSEIF Operation = 'U' THEN
        UPDATE AccidentTypes SET AccidentTypeName = vName WHERE AccidentTypeId = nId AND OrganizationId = bigOrganizationId;
    ELSEIF Operation = 'D' THEN
        DELETE FROM AccidentTypes WHERE AccidentTypeId = nId AND OrganizationId = bigOrganizationId;
    ELSE
        SELECT AccidentTypeId, AccidentTypeName FROM AccidentTypes
        WHERE OrganizationId = bigOrganizationId AND (IFNULL(nId, 0) = 0 OR AccidentTypeId = nId)
        ORDER BY AccidentTypeName;
    END IF;
END //

-- The organisation's corrective actions, by Operation as for the accident types.
CREATE OR REPLACE PROCEDURE rvlf_sp_AMScorrectiveAct(Operation CHAR(1), nId BIGINT, vName VARCHAR(100),
    bigOrganizationId BIGINT, nUserId BIGINT)
BEGIN
    IF Operation = 'I' THEN
        INSERT INTO CorrectiveActions (OrganizationId, ActionName) VALUES (bigOrganizationId, vName);
    ELSEIF Operation = 'U' THEN
        UPDATE CorrectiveActions SET ActionName = vName WHERE CorrectiveActionId = nId AND OrganizationId = bigOrganizationId;
    ELSEIF Operation = 'D' THEN
        DELETE FROM CorrectiveActions WHERE CorrectiveActionId = nId AND OrganizationId = bigOrganizationId;
    ELSE
        SELECT CorrectiveActionId, ActionName FROM CorrectiveActions
        WHERE OrganizationId = bigOrganizationId AND (IFNULL(nId, 0) = 0 OR CorrectiveActionId = nId)
        ORDER BY ActionName;
    END IF;
END //

-- The organisation's accident reasons, each in a reason group (nGroupId), by Operation as for the
-- accident types; S lists those of group nGroupId when given.
CREATE OR REPLACE PROCEDURE rvlf_sp_AMSReasons(Operation CHAR(1), nId BIGINT, vName VARCHAR(100), nGroupId BIGINT,
    bigOrganizationId BIGINT, nUserId BIGINT)
BEGIN
    IF Operation = 'I' THEN
        INSERT INTO AccidentReasons (OrganizationId, AccidentGroupId, ReasonName)
        VALUES (bigOrganizationId, NULLIF(nGroupId, 0), vName);
    ELSEIF Operation = 'U' THEN
        UPDATE AccidentReasons SET ReasonName = vName, AccidentGroupId = IFNULL(NULLIF(nGroupId, 0), AccidentGroupId)
        WHERE AccidentReasonId = nId AND OrganizationId = bigOrganizationId;
    ELSEIF Operation = 'D' THEN
        DELETE FROM AccidentReasons WHERE AccidentReasonId = nId AND OrganizationId = bigOrganizationId;
    ELSE
        SELECT r.AccidentReasonId, r.ReasonName, r.AccidentGroupId, g.GroupName
        FROM AccidentReasons r LEFT JOIN AccidentGroups g ON g.AccidentGroupId = r.AccidentGroupId
        WHERE r.OrganizationId = bigOrganizationId AND (IFNULL(nId, 0) = 0 OR r.AccidentReasonId = nId)
          AND (IFNULL(nGroupId, 0) = 0 OR r.AccidentGroupId = nGroupId)
        ORDER BY g.GroupName, r.ReasonName;
    END IF;
END //

-- The organisation's accident reason groups.
CREATE OR REPLACE PROCEDURE rvlf_sp_AccidentGroup(bigOrganizationId BIGINT)
BEGIN
    SELECT AccidentGroupId, GroupName FROM AccidentGroups WHERE OrganizationId = bigOrganizationId ORDER BY GroupName;
END //

-- Vehicles on or off the road: each vehicle of the organisation (of the fleet / the vehicle when
-- given) with its last report in the period; Status 'On Road' when it reported in it, else 'Off Road'.
CREATE OR REPLACE PROCEDURE rvlf_sp_VORDetails(bigOrganizationID BIGINT, bigFleetID BIGINT, bigVehicleID BIGINT,
    dtFromDate DATETIME, dtToDate DATETIME, bigQueryingUser BIGINT)
BEGIN
    SELECT v.BoxId, v.VehicleDescription, f.FleetId, f.FleetName, MAX(p.DateTimeGps) AS LastReported,
           IF(COUNT(p.PositionId) > 0, 'On Road', 'Off Road') AS Status, COUNT(p.PositionId) AS Reports
    FROM Vehicles v
    JOIN Fleets f ON f.FleetId = v.FleetId
    LEFT JOIN Positions p ON p.BoxId = v.BoxId
         AND (dtFromDate IS NULL OR p.DateTimeGps >= dtFromDate) AND (dtToDate IS NULL OR p.DateTimeGps <= dtToDate)
    WHERE f.OrganizationId = bigOrganizationID
      AND (IFNULL(bigFleetID, 0) = 0 OR v.FleetId = bigFleetID)
      AND (IFNULL(bigVehicleID, 0) = 0 OR v.BoxId = bigVehicleID)
    GROUP BY v.BoxId, v.VehicleDescription, f.FleetId, f.FleetName
    ORDER BY f.FleetName, v.VehicleDescription;
END //

-- The kinds of KPI that can be configured.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetKPITypes()
BEGIN
    SELECT KpiId, KpiName, Description FROM KPIs ORDER BY KpiId;
END //

-- The leased vehicles of the organisation (of a vendor, fleet, vehicle when given, 0: all) with their
-- contract and the days left to its end.
CREATE OR REPLACE PROCEDURE rvlf_SP_GetLeaseSummary(intVendorId BIGINT, intFleetId BIGINT, intVehicleId BIGINT,
    bigOrganizationID BIGINT, intUserid BIGINT)
BEGIN
    SELECT vv.VendorVehicleId, vv.VendorId, vn.VendorName, vv.BoxId, v.VehicleDescription, v.FleetId, f.FleetName,
           vv.ContractFrom, vv.ContractTo, DATEDIFF(vv.ContractTo, UTC_DATE()) AS DaysLeft, vv.IsRenew, vv.Remarks
    FROM VendorVehicles vv
    JOIN Vendors vn ON vn.VendorId = vv.VendorId
    JOIN Vehicles v ON v.BoxId = vv.BoxId
    LEFT JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE vv.OrganizationId = bigOrganizationID AND vv.IsActive = 1
      AND (IFNULL(intVendorId, 0) = 0 OR vv.VendorId = intVendorId)
      AND (IFNULL(intFleetId, 0) = 0 OR v.FleetId = intFleetId)
      AND (IFNULL(intVehicleId, 0) = 0 OR vv.BoxId = intVehicleId)
    ORDER BY vv.ContractTo, v.VehicleDescription;
END //

-- The lease settings of a leased vehicle (every one of the organisation when no id is given).
CREATE OR REPLACE PROCEDURE rvlf_sp_LoadLeaseSettings(bigVendorVehicleSettingsId BIGINT, bigOrganizationID BIGINT,
    bigUserid BIGINT)
BEGIN
    SELECT vv.VendorVehicleId AS VendorVehicleSettingsId, vv.VendorId, vn.VendorName, vv.BoxId, v.VehicleDescription,
           vv.ContractFrom, vv.ContractTo, vv.ExpNotificationType, vv.ExpNotification1, vv.ExpNotification2,
           vv.MonthlyRunningDist, vv.IsDistanceNotify, vv.MonthlyEngineHrs, vv.IsEngineHrsNotify, vv.IsRenew,
           vv.Remarks
    FROM VendorVehicles vv
    JOIN Vendors vn ON vn.VendorId = vv.VendorId
    JOIN Vehicles v ON v.BoxId = vv.BoxId
    WHERE (IFNULL(bigVendorVehicleSettingsId, 0) = 0 OR vv.VendorVehicleId = bigVendorVehicleSettingsId)
      AND (IFNULL(bigOrganizationID, 0) = 0 OR vv.OrganizationId = bigOrganizationID)
    ORDER BY v.VehicleDescription;
END //

-- Renews a lease: the vehicle's new contract period and its notification settings.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveLeaseRenewal(bigVendorVehicleSettingsId BIGINT, dtContractFrom DATETIME,
    dtContractTo DATETIME, intExpNotificationType INT, intExpNotification1 INT, intExpNotification2 INT,
    intMonthlyRunningDist INT, bitIsDistanceNotify BOOLEAN, intMonthlyEngineHrs INT, bitIsEngineHrsNotify BOOLEAN,
    bitIsRenew BOOLEAN, vcRemarks VARCHAR(500), bigCreatedBy BIGINT, dtCreatedDateTime DATETIME)
BEGIN
    UPDATE VendorVehicles SET ContractFrom = dtContractFrom, ContractTo = dtContractTo,
        ExpNotificationType = intExpNotificationType, ExpNotification1 = intExpNotification1,
        ExpNotification2 = intExpNotification2, MonthlyRunningDist = intMonthlyRunningDist,
        IsDistanceNotify = IFNULL(bitIsDistanceNotify, 0), MonthlyEngineHrs = intMonthlyEngineHrs,
        IsEngineHrsNotify = IFNULL(bitIsEngineHrsNotify, 0), IsRenew = IFNULL(bitIsRenew, 0), Remarks = vcRemarks,
        CreatedBy = bigCreatedBy, DateTimeCreated = dtCreatedDateTime
    WHERE VendorVehicleId = bigVendorVehicleSettingsId;
END //

-- The last position of each vehicle of an active ticket.
CREATE OR REPLACE PROCEDURE RVLT_SP_GetTicketLiveData(TicketID VARCHAR(36))
BEGIN
    SELECT tv.BoxId, v.VehicleDescription, p.Latitude, p.Longitude, p.Speed, p.Direction, p.Ignition, p.DateTimeGps,
           p.StreetAddress
    FROM TempUserTickets t
    JOIN TempUserTicketVehicles tv ON tv.UniTokenId = t.UniTokenId
    JOIN Vehicles v ON v.BoxId = tv.BoxId
    LEFT JOIN Positions p ON p.PositionId = (SELECT p2.PositionId FROM Positions p2 WHERE p2.BoxId = tv.BoxId
                                             ORDER BY p2.DateTimeGps DESC LIMIT 1)
    WHERE t.UniTokenId = TicketID AND t.IsActive = 1
    ORDER BY v.VehicleDescription;
END //

-- What the temporary user of a ticket sees: the ticket, then its vehicles' last positions, only while
-- the ticket is active and now is in its period.
CREATE OR REPLACE PROCEDURE RVLT_SP_GetTicketLiveDataTempUser(TicketID VARCHAR(36))
BEGIN
    DECLARE valid BOOLEAN DEFAULT EXISTS (SELECT 1 FROM TempUserTickets t WHERE t.UniTokenId = TicketID
        AND t.IsActive = 1 AND (t.ExpiresFrom IS NULL OR t.ExpiresFrom <= UTC_TIMESTAMP())
        AND (t.ExpiresTo IS NULL OR t.ExpiresTo >= UTC_TIMESTAMP()));
    SELECT t.UniTokenId, t.Email, t.MobileNo, t.ExpiresFrom, t.ExpiresTo, valid AS IsValid
    FROM TempUserTickets t WHERE t.UniTokenId = TicketID;
    SELECT tv.BoxId, v.VehicleDescription, p.Latitude, p.Longitude, p.Speed, p.Direction, p.Ignition, p.DateTimeGps,
           p.StreetAddress
    FROM TempUserTicketVehicles tv
    JOIN Vehicles v ON v.BoxId = tv.BoxId
    LEFT JOIN Positions p ON p.PositionId = (SELECT p2.PositionId FROM Positions p2 WHERE p2.BoxId = tv.BoxId
                                             ORDER BY p2.DateTimeGps DESC LIMIT 1)
    WHERE tv.UniTokenId = TicketID AND valid
    ORDER BY v.VehicleDescription;
END //

-- The vehicles of a fleet of the organisation that are (bitIsAssigned 1, with their ticket) or are
-- not (0) in an active temporary user's ticket.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetTempUserVehicles(bigFleetID BIGINT, bigOrganizationID BIGINT,
    bitIsAssigned BOOLEAN, bigQueryingUser BIGINT)
BEGIN
    IF bitIsAssigned THEN
        SELECT v.BoxId, v.VehicleDescription, t.UniTokenId, t.Email, t.MobileNo, t.ExpiresFrom, t.ExpiresTo, t.Remarks
        FROM Vehicles v
        JOIN Fleets f ON f.FleetId = v.FleetId
        JOIN TempUserTicketVehicles tv ON tv.BoxId = v.BoxId
        JOIN TempUserTickets t ON t.UniTokenId = tv.UniTokenId AND t.IsActive = 1
        WHERE f.OrganizationId = bigOrganizationID AND (IFNULL(bigFleetID, 0) = 0 OR v.FleetId = bigFleetID)
        ORDER BY v.VehicleDescription, t.DateTimeCreated;
    ELSE
        SELECT v.BoxId, v.VehicleDescription
        FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
        WHERE f.OrganizationId = bigOrganizationID AND (IFNULL(bigFleetID, 0) = 0 OR v.FleetId = bigFleetID)
          AND NOT EXISTS (SELECT 1 FROM TempUserTicketVehicles tv
                          JOIN TempUserTickets t ON t.UniTokenId = tv.UniTokenId AND t.IsActive = 1
                          WHERE tv.BoxId = v.BoxId)
        ORDER BY v.VehicleDescription;
    END IF;
END //

-- Gives a temporary user (e-mail, mobile) a new ticket to follow the vehicles of a comma list for a
-- period.
CREATE OR REPLACE PROCEDURE rvlf_sp_AssignTempUserVehicles(vcVehicleIDs VARCHAR(4000), Email VARCHAR(200),
    MobileNo VARCHAR(50), dtExpiresFrom DATETIME, dtExpiresTo DATETIME, vcRemarks VARCHAR(500), bigCreatedBy BIGINT,
    dtCreatedDateTime DATETIME)
BEGIN
    DECLARE token CHAR(36) DEFAULT UUID();
    INSERT INTO TempUserTickets (UniTokenId, Email, MobileNo, ExpiresFrom, ExpiresTo, Remarks, CreatedBy, DateTimeCreated)
    VALUES (token, Email, MobileNo, dtExpiresFrom, dtExpiresTo, vcRemarks, bigCreatedBy,
            IFNULL(dtCreatedDateTime, UTC_TIMESTAMP()));
    INSERT INTO TempUserTicketVehicles (UniTokenId, BoxId)
    SELECT token, v.BoxId FROM Vehicles v WHERE FIND_IN_SET(v.BoxId, REPLACE(vcVehicleIDs, ' ', ''));
END //

-- bitOperation 1 unassigns a ticket's vehicles from its temporary user (the ticket stops being
-- active), 0 gives them back; who did it, when and why are kept.
CREATE OR REPLACE PROCEDURE rvlf_sp_UnAssignTempUserVehicle(UniTokenId VARCHAR(36), bitOperation BOOLEAN,
    bigOperationBy BIGINT, dtOperationDateTime DATETIME, vcOperationRemarks VARCHAR(500))
BEGIN
    UPDATE TempUserTickets t SET t.IsActive = NOT IFNULL(bitOperation, 1), t.OperationBy = bigOperationBy,
        t.DateTimeOperation = IFNULL(dtOperationDateTime, UTC_TIMESTAMP()), t.OperationRemarks = vcOperationRemarks
    WHERE t.UniTokenId = UniTokenId;
END //

-- The sequence number of the box's last OTA packet; opr 1 first records SeqNo as that number.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetOTALastPacket(Boxid BIGINT, SeqNo BIGINT, opr INT)
BEGIN
    IF opr = 1 THEN
        INSERT INTO OTASequences (BoxId, SeqNo, DateTimeUpdated) VALUES (Boxid, SeqNo, UTC_TIMESTAMP())
        ON DUPLICATE KEY UPDATE SeqNo = VALUES(SeqNo), DateTimeUpdated = VALUES(DateTimeUpdated);
    END IF;
    SELECT o.BoxId, o.SeqNo, o.DateTimeUpdated FROM OTASequences o WHERE o.BoxId = Boxid;
END //

-- The organisation's ESPs with their site, equipment and number of controllers.
CREATE OR REPLACE PROCEDURE adr_sp_GetESPConfigurationData(bigOrganizationID BIGINT, bigUserID BIGINT)
BEGIN
    SELECT e.EspId, e.EspName, e.SiteId, s.SiteName, e.BoxId AS EquipmentId, v.VehicleDescription AS EquipmentName,
           (SELECT COUNT(*) FROM Controllers c WHERE c.EspId = e.EspId) AS ControllerCount
    FROM ESPs e
    LEFT JOIN Sites s ON s.SiteId = e.SiteId
    LEFT JOIN Vehicles v ON v.BoxId = e.BoxId
    WHERE e.OrganizationId = bigOrganizationID
    ORDER BY e.EspName;
END //

-- The controllers of an ESP.
CREATE OR REPLACE PROCEDURE adr_sp_BindControllerIdsByESP(bigEspId BIGINT, bigOrganizationID BIGINT)
BEGIN
    SELECT c.ControllerId, c.ControllerName, c.DSCIMId, c.BoxId AS EquipmentId, c.EspId
    FROM Controllers c
    WHERE c.EspId = bigEspId
    ORDER BY c.DSCIMId, c.ControllerName;
END //

-- Result: how many other controllers of the equipment have this name.
CREATE OR REPLACE PROCEDURE adr_sp_CheckControllerExists(bigControllerId BIGINT, bigEquipmentId BIGINT,
    vcControllerName VARCHAR(100))
BEGIN
    SELECT COUNT(*) AS Result FROM Controllers c
    WHERE c.BoxId = bigEquipmentId AND c.ControllerName = vcControllerName
      AND c.ControllerId <> IFNULL(bigControllerId, 0);
END //

-- OperationType 1 adds a controller to an equipment (and ESP), 2 updates controller bigControllerId,
-- 3 deletes it with its parameters; then the controller's id.
CREATE OR REPLACE PROCEDURE adr_sp_SaveUpdateDeleteController(OperationType INT, bigControllerId BIGINT,
    bigEquipmentId BIGINT, vcControllerName VARCHAR(100), tintDSCIMId INT, bigEspId BIGINT, bigUserID BIGINT)
BEGIN
    DECLARE id BIGINT DEFAULT bigControllerId;
    IF OperationType = 1 THEN
        INSERT INTO Controllers (BoxId, ControllerName, EspId, DSCIMId)
        VALUES (bigEquipmentId, vcControllerName, NULLIF(bigEspId, 0), tintDSCIMId);
        SET id = LAST_INSERT_ID();
    ELSEIF OperationType = 2 THEN
        UPDATE Controllers SET BoxId = IFNULL(bigEquipmentId, BoxId), ControllerName = vcControllerName,
            EspId = IFNULL(NULLIF(bigEspId, 0), EspId), DSCIMId = tintDSCIMId
        WHERE ControllerId = bigControllerId;
    ELSEIF OperationType = 3 THEN
        DELETE FROM ParamValues WHERE ControllerId = bigControllerId;
        DELETE FROM TrendParams WHERE ControllerId = bigControllerId;
        DELETE FROM Controllers WHERE ControllerId = bigControllerId;
    END IF;
    SELECT id AS ControllerId;
END //

-- The controllers of the organisation (of a site, equipment, controller when given); then their
-- parameters with the alert range set for each.
CREATE OR REPLACE PROCEDURE adr_sp_LoadControllerDetails(bigSiteId BIGINT, bigEquipmentId BIGINT,
    bigControllerId BIGINT, bigOrganizationID BIGINT, bigUserID BIGINT)
BEGIN
    SELECT c.ControllerId, c.ControllerName, c.DSCIMId, c.BoxId AS EquipmentId, v.VehicleDescription AS EquipmentName,
           c.EspId, e.EspName, e.SiteId, s.SiteName
    FROM Controllers c
    JOIN Vehicles v ON v.BoxId = c.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    LEFT JOIN ESPs e ON e.EspId = c.EspId
    LEFT JOIN Sites s ON s.SiteId = e.SiteId
    WHERE f.OrganizationId = bigOrganizationID
      AND (IFNULL(bigSiteId, 0) = 0 OR e.SiteId = bigSiteId)
      AND (IFNULL(bigEquipmentId, 0) = 0 OR c.BoxId = bigEquipmentId)
      AND (IFNULL(bigControllerId, 0) = 0 OR c.ControllerId = bigControllerId)
    ORDER BY c.ControllerName;
    SELECT p.ParamId, p.ParamName, p.Units, p.ControllerId, pv.ParamValueId, pv.MinLimit AS MinValue, pv.MaxLimit AS `MaxValue`
    FROM TrendParams p
    JOIN Controllers c ON c.ControllerId = p.ControllerId
    JOIN Vehicles v ON v.BoxId = c.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    LEFT JOIN ESPs e ON e.EspId = c.EspId
    LEFT JOIN ParamValues pv ON pv.ParamId = p.ParamId AND pv.ControllerId = c.ControllerId AND pv.IsDeleted = 0
    WHERE f.OrganizationId = bigOrganizationID
      AND (IFNULL(bigSiteId, 0) = 0 OR e.SiteId = bigSiteId)
      AND (IFNULL(bigEquipmentId, 0) = 0 OR c.BoxId = bigEquipmentId)
      AND (IFNULL(bigControllerId, 0) = 0 OR c.ControllerId = bigControllerId)
    ORDER BY p.ControllerId, p.ParamName;
END //

-- The controllers of an equipment on one DC SIM.
CREATE OR REPLACE PROCEDURE adr_sp_LoadControllersByDCSIM(bigEquipmentId BIGINT, tintDSCIMId INT,
    bigOrganizationID BIGINT, bigUserID BIGINT)
BEGIN
    SELECT c.ControllerId, c.ControllerName, c.DSCIMId, c.BoxId AS EquipmentId, c.EspId
    FROM Controllers c
    WHERE c.BoxId = bigEquipmentId AND c.DSCIMId = tintDSCIMId
    ORDER BY c.ControllerName;
END //

-- OperationType 1 adds an ESP, 2 updates ESP bigEspId, 3 deletes it (its controllers stay, without
-- ESP); then the ESP's id.
CREATE OR REPLACE PROCEDURE adr_sp_SaveUpdateDeleteESPConfigData(OperationType INT, bigEspId BIGINT,
    vcEspName VARCHAR(100), bigSiteId BIGINT, bigEquipmentId BIGINT, bigOrganizationID BIGINT, bigUserID BIGINT)
BEGIN
    DECLARE id BIGINT DEFAULT bigEspId;
    IF OperationType = 1 THEN
        INSERT INTO ESPs (OrganizationId, SiteId, BoxId, EspName, CreatedBy, DateTimeCreated)
        VALUES (bigOrganizationID, NULLIF(bigSiteId, 0), NULLIF(bigEquipmentId, 0), vcEspName, bigUserID, UTC_TIMESTAMP());
        SET id = LAST_INSERT_ID();
    ELSEIF OperationType = 2 THEN
        UPDATE ESPs SET EspName = vcEspName, SiteId = NULLIF(bigSiteId, 0), BoxId = NULLIF(bigEquipmentId, 0)
        WHERE EspId = bigEspId AND OrganizationId = bigOrganizationID;
    ELSEIF OperationType = 3 THEN
        UPDATE Controllers SET EspId = NULL WHERE EspId = bigEspId;
        DELETE FROM ESPs WHERE EspId = bigEspId AND OrganizationId = bigOrganizationID;
    END IF;
    SELECT id AS EspId;
END //

-- The sites that have ESPs (of the organisation; of every organisation for a Talmelin admin); then
-- those ESPs.
CREATE OR REPLACE PROCEDURE adr_sp_LoadSitesWithESPs(bigOrganizationID BIGINT, bigUserID BIGINT,
    IsTalmelinAdmin BOOLEAN)
BEGIN
    SELECT DISTINCT s.SiteId, s.SiteName
    FROM ESPs e JOIN Sites s ON s.SiteId = e.SiteId
    WHERE IFNULL(IsTalmelinAdmin, 0) = 1 OR e.OrganizationId = bigOrganizationID
    ORDER BY s.SiteName;
    SELECT e.EspId, e.EspName, e.SiteId, e.BoxId AS EquipmentId
    FROM ESPs e
    WHERE IFNULL(IsTalmelinAdmin, 0) = 1 OR e.OrganizationId = bigOrganizationID
    ORDER BY e.EspName;
END //

-- The parameters of the vehicle's controllers (every vehicle's of the organisation when 0) with the
-- alert range set for each.
CREATE OR REPLACE PROCEDURE rvlf_sp_Getparameterdetails(bigOrganizationID BIGINT, bigVehicleId BIGINT)
BEGIN
    SELECT c.BoxId, c.ControllerId, c.ControllerName, p.ParamId, p.ParamName, p.Units, pv.ParamValueId, pv.MinLimit AS MinValue,
           pv.MaxLimit AS `MaxValue`
    FROM TrendParams p
    JOIN Controllers c ON c.ControllerId = p.ControllerId
    JOIN Vehicles v ON v.BoxId = c.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    LEFT JOIN ParamValues pv ON pv.ParamId = p.ParamId AND pv.ControllerId = c.ControllerId AND pv.IsDeleted = 0
    WHERE f.OrganizationId = bigOrganizationID AND (IFNULL(bigVehicleId, 0) = 0 OR c.BoxId = bigVehicleId)
    ORDER BY c.BoxId, c.ControllerName, p.ParamName;
END //

-- An ESP's layout: the ESP, then its controllers, then their parameters with their alert ranges.
CREATE OR REPLACE PROCEDURE adr_sp_GetESPLayout(bigEspId BIGINT, bigOrganizationID BIGINT)
BEGIN
    SELECT e.EspId, e.EspName, e.SiteId, s.SiteName, e.BoxId AS EquipmentId, v.VehicleDescription AS EquipmentName
    FROM ESPs e LEFT JOIN Sites s ON s.SiteId = e.SiteId LEFT JOIN Vehicles v ON v.BoxId = e.BoxId
    WHERE e.EspId = bigEspId;
    SELECT c.ControllerId, c.ControllerName, c.DSCIMId FROM Controllers c WHERE c.EspId = bigEspId
    ORDER BY c.DSCIMId, c.ControllerName;
    SELECT p.ParamId, p.ParamName, p.Units, p.ControllerId, pv.ParamValueId, pv.MinLimit AS MinValue, pv.MaxLimit AS `MaxValue`
    FROM TrendParams p
    JOIN Controllers c ON c.ControllerId = p.ControllerId
    LEFT JOIN ParamValues pv ON pv.ParamId = p.ParamId AND pv.ControllerId = c.ControllerId AND pv.IsDeleted = 0
    WHERE c.EspId = bigEspId
    ORDER BY p.ControllerId, p.ParamName;
END //

-- OperationType 1 sets the alert range of a controller parameter of a vehicle, 2 changes range
-- ParamvalueId; IsDeleted 1 removes it from the ranges in use.
CREATE OR REPLACE PROCEDURE adr_sp_SaveandupdateParameters(ParamvalueId BIGINT, ParamId BIGINT, vehicleId BIGINT,
    ControllerId BIGINT, `MaxValue` VARCHAR(20), MinValue VARCHAR(20), OrganizationId BIGINT, userId BIGINT,
    OperationType INT, FleetId BIGINT, IsDeleted BOOLEAN)
BEGIN
    IF OperationType = 1 THEN
        INSERT INTO ParamValues (ParamId, BoxId, ControllerId, MinLimit, MaxLimit, OrganizationId, FleetId, IsDeleted,
            UpdatedBy, DateTimeUpdated)
        VALUES (ParamId, NULLIF(vehicleId, 0), NULLIF(ControllerId, 0), MinValue, `MaxValue`, OrganizationId,
            NULLIF(FleetId, 0), IFNULL(IsDeleted, 0), userId, UTC_TIMESTAMP());
    ELSE
        UPDATE ParamValues pv SET pv.MinLimit = MinValue, pv.MaxLimit = `MaxValue`, pv.IsDeleted = IFNULL(IsDeleted, 0),
            pv.UpdatedBy = userId, pv.DateTimeUpdated = UTC_TIMESTAMP()
        WHERE pv.ParamValueId = ParamvalueId AND pv.OrganizationId = OrganizationId;
    END IF;
END //

-- The alert ranges in use in the organisation, with their parameter, controller and vehicle.
CREATE OR REPLACE PROCEDURE adr_Sp_GetParameterDetails(OrganizationId BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT pv.ParamValueId, pv.ParamId, p.ParamName, p.Units, pv.ControllerId, c.ControllerName, pv.BoxId,
           v.VehicleDescription, pv.FleetId, pv.MinLimit AS MinValue, pv.MaxLimit AS `MaxValue`
    FROM ParamValues pv
    JOIN TrendParams p ON p.ParamId = pv.ParamId
    LEFT JOIN Controllers c ON c.ControllerId = pv.ControllerId
    LEFT JOIN Vehicles v ON v.BoxId = pv.BoxId
    WHERE pv.OrganizationId = OrganizationId AND pv.IsDeleted = 0
    ORDER BY v.VehicleDescription, p.ParamName;
END //

-- The parameters a report can show for a vehicle (every vehicle of the organisation when 0).
CREATE OR REPLACE PROCEDURE rvlf_Sp_GetReport_Param(bigOrganizationID BIGINT, bigVehicleID BIGINT,
    bigQueryingUser BIGINT)
BEGIN
    SELECT DISTINCT p.ParamId, p.ParamName, p.Units, c.ControllerName, c.BoxId
    FROM TrendParams p
    JOIN Controllers c ON c.ControllerId = p.ControllerId
    JOIN Vehicles v ON v.BoxId = c.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationID AND (IFNULL(bigVehicleID, 0) = 0 OR c.BoxId = bigVehicleID)
    ORDER BY c.BoxId, p.ParamName;
END //

DELIMITER ;
