using System.ServiceModel;

/// <summary>
/// Service contract of the report generation service; ReportGenerationServiceClient calls it.
/// </summary>
[ServiceContract]
public interface IReportGenerationService {

    [OperationContract]
    byte[] GetReportData(int reportOption, long organizationID, long fleetID, string boxID, System.DateTime startDate, System.DateTime endDate, long userID, string reportParameters, string sortBy, string sortDirection, bool showSummary, bool showDetails, string extension, string showHideOptions, string fleetName, string vehicleDisplayName, string resourceFileName, string reportReference);
}
