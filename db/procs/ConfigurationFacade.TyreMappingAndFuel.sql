-- Procedures called by ConfigurationFacade.TyreMappingAndFuel.cs.
DELIMITER //

-- Deletes a tyre fitting and its e-mail addresses.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteTyreMappingDetails(TyreMapId BIGINT)
BEGIN
    DELETE FROM TyreMappingNotifications WHERE TyreMappingNotifications.TyreMapId = TyreMapId;
    DELETE FROM TyreMappings WHERE TyreMappings.TyreMapId = TyreMapId;
END //

-- Confirms the tyre fittings saved since the last confirmation (Pending becomes Mapped).
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdateMapping()
BEGIN
    UPDATE TyreMappings SET Status = 'Mapped' WHERE Status = 'Pending';
END //

-- Confirms the retreads saved (the tyres are back: Retread becomes Mapped).
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdateMappingAfterRetread()
BEGIN
    UPDATE TyreMappings SET Status = 'Mapped' WHERE Status = 'Retread';
END //

-- Cancels what is not yet confirmed: Mode 1 drops the Pending fittings, Mode 2 undoes the retreads.
CREATE OR REPLACE PROCEDURE rvlf_sp_RemoveMapping(Mode INT)
BEGIN
    IF Mode = 2 THEN
        UPDATE TyreMappings SET Status = 'Mapped', IsRethread = 0, RetreadVendorId = NULL, RetreadCost = NULL
        WHERE Status = 'Retread';
    ELSE
        DELETE FROM TyreMappingNotifications
        WHERE TyreMapId IN (SELECT m.TyreMapId FROM TyreMappings m WHERE m.Status = 'Pending');
        DELETE FROM TyreMappings WHERE Status = 'Pending';
    END IF;
END //

-- The organisation's tyre fittings not removed, by fitting (not sent: all) and fleet (0: all);
-- then the e-mail addresses of those fittings.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetTyreMappingDetails(TyreMapId BIGINT, bigOrganizationId BIGINT, FleetID BIGINT)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE tmpMappings AS
    SELECT m.TyreMapId, m.TyreId AS TyreID, m.TyreName, m.TID, m.BoxId AS VehicleID, v.VehicleDescription, v.FleetId,
           m.AxleId AS AxleID, m.TyreLocationId AS TyreLocationID, al.LocationName, m.MappedDate, m.LifeTime,
           m.Odometer, m.Notification1, m.Notification2, m.Notification3, m.BrandId AS BrandID, mk.MakeName AS BrandName,
           m.ModelId AS ModelID, md.ModelName, m.VendorId, vd.VendorName, m.Comments, m.IsRethread, m.RetreadVendorId,
           m.RetreadCost, m.Status
    FROM TyreMappings m
    JOIN Vehicles v ON v.BoxId = m.BoxId
    LEFT JOIN AxleLocations al ON al.TyreLocationId = m.TyreLocationId
    LEFT JOIN TyreMakes mk ON mk.MakeId = m.BrandId
    LEFT JOIN TyreModels md ON md.ModelId = m.ModelId
    LEFT JOIN Vendors vd ON vd.VendorId = m.VendorId
    WHERE m.OrganizationId = bigOrganizationId AND m.Status <> 'Removed'
      AND (TyreMapId IS NULL OR m.TyreMapId = TyreMapId)
      AND (FleetID IS NULL OR FleetID = 0 OR v.FleetId = FleetID);
    SELECT * FROM tmpMappings ORDER BY VehicleDescription, AxleID, TyreLocationID;
    SELECT n.TyreMapId, n.Email FROM TyreMappingNotifications n JOIN tmpMappings t ON t.TyreMapId = n.TyreMapId;
    DROP TEMPORARY TABLE tmpMappings;
END //

