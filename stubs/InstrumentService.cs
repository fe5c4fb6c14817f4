// Stand-in for the instrument service, a separate program that commands the GC over the network
// and can't be had here. It keeps what it is sent and answers from that; there is no GC behind it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Brimerel.GCMS.Common;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Services;

namespace Brimerel.GCMS.Hermes.Stubs
{
    /// <summary>
    /// Stand-in for the instrument service of one GC. One instance serves every call, so all state
    /// is guarded by a lock.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class InstrumentService : IInstControl, IAutosamplerControl, IDiagnosticMessage
    {
        /// <summary>The byte that heads every autosampler response.</summary>
        public const byte Acknowledge = 0x06;

        private readonly object sync = new object();
        private readonly Dictionary<string, IDiagnosticMessageCallback> subscribers = new Dictionary<string, IDiagnosticMessageCallback>();
        private readonly Dictionary<InletLocation, LeakCheckParams> leakCheckParams = new Dictionary<InletLocation, LeakCheckParams>();
        private readonly Dictionary<InletLocation, LeakCheckRunStatus> leakCheckStatus = new Dictionary<InletLocation, LeakCheckRunStatus>();
        private readonly Dictionary<InletLocation, ColumnInfo> columnInfo = new Dictionary<InletLocation, ColumnInfo>();
        private readonly Dictionary<InletLocation, ColumnEvalStatus> columnEvalStatus = new Dictionary<InletLocation, ColumnEvalStatus>();
        private readonly Dictionary<InletLocation, VolumeFlow> measuredFlow = new Dictionary<InletLocation, VolumeFlow>();
        private readonly List<MaintenanceEntry> maintenanceRecord = new List<MaintenanceEntry>();
        private readonly List<RunLogEntry> runLog = new List<RunLogEntry>();
        private byte[] methodBytes;
        private HermesMethod method;
        private MaintenanceCool cooldown = MaintenanceCool.None;
        private DateTime? runStart;
        private int totalRuns;

        #region IInstControl Members

        public bool SendGCCommand(GCCommand command)
        {
            Notify("SendGCCommand " + command);
            lock (sync)
            {
                if (command == GCCommand.StartKeyPress && runStart == null)
                {
                    runStart = DateTime.Now;
                    totalRuns++;
                    runLog.Add(new RunLogEvent(0, RunLogCode.RunStart));
                }
                else if (command == GCCommand.StopKeyPress && runStart != null)
                {
                    runLog.Add(new RunLogEvent(RunTime(), RunLogCode.RunStop));
                    runStart = null;
                }
            }
            return true;
        }

        public bool SendInletCommand(InletCommand command, InletLocation location)
        {
            Notify("SendInletCommand " + command + " " + location);
            lock (sync)
            {
                LeakCheckParams info;
                leakCheckParams.TryGetValue(location, out info);
                switch (command)
                {
                    case InletCommand.StartLeakCheck:
                    case InletCommand.StopLeakCheck:
                        bool start = command == InletCommand.StartLeakCheck;
                        leakCheckStatus[location] = new LeakCheckRunStatus
                        {
                            Status = start ? LeakCheckStatus.Running : LeakCheckStatus.Stopped,
                            MeasuredPressure = info != null ? info.PressureSetpoint : default(Pressure),
                            RemainingTime = start && info != null ? info.Duration : TimeSpan.Zero
                        };
                        break;
                    case InletCommand.StartColumnEval:
                        columnEvalStatus[location] = ColumnEvalStatus.Running;
                        break;
                    case InletCommand.StopColumnEval:
                        columnEvalStatus[location] = ColumnEvalStatus.Stopped;
                        break;
                }
            }
            return true;
        }

        public bool SendDetectorCommand(DetectorCommand command, Location location)
        {
            Notify("SendDetectorCommand " + command + " " + location);
            lock (sync)
            {
                if (command == DetectorCommand.ZeroTCD)
                    runLog.Add(new RunLogEvent(RunTime(), RunLogCode.ZeroTCD));
            }
            return true;
        }

        public byte[] GetMethod()
        {
            Notify("GetMethod");
            lock (sync)
            {
                return methodBytes;
            }
        }

        /// <summary>
        /// Bytes that do not read as a method are refused with false and change nothing.
        /// </summary>
        public bool SendMethod(byte[] method)
        {
            Notify("SendMethod");
            HermesMethod next = method == null ? null : HermesMethod.Read(new MemoryStream(method));
            if (next == null)
                return false;

            lock (sync)
            {
                Temperature? oldTemperature = InitialOvenTemperature(this.method);
                Temperature? newTemperature = InitialOvenTemperature(next);
                if (oldTemperature.HasValue && newTemperature.HasValue && oldTemperature.Value.Kelvin != newTemperature.Value.Kelvin)
                {
                    runLog.Add(new RunLogTemperature(RunTime(), RunLogCode.OvenTemperature,
                        HundredthsOfKelvin(oldTemperature.Value), HundredthsOfKelvin(newTemperature.Value)));
                }
                this.methodBytes = (byte[])method.Clone();
                this.method = next;
            }
            return true;
        }

        public HermesStatus GetStatus()
        {
            Notify("GetStatus");
            lock (sync)
            {
                // The stand-in plays the GC itself, so it is always connected.
                var status = new HermesStatus();
                status.IsConnected = true;
                status.MainStatus = runStart != null ? GCMainStatus.Running : GCMainStatus.Ready;
                if (runStart != null)
                {
                    status.ElapsedTime = DateTime.Now - runStart.Value;
                    if (method != null && method.DataAcqTime > status.ElapsedTime)
                        status.RemainingTime = method.DataAcqTime - status.ElapsedTime;
                }

                Temperature? ovenTemperature = InitialOvenTemperature(method);
                if (ovenTemperature.HasValue)
                    status.OvenTemperature = new TemperatureStatus { Setpoint = ovenTemperature.Value };

                for (int i = 0; i < status.Inlets.Length; i++)
                {
                    InletMethod inlet = method != null && i < method.Inlet.Length ? method.Inlet[i] : null;
                    VolumeFlow flow;
                    bool hasFlow = measuredFlow.TryGetValue((InletLocation)i, out flow);
                    if (inlet == null && !hasFlow)
                        continue;

                    status.Inlets[i] = new InletStatus();
                    if (inlet != null)
                        status.Inlets[i].Temperature = new TemperatureStatus { Setpoint = inlet.Temperature };
                    if (hasFlow)
                        status.Inlets[i].CarrierFlow = new FlowStatus { Actual = flow };
                }

                for (int i = 0; i < status.Detectors.Length; i++)
                {
                    DetectorMethod detector = method != null && i < method.Detector.Length ? method.Detector[i] : null;
                    if (detector != null)
                        status.Detectors[i] = new DetectorStatus { Temperature = new TemperatureStatus { Setpoint = detector.Temperature } };
                }
                return status;
            }
        }

        public Diagnostics GetDiagnostics()
        {
            Notify("GetDiagnostics");
            lock (sync)
            {
                var diagnostics = new Diagnostics();
                diagnostics.TotalRuns = totalRuns;
                if (method != null)
                {
                    for (int i = 0; i < diagnostics.InletType.Length; i++)
                    {
                        diagnostics.InletType[i] = method.GetInletType((Location)i);
                        if (diagnostics.InletType[i] != InletType.None)
                            diagnostics.InletSubtype[i] = method.Inlet[i].InletSubtype;
                    }
                    for (int i = 0; i < diagnostics.DetectorType.Length; i++)
                        diagnostics.DetectorType[i] = method.GetDetectorType((Location)i);
                }
                return diagnostics;
            }
        }

        public RunLogEntry[] GetRunLog()
        {
            Notify("GetRunLog");
            lock (sync)
            {
                return runLog.ToArray();
            }
        }

        public LeakCheckParams GetLeakCheckParams(InletLocation location)
        {
            Notify("GetLeakCheckParams " + location);
            lock (sync)
            {
                LeakCheckParams info;
                leakCheckParams.TryGetValue(location, out info);
                return info;
            }
        }

        public bool SendLeakCheckParams(InletLocation location, LeakCheckParams info)
        {
            Notify("SendLeakCheckParams " + location);
            lock (sync)
            {
                leakCheckParams[location] = info;
            }
            return true;
        }

        /// <summary>
        /// Idle until a leak check is started on the inlet.
        /// </summary>
        public LeakCheckRunStatus GetLeakCheckRunStatus(InletLocation location)
        {
            Notify("GetLeakCheckRunStatus " + location);
            lock (sync)
            {
                LeakCheckRunStatus status;
                if (!leakCheckStatus.TryGetValue(location, out status))
                    status = new LeakCheckRunStatus { Status = LeakCheckStatus.Idle };
                return status;
            }
        }

        public ColumnInfo GetColumnInfo(InletLocation location)
        {
            Notify("GetColumnInfo " + location);
            lock (sync)
            {
                ColumnInfo info;
                columnInfo.TryGetValue(location, out info);
                return info;
            }
        }

        public bool SendColumnInfo(InletLocation location, ColumnInfo info)
        {
            Notify("SendColumnInfo " + location);
            lock (sync)
            {
                columnInfo[location] = info;
            }
            return true;
        }

        public bool SendMeasuredFlow(InletLocation location, VolumeFlow flow)
        {
            Notify("SendMeasuredFlow " + location);
            lock (sync)
            {
                measuredFlow[location] = flow;
            }
            return true;
        }

        /// <summary>
        /// Unknown until a column evaluation is started or stopped on the inlet.
        /// </summary>
        public ColumnEvalStatus GetColumnEvalStatus(InletLocation location)
        {
            Notify("GetColumnEvalStatus " + location);
            lock (sync)
            {
                ColumnEvalStatus status;
                return columnEvalStatus.TryGetValue(location, out status) ? status : ColumnEvalStatus.Unknown;
            }
        }

        public bool StartCooldown(MaintenanceCool maintenance)
        {
            Notify("StartCooldown " + maintenance);
            lock (sync)
            {
                cooldown = maintenance;
            }
            return true;
        }

        public bool StopCooldown()
        {
            Notify("StopCooldown");
            lock (sync)
            {
                cooldown = MaintenanceCool.None;
            }
            return true;
        }

        public MaintenanceCool GetMaintenanceCoolInfo()
        {
            Notify("GetMaintenanceCoolInfo");
            lock (sync)
            {
                return cooldown;
            }
        }

        public MaintenanceEntry[] GetMaintenanceRecord()
        {
            Notify("GetMaintenanceRecord");
            lock (sync)
            {
                var record = maintenanceRecord.ToList();
                record.Sort();
                return record.ToArray();
            }
        }

        /// <summary>
        /// Replaces any earlier entry for the same item.
        /// </summary>
        public bool SetMaintenanceItem(MaintenanceItem item)
        {
            Notify("SetMaintenanceItem " + item);
            lock (sync)
            {
                maintenanceRecord.RemoveAll(e => e.IsStandardItem && e.StandardItemIndex == item);
                maintenanceRecord.Add(new MaintenanceEntry(DateTime.Now, item));
            }
            return true;
        }

        /// <summary>
        /// The entry takes the next free custom index. A null text is refused, since an entry
        /// without a description cannot be sorted.
        /// </summary>
        public bool AppendCustomMaintenanceItem(string text)
        {
            Notify("AppendCustomMaintenanceItem");
            if (text == null)
                return false;

            lock (sync)
            {
                int index = maintenanceRecord.Where(e => !e.IsStandardItem).Select(e => e.CustomItemIndex + 1).DefaultIfEmpty(0).Max();
                maintenanceRecord.Add(new MaintenanceEntry(DateTime.Now, index, text));
            }
            return true;
        }

        /// <summary>
        /// False when the record holds no entry for the item.
        /// </summary>
        public bool DeleteMaintenanceItem(MaintenanceItem item)
        {
            Notify("DeleteMaintenanceItem " + item);
            lock (sync)
            {
                return maintenanceRecord.RemoveAll(e => e.IsStandardItem && e.StandardItemIndex == item) > 0;
            }
        }

        /// <summary>
        /// False when the record holds no custom entry with the index.
        /// </summary>
        public bool DeleteCustomMaintenanceItem(int index)
        {
            Notify("DeleteCustomMaintenanceItem " + index);
            lock (sync)
            {
                return maintenanceRecord.RemoveAll(e => !e.IsStandardItem && e.CustomItemIndex == index) > 0;
            }
        }

        public bool ClearMaintenanceRecord()
        {
            Notify("ClearMaintenanceRecord");
            lock (sync)
            {
                maintenanceRecord.Clear();
            }
            return true;
        }

        #endregion

        #region IAutosamplerControl Members

        /// <summary>
        /// The response is the acknowledge byte followed by the command bytes.
        /// </summary>
        public bool SendAutosamplerCommand(byte[] command, out byte[] response)
        {
            Notify("SendAutosamplerCommand " + (command == null ? "null" : BitConverter.ToString(command)));
            command = command ?? new byte[0];
            response = new byte[command.Length + 1];
            response[0] = Acknowledge;
            command.CopyTo(response, 1);
            return true;
        }

        #endregion

        #region IDiagnosticMessage Members

        /// <summary>
        /// Subscribers are kept by session, since Mono hands out a new callback proxy on each call
        /// of the same session.
        /// </summary>
        public bool Subscribe()
        {
            OperationContext context = OperationContext.Current;
            lock (sync)
            {
                subscribers[context.SessionId] = context.GetCallbackChannel<IDiagnosticMessageCallback>();
            }
            return true;
        }

        public void Unsubscribe()
        {
            lock (sync)
            {
                subscribers.Remove(OperationContext.Current.SessionId);
            }
        }

        #endregion

        /// <summary>
        /// Sends the message to every subscriber, outside the lock, and drops those that fail.
        /// </summary>
        private void Notify(string message)
        {
            KeyValuePair<string, IDiagnosticMessageCallback>[] targets;
            lock (sync)
            {
                targets = subscribers.ToArray();
            }
            foreach (var subscriber in targets)
            {
                try
                {
                    subscriber.Value.DiagnosticMessage(message);
                }
                catch (Exception)
                {
                    lock (sync)
                    {
                        subscribers.Remove(subscriber.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Hundredths of a minute since the run started, 0 when no run is going.
        /// </summary>
        private uint RunTime()
        {
            return runStart == null ? 0 : (uint)Math.Round((DateTime.Now - runStart.Value).TotalMinutes * 100);
        }

        private static Temperature? InitialOvenTemperature(HermesMethod method)
        {
            if (method == null || method.Oven == null || method.Oven.Ramps == null || method.Oven.Ramps.Count == 0)
                return null;
            return method.Oven.Ramps[0].FinalValue;
        }

        private static uint HundredthsOfKelvin(Temperature temperature)
        {
            return (uint)Math.Round(temperature.Kelvin * 100);
        }
    }
}
