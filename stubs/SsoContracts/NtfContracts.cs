// Stand-in for the notification service's contract assembly: the duplex service contract, its
// callback and the message type.
using System.Runtime.Serialization;
using System.ServiceModel;
using Dorlevel.Services.NtfService.Contracts.Types;

namespace Dorlevel.Services.NtfService.Contracts
{
    [ServiceContract(CallbackContract = typeof(INtfCallback))]
    public interface INNtfService
    {
        [OperationContract]
        string Ping();
    }

    public interface INtfCallback
    {
        [OperationContract(IsOneWay = true)]
        void SetMessage(NtfMessage message);
    }

    /// <summary>
    /// The client's callback object: each message the service pushes goes to DoSetMessage.
    /// </summary>
    public abstract class NtfCallbackHandlerBase : INtfCallback
    {
        public void SetMessage(NtfMessage message)
        {
            DoSetMessage(message);
        }

        protected abstract void DoSetMessage(NtfMessage message);
    }
}

namespace Dorlevel.Services.NtfService.Contracts.Types
{
    public enum NtfMessageType
    {
        Info,
        Warning,
        Error
    }

    [DataContract]
    public class NtfMessage
    {
        [DataMember]
        public int SSOUserID { get; set; }

        [DataMember]
        public NtfMessageType MsgType { get; set; }

        [DataMember]
        public string SenderTag { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