-- The organisation's vendors that supplied tyres.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVendorNamesMapping(bigOrganizationId BIGINT)
BEGIN
    SELECT vd.VendorId, vd.VendorName FROM Vendors vd
    WHERE vd.OrganizationId = bigOrganizationId AND EXISTS (SELECT 1 FROM TyreStock t WHERE t.VendorId = vd.VendorId)
    ORDER BY vd.VendorName;
END //

-- Takes a tyre off its vehicle: the fitting becomes Removed, with the date and the comment.
CREATE OR REPLACE PROCEDURE rvlf_sp_RemoveTyreMappingDetails(TyreMapId BIGINT, bigOrganizationId BIGINT, Comments VARCHAR(500))
BEGIN
    UPDATE TyreMappings m SET m.Status = 'Removed', m.RemovedDate = UTC_TIMESTAMP(), m.Comments = Comments
    WHERE m.TyreMapId = TyreMapId AND m.OrganizationId = bigOrganizationId;
END //

-- The organisation's other tyre makes with this name (Id: the make being edited, empty for a new one).
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckTyreMakeInfo(Id BIGINT, Name VARCHAR(100), bigOrganizationID BIGINT)
BEGIN
    SELECT mk.MakeId, mk.MakeName FROM TyreMakes mk
    WHERE mk.OrganizationId = bigOrganizationID AND mk.MakeName = TRIM(Name) AND mk.MakeId <> IFNULL(Id, 0);
END //

-- Saves a tyre model of make MakeId: the one CarId (or else ModelId) names, a new one when both are 0.
-- bigVehicleId is its vehicle type, Remarks its lifetime.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveTyreModelSettings(CarId BIGINT, ModelId BIGINT, CarModelName VARCHAR(100),
    MakeId BIGINT, bigVehicleId INT, Size VARCHAR(50), Width VARCHAR(50), Remarks VARCHAR(50))
BEGIN
    DECLARE nId BIGINT DEFAULT IF(IFNULL(CarId, 0) > 0, CarId, IFNULL(ModelId, 0));
    IF nId = 0 THEN
        INSERT INTO TyreModels (MakeId, ModelName, VehicleTypeId, Size, Width, LifeTime)
        VALUES (MakeId, CarModelName, NULLIF(bigVehicleId, 0), Size, Width, Remarks);
    ELSE
        UPDATE TyreModels md SET md.MakeId = MakeId, md.ModelName = CarModelName, md.VehicleTypeId = NULLIF(bigVehicleId, 0),
            md.Size = Size, md.Width = Width, md.LifeTime = Remarks
        WHERE md.ModelId = nId;
    END IF;
END //

-- Tyre makes (IsDeleteMake true) or models (false), all or the one CarID names. With bitOpeation
-- true it deletes that make (with its models) or model instead.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetTyreMakeandModel(CarID BIGINT, IsDeleteMake BOOLEAN, bitOpeation BOOLEAN,
    bigOrganizationID BIGINT)
BEGIN
    IF bitOpeation AND IsDeleteMake THEN
        DELETE md FROM TyreModels md JOIN TyreMakes mk ON mk.MakeId = md.MakeId
        WHERE mk.MakeId = CarID AND mk.OrganizationId = bigOrganizationID;
        DELETE FROM TyreMakes WHERE TyreMakes.MakeId = CarID AND TyreMakes.OrganizationId = bigOrganizationID;
    ELSEIF bitOpeation THEN
        DELETE md FROM TyreModels md JOIN TyreMakes mk ON mk.MakeId = md.MakeId
        WHERE md.ModelId = CarID AND mk.OrganizationId = bigOrganizationID;
    ELSEIF IsDeleteMake THEN
        SELECT mk.MakeId, mk.MakeName, mk.Benefits,
               (SELECT COUNT(*) FROM TyreModels md WHERE md.MakeId = mk.MakeId) AS ModelCount
        FROM TyreMakes mk
        WHERE mk.OrganizationId = bigOrganizationID AND (IFNULL(CarID, 0) = 0 OR mk.MakeId = CarID)
        ORDER BY mk.MakeName;
    ELSE
        SELECT md.ModelId, md.ModelName, md.MakeId, mk.MakeName, md.VehicleTypeId, vt.VehicleTypeName, md.Size,
               md.Width, md.LifeTime
        FROM TyreModels md JOIN TyreMakes mk ON mk.MakeId = md.MakeId
        LEFT JOIN VehicleTypes vt ON vt.VehicleTypeId = md.VehicleTypeId
        WHERE mk.OrganizationId = bigOrganizationID AND (IFNULL(CarID, 0) = 0 OR md.ModelId = CarID)
        ORDER BY mk.MakeName, md.ModelName;
    END IF;
