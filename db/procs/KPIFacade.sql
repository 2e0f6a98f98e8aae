-- Procedures called by KPIFacade.cs.
-- A KPI's value is worked out from the tables: 1 vehicles, 2 open alarms, 3 overdue services,
-- 4 open work orders, over the assignment's fleet and vehicles (none given: the organisation's).
DELIMITER //

-- The value of one KPI assignment.
CREATE OR REPLACE FUNCTION KPI_Value(bigAssignmentId BIGINT) RETURNS DECIMAL(18,2) READS SQL DATA
BEGIN
    DECLARE nKpiId INT;
    DECLARE nOrg, nFleet BIGINT;
    DECLARE vBoxes VARCHAR(1000);
    SELECT KpiId, OrganizationId, NULLIF(FleetId, 0), NULLIF(BoxIds, '')
    INTO nKpiId, nOrg, nFleet, vBoxes
    FROM KPIAssignments WHERE AssignmentId = bigAssignmentId;
    IF nKpiId = 4 THEN
        RETURN (SELECT COUNT(*) FROM WorkOrders w
                LEFT JOIN VehicleMaintenancePlans vp ON vp.VehiclePlanId = w.VehiclePlanId
                LEFT JOIN Vehicles v ON v.BoxId = vp.BoxId
                WHERE w.OrganizationId = nOrg AND w.IsDeleted = 0 AND w.Status IN ('Generated', 'Approved', 'Reopened')
                  AND (nFleet IS NULL OR v.FleetId = nFleet)
                  AND (vBoxes IS NULL OR FIND_IN_SET(v.BoxId, REPLACE(vBoxes, ' ', '')) > 0));
    END IF;
    IF nKpiId = 1 THEN
        RETURN (SELECT COUNT(*) FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
                WHERE f.OrganizationId = nOrg AND (nFleet IS NULL OR v.FleetId = nFleet)
                  AND (vBoxes IS NULL OR FIND_IN_SET(v.BoxId, REPLACE(vBoxes, ' ', '')) > 0));
    ELSEIF nKpiId = 2 THEN
        RETURN (SELECT COUNT(*) FROM Alarms a JOIN Vehicles v ON v.BoxId = a.BoxId JOIN Fleets f ON f.FleetId = v.FleetId
                WHERE a.ClosedBy IS NULL AND f.OrganizationId = nOrg AND (nFleet IS NULL OR v.FleetId = nFleet)
                  AND (vBoxes IS NULL OR FIND_IN_SET(v.BoxId, REPLACE(vBoxes, ' ', '')) > 0));
    ELSEIF nKpiId = 3 THEN
        RETURN (SELECT COUNT(*) FROM VehicleServices vs JOIN Vehicles v ON v.BoxId = vs.BoxId
                JOIN Fleets f ON f.FleetId = v.FleetId
                WHERE vs.Status = 1 AND vs.DueOnDate < UTC_TIMESTAMP() AND f.OrganizationId = nOrg
                  AND (nFleet IS NULL OR v.FleetId = nFleet)
                  AND (vBoxes IS NULL OR FIND_IN_SET(v.BoxId, REPLACE(vBoxes, ' ', '')) > 0));
    END IF;
    RETURN NULL;
END //

-- The filters a KPI can be narrowed by.
CREATE OR REPLACE PROCEDURE RVLF_SP_GETKPIFILTERS(bigOrganizationId BIGINT)
BEGIN
    SELECT FilterId, FilterName FROM KPIFilters ORDER BY FilterId;
END //

-- The KPIs that can be chosen; then the user's chosen ones (all the organisation's for an
-- administrator), or the one of ReferenceId when given.
CREATE OR REPLACE PROCEDURE RVLF_SP_GETKPIDETAILS(BIGORGANIZATIONID BIGINT, BIGQUERYINGUSER BIGINT, nIsAdmin BOOLEAN,
    ReferenceId BIGINT)
BEGIN
    SELECT KpiId, KpiName, Description FROM KPIs ORDER BY KpiId;
    SELECT a.AssignmentId, a.KpiId, k.KpiName, IFNULL(NULLIF(a.CustTitle, ''), k.KpiName) AS CustTitle, a.CustDesc, a.TitleColor,
           a.FleetId, a.BoxIds, a.DispTypeId, a.UserId, u.UserName
    FROM KPIAssignments a
    JOIN KPIs k ON k.KpiId = a.KpiId
    LEFT JOIN Users u ON u.UserId = a.UserId
    WHERE a.OrganizationId = BIGORGANIZATIONID
      AND (nIsAdmin = 1 OR a.UserId = BIGQUERYINGUSER)
      AND (ReferenceId IS NULL OR ReferenceId = 0 OR a.AssignmentId = ReferenceId)
    ORDER BY a.AssignmentId;
END //

