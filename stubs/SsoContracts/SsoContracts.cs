// Stand-in for the single-sign-on service's contract assembly: the service contract, its request
// and response messages and the application settings DTO.
using System.Runtime.Serialization;
using System.ServiceModel;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;
using Dorlevel.Framework.SsoService.SsoContracts.Request;
using Dorlevel.Framework.SsoService.SsoContracts.Response;

namespace Dorlevel.Framework.SsoService.SsoContracts.Interfaces
{
    [ServiceContract]
    public interface ISsoServiceImpl
    {
        [OperationContract]
        bool CheckService();

        [OperationContract]
        GetAppSettingsResponse GetAppSettings(GetAppSettingsRequest request);

        [OperationContract]
        void SaveAppSettings(SaveAppSettingsRequest request);
    }

    [ServiceContract]
    public interface ISsoServiceAsyncImpl
    {
    }
}

namespace Dorlevel.Framework.SsoService.SsoContracts.DTO
{
    [DataContract]
    public class SsoAppSettingsDTO
    {
        [DataMember]
        public string SsoServiceAddr { get; set; }

        [DataMember]
        public string ConnectionString { get; set; }

        [DataMember]
        public string DisplayConnectionString { get; set; }

        [DataMember]
        public int LoginTimeout { get; set; }
    }
}

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class GetAppSettingsRequest
    {
        [DataMember]
        public int? AppId { get; set; }

        [DataMember]
        public int? SubAppId { get; set; }
    }

    [DataContract]
    public class SaveAppSettingsRequest
    {
        [DataMember]
        public SsoAppSettingsDTO AppSettingsDTO { get; set; }
    }
}

namespace Dorlevel.Framework.SsoService.SsoContracts.Response
{
    [DataContract]
    public class GetAppSettingsResponse
    {
        [DataMember]
        public SsoAppSettingsDTO AppSettingsDTO { get; set; }
    }
}
