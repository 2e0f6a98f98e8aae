-- Procedures called by ReportsFacade.cs.
DELIMITER //

-- The latest news for the user's pop-up; UpdateRemnder 1 records that the user asked to be
-- reminded later.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetLatestPopupNews(UserId BIGINT, UpdateRemnder INT)
BEGIN
    IF UpdateRemnder = 1 THEN
        INSERT INTO PopupNewsReminders (UserId, DateTimeRemindLater) VALUES (UserId, UTC_TIMESTAMP())
        ON DUPLICATE KEY UPDATE DateTimeRemindLater = UTC_TIMESTAMP();
    END IF;
    SELECT n.NewsId, n.Title, n.Description, n.DateTimeCreated
    FROM PopupNews n
    WHERE NOT EXISTS (SELECT 1 FROM PopupNewsReminders r
                      WHERE r.UserId = UserId AND r.DateTimeRemindLater >= n.DateTimeCreated)
    ORDER BY n.DateTimeCreated DESC LIMIT 1;
END //

DELIMITER ;
