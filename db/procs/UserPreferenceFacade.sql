-- Procedures called by UserPreferenceFacade.cs.
DELIMITER //

-- The user's preferences ("View"): default fleet and vehicle, map zoom, refresh interval, date
-- format and, as column 7, the language.
CREATE OR REPLACE PROCEDURE rvlf_sp_UserPreferences(vcAction VARCHAR(20), bigUserId BIGINT, bigDefaultFleetId BIGINT,
    bigDefaultVehicleId BIGINT, intDefaultZoom INT, intRefreshInterval INT)
BEGIN
    IF vcAction = 'View' THEN
        SELECT u.UserId AS UserPreferenceId, u.UserId, u.DefaultFleetId, NULL AS DefaultVehicleId, 10 AS DefaultZoom,
               30 AS RefreshInterval, 'dd-MMM-yyyy' AS DateFormat, u.UserLang
        FROM Users u WHERE u.UserId = bigUserId;
    END IF;
END //

DELIMITER ;
