-- Procedures called by ConfigurationFacade.ShiftsAndRequisitions.cs.
DELIMITER //

-- Result: how many other vehicles of the organisation (bigOrganizationID from ConfigurationFacade.Assignments,
-- bigBranchId from this file) have the same name, VIN, licence plate, display name, engine or chassis
-- number (0: none). Both files call this procedure; each sends its own parameter names.
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckVehicleInfo(bigVehicleId BIGINT, vcVehicleDescription VARCHAR(100),
    vcVIN VARCHAR(50), vcLicensePlate VARCHAR(50), vehicleDisplayName VARCHAR(100), bigOrganizationID BIGINT,
    vcVehicleName VARCHAR(100), vcVehicleDisplayName VARCHAR(100), vcEnginNo VARCHAR(50), vcChassisNo VARCHAR(50),
    bigBranchId BIGINT)
BEGIN
    DECLARE vcName VARCHAR(100) DEFAULT NULLIF(IFNULL(vcVehicleDescription, vcVehicleName), '');
    DECLARE vcDisplay VARCHAR(100) DEFAULT NULLIF(IFNULL(vehicleDisplayName, vcVehicleDisplayName), '');
    DECLARE nOrganization BIGINT DEFAULT IFNULL(NULLIF(bigOrganizationID, 0), NULLIF(bigBranchId, 0));
    SELECT COUNT(*) AS Result FROM Vehicles v LEFT JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE v.BoxId <> IFNULL(bigVehicleId, 0)
      AND (nOrganization IS NULL OR IFNULL(f.OrganizationId, v.OrganizationId) = nOrganization)
      AND (v.VehicleDescription = vcName OR v.Vin = NULLIF(vcVIN, '') OR v.LicensePlate = NULLIF(vcLicensePlate, '')
           OR v.DisplayName = vcDisplay OR v.EngineNo = NULLIF(vcEnginNo, '') OR v.ChassisNo = NULLIF(vcChassisNo, ''));
END //

-- The vehicle makes (or the one asked for), the models of the make (or the one model), the types.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAllVehicleMakeAndModel(VehMakeID INT, VehModelID INT, VehTypeID BIGINT)
BEGIN
    SELECT m.MakeId AS VehMakeID, m.MakeName AS VehMakeName FROM VehicleMakes m
    WHERE IFNULL(VehMakeID, 0) = 0 OR m.MakeId = VehMakeID ORDER BY m.MakeName;
    SELECT d.ModelId AS VehModelID, d.MakeId AS VehMakeID, d.ModelName AS VehModelName FROM VehicleModels d
    WHERE (IFNULL(VehMakeID, 0) = 0 OR d.MakeId = VehMakeID) AND (IFNULL(VehModelID, 0) = 0 OR d.ModelId = VehModelID)
    ORDER BY d.ModelName;
    SELECT t.VehicleTypeId AS VehTypeID, t.VehicleTypeName AS VehTypeName FROM VehicleTypes t
    WHERE IFNULL(VehTypeID, 0) = 0 OR t.VehicleTypeId = VehTypeID ORDER BY t.VehicleTypeName;
END //

-- The organisation's vehicles with their fleet and details, narrowed to one vehicle and one fleet when
-- given. ConfigurationFacade.FleetAndRouteAssignments calls it too, with VehicleID, bigOrganizationId, bigUserId and
-- bigFleetId; this file with bigVehicleID and bigBranchId.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehiclesInfo(VehicleID BIGINT, bigOrganizationId BIGINT, bigUserId BIGINT,
    bigFleetId BIGINT, bigVehicleID BIGINT, bigBranchId BIGINT)
