/*
 * Talks to the SSO service and the notification service over net.tcp, and discovers their
 * addresses on the network. All calls use the static ServiceUrl, so it must be set before any
 * call. SSO operations go through UseChannelFactory, which gets a cached factory and opens one
 * channel per call. It closes that channel on success and aborts it on failure. A faulted factory
 * is dropped by its Faulted handler, and ResetChannelFactory drops it on request, so the next call
 * rebuilds it from the current ServiceUrl.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Discovery;
using System.Xml;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;
using Dorlevel.Framework.SsoService.SsoContracts.Interfaces;
using Dorlevel.Framework.SsoService.SsoContracts.Request;
using Dorlevel.Framework.SsoService.SsoContracts.Response;
using Dorlevel.Services.NtfService.Contracts;
using Dorlevel.Services.NtfService.Contracts.Types;

namespace Gui
{
    public class ServiceManager
    {
        /// <summary>
        /// Shared across all calls; set to null by ResetChannelFactory and ChannelFactoryFaulted,
        /// and rebuilt lazily in GetChannelFactory.
        /// </summary>
        private static ChannelFactory<ISsoServiceImpl> _channelFactory;

        public static string ServiceUrl;

        public static bool CheckService()
        {
            bool result = false;
            // The lambda writes into the captured local, so result stays false only if the service
            // itself returns false; failures surface as exceptions instead.
            UseChannelFactory(service => result = service.CheckService());
            return result;
        }

        /// <summary>
        /// Builds a new duplex factory on every call, pings through one channel, then closes the
        /// factory on success or aborts it and rethrows on error.
        /// </summary>
        public static string CheckNtfService()
        {
            var channelFactory = GetNtfChannelFactory();
            try
            {
                var result = channelFactory.CreateChannel().Ping();
                channelFactory.Close();
                return result;
            }
            catch (Exception)
            {
                channelFactory.Abort();
                throw;
            }
        }

        public static string[] FindSsoService()
        {
            // UDP multicast discovery for endpoints implementing ISsoServiceImpl; Find blocks
            // until the discovery client's search duration ends.
            DiscoveryClient client = new DiscoveryClient(new UdpDiscoveryEndpoint());
            System.Collections.ObjectModel.Collection<EndpointDiscoveryMetadata> endpointDiscoveryMetadataCollection;
            try
            {
                endpointDiscoveryMetadataCollection = client.Find(new FindCriteria(typeof(ISsoServiceImpl))).Endpoints;
            }
            catch (Exception)
            {
                ((ICommunicationObject)client).Abort();
                throw;
            }
            client.Close();
            // Returns null rather than an empty array when nothing answers, so callers must check
            // for null.
            if (endpointDiscoveryMetadataCollection.Count == 0) return null;
            return (from t in endpointDiscoveryMetadataCollection
                     select t.Address.Uri.ToString().StartsWith("net.tcp://") ? t.Address.Uri.ToString().Substring(10) : t.Address.Uri.ToString()).ToArray();
        }

        public static string[] FindNtfService()
        {
            // Same discovery and address trimming as FindSsoService, but for INNtfService
            // endpoints.
            DiscoveryClient client = new DiscoveryClient(new UdpDiscoveryEndpoint());
            System.Collections.ObjectModel.Collection<EndpointDiscoveryMetadata> endpointDiscoveryMetadataCollection;
            try
            {
                endpointDiscoveryMetadataCollection = client.Find(new FindCriteria(typeof(INNtfService))).Endpoints;
            }
            catch (Exception)
            {
                ((ICommunicationObject)client).Abort();
                throw;
            }
            client.Close();
            if (endpointDiscoveryMetadataCollection.Count == 0) return null;
            return (from t in endpointDiscoveryMetadataCollection
                     select t.Address.Uri.ToString().StartsWith("net.tcp://") ? t.Address.Uri.ToString().Substring(10) : t.Address.Uri.ToString()).ToArray();
        }
        /// <summary>
        /// Forces the next SSO call to build a new factory, for example after ServiceUrl has
        /// changed.
        /// </summary>
        public static void ResetChannelFactory()
        {
            if (_channelFactory != null)
            {
                _channelFactory.Abort();
            }
            _channelFactory = null;
        }

        public static GetAppSettingsResponse GetAppSettings(int? appId, int? subAppId)
        {
            GetAppSettingsResponse response = null;
            UseChannelFactory(service => response = service.GetAppSettings(new GetAppSettingsRequest
                                                                               {
                                                                                   AppId = appId,
                                                                                   SubAppId = subAppId,
                                                                               }));
            return response;
        }

        public static void SaveAppSettings(SsoAppSettingsDTO dto)
        {
            UseChannelFactory(service => service.SaveAppSettings(new SaveAppSettingsRequest
            {
                AppSettingsDTO = dto,
            }));
        }

        private static ChannelFactory<ISsoServiceImpl> GetChannelFactory()
        {
            // Only the Created and Opened states are reusable; any other state leads to a rebuild,
            // and the old factory is not aborted here.
            if (_channelFactory == null ||
                   (_channelFactory.State != CommunicationState.Created && _channelFactory.State != CommunicationState.Opened))
            {
                NetTcpBinding binding = GetBindingInfo();

                EndpointAddress endpointAddress = new EndpointAddress(ServiceUrl);
                _channelFactory = new ChannelFactory<ISsoServiceImpl>(binding,
                endpointAddress);
                // Lifts the serializer's MaxItemsInObjectGraph limit on every operation that has a
                // DataContractSerializer behavior, so large object graphs in responses can be
                // deserialized.
                foreach (var dataContractBehavior in
                    from op in _channelFactory.Endpoint.Contract.Operations
                    select op.Behaviors.Find<DataContractSerializerOperationBehavior>()
                    into dataContractBehavior
                    where dataContractBehavior!=null
                    select dataContractBehavior)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = Int32.MaxValue;
                }

                // Subscribing here means a faulted factory clears the cache by itself instead of
                // being reused.
                _channelFactory.Faulted += ChannelFactoryFaulted;
            }
            return _channelFactory;
        }

        private static NetTcpBinding GetBindingInfo()
        {
            // All timeouts are unlimited, so an unreachable or stalled SSO service blocks the
            // calling thread rather than raising a TimeoutException.
            var netTcpBinding = new NetTcpBinding(SecurityMode.None)
                                    {
                                        MaxReceivedMessageSize = int.MaxValue,
                                        ReceiveTimeout = TimeSpan.MaxValue,
                                        CloseTimeout = TimeSpan.MaxValue,
                                        OpenTimeout = TimeSpan.MaxValue,
                                        SendTimeout = TimeSpan.MaxValue,
                                    };
            var quotas = new XmlDictionaryReaderQuotas
                             {
                                 MaxStringContentLength = Int32.MaxValue,
                                 MaxArrayLength = Int32.MaxValue,
                                 MaxBytesPerRead = Int32.MaxValue,
                                 MaxDepth = Int32.MaxValue,
                                 MaxNameTableCharCount = Int32.MaxValue
                             };
            netTcpBinding.ReaderQuotas = quotas;
            return netTcpBinding;
        }

        /// <summary>
        /// The sender is aborted and the shared field is cleared, so the next GetChannelFactory
        /// call creates a fresh factory.
        /// </summary>
        private static void ChannelFactoryFaulted(object sender, EventArgs e)
        {
            var factory = sender as ICommunicationObject;
            if (factory != null)
                factory.Abort();
            _channelFactory = null;
        }

        private delegate void UseServiceDelegate<in T>(T proxy);
        private static void UseChannelFactory(UseServiceDelegate<ISsoServiceImpl> codeBlock)
        {
            // One channel per call; the factory itself is kept and reused across calls.
            var proxy = (IClientChannel)GetChannelFactory().CreateChannel();
            try
            {
                codeBlock((ISsoServiceImpl)proxy);
                proxy.Close();
            }
            catch (FaultException ex)
            {
                // A service fault is rethrown as a plain Exception carrying only the fault
                // message, so callers never see FaultException or its detail.
                proxy.Abort();
                throw new Exception(ex.Message);
            }
            catch (CommunicationException)
            {
                // Every failure aborts the channel before rethrowing, because Close on a failed
                // channel can itself throw.
                proxy.Abort();
                throw;
            }
            catch (TimeoutException)
            {
                proxy.Abort();
                throw;
            }
            catch (Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        private static DuplexChannelFactory<INNtfService> GetNtfChannelFactory()
        {
            // Passing a null ref makes ServiceConfigurator create a new factory on every call.
            DuplexChannelFactory<INNtfService> channelFactory = null;
            ServiceConfigurator.GetNtfChannelFactory(ref channelFactory, ServiceUrl);
            return channelFactory;
        }

        private static ChannelFactory<ISsoServiceAsyncImpl> GetAsyncChannelFactory()
        {
            // Like GetNtfChannelFactory, this always returns a newly built factory for the async
            // SSO contract.
            ChannelFactory<ISsoServiceAsyncImpl> channelFactory = null;
            ServiceConfigurator.GetAsyncChannelFactory(ref channelFactory, ServiceUrl);
            return channelFactory;
        }
    }
}
