// Stand-in for the instrument service, a separate program that commands the GC over the network
// and can't be had here. This hosts the stand-in on a loopback net.tcp address given by the caller.
using System;
using System.ServiceModel;
using Brimerel.GCMS.Hermes.Services;

namespace Brimerel.GCMS.Hermes.Stubs
{
    /// <summary>
    /// Hosts an <see cref="InstrumentService"/> with the IInstControl, IAutosamplerControl and
    /// IDiagnosticMessage endpoints of one instrument, named as the clients name them.
    /// </summary>
    public sealed class InstrumentServiceHost : IDisposable
    {
        /// <summary>The path the clients put before each endpoint name.</summary>
        public const string EndpointPath = "Brimerel.GCMS.Hermes.Services/";

        /// <summary>Room for a full method file (20 to 40 KB of XML) with plenty to spare.</summary>
        public const int MaxMessageSize = 1024 * 1024;

        private static readonly TimeSpan CloseTimeout = TimeSpan.FromSeconds(2);

        private readonly ServiceHost host;

        /// <summary>
        /// Opens the endpoints of instrument instID under baseAddress, for example
        /// net.tcp://127.0.0.1:PORT/.
        /// </summary>
        public InstrumentServiceHost(Uri baseAddress, uint instID)
        {
            Service = new InstrumentService();
            host = new ServiceHost(Service);
            NetTcpBinding binding = CreateBinding();
            host.AddServiceEndpoint(typeof(IInstControl), binding, GetEndpointUri(baseAddress, typeof(IInstControl), instID));
            host.AddServiceEndpoint(typeof(IAutosamplerControl), binding, GetEndpointUri(baseAddress, typeof(IAutosamplerControl), instID));
            host.AddServiceEndpoint(typeof(IDiagnosticMessage), binding, GetEndpointUri(baseAddress, typeof(IDiagnosticMessage), instID));
            host.Open();
        }

        /// <summary>The service behind the endpoints.</summary>
        public InstrumentService Service { get; private set; }

        /// <summary>
        /// The binding of the endpoints. A client pointed at them needs the same one, since its
        /// own quotas are too small for a method file.
        /// </summary>
        public static NetTcpBinding CreateBinding()
        {
            var binding = new NetTcpBinding(SecurityMode.None);
            binding.MaxReceivedMessageSize = MaxMessageSize;
            binding.MaxBufferSize = MaxMessageSize;
            binding.ReaderQuotas.MaxArrayLength = MaxMessageSize;
            binding.ReaderQuotas.MaxStringContentLength = MaxMessageSize;
            binding.ReaderQuotas.MaxBytesPerRead = MaxMessageSize;
            return binding;
        }

        /// <summary>
        /// The address of the endpoint of a contract, named after the interface and instID like
        /// the clients, for example .../Brimerel.GCMS.Hermes.Services/IInstControl0.
        /// </summary>
        public static EndpointAddress GetEndpointAddress(Uri baseAddress, Type contract, uint instID)
        {
            return new EndpointAddress(GetEndpointUri(baseAddress, contract, instID));
        }

        /// <summary>
        /// Closes the host, and aborts it when it does not close in time.
        /// </summary>
        public void Dispose()
        {
            try
            {
                host.Close(CloseTimeout);
            }
            catch (Exception)
            {
                host.Abort();
            }
        }

        private static Uri GetEndpointUri(Uri baseAddress, Type contract, uint instID)
        {
            string root = baseAddress.AbsoluteUri.TrimEnd('/') + "/";
            return new Uri(new Uri(root), EndpointPath + contract.Name + instID);
        }
    }
}