END //

-- Saves a tyre make: the one CarId (or else MakeId) names, a new one when both are 0.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveTyreMakeSettings(CarId BIGINT, MakeId BIGINT, CarMakeName VARCHAR(100),
    Benefits VARCHAR(500), bigOrganizationID BIGINT)
BEGIN
    DECLARE nId BIGINT DEFAULT IF(IFNULL(CarId, 0) > 0, CarId, IFNULL(MakeId, 0));
    IF nId = 0 THEN
        INSERT INTO TyreMakes (OrganizationId, MakeName, Benefits) VALUES (bigOrganizationID, TRIM(CarMakeName), Benefits);
    ELSE
        UPDATE TyreMakes mk SET mk.MakeName = TRIM(CarMakeName), mk.Benefits = Benefits
        WHERE mk.MakeId = nId AND mk.OrganizationId = bigOrganizationID;
    END IF;
END //

-- The tyre makes (brands) whose tyres the vendor supplied (VendorId 0: all the organisation's
-- makes); then those makes' models.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetBrandModelsTyreMapping(bigOrganizationId BIGINT, VendorId BIGINT)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE tmpBrands AS
    SELECT mk.MakeId AS BrandID, mk.MakeName AS BrandName FROM TyreMakes mk
    WHERE mk.OrganizationId = bigOrganizationId
      AND (IFNULL(VendorId, 0) = 0 OR EXISTS (SELECT 1 FROM TyreStock t WHERE t.VendorId = VendorId
                                                AND t.TyreMake = mk.MakeName));
    SELECT BrandID, BrandName FROM tmpBrands ORDER BY BrandName;
    SELECT md.ModelId AS ModelID, md.ModelName, md.MakeId AS BrandID
    FROM TyreModels md JOIN tmpBrands b ON b.BrandID = md.MakeId ORDER BY md.ModelName;
    DROP TEMPORARY TABLE tmpBrands;
END //

-- The tyres fitted on a vehicle.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetTyreNames(bigOrganizationId BIGINT, VehicleID BIGINT)
BEGIN
    SELECT m.TyreMapId, m.TyreName, m.TID, m.AxleId AS AxleID, m.TyreLocationId AS TyreLocationID, al.LocationName
    FROM TyreMappings m LEFT JOIN AxleLocations al ON al.TyreLocationId = m.TyreLocationId
    WHERE m.OrganizationId = bigOrganizationId AND m.BoxId = VehicleID AND m.Status <> 'Removed'
    ORDER BY m.TyreLocationId;
END //

-- The organisation's tyres taken off their vehicles.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetRemovedTyreDetails(bigOrganizationId BIGINT)
BEGIN
    SELECT m.TyreMapId, m.TyreName, m.TID, m.BoxId AS VehicleID, v.VehicleDescription, al.LocationName, m.MappedDate,
           m.RemovedDate, m.Comments
    FROM TyreMappings m JOIN Vehicles v ON v.BoxId = m.BoxId
    LEFT JOIN AxleLocations al ON al.TyreLocationId = m.TyreLocationId
    WHERE m.OrganizationId = bigOrganizationId AND m.Status = 'Removed'
    ORDER BY m.RemovedDate DESC;
END //

