using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Serialization;
using BusinessFacade;
using System.ServiceModel;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
public class ReportGenerationServiceClient : System.ServiceModel.ClientBase<IReportGenerationService>, IReportGenerationService {
    
    public ReportGenerationServiceClient() {
    }
    
    public ReportGenerationServiceClient(string endpointConfigurationName) : 
            base(endpointConfigurationName) {
    }
    
    public ReportGenerationServiceClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public ReportGenerationServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public ReportGenerationServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }
    
    public byte[] GetReportData(int reportOption, long organizationID, long fleetID, string boxID, System.DateTime startDate, System.DateTime endDate, long userID, string reportParameters, string sortBy, string sortDirection, bool showSummary, bool showDetails, string extension, string showHideOptions, string fleetName, string vehicleDisplayName, string resourceFileName, string reportReference) {
        return base.Channel.GetReportData(reportOption, organizationID, fleetID, boxID, startDate, endDate, userID, reportParameters, sortBy, sortDirection, showSummary, showDetails, extension, showHideOptions, fleetName, vehicleDisplayName, resourceFileName, reportReference);
    }
}