BEGIN
    DECLARE nVehicle BIGINT DEFAULT IFNULL(NULLIF(VehicleID, 0), NULLIF(bigVehicleID, 0));
    DECLARE nOrganization BIGINT DEFAULT IFNULL(NULLIF(bigOrganizationId, 0), bigBranchId);
    SELECT v.BoxId, v.BoxId AS VehicleID, v.VehicleDescription, v.CustomerName, v.AppVehicleName,
           v.FleetId AS FleetID, f.FleetName, v.VehicleDescription AS VehicleName, v.DisplayName,
           v.CapacityValue AS Capacity, v.VehicleTypeId, t.VehicleTypeName, v.ModelYear, v.Color, v.LicensePlate,
           v.MakeId, m.MakeName, v.ModelId, d.ModelName, v.EngineNo, v.ChassisNo, v.InsuranceType,
           v.InsuranceExpired AS InsuranceValidity, v.PermitExpired AS PermitValidity, w.VendorId
    FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    LEFT JOIN VendorVehicles w ON w.BoxId = v.BoxId AND w.IsActive = 1
    LEFT JOIN VehicleTypes t ON t.VehicleTypeId = v.VehicleTypeId
    LEFT JOIN VehicleMakes m ON m.MakeId = v.MakeId
    LEFT JOIN VehicleModels d ON d.ModelId = v.ModelId
    WHERE f.OrganizationId = nOrganization
      AND (nVehicle IS NULL OR v.BoxId = nVehicle)
      AND (IFNULL(bigFleetId, 0) = 0 OR v.FleetId = bigFleetId)
    ORDER BY v.VehicleDescription;
END //

-- Adds a vehicle (no id: the next free BoxId, in the branch's first fleet) or changes its details;
-- a vendor given becomes the vehicle's vendor (VendorVehicles) when it has none or another.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveAndUpdateVehicleInfo(bigVehicleId BIGINT, vcVehicleName VARCHAR(100),
    vcDisplayName VARCHAR(100), intCapacity INT, bigVehicleTypeId BIGINT, intModelYear INT, vcColor VARCHAR(50),
    vcLicensePlate VARCHAR(50), intMakeId INT, intModelId INT, vcEngineNo VARCHAR(50), vcChassisNo VARCHAR(50),
    vcInsuranceType VARCHAR(50), dtInsuranceValidity DATETIME, dtPermitValidity DATETIME, bigVendorId BIGINT,
    bigBranchId BIGINT)
BEGIN
    DECLARE nBoxId BIGINT DEFAULT NULLIF(bigVehicleId, 0);
    IF nBoxId IS NULL THEN
        SELECT IFNULL(MAX(x.BoxId), 0) + 1 INTO nBoxId FROM Vehicles x;
        INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, DisplayName, CapacityValue, VehicleTypeId, ModelYear,
            Color, LicensePlate, MakeId, ModelId, EngineNo, ChassisNo, InsuranceType, InsuranceExpired, PermitExpired)
        SELECT nBoxId, MIN(f.FleetId), vcVehicleName, vcDisplayName, intCapacity, NULLIF(bigVehicleTypeId, 0),
            NULLIF(intModelYear, 0), vcColor, vcLicensePlate, NULLIF(intMakeId, 0), NULLIF(intModelId, 0), vcEngineNo,
            vcChassisNo, vcInsuranceType, NULLIF(dtInsuranceValidity, '1900-01-01'), NULLIF(dtPermitValidity, '1900-01-01')
        FROM Fleets f WHERE f.OrganizationId = bigBranchId HAVING MIN(f.FleetId) IS NOT NULL;
    ELSE
        UPDATE Vehicles v SET v.VehicleDescription = vcVehicleName, v.DisplayName = vcDisplayName,
            v.CapacityValue = intCapacity, v.VehicleTypeId = NULLIF(bigVehicleTypeId, 0),
            v.ModelYear = NULLIF(intModelYear, 0), v.Color = vcColor, v.LicensePlate = vcLicensePlate,
            v.MakeId = NULLIF(intMakeId, 0), v.ModelId = NULLIF(intModelId, 0), v.EngineNo = vcEngineNo,
            v.ChassisNo = vcChassisNo, v.InsuranceType = vcInsuranceType,
            v.InsuranceExpired = NULLIF(dtInsuranceValidity, '1900-01-01'),
            v.PermitExpired = NULLIF(dtPermitValidity, '1900-01-01')
        WHERE v.BoxId = nBoxId;
    END IF;
    IF IFNULL(bigVendorId, 0) <> 0 AND EXISTS (SELECT 1 FROM Vehicles v WHERE v.BoxId = nBoxId)
       AND NOT EXISTS (SELECT 1 FROM VendorVehicles w WHERE w.BoxId = nBoxId AND w.IsActive = 1 AND w.VendorId = bigVendorId) THEN
        UPDATE VendorVehicles w SET w.IsActive = 0, w.DateTimeDeactivated = UTC_TIMESTAMP()
        WHERE w.BoxId = nBoxId AND w.IsActive = 1;
        INSERT INTO VendorVehicles (VendorId, BoxId, OrganizationId, DateTimeAssigned, DateTimeCreated, IsActive)
        VALUES (bigVendorId, nBoxId, bigBranchId, UTC_TIMESTAMP(), UTC_TIMESTAMP(), 1);
    END IF;
