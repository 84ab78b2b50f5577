/*
 * Returns the client IP address of the current WCF service call; it needs
 * OperationContext.Current, which is set only while an operation is running.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace MILATOR.Wordwall.Services.Helpers
{
    public static class NetworkHelper
    {
        public static string GetCallerIp()
        {
            OperationContext oc = OperationContext.Current;
            MessageProperties mp = oc.IncomingMessageProperties;
            RemoteEndpointMessageProperty rem = mp[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
            return rem.Address;
        }
    }
}