-- The settings of one of the user's KPI assignments; then every filter with IsSelected.
CREATE OR REPLACE PROCEDURE RVLF_SP_GETKPIUSERSETTINGS_FILTERS(nASSIGNMENTID BIGINT, BIGORGANIZATIONID BIGINT, nUSERID BIGINT)
BEGIN
    SELECT a.*, k.KpiName FROM KPIAssignments a JOIN KPIs k ON k.KpiId = a.KpiId
    WHERE a.AssignmentId = nASSIGNMENTID AND a.OrganizationId = BIGORGANIZATIONID AND a.UserId = nUSERID;
    SELECT f.FilterId, f.FilterName,
           EXISTS (SELECT 1 FROM KPIAssignments a WHERE a.AssignmentId = nASSIGNMENTID AND a.UserId = nUSERID
                   AND FIND_IN_SET(f.FilterId, REPLACE(a.FilterIds, ' ', '')) > 0) AS IsSelected
    FROM KPIFilters f ORDER BY f.FilterId;
END //

-- nOperation 1 adds a KPI to the user's dashboard, 2 changes the settings of nAssignmentId, 3
-- removes it; answers the AssignmentId and how many rows changed.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveUpdateDelete_KPI_Test(nKpiId INT, vCustTitle VARCHAR(100), vCustDesc VARCHAR(500),
    vTitleColor VARCHAR(20), bfleetId BIGINT, cBoxIds VARCHAR(1000), tDispTypeId INT, dcCostKPIsValue VARCHAR(100),
    tnTemperatureType SMALLINT, nRefFrequency INT, nDuration INT, nMinRange INT, nMaxRange INT, isBitUserGroup BOOLEAN,
    cUserIds VARCHAR(1000), cFilterIDs VARCHAR(1000), nUserId BIGINT, nOrganizationId BIGINT, isReversed BOOLEAN,
    Esptype INT, Curenergytype INT, nOperation INT, nAssignmentId BIGINT)
BEGIN
    DECLARE nId BIGINT DEFAULT nAssignmentId;
    DECLARE nRows INT DEFAULT 0;
    IF nOperation = 1 THEN
        INSERT INTO KPIAssignments (KpiId, UserId, OrganizationId, CustTitle, CustDesc, TitleColor, FleetId, BoxIds,
            DispTypeId, CostKPIsValue, TemperatureType, RefFrequency, Duration, MinRange, MaxRange, IsUserGroup, UserIds,
            FilterIds, IsReversed, EspType, CurEnergyType, Position)
        VALUES (nKpiId, nUserId, nOrganizationId, vCustTitle, vCustDesc, vTitleColor, bfleetId, cBoxIds, tDispTypeId,
            dcCostKPIsValue, tnTemperatureType, nRefFrequency, nDuration, nMinRange, nMaxRange, IFNULL(isBitUserGroup, 0),
            cUserIds, cFilterIDs, IFNULL(isReversed, 0), Esptype, Curenergytype,
            (SELECT IFNULL(MAX(x.Position), 0) + 1 FROM KPIAssignments x WHERE x.UserId = nUserId));
        SET nRows = ROW_COUNT();
        SET nId = LAST_INSERT_ID();
    ELSEIF nOperation = 2 THEN
        UPDATE KPIAssignments a SET a.KpiId = nKpiId, a.CustTitle = vCustTitle, a.CustDesc = vCustDesc,
            a.TitleColor = vTitleColor, a.FleetId = bfleetId, a.BoxIds = cBoxIds, a.DispTypeId = tDispTypeId,
            a.CostKPIsValue = dcCostKPIsValue, a.TemperatureType = tnTemperatureType, a.RefFrequency = nRefFrequency,
            a.Duration = nDuration, a.MinRange = nMinRange, a.MaxRange = nMaxRange, a.IsUserGroup = IFNULL(isBitUserGroup, 0),
            a.UserIds = cUserIds, a.FilterIds = cFilterIDs, a.IsReversed = IFNULL(isReversed, 0), a.EspType = Esptype,
            a.CurEnergyType = Curenergytype
        WHERE a.AssignmentId = nAssignmentId;
        SET nRows = ROW_COUNT();
    ELSEIF nOperation = 3 THEN
        DELETE FROM KPIAssignments WHERE AssignmentId = nAssignmentId;
        SET nRows = ROW_COUNT();
    END IF;
    SELECT nId AS AssignmentId, nRows AS RowsAffected;
END //

-- The user's KPIs on the dashboard, in their places.
CREATE OR REPLACE PROCEDURE rvlf_sp_KPIDbd_GetKPIList(bigUserId BIGINT)
BEGIN
    SELECT a.AssignmentId, a.KpiId, k.KpiName, IFNULL(NULLIF(a.CustTitle, ''), k.KpiName) AS Title, a.TitleColor, a.Position
    FROM KPIAssignments a JOIN KPIs k ON k.KpiId = a.KpiId
    WHERE a.UserId = bigUserId
    ORDER BY a.Position, a.AssignmentId;
END //