END //

-- Result 1 when another locality of the branch has this name, else 0.
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckLocalityInfo(bigLocalityId BIGINT, vcLocalityName VARCHAR(100),
    bigBranchId BIGINT)
BEGIN
    SELECT IF(EXISTS (SELECT 1 FROM Localities l WHERE l.LocalityName = vcLocalityName
        AND l.OrganizationId = bigBranchId AND l.LocalityId <> IFNULL(bigLocalityId, 0)), 1, 0) AS Result;
END //

-- The branch's localities with their zone and route, or the one locality asked for.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetLocalityInfo(bigLocalityId BIGINT, bigBranchId BIGINT)
BEGIN
    SELECT l.LocalityId, l.LocalityName, l.DisplayName, l.Latitude, l.Longitude, l.ZoneId, z.ZoneName,
           l.RouteId, r.RouteName
    FROM Localities l
    LEFT JOIN Zones z ON z.ZoneId = l.ZoneId
    LEFT JOIN Routes r ON r.RouteId = l.RouteId
    WHERE l.OrganizationId = bigBranchId AND (IFNULL(bigLocalityId, 0) = 0 OR l.LocalityId = bigLocalityId)
    ORDER BY l.LocalityName;
END //

-- Adds a locality to the branch (no id) or changes it.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveAndUpdateLocalityInfo(bigLocalityId BIGINT, vcLocalityName VARCHAR(100),
    vcDisplayName VARCHAR(100), nmLatitude DOUBLE, nmLongitude DOUBLE, bigBranchId BIGINT)
BEGIN
    IF IFNULL(bigLocalityId, 0) = 0 THEN
        INSERT INTO Localities (OrganizationId, LocalityName, DisplayName, Latitude, Longitude)
        VALUES (bigBranchId, vcLocalityName, vcDisplayName, NULLIF(nmLatitude, 0), NULLIF(nmLongitude, 0));
    ELSE
        UPDATE Localities l SET l.LocalityName = vcLocalityName, l.DisplayName = vcDisplayName,
            l.Latitude = NULLIF(nmLatitude, 0), l.Longitude = NULLIF(nmLongitude, 0)
        WHERE l.LocalityId = bigLocalityId;
    END IF;
END //

-- The route's localities, then the branch's localities on no route.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetLocalityAssignments(bigRouteId BIGINT, bigBranchId BIGINT)
BEGIN
    SELECT l.LocalityId, l.LocalityName, l.DisplayName FROM Localities l
    WHERE l.RouteId = bigRouteId AND (IFNULL(bigBranchId, 0) = 0 OR l.OrganizationId = bigBranchId)
    ORDER BY l.LocalityName;
    SELECT l.LocalityId, l.LocalityName, l.DisplayName FROM Localities l
    WHERE l.RouteId IS NULL AND (IFNULL(bigBranchId, 0) = 0 OR l.OrganizationId = bigBranchId)
    ORDER BY l.LocalityName;
END //