-- The organisation's refrigeration units (RefID 0: all), with the vehicle each is fitted on.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetRefrigerationDetails(RefID BIGINT, bigOrganizationId BIGINT)
BEGIN
    SELECT r.RefrigerationId, r.RefrigerationName, r.RefrigerationMake, r.ModalNo, r.EngineNo, r.CompressorNo,
           r.AvgFuel, r.PurchaseDate, r.PurchaseValue, r.Year, r.AssessedDate, r.AssessedValue, r.ModeOfPurchase,
           r.TechDetails, r.Active, r.BoxId AS VehicleId, v.VehicleDescription
    FROM Refrigerations r LEFT JOIN Vehicles v ON v.BoxId = r.BoxId
    WHERE r.OrganizationId = bigOrganizationId AND (IFNULL(RefID, 0) = 0 OR r.RefrigerationId = RefID)
    ORDER BY r.RefrigerationName;
END //

-- Deletes a refrigeration unit of the organisation.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteRefrigeration(bigOrganizationId BIGINT, bigRefrigerationId BIGINT)
BEGIN
    DELETE FROM Refrigerations WHERE RefrigerationId = bigRefrigerationId AND OrganizationId = bigOrganizationId;
END //

-- Saves a refrigeration unit (RefrigerationId empty or 0: a new one); VehicleId not sent: on no vehicle.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveUdpateRefrigerationDetails(RefrigerationId BIGINT,
    RefrigerationName VARCHAR(100), RefrigerationMake VARCHAR(100), EngineNo VARCHAR(50), ModalNo VARCHAR(50),
    CompressorNo VARCHAR(50), AvgFuel VARCHAR(50), Assessedvalue VARCHAR(50), ModeOfPurchase VARCHAR(50),
    PurchaseValue VARCHAR(50), PurchaseDate DATETIME, Year INT, AssessedDate DATETIME, TechDetails VARCHAR(500),
    CreatedBy BIGINT, ModifiedBy BIGINT, Active VARCHAR(10), bigOrganizationId BIGINT, VehicleId BIGINT)
BEGIN
    DECLARE bActive BOOLEAN DEFAULT IFNULL(Active, '1') IN ('1', 'True', 'Active', 'Yes');
    IF IFNULL(RefrigerationId, 0) = 0 THEN
        INSERT INTO Refrigerations (OrganizationId, RefrigerationName, RefrigerationMake, ModalNo, EngineNo, CompressorNo,
            AvgFuel, PurchaseDate, PurchaseValue, Year, AssessedDate, AssessedValue, ModeOfPurchase, TechDetails, Active,
            BoxId, CreatedBy, DateTimeCreated)
        VALUES (bigOrganizationId, RefrigerationName, RefrigerationMake, ModalNo, EngineNo, CompressorNo,
            CAST(NULLIF(TRIM(AvgFuel), '') AS DECIMAL(12,2)), PurchaseDate,
            CAST(NULLIF(TRIM(PurchaseValue), '') AS DECIMAL(12,2)), NULLIF(Year, 0), AssessedDate,
            CAST(NULLIF(TRIM(Assessedvalue), '') AS DECIMAL(12,2)), ModeOfPurchase, TechDetails, bActive,
            VehicleId, CreatedBy, UTC_TIMESTAMP());
    ELSE
        UPDATE Refrigerations r SET r.RefrigerationName = RefrigerationName, r.RefrigerationMake = RefrigerationMake,
            r.ModalNo = ModalNo, r.EngineNo = EngineNo, r.CompressorNo = CompressorNo,
            r.AvgFuel = CAST(NULLIF(TRIM(AvgFuel), '') AS DECIMAL(12,2)), r.PurchaseDate = PurchaseDate,
            r.PurchaseValue = CAST(NULLIF(TRIM(PurchaseValue), '') AS DECIMAL(12,2)), r.Year = NULLIF(Year, 0),
            r.AssessedDate = AssessedDate, r.AssessedValue = CAST(NULLIF(TRIM(Assessedvalue), '') AS DECIMAL(12,2)),
            r.ModeOfPurchase = ModeOfPurchase, r.TechDetails = TechDetails, r.Active = bActive, r.BoxId = VehicleId,
            r.ModifiedBy = ModifiedBy, r.DateTimeModified = UTC_TIMESTAMP()
        WHERE r.RefrigerationId = RefrigerationId AND r.OrganizationId = bigOrganizationId;
    END IF;
