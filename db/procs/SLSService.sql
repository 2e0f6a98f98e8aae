-- Procedures called by the SLS service (stubs/Services stands in for it).
DELIMITER //

-- The device's acknowledgement of a command, stored as a message received from it at its last
-- known position, for RVLF_SP_GetUpdatePosition to hand to the page that waits for it.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveDeviceReply(bigBoxId BIGINT, vcMessageText VARCHAR(500))
BEGIN
    INSERT INTO BoxMessagesIn (BoxId, Latitude, Longitude, ValidGps, MessageText, DateTimeReceived)
    SELECT bigBoxId, IFNULL(p.Latitude, 0), IFNULL(p.Longitude, 0), p.Latitude IS NOT NULL, vcMessageText, NOW()
    FROM (SELECT 1) one
    LEFT JOIN (SELECT Latitude, Longitude FROM Positions WHERE BoxId = bigBoxId ORDER BY DateTimeGps DESC LIMIT 1) p ON 1 = 1;
END //

DELIMITER ;