-- vcMode 'Assign' puts the localities of the comma list on the route (within the route's branch);
-- any other mode takes them off it.
CREATE OR REPLACE PROCEDURE rvlf_sp_AssignAndUnassignLocalities(bigRouteId BIGINT, vcLocalityIDs TEXT,
    vcMode VARCHAR(20))
BEGIN
    UPDATE Localities l JOIN Routes r ON r.RouteId = bigRouteId AND r.OrganizationId = l.OrganizationId
    SET l.RouteId = IF(vcMode = 'Assign', bigRouteId, NULL)
    WHERE FIND_IN_SET(l.LocalityId, REPLACE(vcLocalityIDs, ' ', '')) > 0
      AND (vcMode = 'Assign' OR l.RouteId = bigRouteId);
END //

-- The office locations, or the one asked for.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetOfficeDetails(bigLocationId BIGINT)
BEGIN
    SELECT o.OfficeLocationId AS LocationId, o.OfficeName, o.Address, o.Latitude, o.Longitude, o.OrganizationId
    FROM OfficeLocations o
    WHERE IFNULL(bigLocationId, 0) = 0 OR o.OfficeLocationId = bigLocationId
    ORDER BY o.OfficeName;
END //

-- Sets after how many months the branch's passwords expire.
CREATE OR REPLACE PROCEDURE rvlf_sp_PasswordConfig(bigBranchId BIGINT, tintMonths TINYINT)
BEGIN
    UPDATE Organizations o SET o.PasswordExpiryMonths = tintMonths WHERE o.OrganizationId = bigBranchId;
END //

-- The trip sheet of a day: the branch's employees (or those of the comma list vcEmpidS) with an
-- approved scheduled request covering the date for this service (Pickup or Drop, or Both), their
-- login and logout times (an exception day's before the shift's) and the day's tracking note.
CREATE OR REPLACE PROCEDURE rvlf_sp_ScheduledReqReport(dtRequisitionDate DATETIME, vcReportType VARCHAR(20),
    bigEmployeeId BIGINT, bigBranchId BIGINT, vcEmpidS TEXT)
BEGIN
    SELECT e.EmployeeId, e.EmployeeCode, CONCAT_WS(' ', e.FirstName, e.LastName) AS EmployeeName,
           e.MobileNumber, e.Address, l.LocalityName, q.RequisitionId, q.RequisitionService,
           TIME_FORMAT(COALESCE(x.ShiftInTime, s.ShiftInTime), '%H:%i') AS LoginTime,
           TIME_FORMAT(COALESCE(x.ShiftOutTime, s.ShiftOutTime), '%H:%i') AS LogoutTime,
           t.TrackingDetails AS Tracking, t.TrackingDetails AS TrackingDrop
    FROM VehicleRequisitions q
    JOIN Employees e ON e.EmployeeId = q.EmployeeId
    LEFT JOIN Shifts s ON s.ShiftId = e.ShiftId
    LEFT JOIN ExceptionDays x ON x.EmployeeId = e.EmployeeId AND x.ExceptionDate = DATE(dtRequisitionDate)
    LEFT JOIN Localities l ON l.LocalityId = e.LocalityId
    LEFT JOIN EmployeeTracking t ON t.EmployeeId = e.EmployeeId AND t.TrackingDate = DATE(dtRequisitionDate)
    WHERE q.IsScheduled = 1 AND q.ManagerAction = 'A'
      AND DATE(dtRequisitionDate) BETWEEN q.RequisitionDate AND IFNULL(q.RequisitionToDate, q.RequisitionDate)
      AND (q.RequisitionService = vcReportType OR q.RequisitionService = 'Both')
      AND e.OrganizationId = bigBranchId
      AND (IFNULL(vcEmpidS, '') = '' OR FIND_IN_SET(e.EmployeeId, REPLACE(vcEmpidS, ' ', '')) > 0)
    ORDER BY LoginTime, EmployeeName;
END //

-- Records a generated trip sheet.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveTripSheet(dtTripDateTime DATETIME, bigGeneratedBy BIGINT,
    sintNoOfEmployees INT, vcTripType VARCHAR(50), dtTripGeneratedDate DATETIME)
BEGIN
    INSERT INTO TripSheets (TripDateTime, GeneratedBy, NoOfEmployees, TripType, TripGeneratedDate)
    VALUES (dtTripDateTime, bigGeneratedBy, sintNoOfEmployees, vcTripType, dtTripGeneratedDate);
END //

-- Stores (or replaces) the tracking note of the employee's trip of that date.
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdateTracking(dtRequisitionDate DATETIME, vcTrackingDetails VARCHAR(500),
    bigEmployeeId BIGINT)
BEGIN
    INSERT INTO EmployeeTracking (EmployeeId, TrackingDate, TrackingDetails)
    VALUES (bigEmployeeId, DATE(dtRequisitionDate), vcTrackingDetails)
    ON DUPLICATE KEY UPDATE TrackingDetails = VALUES(TrackingDetails);
END //

-- The scheduled requests of the employees who report to this manager.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetManagerScheduledVehicleReq(bigManagerId BIGINT)
BEGIN
    SELECT q.RequisitionId, q.EmployeeId, CONCAT_WS(' ', e.FirstName, e.LastName) AS EmployeeName,
           q.RequisitionDate AS RequisitionFromDate, q.RequisitionToDate, q.RequisitionService,
           q.ManagerAction, q.TransportAction
    FROM VehicleRequisitions q JOIN Employees e ON e.EmployeeId = q.EmployeeId
    WHERE q.IsScheduled = 1 AND e.ReportTo = bigManagerId
    ORDER BY q.RequisitionDate DESC, q.RequisitionId;
END //

-- The employee's scheduled requests.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetScheduledVehicleReq(bigEmployeeId BIGINT)
BEGIN
    SELECT q.RequisitionId, q.EmployeeId, q.RequisitionDate AS RequisitionFromDate, q.RequisitionToDate,
           q.RequisitionService, q.ManagerAction, q.TransportAction
    FROM VehicleRequisitions q
    WHERE q.IsScheduled = 1 AND q.EmployeeId = bigEmployeeId
    ORDER BY q.RequisitionDate DESC, q.RequisitionId;
END //

-- The branch's own shifts (not those of its equipment), or the one asked for, times as HH:mm.
-- MakcontrolsFacade.GetShiftDetails calls the same procedure (names are not case-sensitive) with
-- EquipmentID, or with nothing: then it gets the shifts of that piece of equipment (of all
-- equipment), with its rated power and tariff.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetShiftDetails(bigShiftId BIGINT, bigBranchId BIGINT, EquipmentID BIGINT)
BEGIN
    IF EquipmentID IS NOT NULL OR (bigShiftId IS NULL AND bigBranchId IS NULL) THEN
        SELECT s.ShiftId, s.ItemTypeId AS EquipmentID, s.ShiftName, TIME_FORMAT(s.ShiftInTime, '%H:%i') AS ShiftInTime,
               TIME_FORMAT(s.ShiftOutTime, '%H:%i') AS ShiftOutTime, t.RatedPower, t.TariffPerUnit
        FROM Shifts s JOIN ItemTypes t ON t.ItemTypeId = s.ItemTypeId
        WHERE s.ItemTypeId IS NOT NULL AND (EquipmentID IS NULL OR s.ItemTypeId = EquipmentID)
        ORDER BY s.ItemTypeId, s.ShiftInTime;
    ELSE
        SELECT s.ShiftId AS ShiftID, s.ShiftName, TIME_FORMAT(s.ShiftInTime, '%H:%i') AS ShiftinTime,
               TIME_FORMAT(s.ShiftOutTime, '%H:%i') AS ShiftoutTime
        FROM Shifts s
        WHERE s.ItemTypeId IS NULL AND (IFNULL(bigBranchId, 0) = 0 OR s.OrganizationId = bigBranchId)
          AND (IFNULL(bigShiftId, 0) = 0 OR s.ShiftId = bigShiftId)
        ORDER BY s.ShiftInTime, s.ShiftName;
    END IF;
END //

-- Adds a shift to the branch (no id) or changes it.
CREATE OR REPLACE PROCEDURE rvlf_sp_AddandUpdateShiftInfo(bigShiftId BIGINT, vcShiftName VARCHAR(100),
    tShiftIn TIME, tShiftOut TIME, bigBranchId BIGINT)
BEGIN
    IF IFNULL(bigShiftId, 0) = 0 THEN
        INSERT INTO Shifts (OrganizationId, ShiftName, ShiftInTime, ShiftOutTime)
        VALUES (bigBranchId, vcShiftName, tShiftIn, tShiftOut);
    ELSE
        UPDATE Shifts s SET s.ShiftName = vcShiftName, s.ShiftInTime = tShiftIn, s.ShiftOutTime = tShiftOut
        WHERE s.ShiftId = bigShiftId;
    END IF;
END //

-- Result 1 when another shift of the branch (not of its equipment) has this name, else 0.
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckShiftInfo(vcShiftName VARCHAR(100), bigBranchId BIGINT, bigShiftId BIGINT)
BEGIN
    SELECT IF(EXISTS (SELECT 1 FROM Shifts s WHERE s.ShiftName = vcShiftName AND s.ItemTypeId IS NULL
        AND s.OrganizationId = bigBranchId AND s.ShiftId <> IFNULL(bigShiftId, 0)), 1, 0) AS Result;
END //

-- The employee's leave that overlaps the period (either end may be left out).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetLeaveDetails(bigEmployeeId BIGINT, dtLeaveFromDate DATETIME,
    dtLeaveToDate DATETIME)
