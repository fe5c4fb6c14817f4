/*
 * xUnit tests that data survive each stored form: method and config XML, a compound file with one
 * method stream per instrument, an instrument's registry key, and data-contract serialization of
 * status, diagnostics, run log and request objects. Most checks write a value, read it back and
 * compare XML or serialized text from both sides, so any field lost on the way shows as a text
 * difference. RegistryRoundTrip writes under HKEY_LOCAL_MACHINE, so it needs rights to write
 * there.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Brimerel.GCMS.Common;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;
using Microsoft.Win32;
using OpenMcdf;
using Xunit;

namespace Brimerel.GCMS.Hermes.Tests
{
    public class PersistenceTests
    {
        [Fact]
        public void MethodXmlRoundTrip()
        {
            HermesMethod method = TestData.FullMethod();
            // The last detector slot is tried with both an NPD and an FPD, so each subtype must be
            // written with enough type information to come back as the same class.
            foreach (DetectorMethod last in new DetectorMethod[] { new NPDMethod(), new FPDMethod() })
            {
                method.Detector[3] = last;
                string xml = TestData.ToXml(method);
                HermesMethod read = TestData.FromXml<HermesMethod>(xml);

                Assert.Equal(xml, TestData.ToXml(read));
                Assert.Equal(last.GetType(), read.Detector[3].GetType());
                Assert.True(read.Events.Events[0].IsPrepRun);
                Assert.Equal(150, read.Inlet[0].PressureRamps[1].FinalValue.KPA, 6);
                Assert.Equal(TimeSpan.FromMinutes(2.5), ((EventsMethod.ValveOvenEvent)read.Events.Events[4]).Duration);
            }
        }

        [Fact]
        public void ConfigXmlRoundTrip()
        {
            HermesConfig config = TestData.FullConfig();
            config.IPAddress = IPAddress.Parse("127.0.0.1");
            config.TCPPort = 4000;
            config.TCPTimeout = TimeSpan.FromSeconds(30);
            string xml = TestData.ToXml(config);

            // ReadAdjustXML is expected to read back the IP address, port and timeout exactly, and
            // the result must match the source under the strict rules.
            HermesConfig read = HermesConfig.ReadAdjustXML(xml);
            Assert.Equal(xml, TestData.ToXml(read));
            Assert.Equal("127.0.0.1", read.IPAddress.ToString());
            Assert.Equal(TimeSpan.FromSeconds(30), read.TCPTimeout);
            Assert.True(read.IsMatch(config, true));

            // The detector array is cut to two entries. On reading, it is expected to be padded
            // back to four, with the missing slots set to DetectorType.None and the kept ones in
            // place.
            config.Detector = new[] { config.Detector[0], config.Detector[1] };
            read = HermesConfig.ReadAdjustXML(TestData.ToXml(config));
            Assert.Equal(4, read.Detector.Length);
            Assert.Equal(DetectorType.ECD, read.Detector[1].DetectorType);
            Assert.Equal(DetectorType.None, read.Detector[3].DetectorType);

            // XML of another root type and text that is not XML both give null rather than an
            // exception.
            Assert.Null(HermesConfig.ReadAdjustXML("<HermesMethod />"));
            Assert.Null(HermesConfig.ReadAdjustXML("not XML"));
        }

        [Fact]
        public void MethodFileLoad()
        {
            HermesMethod method = TestData.FullMethod();
            string xml = TestData.ToXml(method);
            // GetTempFileName creates an empty file. RootStorage.Create then replaces it with a
            // compound file holding one storage per instrument, named by XcalDeviceKeyName, each
            // with a "Data" stream of the method XML.
            string file = Path.GetTempFileName();
            try
            {
                using (RootStorage root = RootStorage.Create(file))
                {
                    for (uint instID = 0; instID < 2; instID++)
                    {
                        using (CfbStream stream = root.CreateStorage(HermesConfig.XcalDeviceKeyName(instID)).CreateStream("Data"))
                        {
                            byte[] bytes = Encoding.UTF8.GetBytes(xml);
                            stream.Write(bytes, 0, bytes.Length);
                        }
                    }
                }

                Assert.Equal(xml, TestData.ToXml(HermesMethod.Load(file, 0)));
                Assert.Equal(xml, TestData.ToXml(HermesMethod.Load(file, 1)));
                // Assert.Throws matches the exact type, so loading an instrument with no storage
                // must throw Exception itself, not a subclass.
                Assert.Throws<Exception>(() => HermesMethod.Load(file, 2));

                // Plain text in place of a compound file gives null, and so does a file that no
                // longer exists after the finally block deletes it.
                File.WriteAllText(file, xml);
                Assert.Null(HermesMethod.Load(file, 0));
            }
            finally
            {
                File.Delete(file);
            }
            Assert.Null(HermesMethod.Load(file, 0));
        }

        [Fact]
        public void RegistryRoundTrip()
        {
            const uint instID = 1;
            string key = HermesConfig.XcalDeviceKeyFullName(instID);
            // DeleteSubKeyTree with false does not throw when the key is absent. The key is
            // removed both before and after the test, so a leftover from an earlier run cannot
            // change what XcalReadFromRegistry reads.
            Registry.LocalMachine.DeleteSubKeyTree(key, false);
            try
            {
                // With no key written, XcalReadFromRegistry is expected to give a default config
                // with four detector slots, not null.
                HermesConfig unwritten = HermesConfig.XcalReadFromRegistry(instID);
                Assert.Equal(4, unwritten.Detector.Length);
                Assert.Equal(TestData.ToXml(new HermesConfig()), TestData.ToXml(unwritten));

                HermesConfig config = TestData.FullConfig();
                config.DeviceName = "GC 2";
                Assert.True(config.XcalWriteToRegistry(instID));
                var written = new MemoryStream();
                // The registry value must hold exactly the bytes that Write produces for the same
                // config, stored as the key's default value (the null name) under Settings.
                Assert.True(config.Write(written));
                using (RegistryKey settings = Registry.LocalMachine.OpenSubKey(key + @"\Settings"))
                    Assert.Equal(written.ToArray(), (byte[])settings.GetValue(null));
                Assert.Equal(TestData.ToXml(config), TestData.ToXml(HermesConfig.XcalReadFromRegistry(instID)));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
            }
        }

        [Fact]
        public void DataContractsRoundTrip()
        {
            // Only some array slots are filled. The nulls in the rest, such as Inlets[0], must
            // survive the round trip as null.
            var status = new HermesStatus { IsConnected = true, MainStatus = GCMainStatus.Running, ElapsedTime = TimeSpan.FromMinutes(3) };
            status.OvenTemperature = new TemperatureStatus { Setpoint = Temperature.FromCelsius(40), Actual = Temperature.FromCelsius(39.5) };
            status.Inlets[1] = new InletStatus { CarrierFlow = new FlowStatus { Actual = VolumeFlow.FromMilPerMinute(1.2) } };
            status.Detectors[2] = new DetectorStatus { SignalLevel = 12.5, AirFlow = new FlowStatus { Setpoint = VolumeFlow.FromMilPerMinute(350) } };
            status.AuxCarriers[5] = new AuxCarrierStatus { Pressure = new PressureStatus { Setpoint = Pressure.FromKPA(90) } };
            HermesStatus statusBack = RoundTrip(status);
            Assert.Equal(39.5, statusBack.OvenTemperature.Actual.Celsius, 6);
            Assert.Equal(1.2, statusBack.Inlets[1].CarrierFlow.Actual.MilPerMinute, 6);
            Assert.Null(statusBack.Inlets[0]);
            Assert.Equal(350, statusBack.Detectors[2].AirFlow.Setpoint.MilPerMinute, 6);
            Assert.Equal(90, statusBack.AuxCarriers[5].Pressure.Setpoint.KPA, 6);
            Assert.Equal(GCMainStatus.Running, statusBack.MainStatus);

            var diagnostics = new Diagnostics { TotalRuns = 7, MainVoltageActual = Voltage.FromVolts(229), AmbientPressure = Pressure.FromKPA(101.3) };
            diagnostics.InletType[1] = InletType.PTV;
            diagnostics.DetectorManifoldTemperature[3] = Temperature.FromCelsius(45);
            diagnostics.IPAddress = new byte[] { 127, 0, 0, 1 };
            Diagnostics diagnosticsBack = RoundTrip(diagnostics);
            Assert.Equal(7, diagnosticsBack.TotalRuns);
            Assert.Equal(InletType.PTV, diagnosticsBack.InletType[1]);
            Assert.Equal(45, diagnosticsBack.DetectorManifoldTemperature[3].Celsius, 6);
            Assert.Equal(229, diagnosticsBack.MainVoltageActual.Volts, 6);
            Assert.Equal(new byte[] { 127, 0, 0, 1 }, diagnosticsBack.IPAddress);

            // The raw run log numbers are scaled, as the asserts below show. A run time of 150
            // comes back as 1.5 minutes, and 31315 as 40 °C, so temperatures are hundredths of a
            // kelvin (313.15 K). A current of 300 reads as 3 nA, a flow of 1500 as 1.5 mL/min, and
            // a temperature rate of 500 to 1000 as 5 to 10 °C/min.
            var log = new RunLogEntry[]
            {
                new RunLogEvent(150, RunLogCode.RunStart),
                new RunLogTemperature(200, RunLogCode.OvenTemperature, 29815, 31315),
                new RunLogCurrent(300, RunLogCode.Unknown, 250, 300, DetectorType.ECD),
                new RunLogFlowRate(400, RunLogCode.Unknown, 500, 1500),
                new RunLogTemperatureRate(500, RunLogCode.Unknown, 500, 1000),
            };
            RunLogEntry[] logBack = RoundTrip(log);
            Assert.Equal(TimeSpan.FromMinutes(1.5), Assert.IsType<RunLogEvent>(logBack[0]).RunTime);
            Assert.Equal(40, Assert.IsType<RunLogTemperature>(logBack[1]).New.Celsius, 6);
            Assert.Equal(3, Assert.IsType<RunLogCurrent>(logBack[2]).New.NanoAmps, 6);
            Assert.Equal(1.5, Assert.IsType<RunLogFlowRate>(logBack[3]).New.PerMinute.MilPerMinute, 6);
            Assert.EndsWith(": 5 -> 10 °C/min", logBack[4].Description);

            var leakCheck = new LeakCheckParams { PressureSetpoint = Pressure.FromKPA(200), PressureAllowedDrop = Pressure.FromKPA(2), Duration = TimeSpan.FromMinutes(5) };
            var column = new ColumnInfo { ColumnLength = Length.FromMeters(30), ColumnID = Length.FromMeters(0.00025), ColumnDescription = "5% phenyl", UsePreColumn = true };
            var requests = new[]
            {
                new XmlRequest(XmlRequest.RequestType.ZeroTCD, Location.AuxRight),
                new XmlRequest(XmlRequest.RequestType.StartLeakCheck, InletLocation.Back),
                new XmlRequest(XmlRequest.RequestType.StartMaintenanceCooldown, MaintenanceCool.Oven),
                new XmlRequest(XmlRequest.RequestType.SetMaintenanceItem, MaintenanceItem.Liner),
                new XmlRequest(XmlRequest.RequestType.SendLeakCheckParams, new LeakCheckParamsData(InletLocation.Back, leakCheck)),
                new XmlRequest(XmlRequest.RequestType.SendColumnInfo, new ColumnInfoData(InletLocation.Front, column)),
                new XmlRequest(XmlRequest.RequestType.SendMeasuredFlow, new MeasuredFlowData(InletLocation.Back, VolumeFlow.FromMilPerMinute(1.1))),
                new XmlRequest(XmlRequest.RequestType.AppendCustomMaintenanceItem, "Gold seal"),
                new XmlRequest(XmlRequest.RequestType.DeleteCustomMaintenanceItem, 2),
                new XmlRequest(XmlRequest.RequestType.GetStatus),
            };
            // Each request must come back with the same type and the same data class, including
            // requests with no data, where both sides are null.
            foreach (XmlRequest request in requests)
            {
                XmlRequest back = RoundTrip(request);
                Assert.Equal(request.Type, back.Type);
                Assert.Equal(request.Data?.GetType(), back.Data?.GetType());
            }
            // The pattern match yields 0 when the data is not LeakCheckParamsData, so a wrong type
            // fails the assertion instead of throwing.
            Assert.Equal(200, RoundTrip(requests[4]).Data is LeakCheckParamsData data ? data.LeakCheckParams.PressureSetpoint.KPA : 0, 6);
            Assert.Equal("5% phenyl", ((ColumnInfoData)RoundTrip(requests[5]).Data).ColumnInfo.ColumnDescription);
            Assert.Equal(1.1, ((MeasuredFlowData)RoundTrip(requests[6]).Data).Flow.MilPerMinute, 6);

            LeakCheckParams leakCheckBack = RoundTrip(leakCheck);
            Assert.Equal(2, leakCheckBack.PressureAllowedDrop.KPA, 6);
            Assert.Equal(TimeSpan.FromMinutes(5), leakCheckBack.Duration);
            ColumnInfo columnBack = RoundTrip(column);
            Assert.Equal(30, columnBack.ColumnLength.Meters, 6);
            Assert.Equal(0.00025, columnBack.ColumnID.Meters, 9);
            Assert.True(columnBack.UsePreColumn);
        }

        /// <summary>
        /// Through both the binary and the text form; the two must agree.
        /// </summary>
        private static T RoundTrip<T>(T value)
        {
            // Both serialized forms are read back. The binary result must print the same as the
            // text result, and the text result the same as the original, so a field dropped by
            // either form fails here.
            T fromBytes = DataContractUtil.Deserialize<T>(DataContractUtil.Serialize(value));
            T fromText = DataContractUtil.DeserializeString<T>(DataContractUtil.SerializeString(value));
            Assert.Equal(DataContractUtil.SerializeString(fromBytes), DataContractUtil.SerializeString(fromText));
            Assert.Equal(DataContractUtil.SerializeString(value), DataContractUtil.SerializeString(fromText));
            return fromText;
        }
    }
}