-- The user's KPIs of the organisation in their places, with their values worked out.
CREATE OR REPLACE PROCEDURE rvlf_sp_KPIDbd_LoadDefaultKPIs_Responsive_Test(bigUserId BIGINT, bigOrganizationId BIGINT)
BEGIN
    SELECT a.AssignmentId, a.KpiId, IFNULL(NULLIF(a.CustTitle, ''), k.KpiName) AS Title, a.CustDesc AS Description, a.TitleColor,
           a.DispTypeId, a.Position, KPI_Value(a.AssignmentId) AS KPIValue
    FROM KPIAssignments a JOIN KPIs k ON k.KpiId = a.KpiId
    WHERE a.UserId = bigUserId AND a.OrganizationId = bigOrganizationId
    ORDER BY a.Position, a.AssignmentId;
END //

-- The values of the chosen (comma-separated) KPI assignments of the user.
CREATE OR REPLACE PROCEDURE rvlf_sp_KPIDbd_GenerateSelectedKPIs_Responsive(nvAssignmentIDs VARCHAR(4000), bigUserId BIGINT,
    bigOrganizationId BIGINT)
BEGIN
    SELECT a.AssignmentId, a.KpiId, IFNULL(NULLIF(a.CustTitle, ''), k.KpiName) AS Title, a.CustDesc AS Description, a.TitleColor,
           a.DispTypeId, a.Position, KPI_Value(a.AssignmentId) AS KPIValue
    FROM KPIAssignments a JOIN KPIs k ON k.KpiId = a.KpiId
    WHERE a.UserId = bigUserId AND a.OrganizationId = bigOrganizationId
      AND FIND_IN_SET(a.AssignmentId, REPLACE(nvAssignmentIDs, ' ', '')) > 0
    ORDER BY a.Position, a.AssignmentId;
END //

-- The chosen KPIs as an export lists them: title, value and description.
CREATE OR REPLACE PROCEDURE rvlf_sp_KPIDbd_KPIExport_Test(nvAssignmentIDs VARCHAR(4000), bigUserId BIGINT,
    bigOrganizationId BIGINT)
BEGIN
    SELECT IFNULL(NULLIF(a.CustTitle, ''), k.KpiName) AS KPI, KPI_Value(a.AssignmentId) AS Value,
           IFNULL(NULLIF(a.CustDesc, ''), k.Description) AS Description
    FROM KPIAssignments a JOIN KPIs k ON k.KpiId = a.KpiId
    WHERE a.UserId = bigUserId AND a.OrganizationId = bigOrganizationId
      AND FIND_IN_SET(a.AssignmentId, REPLACE(nvAssignmentIDs, ' ', '')) > 0
    ORDER BY a.Position, a.AssignmentId;
END //

-- The places of the user's KPIs on the dashboard grid.
CREATE OR REPLACE PROCEDURE rvlfKPIGridPosition(bigUserId BIGINT)
BEGIN
    SELECT AssignmentId, Position FROM KPIAssignments WHERE UserId = bigUserId ORDER BY Position, AssignmentId;
END //

-- Stores the places of the user's KPIs from XML rows "rvlfKPIGridPosition" (AssignmentId, Position).
CREATE OR REPLACE PROCEDURE rvlf_sp_KPIDbdSaveKPIPosition(tblKPIPositionXML LONGTEXT, bigUserId BIGINT)
BEGIN
    DECLARE i INT DEFAULT 1;
    WHILE i <= IFNULL(ExtractValue(tblKPIPositionXML, 'count(/*/rvlfKPIGridPosition)'), 0) DO
        UPDATE KPIAssignments
        SET Position = ExtractValue(tblKPIPositionXML, CONCAT('/*/rvlfKPIGridPosition[', i, ']/Position'))
        WHERE UserId = bigUserId
          AND AssignmentId = ExtractValue(tblKPIPositionXML, CONCAT('/*/rvlfKPIGridPosition[', i, ']/AssignmentId'));
        SET i = i + 1;
    END WHILE;
END //

-- The vehicles of a fleet (all the user's organisation's when none), of one type when given.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehicles_KPI1(bigFleedID BIGINT, bigQueryingUser BIGINT, KPIID INT, VehicleTypeId INT)
BEGIN
    SELECT v.BoxId AS VehicleId, v.VehicleDescription, v.FleetId
    FROM Vehicles v
    JOIN Fleets f ON f.FleetId = v.FleetId
    JOIN Users u ON u.UserId = bigQueryingUser AND u.OrganizationId = f.OrganizationId
    WHERE (bigFleedID IS NULL OR bigFleedID = 0 OR v.FleetId = bigFleedID)
      AND (VehicleTypeId IS NULL OR VehicleTypeId = 0 OR v.VehicleTypeId = VehicleTypeId)
    ORDER BY v.VehicleDescription;
END //

-- The organisation's users, to share a KPI with.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetUsers_KPI(FleetId BIGINT, BigOrganizationId BIGINT)
BEGIN
    SELECT u.UserId, u.UserName, CONCAT_WS(' ', u.FirstName, u.LastName) AS DisplayName
    FROM Users u
    WHERE u.OrganizationId = BigOrganizationId
    ORDER BY u.UserName;
END //

DELIMITER ;