BEGIN
    SELECT v.LeaveId, v.EmployeeId, v.LeaveFromDate, v.LeaveToDate, v.Status
    FROM EmployeeLeaves v
    WHERE v.EmployeeId = bigEmployeeId
      AND (NULLIF(dtLeaveToDate, '1900-01-01') IS NULL OR v.LeaveFromDate <= DATE(dtLeaveToDate))
      AND (NULLIF(dtLeaveFromDate, '1900-01-01') IS NULL OR v.LeaveToDate >= DATE(dtLeaveFromDate))
    ORDER BY v.LeaveFromDate;
END //

-- Unscheduled requests of the employee, or of the employees who report to the manager.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetUnScheduledVehicleReq(bigEmployeeId BIGINT, bigManagerId BIGINT)
BEGIN
    SELECT q.RequisitionId, q.EmployeeId, CONCAT_WS(' ', e.FirstName, e.LastName) AS EmployeeName,
           q.RequisitionDate, q.FromPlace, q.ToPlace, q.RequisitionService, q.Purpose,
           TIME_FORMAT(q.FromTime, '%H:%i') AS FromTime, TIME_FORMAT(q.ToTime, '%H:%i') AS ToTime,
           q.ManagerAction, q.TransportAction, q.Closed, q.NoPeopleTravelled, q.OfficeLocationId
    FROM VehicleRequisitions q JOIN Employees e ON e.EmployeeId = q.EmployeeId
    WHERE q.IsScheduled = 0
      AND ((IFNULL(bigEmployeeId, 0) <> 0 AND q.EmployeeId = bigEmployeeId)
        OR (IFNULL(bigManagerId, 0) <> 0 AND e.ReportTo = bigManagerId))
    ORDER BY q.RequisitionDate DESC, q.RequisitionId;
