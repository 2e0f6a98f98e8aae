using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.ServiceModel;
using System.CodeDom.Compiler;


[System.Diagnostics.DebuggerStepThrough]
[GeneratedCode("System.ServiceModel", "3.0.0.0")]
public class SLSClient : ClientBase<ISLSService>, ISLSService
{
	public SLSClient()
	{
	}

	public SLSClient(String endpointConfigurationName)
		: base(endpointConfigurationName)
	{
	}

	public SLSClient(String endpointConfigurationName, String remoteAddress)
		: base(endpointConfigurationName, remoteAddress)
	{
	}

	public SLSClient(String endpointConfigurationName, EndpointAddress remoteAddress)
		: base(endpointConfigurationName, remoteAddress)
	{
	}

	public SLSClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
		: base(binding, remoteAddress)
	{
	}

	#region ISLSService Members
	public System.Text.StringBuilder ProcessIncomingNotification(String commandToDeviceInfo)
	{
		return Channel.ProcessIncomingNotification(commandToDeviceInfo);
	}
#endregion
}
