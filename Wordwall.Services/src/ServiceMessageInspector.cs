using System;
using System.Configuration;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace MILATOR.Wordwall.Services
{
    /// <summary>
    /// Keeps the text of the last message sent to and received from the web service, so that a
    /// connection failure can be reported with them. It is attached to the client endpoint through
    /// the behaviour extension ServiceMessageInspectorBehavior in the program's config file.
    /// </summary>
    public static class ServiceMessageInspector
    {
        /// <summary>
        /// The last request sent
        /// </summary>
        public static string Request { get; set; }

        /// <summary>
        /// The last response received
        /// </summary>
        public static string Response { get; set; }
    }

    /// <summary>
    /// Copies each message that passes the client into ServiceMessageInspector.
    /// </summary>
    public class ServiceMessageRecorder : IClientMessageInspector
    {
        public object BeforeSendRequest(ref Message request, System.ServiceModel.IClientChannel channel)
        {
            ServiceMessageInspector.Request = Record(ref request);
            ServiceMessageInspector.Response = null;
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
            ServiceMessageInspector.Response = Record(ref reply);
        }

        /// <summary>
        /// A message can be read once only, so it is buffered and replaced by a copy.
        /// </summary>
        private static string Record(ref Message message)
        {
            if (message == null)
            {
                return null;
            }

            MessageBuffer buffer = message.CreateBufferedCopy(int.MaxValue);
            message = buffer.CreateMessage();
            Message copy = buffer.CreateMessage();
            string text = (copy.Headers.To != null ? copy.Headers.To + Environment.NewLine : string.Empty) + (copy.IsEmpty ? string.Empty : copy.ToString());
            buffer.Close();
            return text;
        }
    }

    /// <summary>
    /// Endpoint behaviour that adds the ServiceMessageRecorder to a client.
    /// </summary>
    public class ServiceMessageInspectorBehavior : BehaviorExtensionElement, IEndpointBehavior
    {
        public override Type BehaviorType
        {
            get { return typeof(ServiceMessageInspectorBehavior); }
        }

        protected override object CreateBehavior()
        {
            return new ServiceMessageInspectorBehavior();
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(new ServiceMessageRecorder());
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
