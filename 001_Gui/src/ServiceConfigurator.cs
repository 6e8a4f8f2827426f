/*
 * Builds WCF client channel factories over NetTcpBinding for the SSO service, its async contract
 * and the duplex notification service. Each method takes the caller's factory by ref and replaces
 * it only when it is null or no longer usable. The replacement is written back through the ref
 * parameter, so callers that keep a field get a rebuilt factory on their next call.
 */
using System;
using System.ServiceModel;
using System.Xml;
using Dorlevel.Framework.SsoService.SsoContracts.Interfaces;
using Dorlevel.Services.NtfService.Contracts;
using Dorlevel.Services.NtfService.Contracts.Types;

namespace Gui
{
    internal class ServiceConfigurator
    {
        /// <summary>
        /// Reuses a factory that is still in the Created or Opened state; a Faulted, Closing or
        /// Closed one is aborted and replaced by a new one pointing at serviceUrl.
        /// </summary>
        public static void GetChannelFactory(ref ChannelFactory<ISsoServiceImpl> channelFactory, string serviceUrl)
        {
            if (channelFactory == null ||
                   (channelFactory.State != CommunicationState.Created && channelFactory.State != CommunicationState.Opened))
            {
                // Abort is used instead of Close because a faulted communication object cannot be
                // closed cleanly.
                if (channelFactory != null)
                    channelFactory.Abort();
                NetTcpBinding binding = new NetTcpBinding(SecurityMode.None)
                {
                    Security = { Message = { ClientCredentialType = MessageCredentialType.UserName } },
                    MaxReceivedMessageSize = Int32.MaxValue,
                };
                // Raising every reader quota to Int32.MaxValue, together with
                // MaxReceivedMessageSize, lifts WCF's default size and depth limits, so large
                // responses are not rejected during deserialization.
                XmlDictionaryReaderQuotas quotas = new XmlDictionaryReaderQuotas
                {
                    MaxStringContentLength = Int32.MaxValue,
                    MaxArrayLength = Int32.MaxValue,
                    MaxBytesPerRead = Int32.MaxValue,
                    MaxDepth = Int32.MaxValue,
                    MaxNameTableCharCount = Int32.MaxValue
                };
                binding.ReaderQuotas = quotas;

                EndpointAddress endpointAddress = new EndpointAddress(serviceUrl);
                channelFactory = new ChannelFactory<ISsoServiceImpl>(binding,
                endpointAddress);
            }
        }

        /// <summary>
        /// Works like GetChannelFactory but creates a duplex factory, so the service can call back
        /// into the client over the same session.
        /// </summary>
        public static void GetNtfChannelFactory(ref DuplexChannelFactory<INNtfService> channelFactory, string serviceUrl)
        {
            if (channelFactory == null ||
                   (channelFactory.State != CommunicationState.Created && channelFactory.State != CommunicationState.Opened))
            {
                if (channelFactory != null)
                    channelFactory.Abort();
                // Each rebuilt factory gets a fresh handler instance, which receives every
                // callback from the channels that factory creates.
                var callbackHandler = new NtfCallbackHandler();

                // Reliable, ordered sessions with an unlimited ReceiveTimeout and
                // InactivityTimeout keep an idle callback session from timing out, while opening,
                // closing and sending are capped at 20, 20 and 40 seconds.
                NetTcpBinding binding = new NetTcpBinding(SecurityMode.None)
                {
                    OpenTimeout = TimeSpan.FromSeconds(20),
                    CloseTimeout = TimeSpan.FromSeconds(20),
                    SendTimeout = TimeSpan.FromSeconds(40),
                    ReceiveTimeout = TimeSpan.MaxValue,
                    ReliableSession =
                        {
                            Enabled = true,
                            Ordered = true,
                            InactivityTimeout = TimeSpan.MaxValue
                        },
                    MaxBufferPoolSize = Int32.MaxValue,
                    MaxBufferSize = Int32.MaxValue,
                    MaxReceivedMessageSize = Int32.MaxValue,
                    PortSharingEnabled = true,
                };

                channelFactory = new DuplexChannelFactory<INNtfService>(new InstanceContext(callbackHandler), binding,
                    new EndpointAddress(serviceUrl));
            }
        }

        /// <summary>
        /// Identical to GetChannelFactory except for the contract type, which is
        /// ISsoServiceAsyncImpl.
        /// </summary>
        public static void GetAsyncChannelFactory(ref ChannelFactory<ISsoServiceAsyncImpl> channelFactory, string serviceUrl)
        {
            if (channelFactory == null ||
                   (channelFactory.State != CommunicationState.Created && channelFactory.State != CommunicationState.Opened))
            {
                if (channelFactory != null)
                    channelFactory.Abort();
                NetTcpBinding binding = new NetTcpBinding(SecurityMode.None)
                {
                    Security = { Message = { ClientCredentialType = MessageCredentialType.UserName } },
                    MaxReceivedMessageSize = Int32.MaxValue,
                };
                XmlDictionaryReaderQuotas quotas = new XmlDictionaryReaderQuotas
                {
                    MaxStringContentLength = Int32.MaxValue,
                    MaxArrayLength = Int32.MaxValue,
                    MaxBytesPerRead = Int32.MaxValue,
                    MaxDepth = Int32.MaxValue,
                    MaxNameTableCharCount = Int32.MaxValue
                };
                binding.ReaderQuotas = quotas;

                EndpointAddress endpointAddress = new EndpointAddress(serviceUrl);
                channelFactory = new ChannelFactory<ISsoServiceAsyncImpl>(binding,
                endpointAddress);
            }
        }
    }
}
