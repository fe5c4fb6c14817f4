/*
 * A WCF service contract for controlling one GC instance. Its operations cover commands, method
 * transfer, status, diagnostics, the run log, leak checks, column information and evaluation,
 * cooldown and maintenance records. The method travels as a byte array, which the example client
 * fills with HermesMethod.Write and turns back into a method with HermesMethod.Read. Each
 * operation that sends or changes something returns a bool.
 */
using System.ServiceModel;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes.Services
{
    /// <summary>
    /// Control of one GC instance by the instrument service.
    /// </summary>
    [ServiceContract]
    public interface IInstControl
    {
        [OperationContract]
        bool SendGCCommand(GCCommand command);

        [OperationContract]
        bool SendInletCommand(InletCommand command, InletLocation location);

        /// <summary>
        /// Detectors are addressed by Location, whose first four members are the detector slots.
        /// </summary>
        [OperationContract]
        bool SendDetectorCommand(DetectorCommand command, Location location);

        /// <summary>
        /// Returns the method as bytes; HermesMethod.Read gives null for bytes that are not a
        /// serialized method.
        /// </summary>
        [OperationContract]
        byte[] GetMethod();

        [OperationContract]
        bool SendMethod(byte[] method);

        [OperationContract]
        HermesStatus GetStatus();

        [OperationContract]
        Diagnostics GetDiagnostics();

        [OperationContract]
        RunLogEntry[] GetRunLog();

        /// <summary>
        /// Inlet-scoped operations take an InletLocation, so only the front and back inlets can be
        /// addressed.
        /// </summary>
        [OperationContract]
        LeakCheckParams GetLeakCheckParams(InletLocation location);

        [OperationContract]
        bool SendLeakCheckParams(InletLocation location, LeakCheckParams info);

        [OperationContract]
        LeakCheckRunStatus GetLeakCheckRunStatus(InletLocation location);

        [OperationContract]
        ColumnInfo GetColumnInfo(InletLocation location);

        [OperationContract]
        bool SendColumnInfo(InletLocation location, ColumnInfo info);

        [OperationContract]
        bool SendMeasuredFlow(InletLocation location, VolumeFlow flow);

        [OperationContract]
        ColumnEvalStatus GetColumnEvalStatus(InletLocation location);

        [OperationContract]
        bool StartCooldown(MaintenanceCool maintenance);

        [OperationContract]
        bool StopCooldown();

        [OperationContract]
        MaintenanceCool GetMaintenanceCoolInfo();

        [OperationContract]
        MaintenanceEntry[] GetMaintenanceRecord();

        [OperationContract]
        bool SetMaintenanceItem(MaintenanceItem item);

        [OperationContract]
        bool AppendCustomMaintenanceItem(string text);

        [OperationContract]
        bool DeleteMaintenanceItem(MaintenanceItem item);

        /// <summary>
        /// Custom items are addressed by index, while standard items are addressed by their
        /// MaintenanceItem value.
        /// </summary>
        [OperationContract]
        bool DeleteCustomMaintenanceItem(int index);

        [OperationContract]
        bool ClearMaintenanceRecord();
    }
}
