using System;
using System.ServiceModel;

/// <summary>
/// Service contract of the SLS service that forwards a command to a device; SLSClient calls it.
/// </summary>
[ServiceContract]
public interface ISLSService
{
    [OperationContract]
    System.Text.StringBuilder ProcessIncomingNotification(String commandToDeviceInfo);
}
