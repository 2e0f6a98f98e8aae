-- Procedures called by AuditTrailFacade.cs.
DELIMITER //

-- Every table that can be audited.
CREATE OR REPLACE PROCEDURE AuditTA_SP_SelectAllTableNames()
BEGIN
    SELECT TableId, TableName FROM AuditTA_Tables ORDER BY TableName;
END //

-- The columns of the table bigTableId (of every table when none is sent) that can be audited.
CREATE OR REPLACE PROCEDURE AuditTA_SP_SelectAllColumnNames(bigOrganizationId BIGINT, bigTableId BIGINT)
BEGIN
    SELECT ColumnId, TableId, ColumnName FROM AuditTA_Columns
    WHERE IFNULL(bigTableId, 0) = 0 OR TableId = bigTableId ORDER BY TableId, ColumnName;
END //

-- Every table and its columns, with the operations audited on each.
CREATE OR REPLACE PROCEDURE AuditTA_SP_SelectAllTablesAndColumns()
BEGIN
    SELECT t.TableId, t.TableName, c.ColumnId, c.ColumnName,
           COALESCE(ac.IsInsert, 0) AS IsInsert, COALESCE(ac.IsUpdate, 0) AS IsUpdate,
           COALESCE(ac.IsDelete, 0) AS IsDelete
    FROM AuditTA_Tables t
    JOIN AuditTA_Columns c ON c.TableId = t.TableId
    LEFT JOIN AuditTA_AuditColumns ac ON ac.ColumnId = c.ColumnId
    ORDER BY t.TableName, c.ColumnName;
END //

-- The tables chosen for auditing.
CREATE OR REPLACE PROCEDURE AuditTA_sp_SelectAllAuditTableNames()
BEGIN
    SELECT t.TableId, t.TableName, a.CreatedBy, a.DateTimeCreated
    FROM AuditTA_AuditTables a JOIN AuditTA_Tables t ON t.TableId = a.TableId
    ORDER BY t.TableName;
END //

-- The audit settings: the tables chosen, then their columns with the operations audited.
CREATE OR REPLACE PROCEDURE AuditTA_SP_GetAuditTrailSettings(bigOrganizationId BIGINT)
BEGIN
    SELECT t.TableId, t.TableName
    FROM AuditTA_AuditTables a JOIN AuditTA_Tables t ON t.TableId = a.TableId
    ORDER BY t.TableName;
    SELECT c.TableId, c.ColumnId, c.ColumnName, ac.IsInsert, ac.IsUpdate, ac.IsDelete
    FROM AuditTA_AuditColumns ac JOIN AuditTA_Columns c ON c.ColumnId = ac.ColumnId
    ORDER BY c.TableId, c.ColumnName;
END //

-- Replaces the audit settings with the comma-separated table and column ids given.
CREATE OR REPLACE PROCEDURE AuditTA_sp_InserAuditTable(vcTableIDs VARCHAR(4000), vcInsertColumnIDs VARCHAR(4000),
    vcUpdateColumnIDs VARCHAR(4000), vcDeleteColumnIDs VARCHAR(4000), bigUserId BIGINT)
BEGIN
    DELETE FROM AuditTA_AuditColumns;
    DELETE FROM AuditTA_AuditTables;
    INSERT INTO AuditTA_AuditTables (TableId, CreatedBy, DateTimeCreated)
    SELECT TableId, bigUserId, UTC_TIMESTAMP() FROM AuditTA_Tables
    WHERE FIND_IN_SET(TableId, REPLACE(vcTableIDs, ' ', '')) > 0;
    INSERT INTO AuditTA_AuditColumns (ColumnId, IsInsert, IsUpdate, IsDelete)
    SELECT c.ColumnId,
           FIND_IN_SET(c.ColumnId, REPLACE(vcInsertColumnIDs, ' ', '')) > 0,
           FIND_IN_SET(c.ColumnId, REPLACE(vcUpdateColumnIDs, ' ', '')) > 0,
           FIND_IN_SET(c.ColumnId, REPLACE(vcDeleteColumnIDs, ' ', '')) > 0
    FROM AuditTA_Columns c JOIN AuditTA_AuditTables a ON a.TableId = c.TableId
    WHERE FIND_IN_SET(c.ColumnId, REPLACE(CONCAT_WS(',', vcInsertColumnIDs, vcUpdateColumnIDs, vcDeleteColumnIDs), ' ', '')) > 0;
END //

-- The audit records of a table (every table when none is given), newest first.
CREATE OR REPLACE PROCEDURE AuditTA_sp_SelectAllAuditRecords(vcTableName VARCHAR(100))
BEGIN
    SELECT AuditId, TableName, ColumnName, Operation, OldValue, NewValue, ChangedBy, DateTimeChanged
    FROM AuditTA_AuditRecords
    WHERE vcTableName IS NULL OR vcTableName = '' OR TableName = vcTableName
    ORDER BY DateTimeChanged DESC, AuditId DESC;
END //

DELIMITER ;