END //

-- Result: how many other refrigeration units of the organisation have this name (0: none).
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckRefNameDuplicates(RefName VARCHAR(100), bigOrganizationId BIGINT, RefId BIGINT)
BEGIN
    SELECT COUNT(*) AS Result FROM Refrigerations r
    WHERE r.OrganizationId = bigOrganizationId AND r.RefrigerationName = TRIM(RefName)
      AND r.RefrigerationId <> IFNULL(RefId, 0);
END //

-- The refrigeration units fitted on a vehicle.
CREATE OR REPLACE PROCEDURE rvlf_sp_refgassignedvehicle(VehicleId BIGINT)
BEGIN
    SELECT r.RefrigerationId, r.RefrigerationName, r.BoxId AS VehicleId FROM Refrigerations r WHERE r.BoxId = VehicleId;
END //

-- The organisation's refrigeration units (fuel containers) fitted on a vehicle.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetFuelContainerNames(bigOrganizationId BIGINT)
BEGIN
    SELECT r.RefrigerationId, r.RefrigerationName, r.BoxId AS VehicleId, v.VehicleDescription
    FROM Refrigerations r JOIN Vehicles v ON v.BoxId = r.BoxId
    WHERE r.OrganizationId = bigOrganizationId AND r.Active = 1
    ORDER BY r.RefrigerationName;
END //

-- The last fuel entry's odometer reading of a vehicle (Mode 1) or refrigeration unit (Mode 2).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetOdometerReading(Vid BIGINT, Mode INT)
BEGIN
    SELECT fe.Odometer, fe.FuelDate AS Date, fe.FuelQty FROM FuelEntries fe
    WHERE fe.RefId = Vid AND fe.Mode = Mode ORDER BY fe.FuelDate DESC, fe.Sno DESC LIMIT 1;
END //

-- Saves a fuel entry of a vehicle (Mode 1) or refrigeration unit (Mode 2): Sno 0 a new one.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveUdpateManageFuel(Sno BIGINT, RefID BIGINT, Odometer DECIMAL(12,2),
    Value DECIMAL(12,2), FuelQty DECIMAL(12,2), AvgConsumption VARCHAR(50), CurrConsumption VARCHAR(50),
    Variance VARCHAR(50), Date DATETIME, ExsLessQty VARCHAR(50), CreatedBy BIGINT, ModifiedBy BIGINT, Mode INT,
    Price VARCHAR(50), Mileage VARCHAR(50))
BEGIN
    IF IFNULL(Sno, 0) = 0 THEN
        INSERT INTO FuelEntries (Mode, RefId, Odometer, FuelQty, Value, Price, Mileage, AvgConsumption, CurrConsumption,
            Variance, ExsLessQty, FuelDate, CreatedBy, DateTimeCreated)
        VALUES (Mode, RefID, Odometer, FuelQty, Value, CAST(NULLIF(TRIM(Price), '') AS DECIMAL(12,2)),
            CAST(NULLIF(TRIM(Mileage), '') AS DECIMAL(12,2)), CAST(NULLIF(TRIM(AvgConsumption), '') AS DECIMAL(12,2)),
            CAST(NULLIF(TRIM(CurrConsumption), '') AS DECIMAL(12,2)), CAST(NULLIF(TRIM(Variance), '') AS DECIMAL(12,2)),
            CAST(NULLIF(TRIM(ExsLessQty), '') AS DECIMAL(12,2)), Date, CreatedBy, UTC_TIMESTAMP());
    ELSE
        UPDATE FuelEntries fe SET fe.Mode = Mode, fe.RefId = RefID, fe.Odometer = Odometer, fe.FuelQty = FuelQty,
            fe.Value = Value, fe.Price = CAST(NULLIF(TRIM(Price), '') AS DECIMAL(12,2)),
            fe.Mileage = CAST(NULLIF(TRIM(Mileage), '') AS DECIMAL(12,2)),
            fe.AvgConsumption = CAST(NULLIF(TRIM(AvgConsumption), '') AS DECIMAL(12,2)),
            fe.CurrConsumption = CAST(NULLIF(TRIM(CurrConsumption), '') AS DECIMAL(12,2)),
            fe.Variance = CAST(NULLIF(TRIM(Variance), '') AS DECIMAL(12,2)),
            fe.ExsLessQty = CAST(NULLIF(TRIM(ExsLessQty), '') AS DECIMAL(12,2)), fe.FuelDate = Date,
            fe.ModifiedBy = ModifiedBy, fe.DateTimeModified = UTC_TIMESTAMP()
        WHERE fe.Sno = Sno;
    END IF;
