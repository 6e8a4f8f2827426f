/*
 * Receives notification messages pushed by the notification service through the duplex callback
 * channel that ServiceConfigurator.GetNtfChannelFactory attaches to an InstanceContext.
 */
using System;
using Dorlevel.Services.NtfService.Contracts;
using Dorlevel.Services.NtfService.Contracts.Types;

namespace Gui
{
    internal class NtfCallbackHandler : NtfCallbackHandlerBase
    {
        protected override void DoSetMessage(NtfMessage message)
        {
            var format = "Message received from userID : {0}" + Environment.NewLine +
                    "Type is : {1}" + Environment.NewLine +
                    "Sender is : {2}" + Environment.NewLine +
                    "with body : {3}" + Environment.NewLine;
            string.Format(format, message.SSOUserID, message.MsgType.ToString(), message.SenderTag, message.Message);
        }
    }
}
