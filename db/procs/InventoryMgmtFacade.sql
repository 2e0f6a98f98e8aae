-- Procedures called by InventoryMgmtFacade.cs (parameter names are the keys its callers put in
-- the dictionary; tag 'S' reads, 'I' adds, 'U' updates, 'D' deletes).
DELIMITER //

-- Items (spare parts): 'S' lists the organisation's items (of one type, or one item), then the
-- users notified of the item asked for; 'I' adds one and 'U' updates one, answering Result 1
-- (0 when another item has the code) and the ItemId; 'D' deletes one. The notification list
-- comes as XML rows "Notification" with a UserId.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetSetItemDetails(tag VARCHAR(5), bigItemId BIGINT, bigOrganizationId BIGINT,
    bigItemTypeId BIGINT, bigItemCategoryId BIGINT, bigUOMId BIGINT, vcItemCode VARCHAR(50), vcItemName VARCHAR(100),
    vcSlNo VARCHAR(50), vcImage MEDIUMTEXT, decQuantity DECIMAL(18,2), decReorderLevel DECIMAL(18,2),
    bigUserId BIGINT, tblNotificationsList LONGTEXT)
BEGIN
    DECLARE nId BIGINT DEFAULT bigItemId;
    IF tag IN ('I', 'U') THEN
        IF EXISTS (SELECT 1 FROM Items i WHERE i.OrganizationId = bigOrganizationId AND i.ItemCode = vcItemCode
                   AND (tag = 'I' OR i.ItemId <> bigItemId)) THEN
            SELECT 0 AS Result, nId AS ItemId;
        ELSE
            IF tag = 'I' THEN
                INSERT INTO Items (ItemTypeId, ItemName, OrganizationId, ItemCategoryId, UOMId, ItemCode, SlNo, Image,
                    Quantity, ReorderLevel)
                VALUES (bigItemTypeId, vcItemName, bigOrganizationId, bigItemCategoryId, bigUOMId, vcItemCode, vcSlNo,
                    vcImage, IFNULL(decQuantity, 0), decReorderLevel);
                SET nId = LAST_INSERT_ID();
            ELSE
                UPDATE Items SET ItemTypeId = bigItemTypeId, ItemName = vcItemName, ItemCategoryId = bigItemCategoryId,
                    UOMId = bigUOMId, ItemCode = vcItemCode, SlNo = vcSlNo, Image = IFNULL(vcImage, Image),
                    Quantity = IFNULL(decQuantity, Quantity), ReorderLevel = decReorderLevel
                WHERE ItemId = bigItemId;
            END IF;
            IF tblNotificationsList IS NOT NULL THEN
                CALL FleetMaint_SaveNotifications('Item', nId, tblNotificationsList);
            END IF;
            SELECT 1 AS Result, nId AS ItemId;
        END IF;
    ELSEIF tag = 'D' THEN
        DELETE FROM Notifications WHERE OwnerType = 'Item' AND OwnerId = bigItemId;
        DELETE FROM Items WHERE ItemId = bigItemId;
    ELSE
        SELECT i.ItemId, i.ItemCode, i.ItemName, i.SlNo, i.ItemTypeId, t.ItemTypeName, i.ItemCategoryId,
               c.ItemCategoryName, i.UOMId, u.UOMName, i.Quantity, i.ReorderLevel, i.Image
        FROM Items i
        LEFT JOIN ItemTypes t ON t.ItemTypeId = i.ItemTypeId
        LEFT JOIN ItemCategories c ON c.ItemCategoryId = i.ItemCategoryId
        LEFT JOIN UOM u ON u.UOMId = i.UOMId
        WHERE i.OrganizationId = bigOrganizationId
          AND (bigItemTypeId IS NULL OR bigItemTypeId = 0 OR i.ItemTypeId = bigItemTypeId)
          AND (bigItemId IS NULL OR bigItemId = 0 OR i.ItemId = bigItemId)
        ORDER BY i.ItemName;
        SELECT n.OwnerId AS ItemId, n.UserId, n.IsRegistered, n.UserName, n.Email
        FROM NotifiedPeople n
        WHERE n.OwnerType = 'Item' AND n.OwnerId = bigItemId;
    END IF;
END //

