using System.ServiceModel;

namespace Brimerel.GCMS.Hermes.Services
{
    /// <summary>
    /// Subscription to the diagnostic messages of the instrument service.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IDiagnosticMessageCallback))]
    public interface IDiagnosticMessage
    {
        [OperationContract]
        bool Subscribe();

        [OperationContract]
        void Unsubscribe();
    }

    /// <summary>
    /// Receives the diagnostic messages of a subscribed client.
    /// </summary>
    public interface IDiagnosticMessageCallback
    {
        [OperationContract(IsOneWay = true)]
        void DiagnosticMessage(string message);
    }
}
