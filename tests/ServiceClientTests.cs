/*
 * Runs the instrument service clients against an InstrumentServiceHost started inside the test on
 * a free loopback port, and checks that what each call sends shows up in what later calls read
 * back. Each test builds a Rig, which starts the host first and then points an InstControlClient
 * at it, and disposes both when the test ends. PointAt gives every client the host's own binding
 * with short timeouts and the host's endpoint address for that client's contract and instrument
 * ID. The last test points every client at a port with no listener and checks that each call
 * returns its failure value instead of throwing.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Brimerel.GCMS.Common;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Services;
using Brimerel.GCMS.Hermes.Stubs;
using Xunit;

namespace Brimerel.GCMS.Hermes.Tests
{
    /// <summary>
    /// The clients of the instrument service, pointed at the stand-in on a free loopback port.
    /// </summary>
    public class ServiceClientTests
    {
        /// <summary>
        /// Instrument ID given to the host, to every client and to the endpoint address lookup;
        /// they must all match for the calls to reach the host.
        /// </summary>
        private const uint InstID = 0;
        /// <summary>
        /// Used for the open, send and close timeouts in PointAt, so a call to a port with nothing
        /// listening fails within about three seconds.
        /// </summary>
        private static readonly TimeSpan ShortTimeout = TimeSpan.FromSeconds(3);

        #region InstControlClient

        [Fact]
        public void SendMethod_GetMethodReadsBackAsSameMethod()
        {
            using (var rig = new Rig())
            {
                byte[] sent = MethodXml();

                // The host keeps the method bytes it is sent, so GetMethod on the same rig returns
                // them.
                Assert.True(rig.Inst.SendMethod(sent));
                byte[] received = rig.Inst.GetMethod();

                // The returned bytes are parsed and written out again, so the method is compared
                // by content rather than byte for byte.
                HermesMethod method = HermesMethod.Read(new MemoryStream(received));
                Assert.NotNull(method);
                // Passes only if ToXml writes the same text for a parsed method as for the method
                // it was built from.
                Assert.Equal(Encoding.UTF8.GetString(sent), TestData.ToXml(method));
            }
        }

        [Fact]
        public void SendGCCommand_StartAndStopShowInStatusAndRunLog()
        {
            using (var rig = new Rig())
            {
                // A new host reports Ready before any command.
                Assert.Equal(GCMainStatus.Ready, rig.Inst.GetStatus().MainStatus);

                Assert.True(rig.Inst.SendGCCommand(GCCommand.StartKeyPress));
                HermesStatus running = rig.Inst.GetStatus();
                Assert.Equal(GCMainStatus.Running, running.MainStatus);
                // Only checks that elapsed time is not negative, since the run has just started.
                Assert.True(running.ElapsedTime >= TimeSpan.Zero);

                Assert.True(rig.Inst.SendGCCommand(GCCommand.StopKeyPress));
                Assert.Equal(GCMainStatus.Ready, rig.Inst.GetStatus().MainStatus);

                RunLogEntry[] log = rig.Inst.GetRunLog();
                // Start and stop each add one entry to the log, in that order, and nothing else is
                // logged.
                Assert.Equal(new[] { RunLogCode.RunStart, RunLogCode.RunStop }, log.Select(e => e.Code).ToArray());
                Assert.All(log, e => Assert.IsType<RunLogEvent>(e));
                // The start entry is logged at run time zero.
                Assert.Equal(TimeSpan.Zero, log[0].RunTime);
            }
        }

        [Fact]
        public void GetDiagnostics_ReportsMethodSlotsAndRuns()
        {
            using (var rig = new Rig())
            {
                Assert.True(rig.Inst.SendMethod(MethodXml()));
                Assert.True(rig.Inst.SendGCCommand(GCCommand.StartKeyPress));

                Diagnostics diagnostics = rig.Inst.GetDiagnostics();

                // The inlet and detector types follow the slots of TestData.FullConfig that were
                // sent with the method.
                Assert.Equal(new[] { InletType.SSL, InletType.PTV }, diagnostics.InletType);
                Assert.Equal(new[] { DetectorType.FID, DetectorType.ECD, DetectorType.TCD, DetectorType.NPD }, diagnostics.DetectorType);
                // One StartKeyPress gives one total run.
                Assert.Equal(1, diagnostics.TotalRuns);
            }
        }

        [Fact]
        public void SendDetectorCommand_ZeroTCDShowsInRunLog()
        {
            using (var rig = new Rig())
            {
                // The detector command succeeds on a host that has not been sent a method.
                Assert.True(rig.Inst.SendDetectorCommand(DetectorCommand.ZeroTCD, Location.Back));

                // Assert.Single fails unless the zero command added exactly one run log entry.
                var entry = Assert.IsType<RunLogEvent>(Assert.Single(rig.Inst.GetRunLog()));
                Assert.Equal(RunLogCode.ZeroTCD, entry.Code);
            }
        }

        [Fact]
        public void SendMeasuredFlow_ShowsInStatus()
        {
            using (var rig = new Rig())
            {
                Assert.True(rig.Inst.SendMeasuredFlow(InletLocation.Back, VolumeFlow.FromMilPerMinute(1.5)));

                HermesStatus status = rig.Inst.GetStatus();

                // InletLocation.Back is read from status index 1, and the flow comes back as 1.5
                // mL/min within 6 decimal places.
                Assert.Equal(1.5, status.Inlets[1].CarrierFlow.Actual.MilPerMinute, 6);
                // Only the back inlet had a measured flow sent, so the front slot stays null.
                Assert.Null(status.Inlets[0]);
            }
        }

        [Fact]
        public void LeakCheck_ParamsRoundTripAndStartStopShowInRunStatus()
        {
            using (var rig = new Rig())
            {
                var info = new LeakCheckParams
                {
                    PressureSetpoint = Pressure.FromKPA(150.0),
                    PressureAllowedDrop = Pressure.FromKPA(2.5),
                    Duration = TimeSpan.FromMinutes(3)
                };

                // The parameters are stored per inlet location and read back from the same
                // location.
                Assert.True(rig.Inst.SendLeakCheckParams(InletLocation.Front, info));
                LeakCheckParams back = rig.Inst.GetLeakCheckParams(InletLocation.Front);
                Assert.Equal(150.0, back.PressureSetpoint.KPA, 6);
                Assert.Equal(2.5, back.PressureAllowedDrop.KPA, 6);
                Assert.Equal(TimeSpan.FromMinutes(3), back.Duration);

                Assert.True(rig.Inst.SendInletCommand(InletCommand.StartLeakCheck, InletLocation.Front));
                LeakCheckRunStatus running = rig.Inst.GetLeakCheckRunStatus(InletLocation.Front);
                Assert.Equal(LeakCheckStatus.Running, running.Status);
                // Right after the start, the measured pressure equals the 150 kPa setpoint and the
                // remaining time equals the full 3-minute duration.
                Assert.Equal(150.0, running.MeasuredPressure.KPA, 6);
                Assert.Equal(TimeSpan.FromMinutes(3), running.RemainingTime);

                Assert.True(rig.Inst.SendInletCommand(InletCommand.StopLeakCheck, InletLocation.Front));
                Assert.Equal(LeakCheckStatus.Stopped, rig.Inst.GetLeakCheckRunStatus(InletLocation.Front).Status);
            }
        }

        [Fact]
        public void ColumnEval_InfoRoundTripsAndStartStopShowInEvalStatus()
        {
            using (var rig = new Rig())
            {
                var info = new ColumnInfo
                {
                    ColumnLocation = ColumnLocation.Back,
                    ColumnLength = Length.FromMeters(30.0),
                    ColumnID = Length.FromMeters(0.00025),
                    FilmThickness = Length.FromMeters(0.00000025),
                    ColumnDescription = "TG-5MS"
                };

                Assert.True(rig.Inst.SendColumnInfo(InletLocation.Back, info));
                ColumnInfo back = rig.Inst.GetColumnInfo(InletLocation.Back);
                Assert.Equal(ColumnLocation.Back, back.ColumnLocation);
                Assert.Equal(30.0, back.ColumnLength.Meters, 9);
                Assert.Equal(0.00025, back.ColumnID.Meters, 9);
                Assert.Equal(0.00000025, back.FilmThickness.Meters, 12);
                Assert.Equal("TG-5MS", back.ColumnDescription);

                // Before any column evaluation command, the status is Unknown rather than Stopped.
                Assert.Equal(ColumnEvalStatus.Unknown, rig.Inst.GetColumnEvalStatus(InletLocation.Back));
                Assert.True(rig.Inst.SendInletCommand(InletCommand.StartColumnEval, InletLocation.Back));
                Assert.Equal(ColumnEvalStatus.Running, rig.Inst.GetColumnEvalStatus(InletLocation.Back));
                Assert.True(rig.Inst.SendInletCommand(InletCommand.StopColumnEval, InletLocation.Back));
                Assert.Equal(ColumnEvalStatus.Stopped, rig.Inst.GetColumnEvalStatus(InletLocation.Back));
            }
        }

        [Fact]
        public void Cooldown_StartAndStopShowInCoolInfo()
        {
            using (var rig = new Rig())
            {
                Assert.True(rig.Inst.StartCooldown(MaintenanceCool.Oven));
                Assert.Equal(MaintenanceCool.Oven, rig.Inst.GetMaintenanceCoolInfo());

                Assert.True(rig.Inst.StopCooldown());
                Assert.Equal(MaintenanceCool.None, rig.Inst.GetMaintenanceCoolInfo());
            }
        }

        [Fact]
        public void MaintenanceRecord_SetAppendDeleteAndClearShowInRecord()
        {
            using (var rig = new Rig())
            {
                // Setting Septum a second time does not add a second entry: the record below holds
                // it once, after Liner.
                Assert.True(rig.Inst.SetMaintenanceItem(MaintenanceItem.Septum));
                Assert.True(rig.Inst.SetMaintenanceItem(MaintenanceItem.Liner));
                Assert.True(rig.Inst.SetMaintenanceItem(MaintenanceItem.Septum));
                Assert.True(rig.Inst.AppendCustomMaintenanceItem("Gold seal replaced"));
                Assert.True(rig.Inst.AppendCustomMaintenanceItem("Ferrule tightened"));

                MaintenanceEntry[] record = rig.Inst.GetMaintenanceRecord();
                // Built-in items come first, described as "<item> Replaced", followed by the
                // custom items in the order they were appended.
                Assert.Equal(new[] { "Liner Replaced", "Septum Replaced", "Gold seal replaced", "Ferrule tightened" }, record.Select(e => e.Description).ToArray());
                // Built-in entries carry custom index -1, and the custom entries are numbered 0
                // and 1 in append order.
                Assert.Equal(new[] { -1, -1, 0, 1 }, record.Select(e => e.CustomItemIndex).ToArray());

                // Built-in items are deleted by item and custom items by index; here index 0
                // removes "Gold seal replaced".
                Assert.True(rig.Inst.DeleteMaintenanceItem(MaintenanceItem.Liner));
                Assert.True(rig.Inst.DeleteCustomMaintenanceItem(0));
                record = rig.Inst.GetMaintenanceRecord();
                Assert.Equal(new[] { "Septum Replaced", "Ferrule tightened" }, record.Select(e => e.Description).ToArray());

                Assert.True(rig.Inst.ClearMaintenanceRecord());
                Assert.Empty(rig.Inst.GetMaintenanceRecord());
            }
        }

        #endregion

        #region AutosamplerControlClient

        [Fact]
        public void SendAutosamplerCommand_ReturnsResponse()
        {
            using (var rig = new Rig())
            {
                // The autosampler client is not part of the Rig, so it is pointed at the rig's
                // address here and disposed in the finally block.
                var client = new AutosamplerControlClient(InstID);
                PointAt(client, rig.BaseAddress);
                try
                {
                    byte[] response;

                    Assert.True(client.SendAutosamplerCommand(new byte[] { 0x52, 0x01 }, out response));

                    // The reply is the Acknowledge byte followed by the two command bytes echoed
                    // back.
                    Assert.Equal(new byte[] { InstrumentService.Acknowledge, 0x52, 0x01 }, response);
                }
                finally
                {
                    ((IDisposable)client).Dispose();
                }
            }
        }

        #endregion

        #region DiagnosticMessageClient

        [Fact]
        public void DiagnosticMessage_ArrivesOnlyWhileSubscribed()
        {
            using (var rig = new Rig())
            {
                var catcher = new MessageCatcher();
                // The callback object is wrapped in an InstanceContext so the duplex channel can
                // deliver messages to it.
                var client = new DiagnosticMessageClient(new InstanceContext(catcher), InstID.ToString());
                PointAt(client, rig.BaseAddress);
                try
                {
                    Assert.True(client.Subscribe());
                    Assert.True(rig.Inst.SendGCCommand(GCCommand.StartKeyPress));
                    // AutoResetEvent clears itself once this wait succeeds, so the later wait sees
                    // only messages sent after it.
                    Assert.True(catcher.Arrived.WaitOne(TimeSpan.FromSeconds(5)));
                    Assert.Equal("SendGCCommand StartKeyPress", catcher.Last);

                    client.Unsubscribe();
                    Assert.True(rig.Inst.SendGCCommand(GCCommand.StopKeyPress));
                    // Waiting one second without a signal shows that no message arrived after
                    // Unsubscribe.
                    Assert.False(catcher.Arrived.WaitOne(TimeSpan.FromSeconds(1)));
                }
                finally
                {
                    // Closed with a short timeout instead of Dispose, for the reason given on
                    // CloseDuplex.
                    CloseDuplex(client);
                }
            }
        }

        #endregion

        #region Nothing listening

        [Fact]
        public void NothingListening_ClientsReturnFailureValues()
        {
            // A free port that is released again and never hosted, so every connect fails.
            Uri baseAddress = BaseAddress(FreePort());
            var inst = new InstControlClient(InstID);
            var autosampler = new AutosamplerControlClient(InstID);
            var diagnostic = new DiagnosticMessageClient(new InstanceContext(new MessageCatcher()), InstID.ToString());
            PointAt(inst, baseAddress);
            PointAt(autosampler, baseAddress);
            PointAt(diagnostic, baseAddress);
            try
            {
                // Each call below must return false, null, Unknown or None rather than throw.
                Assert.False(inst.SendGCCommand(GCCommand.StartKeyPress));
                Assert.False(inst.SendInletCommand(InletCommand.StartLeakCheck, InletLocation.Front));
                Assert.False(inst.SendDetectorCommand(DetectorCommand.ZeroTCD, Location.Front));
                Assert.Null(inst.GetMethod());
                Assert.False(inst.SendMethod(MethodXml()));
                Assert.Null(inst.GetStatus());
                Assert.Null(inst.GetDiagnostics());
                Assert.Null(inst.GetRunLog());
                Assert.Null(inst.GetLeakCheckParams(InletLocation.Front));
                Assert.False(inst.SendLeakCheckParams(InletLocation.Front, new LeakCheckParams()));
                Assert.Null(inst.GetLeakCheckRunStatus(InletLocation.Front));
                Assert.Null(inst.GetColumnInfo(InletLocation.Front));
                Assert.False(inst.SendColumnInfo(InletLocation.Front, new ColumnInfo()));
                Assert.False(inst.SendMeasuredFlow(InletLocation.Front, VolumeFlow.Zero));
                // With no service, the column evaluation status comes back as Unknown and the
                // cool-down info below as None, which match the idle values the other tests read
                // from a live host.
                Assert.Equal(ColumnEvalStatus.Unknown, inst.GetColumnEvalStatus(InletLocation.Front));
                Assert.False(inst.StartCooldown(MaintenanceCool.All));
                Assert.False(inst.StopCooldown());
                Assert.Equal(MaintenanceCool.None, inst.GetMaintenanceCoolInfo());
                Assert.Null(inst.GetMaintenanceRecord());
                Assert.False(inst.SetMaintenanceItem(MaintenanceItem.Septum));
                Assert.False(inst.AppendCustomMaintenanceItem("Gold seal replaced"));
                Assert.False(inst.DeleteMaintenanceItem(MaintenanceItem.Septum));
                Assert.False(inst.DeleteCustomMaintenanceItem(0));
                Assert.False(inst.ClearMaintenanceRecord());

                byte[] response;
                Assert.False(autosampler.SendAutosamplerCommand(new byte[] { 0x52 }, out response));
                // The out parameter is set to null on failure.
                Assert.Null(response);

                // Subscribe reports failure, and Unsubscribe must simply not throw.
                Assert.False(diagnostic.Subscribe());
                diagnostic.Unsubscribe();
            }
            finally
            {
                // Release ignores the SocketException these clients can throw on Dispose after a
                // failed connect.
                Release(inst);
                Release(autosampler);
                Release(diagnostic);
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Does what the client's Dispose does with a short close timeout. Under Mono a duplex
        /// client's receive loop never signals its end, so Close waits out the whole timeout (a
        /// fixed minute for the Close() that Dispose calls) and then throws.
        /// </summary>
        private static void CloseDuplex(DiagnosticMessageClient client)
        {
            // Passing an explicit 500 ms timeout keeps the close short instead of using the
            // default timeout.
            try
            {
                ((ICommunicationObject)client).Close(TimeSpan.FromMilliseconds(500));
            }
            catch (Exception)
            {
                // Abort tears the channel down without waiting, so the test ends even when the
                // close throws.
                client.Abort();
            }
        }

        /// <summary>
        /// Under Mono, Dispose of a client that never reached a service throws the SocketException
        /// of its connect from Abort, although the clients say Dispose never throws.
        /// </summary>
        private static void Release(IDisposable client)
        {
            try
            {
                // Only SocketException is caught; any other exception from Dispose still fails the
                // test.
                client.Dispose();
            }
            catch (SocketException)
            {
            }
        }

        /// <summary>
        /// Gets a port number by binding to port 0, which makes the OS pick an unused port, reading
        /// that port back and then releasing it for the host to bind.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The listener is stopped before the port is returned, so the host can bind the same
            // port.
            listener.Stop();
            return port;
        }

        private static Uri BaseAddress(int port)
        {
            return new Uri("net.tcp://127.0.0.1:" + port + "/");
        }

        /// <summary>
        /// Points a client at the stand-in's endpoint for its contract, with short timeouts.
        /// </summary>
        private static void PointAt<TChannel>(ClientBase<TChannel> client, Uri baseAddress) where TChannel : class
        {
            // The host's own binding is used so the client's binding settings match the service's.
            NetTcpBinding binding = InstrumentServiceHost.CreateBinding();
            binding.OpenTimeout = ShortTimeout;
            binding.SendTimeout = ShortTimeout;
            binding.CloseTimeout = ShortTimeout;
            client.Endpoint.Binding = binding;
            // The address depends on the contract type, so each client kind reaches its own
            // endpoint under the same base address.
            client.Endpoint.Address = InstrumentServiceHost.GetEndpointAddress(baseAddress, typeof(TChannel), InstID);
        }

        /// <summary>
        /// The XML of a full method.
        /// </summary>
        private static byte[] MethodXml()
        {
            // Serializes TestData.FullMethod with TestData.ToXml and encodes the text as UTF-8
            // bytes, which is the form SendMethod takes and the first test compares against.
            return Encoding.UTF8.GetBytes(TestData.ToXml(TestData.FullMethod()));
        }

        /// <summary>
        /// The stand-in on a free loopback port, with an InstControlClient pointed at it.
        /// </summary>
        private sealed class Rig : IDisposable
        {
            /// <summary>
            /// Created before the client and disposed after it.
            /// </summary>
            private readonly InstrumentServiceHost host;

            public Rig()
            {
                // Each rig gets its own port, so hosts from different tests do not share an
                // address.
                BaseAddress = ServiceClientTests.BaseAddress(FreePort());
                host = new InstrumentServiceHost(BaseAddress, InstID);
                Inst = new InstControlClient(InstID);
                PointAt(Inst, BaseAddress);
            }

            public Uri BaseAddress { get; private set; }

            public InstControlClient Inst { get; private set; }

            /// <summary>
            /// The client is disposed before the host, while its connection can still be closed
            /// normally.
            /// </summary>
            public void Dispose()
            {
                ((IDisposable)Inst).Dispose();
                host.Dispose();
            }
        }

        /// <summary>
        /// Keeps the last diagnostic message and signals each one.
        /// </summary>
        [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
        private sealed class MessageCatcher : IDiagnosticMessageCallback
        {
            /// <summary>
            /// Set once per message; the test waits on it to learn that a callback has arrived.
            /// </summary>
            public readonly AutoResetEvent Arrived = new AutoResetEvent(false);

            public string Last { get; private set; }

            public void DiagnosticMessage(string message)
            {
                // Last is written before Arrived is set, so a test that wakes from the wait reads
                // the new message.
                Last = message;
                Arrived.Set();
            }
        }

        #endregion
    }
}
