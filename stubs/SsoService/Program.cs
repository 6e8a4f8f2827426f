// Stand-in for the single-sign-on service: a WCF service on net.tcp, bound to localhost, that
// answers CheckService and keeps the application settings in memory.
// Usage: SsoService.exe [port]   (default 2023; serves net.tcp://localhost:<port>/DorlevelSsoService)
using System;
using System.ServiceModel;
using System.Threading;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;
using Dorlevel.Framework.SsoService.SsoContracts.Interfaces;
using Dorlevel.Framework.SsoService.SsoContracts.Request;
using Dorlevel.Framework.SsoService.SsoContracts.Response;

namespace SsoService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    internal class SsoServiceImpl : ISsoServiceImpl
    {
        private SsoAppSettingsDTO settings = new SsoAppSettingsDTO();

        public bool CheckService()
        {
            return true;
        }

        public GetAppSettingsResponse GetAppSettings(GetAppSettingsRequest request)
        {
            return new GetAppSettingsResponse { AppSettingsDTO = settings };
        }

        public void SaveAppSettings(SaveAppSettingsRequest request)
        {
            settings = request.AppSettingsDTO;
        }
    }

    internal static class Program
    {
        private static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 2023;
            var address = string.Format("net.tcp://localhost:{0}/DorlevelSsoService", port);
            using (var host = new ServiceHost(new SsoServiceImpl()))
            {
                host.AddServiceEndpoint(typeof(ISsoServiceImpl), new NetTcpBinding(SecurityMode.None), address);
                host.Open();
                Console.WriteLine("SSO service stand-in listening on {0}; Ctrl+C stops it.", address);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