END //

-- The organisation's fuel entries (Sno 0: all), each with the name of its vehicle or unit.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetFuelDetails(Sno BIGINT, bigOrganizationId BIGINT)
BEGIN
    SELECT fe.Sno, fe.Mode, fe.RefId AS RefID, IF(fe.Mode = 2, r.RefrigerationName, v.VehicleDescription) AS Name,
           fe.FuelDate AS Date, fe.Odometer, fe.FuelQty, fe.Value, fe.Price, fe.Mileage, fe.AvgConsumption,
           fe.CurrConsumption, fe.Variance, fe.ExsLessQty
    FROM FuelEntries fe
    LEFT JOIN Refrigerations r ON fe.Mode = 2 AND r.RefrigerationId = fe.RefId
    LEFT JOIN Vehicles v ON fe.Mode <> 2 AND v.BoxId = fe.RefId
    LEFT JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE IF(fe.Mode = 2, r.OrganizationId, f.OrganizationId) = bigOrganizationId
      AND (IFNULL(Sno, 0) = 0 OR fe.Sno = Sno)
    ORDER BY fe.FuelDate DESC, fe.Sno DESC;
END //

-- One fuel entry for editing, with the odometer reading of the entry before it (PreviousOdometer).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetFuelDetailsUpdate(Sno BIGINT, bigOrganizationId BIGINT)
BEGIN
    SELECT fe.Sno, fe.Mode, fe.RefId AS RefID, IF(fe.Mode = 2, r.RefrigerationName, v.VehicleDescription) AS Name,
           fe.FuelDate AS Date, fe.Odometer, fe.FuelQty, fe.Value, fe.Price, fe.Mileage, fe.AvgConsumption,
           fe.CurrConsumption, fe.Variance, fe.ExsLessQty,
           (SELECT p.Odometer FROM FuelEntries p WHERE p.Mode = fe.Mode AND p.RefId = fe.RefId
              AND (p.FuelDate < fe.FuelDate OR (p.FuelDate = fe.FuelDate AND p.Sno < fe.Sno))
            ORDER BY p.FuelDate DESC, p.Sno DESC LIMIT 1) AS PreviousOdometer
    FROM FuelEntries fe
    LEFT JOIN Refrigerations r ON fe.Mode = 2 AND r.RefrigerationId = fe.RefId
    LEFT JOIN Vehicles v ON fe.Mode <> 2 AND v.BoxId = fe.RefId
    LEFT JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE fe.Sno = Sno AND IF(fe.Mode = 2, r.OrganizationId, f.OrganizationId) = bigOrganizationId;
END //

-- Deletes a fuel entry of the given kind (Mode 1 vehicle, 2 refrigeration unit).
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteFuelDetails(Sno BIGINT, Mode INT)
BEGIN
    DELETE FROM FuelEntries WHERE FuelEntries.Sno = Sno AND FuelEntries.Mode = Mode;
END //

DELIMITER ;