-- Equipment (item types): 'S' gives the equipment fitted to the box (ItemListID, ItemTypeID,
-- Image), then its items as the spares page lists them; 'A' lists the organisation's item types;
-- 'I' adds one and 'U' updates one (answering its ItemTypeID); 'D' deletes one without items.
CREATE OR REPLACE PROCEDURE rvlf_Sp_SaveorUpdateItemTypeMaster(tag VARCHAR(5), bigOrganizationId BIGINT,
    bigUserId BIGINT, ItemTypeID BIGINT, boxID VARCHAR(50), vcItemTypeName VARCHAR(100), vcImage MEDIUMTEXT)
BEGIN
    DECLARE nId BIGINT DEFAULT ItemTypeID;
    IF tag = 'I' THEN
        INSERT INTO ItemTypes (OrganizationId, ItemTypeName, Image) VALUES (bigOrganizationId, vcItemTypeName, vcImage);
        SELECT LAST_INSERT_ID() AS ItemTypeID;
    ELSEIF tag = 'U' THEN
        UPDATE ItemTypes t SET t.ItemTypeName = vcItemTypeName, t.Image = IFNULL(vcImage, t.Image)
        WHERE t.ItemTypeId = nId;
        SELECT nId AS ItemTypeID;
    ELSEIF tag = 'D' THEN
        DELETE FROM ItemTypes WHERE ItemTypeId = nId AND NOT EXISTS (SELECT 1 FROM Items i WHERE i.ItemTypeId = nId);
    ELSEIF tag = 'A' THEN
        SELECT t.ItemTypeId AS ItemTypeID, t.ItemTypeName,
               (SELECT COUNT(*) FROM Items i WHERE i.ItemTypeId = t.ItemTypeId) AS ItemCount
        FROM ItemTypes t WHERE t.OrganizationId = bigOrganizationId ORDER BY t.ItemTypeName;
    ELSE
        SELECT t.ItemTypeId AS ItemListID, t.ItemTypeId AS ItemTypeID, t.ItemTypeName, IFNULL(t.Image, '') AS Image
        FROM ItemTypes t
        WHERE t.ItemTypeId = nId
          AND (boxID IS NULL OR boxID = 0 OR EXISTS (SELECT 1 FROM EquipmentAssignments e
                                                     WHERE e.BoxId = boxID AND e.ItemTypeId = t.ItemTypeId));
        SELECT i.ItemId AS ItemSNo, i.ItemId AS ItemsID, i.ItemCode AS Itemcode, i.ItemName, i.SlNo,
               c.ItemCategoryName, IFNULL(i.Image, '') AS ItemImage, u.UOMName, i.Quantity AS StockQty
        FROM Items i
        LEFT JOIN ItemCategories c ON c.ItemCategoryId = i.ItemCategoryId
        LEFT JOIN UOM u ON u.UOMId = i.UOMId
        WHERE i.ItemTypeId = nId
          AND (boxID IS NULL OR boxID = 0 OR EXISTS (SELECT 1 FROM EquipmentAssignments e
                                                     WHERE e.BoxId = boxID AND e.ItemTypeId = nId))
        ORDER BY i.ItemName;
    END IF;
END //

-- Spares requests. 'I' saves a request from the XML rows (DeviceID, EquipmentID, ItemsID "id,id",
-- TotalQty "ids$qtys") and answers its RequestID; 'U' replaces the rows of RequestID; 'D' deletes
-- it; 'M' gives the rows of one request as the page shows them; 'S' lists the organisation's
-- requests, then the user who handles spares (privileged on module 51) to be mailed.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveorupdateSparesRequest(tag VARCHAR(5), RequestID BIGINT,
    RequestDetails LONGTEXT, RequestBy BIGINT, OrganizationID BIGINT, bigUserId BIGINT)