END //

-- The request's employee, the employee's manager and office, and the request itself.
CREATE OR REPLACE PROCEDURE rvlf_sp_UnscheduledEmployeeDetails(bigRequisitionId BIGINT)
BEGIN
    SELECT q.RequisitionId, e.EmployeeId, e.EmployeeCode, CONCAT_WS(' ', e.FirstName, e.LastName) AS EmployeeName,
           e.MobileNumber, e.EmailId, e.ReportTo, CONCAT_WS(' ', m.FirstName, m.LastName) AS ManagerName,
           m.EmailId AS ManagerEmailId, o.OfficeName, q.RequisitionDate, q.FromPlace, q.ToPlace,
           q.RequisitionService, q.Purpose, TIME_FORMAT(q.FromTime, '%H:%i') AS FromTime,
           TIME_FORMAT(q.ToTime, '%H:%i') AS ToTime, q.ManagerAction, q.TransportAction, q.NoPeopleTravelled
    FROM VehicleRequisitions q
    JOIN Employees e ON e.EmployeeId = q.EmployeeId
    LEFT JOIN Employees m ON m.EmployeeId = e.ReportTo
    LEFT JOIN OfficeLocations o ON o.OfficeLocationId = q.OfficeLocationId
    WHERE q.RequisitionId = bigRequisitionId;
END //

-- Adds an unscheduled request (no id) or changes it.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveUnScheduledVehicleReq(bigRequisitionId BIGINT, bigEmployeeId BIGINT,
    dtRequisitionDate DATETIME, vcFromPlace VARCHAR(200), vcToPlace VARCHAR(200), vcRequisitionService VARCHAR(50),
    vcPurpose VARCHAR(500), cManagerAction CHAR(1), cTransportAction CHAR(1), dtFromTime TIME, dtToTime TIME,
    bitClosed BOOLEAN, tintNoPeopleTravellled TINYINT UNSIGNED, bigOfficeLocation BIGINT)
BEGIN
    IF IFNULL(bigRequisitionId, 0) = 0 THEN
        INSERT INTO VehicleRequisitions (EmployeeId, IsScheduled, RequisitionDate, FromPlace, ToPlace,
            RequisitionService, Purpose, ManagerAction, TransportAction, FromTime, ToTime, Closed,
            NoPeopleTravelled, OfficeLocationId)
        VALUES (bigEmployeeId, 0, DATE(dtRequisitionDate), vcFromPlace, vcToPlace, vcRequisitionService, vcPurpose,
            cManagerAction, cTransportAction, dtFromTime, dtToTime, bitClosed, tintNoPeopleTravellled,
            NULLIF(bigOfficeLocation, 0));
    ELSE
        UPDATE VehicleRequisitions q SET q.EmployeeId = bigEmployeeId, q.RequisitionDate = DATE(dtRequisitionDate),
            q.FromPlace = vcFromPlace, q.ToPlace = vcToPlace, q.RequisitionService = vcRequisitionService,
            q.Purpose = vcPurpose, q.ManagerAction = cManagerAction, q.TransportAction = cTransportAction,
            q.FromTime = dtFromTime, q.ToTime = dtToTime, q.Closed = bitClosed,
            q.NoPeopleTravelled = tintNoPeopleTravellled, q.OfficeLocationId = NULLIF(bigOfficeLocation, 0)
        WHERE q.RequisitionId = bigRequisitionId AND q.IsScheduled = 0;
    END IF;
