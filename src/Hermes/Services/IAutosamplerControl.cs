using System.ServiceModel;

namespace Brimerel.GCMS.Hermes.Services
{
    /// <summary>
    /// Commands passed through the instrument service to the autosampler.
    /// </summary>
    [ServiceContract]
    public interface IAutosamplerControl
    {
        [OperationContract]
        bool SendAutosamplerCommand(byte[] command, out byte[] response);
    }
}