BEGIN
    DECLARE nId BIGINT DEFAULT RequestID;
    DECLARE i INT DEFAULT 1;
    IF tag IN ('I', 'U') THEN
        IF tag = 'I' THEN
            INSERT INTO SparesRequests (OrganizationId, RequestBy, RequestDate) VALUES (OrganizationID, RequestBy, UTC_TIMESTAMP());
            SET nId = LAST_INSERT_ID();
        ELSE
            DELETE FROM SparesRequestItems WHERE SparesRequestItems.RequestID = nId;
        END IF;
        WHILE i <= IFNULL(ExtractValue(RequestDetails, 'count(/*/*)'), 0) DO
            INSERT INTO SparesRequestItems (RequestID, DeviceID, EquipmentID, ItemsID, TotalQty)
            VALUES (nId, ExtractValue(RequestDetails, CONCAT('/*/*[', i, ']/DeviceID')),
                ExtractValue(RequestDetails, CONCAT('/*/*[', i, ']/EquipmentID')),
                ExtractValue(RequestDetails, CONCAT('/*/*[', i, ']/ItemsID')),
                ExtractValue(RequestDetails, CONCAT('/*/*[', i, ']/TotalQty')));
            SET i = i + 1;
        END WHILE;
        SELECT nId AS RequestID;
    ELSEIF tag = 'D' THEN
        DELETE FROM SparesRequestItems WHERE SparesRequestItems.RequestID = nId;
        DELETE FROM SparesRequests WHERE SparesRequests.RequestID = nId;
    ELSEIF tag = 'M' THEN
        SELECT ri.RequestID, v.CustomerId AS CustomerID, v.CustomerName, ri.DeviceID, v.VehicleDescription AS DeviceName,
               ri.EquipmentID, t.ItemTypeName AS EquipmentName,
               GROUP_CONCAT(it.ItemName ORDER BY FIND_IN_SET(it.ItemId, ri.ItemsID)) AS ItemNames,
               GROUP_CONCAT(IFNULL(c.ItemCategoryName, '') ORDER BY FIND_IN_SET(it.ItemId, ri.ItemsID)) AS ItemCategory,
               GROUP_CONCAT(IFNULL(it.ItemCode, '') ORDER BY FIND_IN_SET(it.ItemId, ri.ItemsID)) AS Itemcode,
               GROUP_CONCAT(IFNULL(it.SlNo, '') ORDER BY FIND_IN_SET(it.ItemId, ri.ItemsID)) AS SlNo,
               GROUP_CONCAT(it.ItemName ORDER BY FIND_IN_SET(it.ItemId, ri.ItemsID)) AS ItemDetails,
               SUBSTRING_INDEX(ri.TotalQty, '$', -1) AS Qty, ri.ItemsID, ri.TotalQty
        FROM SparesRequestItems ri
        JOIN SparesRequests r ON r.RequestID = ri.RequestID
        LEFT JOIN Vehicles v ON v.BoxId = ri.DeviceID
        LEFT JOIN ItemTypes t ON t.ItemTypeId = ri.EquipmentID
        LEFT JOIN Items it ON FIND_IN_SET(it.ItemId, ri.ItemsID) > 0
        LEFT JOIN ItemCategories c ON c.ItemCategoryId = it.ItemCategoryId
        WHERE ri.RequestID = nId AND r.OrganizationId = OrganizationID
        GROUP BY ri.RequestID, ri.DeviceID, ri.EquipmentID, ri.ItemsID, ri.TotalQty, v.CustomerId, v.CustomerName,
                 v.VehicleDescription, t.ItemTypeName;
    ELSE
        SELECT r.RequestID, r.RequestDate, r.RequestBy, u.UserName AS RequestByName, r.Status,
               (SELECT COUNT(*) FROM SparesRequestItems ri WHERE ri.RequestID = r.RequestID) AS EquipmentCount
        FROM SparesRequests r LEFT JOIN Users u ON u.UserId = r.RequestBy
        WHERE r.OrganizationId = OrganizationID
        ORDER BY r.RequestID DESC;
        SELECT u.UserId, u.Email, CONCAT_WS(' ', u.FirstName, u.LastName) AS DisplayName, IFNULL(t.TitleName, '') AS TitleName
        FROM Users u LEFT JOIN Titles t ON t.TitleId = u.TitleId
        WHERE u.OrganizationId = OrganizationID
          AND EXISTS (SELECT 1 FROM UserGroupPrivileges p WHERE p.UserGroupId = u.UserGroupId AND p.ModuleId = 51)
        ORDER BY u.UserId = bigUserId, u.UserId LIMIT 1;
    END IF;
END //