END //

-- The manager approves (vcType Approve, A) or rejects (Reject, R) a Scheduled or Unscheduled request.
CREATE OR REPLACE PROCEDURE rvlf_sp_ManagerAction(bigRequisitionId BIGINT, vcType VARCHAR(20), vcRequestType VARCHAR(20))
BEGIN
    UPDATE VehicleRequisitions q SET q.ManagerAction = UPPER(LEFT(vcType, 1))
    WHERE q.RequisitionId = bigRequisitionId AND q.IsScheduled = (vcRequestType = 'Scheduled')
      AND UPPER(LEFT(vcType, 1)) IN ('A', 'R', 'P');
END //

-- One scheduled request, to edit it.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetEditReqDeatails(bigRequisitionId BIGINT)
BEGIN
    SELECT q.RequisitionId, q.EmployeeId, CONCAT_WS(' ', e.FirstName, e.LastName) AS EmployeeName,
           q.RequisitionDate AS RequisitionFromDate, q.RequisitionToDate, q.RequisitionService,
           q.ManagerAction, q.TransportAction, q.OfficeLocationId
    FROM VehicleRequisitions q JOIN Employees e ON e.EmployeeId = q.EmployeeId
    WHERE q.RequisitionId = bigRequisitionId AND q.IsScheduled = 1;
END //

-- Stores (or replaces) the employee's own shift times for one date.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveExceptionDayDetails(bigEmployeeId BIGINT, dtExceptionDate DATETIME,
    dtShiftInTime TIME, dtShiftOutTime TIME)
BEGIN
    INSERT INTO ExceptionDays (EmployeeId, ExceptionDate, ShiftInTime, ShiftOutTime)
    VALUES (bigEmployeeId, DATE(dtExceptionDate), dtShiftInTime, dtShiftOutTime)
    ON DUPLICATE KEY UPDATE ShiftInTime = VALUES(ShiftInTime), ShiftOutTime = VALUES(ShiftOutTime);
END //

-- Result 1 when the employee is on leave on that date, else 0.
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckLeaveDay(bigEmployeeId BIGINT, dtExceptionDate DATETIME)
BEGIN
    SELECT IF(EXISTS (SELECT 1 FROM EmployeeLeaves v WHERE v.EmployeeId = bigEmployeeId
        AND DATE(dtExceptionDate) BETWEEN v.LeaveFromDate AND v.LeaveToDate), 1, 0) AS Result;
END //

-- Result 1 when the employee already has a scheduled request (not rejected) for this service, or
-- for Both, that overlaps the period; else 0.
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckScheduledVehicleReq(bigEmployeeId BIGINT, vcRequisitionService VARCHAR(50),
    dtRequisitionFromDate DATETIME, dtRequisitionToDate DATETIME)
BEGIN
    SELECT IF(EXISTS (SELECT 1 FROM VehicleRequisitions q
        WHERE q.EmployeeId = bigEmployeeId AND q.IsScheduled = 1 AND q.ManagerAction <> 'R'
          AND (q.RequisitionService = vcRequisitionService OR q.RequisitionService = 'Both' OR vcRequisitionService = 'Both')
          AND (NULLIF(dtRequisitionToDate, '1900-01-01') IS NULL OR q.RequisitionDate <= DATE(dtRequisitionToDate))
          AND (NULLIF(dtRequisitionFromDate, '1900-01-01') IS NULL
               OR IFNULL(q.RequisitionToDate, q.RequisitionDate) >= DATE(dtRequisitionFromDate))), 1, 0) AS Result;
END //

-- Records the employee's leave for the period.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveLeaveDetails(bigEmployeeId BIGINT, dtLeaveFromDate DATETIME,
    dtLeaveToDate DATETIME, vcStatus VARCHAR(50))
BEGIN
    INSERT INTO EmployeeLeaves (EmployeeId, LeaveFromDate, LeaveToDate, Status)
    VALUES (bigEmployeeId, DATE(dtLeaveFromDate), DATE(dtLeaveToDate), vcStatus);
END //

DELIMITER ;