-- Imports items from XML (one row element per item: ItemCode, ItemName, ItemTypeName,
-- ItemCategoryName, UOMName, Quantity, ReorderLevel, SlNo): an item whose code exists is updated,
-- others are added; a type, category or unit not known yet is added. Answers the counts.
CREATE OR REPLACE PROCEDURE rvlf_SP_ImportItemMaster(TableXML LONGTEXT, bigOrganizationId BIGINT, bigUserId BIGINT)
BEGIN
    DECLARE i INT DEFAULT 1;
    DECLARE nAdded INT DEFAULT 0;
    DECLARE nUpdated INT DEFAULT 0;
    DECLARE vCode, vName, vType, vCategory, vUnit VARCHAR(100);
    DECLARE nTypeId, nCategoryId, nUnitId BIGINT;
    WHILE i <= IFNULL(ExtractValue(TableXML, 'count(/*/*)'), 0) DO
        SET vCode = ExtractValue(TableXML, CONCAT('/*/*[', i, ']/ItemCode'));
        SET vName = ExtractValue(TableXML, CONCAT('/*/*[', i, ']/ItemName'));
        SET vType = ExtractValue(TableXML, CONCAT('/*/*[', i, ']/ItemTypeName'));
        SET vCategory = NULLIF(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/ItemCategoryName')), '');
        SET vUnit = NULLIF(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/UOMName')), '');
        SET nTypeId = (SELECT MIN(ItemTypeId) FROM ItemTypes WHERE OrganizationId = bigOrganizationId AND ItemTypeName = vType);
        IF nTypeId IS NULL THEN
            INSERT INTO ItemTypes (OrganizationId, ItemTypeName) VALUES (bigOrganizationId, vType);
            SET nTypeId = LAST_INSERT_ID();
        END IF;
        SET nCategoryId = (SELECT MIN(ItemCategoryId) FROM ItemCategories WHERE OrganizationId = bigOrganizationId AND ItemCategoryName = vCategory);
        IF nCategoryId IS NULL AND vCategory IS NOT NULL THEN
            INSERT INTO ItemCategories (OrganizationId, ItemCategoryName) VALUES (bigOrganizationId, vCategory);
            SET nCategoryId = LAST_INSERT_ID();
        END IF;
        SET nUnitId = (SELECT MIN(UOMId) FROM UOM WHERE OrganizationId = bigOrganizationId AND UOMName = vUnit);
        IF nUnitId IS NULL AND vUnit IS NOT NULL THEN
            INSERT INTO UOM (OrganizationId, UOMName) VALUES (bigOrganizationId, vUnit);
            SET nUnitId = LAST_INSERT_ID();
        END IF;
        IF EXISTS (SELECT 1 FROM Items WHERE OrganizationId = bigOrganizationId AND ItemCode = vCode) THEN
            UPDATE Items SET ItemName = vName, ItemTypeId = nTypeId, ItemCategoryId = nCategoryId, UOMId = nUnitId,
                Quantity = IFNULL(NULLIF(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/Quantity')), ''), Quantity),
                ReorderLevel = NULLIF(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/ReorderLevel')), ''),
                SlNo = NULLIF(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/SlNo')), '')
            WHERE OrganizationId = bigOrganizationId AND ItemCode = vCode;
            SET nUpdated = nUpdated + 1;
        ELSE
            INSERT INTO Items (ItemTypeId, ItemName, OrganizationId, ItemCategoryId, UOMId, ItemCode, SlNo, Quantity, ReorderLevel)
            VALUES (nTypeId, vName, bigOrganizationId, nCategoryId, nUnitId, vCode,
                NULLIF(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/SlNo')), ''),
                IFNULL(NULLIF(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/Quantity')), ''), 0),
                NULLIF(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/ReorderLevel')), ''));
            SET nAdded = nAdded + 1;
        END IF;
        SET i = i + 1;
    END WHILE;
    SELECT nAdded AS AddedCount, nUpdated AS UpdatedCount;
END //

-- Settings of the organisation: 'I' (or 'U') saves ConfigValue under ConfigKey; 'S' lists them.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveorUpdateSystemConfig(tag VARCHAR(5), bigOrganizationId BIGINT,
    vcConfigKey VARCHAR(100), vcConfigValue VARCHAR(500), bigUserId BIGINT)
BEGIN
    IF tag IN ('I', 'U') THEN
        INSERT INTO SystemConfig (OrganizationId, ConfigKey, ConfigValue) VALUES (bigOrganizationId, vcConfigKey, vcConfigValue)
        ON DUPLICATE KEY UPDATE ConfigValue = vcConfigValue;
    END IF;
    SELECT ConfigKey, ConfigValue FROM SystemConfig WHERE OrganizationId = bigOrganizationId ORDER BY ConfigKey;
END //

-- The organisation's item names, of one type or category when given, starting with vcItemName.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetItemName(bigOrganizationId BIGINT, bigItemTypeId BIGINT,
    bigItemCategoryId BIGINT, vcItemName VARCHAR(100))
BEGIN
    SELECT i.ItemId, i.ItemCode, i.ItemName
    FROM Items i
    WHERE i.OrganizationId = bigOrganizationId
      AND (bigItemTypeId IS NULL OR bigItemTypeId = 0 OR i.ItemTypeId = bigItemTypeId)
      AND (bigItemCategoryId IS NULL OR bigItemCategoryId = 0 OR i.ItemCategoryId = bigItemCategoryId)
      AND (vcItemName IS NULL OR i.ItemName LIKE CONCAT(vcItemName, '%'))
    ORDER BY i.ItemName;
END //

-- Vendor invoices: 'I' records one (its quantity goes into the item's stock) and answers its
-- InvoiceId; 'D' deletes one (taking the quantity back); 'S' lists the organisation's invoices.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetSetInvoiceDetails(tag VARCHAR(5), bigInvoiceId BIGINT, bigOrganizationId BIGINT,
    bigVendorId BIGINT, vcInvoiceNo VARCHAR(50), dtInvoiceDate DATETIME, bigItemId BIGINT, decQuantity DECIMAL(18,2),
    decUnitPrice DECIMAL(18,2), bigUserId BIGINT)
BEGIN
    IF tag = 'I' THEN
        INSERT INTO Invoices (OrganizationId, VendorId, InvoiceNo, InvoiceDate, ItemId, Quantity, UnitPrice, CreatedBy)
        VALUES (bigOrganizationId, bigVendorId, vcInvoiceNo, dtInvoiceDate, bigItemId, decQuantity, decUnitPrice, bigUserId);
        UPDATE Items SET Quantity = Quantity + decQuantity WHERE ItemId = bigItemId;
        SELECT LAST_INSERT_ID() AS InvoiceId;
    ELSEIF tag = 'D' THEN
        UPDATE Items i JOIN Invoices n ON n.ItemId = i.ItemId SET i.Quantity = i.Quantity - n.Quantity
        WHERE n.InvoiceId = bigInvoiceId;
        DELETE FROM Invoices WHERE InvoiceId = bigInvoiceId;
    ELSE
        SELECT n.InvoiceId, n.InvoiceNo, n.InvoiceDate, n.VendorId, v.VendorName, n.ItemId, i.ItemName, n.Quantity,
               n.UnitPrice, n.Quantity * n.UnitPrice AS Amount
        FROM Invoices n
        LEFT JOIN Vendors v ON v.VendorId = n.VendorId
        LEFT JOIN Items i ON i.ItemId = n.ItemId
        WHERE n.OrganizationId = bigOrganizationId AND (bigInvoiceId IS NULL OR bigInvoiceId = 0 OR n.InvoiceId = bigInvoiceId)
        ORDER BY n.InvoiceDate DESC, n.InvoiceId DESC;
    END IF;
END //

-- Item categories: 'I' adds one, 'U' renames one, 'D' deletes one; every tag then lists the
-- organisation's categories.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetItemCatogory(tag VARCHAR(5), bigItemCategoryId BIGINT, bigOrganizationId BIGINT,
    vcItemCategoryName VARCHAR(100))
BEGIN
    IF tag = 'I' THEN
        INSERT INTO ItemCategories (OrganizationId, ItemCategoryName) VALUES (bigOrganizationId, vcItemCategoryName);
    ELSEIF tag = 'U' THEN
        UPDATE ItemCategories SET ItemCategoryName = vcItemCategoryName WHERE ItemCategoryId = bigItemCategoryId;
    ELSEIF tag = 'D' THEN
        DELETE FROM ItemCategories WHERE ItemCategoryId = bigItemCategoryId;
    END IF;
    SELECT c.ItemCategoryId, c.ItemCategoryName FROM ItemCategories c
    WHERE c.OrganizationId = bigOrganizationId ORDER BY c.ItemCategoryName;
END //

-- Order requests to vendors: 'I' raises one and answers its OrderRequestId; 'U' sets its status
-- ('Received' puts the quantity into stock); 'S' lists the organisation's requests, then the items
-- at or below their reorder level.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetSetInvOrderRequest(tag VARCHAR(5), bigOrderRequestId BIGINT,
    bigOrganizationId BIGINT, bigVendorId BIGINT, bigItemId BIGINT, decQuantity DECIMAL(18,2), vcStatus VARCHAR(20),
    bigUserId BIGINT)
BEGIN
    IF tag = 'I' THEN
        INSERT INTO OrderRequests (OrganizationId, VendorId, ItemId, Quantity, RequestedBy, RequestDate)
        VALUES (bigOrganizationId, bigVendorId, bigItemId, decQuantity, bigUserId, UTC_TIMESTAMP());
        SELECT LAST_INSERT_ID() AS OrderRequestId;
    ELSEIF tag = 'U' THEN
        UPDATE Items i JOIN OrderRequests o ON o.ItemId = i.ItemId SET i.Quantity = i.Quantity + o.Quantity
        WHERE o.OrderRequestId = bigOrderRequestId AND vcStatus = 'Received' AND o.Status <> 'Received';
        UPDATE OrderRequests SET Status = vcStatus WHERE OrderRequestId = bigOrderRequestId;
    ELSE
        SELECT o.OrderRequestId, o.VendorId, v.VendorName, o.ItemId, i.ItemCode, i.ItemName, o.Quantity, o.Status,
               u.UserName AS RequestedBy, o.RequestDate
        FROM OrderRequests o
        LEFT JOIN Vendors v ON v.VendorId = o.VendorId
        LEFT JOIN Items i ON i.ItemId = o.ItemId
        LEFT JOIN Users u ON u.UserId = o.RequestedBy
        WHERE o.OrganizationId = bigOrganizationId
        ORDER BY o.OrderRequestId DESC;
        SELECT i.ItemId, i.ItemCode, i.ItemName, i.Quantity, i.ReorderLevel
        FROM Items i
        WHERE i.OrganizationId = bigOrganizationId AND i.ReorderLevel IS NOT NULL AND i.Quantity <= i.ReorderLevel
        ORDER BY i.ItemName;
    END IF;
END //

-- The organisation's users whose group may use the module (in the operation, when given), with the
-- name and address a mail needs.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetModPrivilege_Users(intModuleId INT, bigOrganizationId BIGINT, intOperationTypeId INT)
BEGIN
    SELECT u.UserId, u.UserName, CONCAT_WS(' ', u.FirstName, u.LastName) AS DisplayName, u.Email
    FROM Users u
    WHERE u.OrganizationId = bigOrganizationId
      AND EXISTS (SELECT 1 FROM UserGroupPrivileges p WHERE p.UserGroupId = u.UserGroupId AND p.ModuleId = intModuleId
                  AND (intOperationTypeId IS NULL OR intOperationTypeId = 0 OR p.OperationTypeId = intOperationTypeId))
    ORDER BY u.UserName;
END //

-- Units of measure: 'I' adds one, 'U' renames one, 'D' deletes one; every tag then lists the
-- organisation's units.
CREATE OR REPLACE PROCEDURE rvlfGetSetUOM(tag VARCHAR(5), bigUOMId BIGINT, bigOrganizationId BIGINT, vcUOMName VARCHAR(50))
BEGIN
    IF tag = 'I' THEN
        INSERT INTO UOM (OrganizationId, UOMName) VALUES (bigOrganizationId, vcUOMName);
    ELSEIF tag = 'U' THEN
        UPDATE UOM SET UOMName = vcUOMName WHERE UOMId = bigUOMId;
    ELSEIF tag = 'D' THEN
        DELETE FROM UOM WHERE UOMId = bigUOMId;
    END IF;
    SELECT u.UOMId, u.UOMName FROM UOM u WHERE u.OrganizationId = bigOrganizationId ORDER BY u.UOMName;
END //

DELIMITER ;
