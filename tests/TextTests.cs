/*
 * Tests that rendered method and config text, method and config change lists, run-log descriptions
 * and device-info strings come out exactly as expected. Each test builds its data from the
 * TestData factories, edits a few fields, renders the text and compares whole lines or sets of
 * lines. The method-text test also checks layout through AssertWellFormed. No state is shared
 * between tests, because every test builds its own data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimerel.GCMS.Common;
using Brimerel.GCMS.Data;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;
using Xunit;
using DeviceInfo = Brimerel.GCMS.Hermes.DeviceInfo;

namespace Brimerel.GCMS.Hermes.Tests
{
    public class TextTests
    {
        [Fact]
        public void MethodTextHasEveryValueAligned()
        {
            HermesConfig config = TestData.FullConfig();
            // Swapping in an FPD detector and a gas-sampling-valve front inlet makes the FPD and
            // GSV lines appear in the text checked below.
            config.Detector[1] = new HermesConfig.DetectorConfig("FPD") { DetectorType = DetectorType.FPD };
            config.Inlet[0] = new HermesConfig.InletConfig("Front") { InletType = InletType.SSL, InletSubtype = InletSubtype.GasSamplingValve };
            HermesMethod method = TestData.FullMethod();
            // AdjustToConfig runs after the config edits and before the casts below, which depend
            // on the adjusted method's inlet and detector kinds. A mismatch would throw
            // InvalidCastException.
            method.AdjustToConfig(config);
            var ptv = (PTVMethod)method.Inlet[1];
            ptv.SplitMode = PTVMode.PTV_Splitless;
            ptv.UseRampedPressure = true;
            ptv.CryogenicsEnable = true;
            ((TCDMethod)method.Detector[2]).FilamentPowerOn = true;

            // KPA is why pressures below read in kPa, for example "100 kPa".
            IList<string> text = method.GetMethodText(PressureUnits.KPA);
            AssertWellFormed(text);
            Assert.Contains("Oven Method", text);
            Assert.Contains("  Initial Temperature:                  40 °C", text);
            Assert.Contains("    Oven Rate 2:                        20 °C/min", text);
            Assert.Contains("    Carrier Ramp Flow 1:                2.5 ml/min", text);
            Assert.Contains("  GSV Duration:                         0.5 min", text);
            Assert.Contains("  PTV Mode:                             PTV Splitless", text);
            Assert.Contains("  PTV Evaporation Pressure:             100 kPa", text);
            Assert.Contains("  PTV Transfer Rate:                    10 °C/s", text);
            Assert.Contains("  FPD Photo Multiplier Voltage:         800 V", text);
            Assert.Contains("  TCD Filament Temperature:             300 °C", text);
            Assert.Contains("  NPD Source Current:                   2.5 A", text);
            Assert.Contains("      Carrier Ramp Flow 1:              3 ml/min", text);
            Assert.Contains("    Prep Run:                           Front FID Detector Autozero", text);
            Assert.Contains("    Time 4 min:                         Valve Oven Sampling 5 2.5 min", text);

            // Each pass resets the front inlet to a standard SSL and detector 1 to an ECD, then
            // re-adjusts the method before setting the split mode on the resulting SSL method.
            foreach (SSLMode mode in new[] { SSLMode.Split, SSLMode.SplitlessWithSurge })
            {
                config.Inlet[0] = new HermesConfig.InletConfig("Front") { InletType = InletType.SSL };
                config.Detector[1] = new HermesConfig.DetectorConfig("ECD") { DetectorType = DetectorType.ECD };
                method.AdjustToConfig(config);
                ((SSLMethod)method.Inlet[0]).SplitMode = mode;
                text = method.GetMethodText(PressureUnits.KPA);
                AssertWellFormed(text);
                Assert.Contains("  ECD Pulse Width:                      1 µs", text);
                // This keeps only the Front SSL section, from its header up to the next blank
                // line, so the asserts below cannot match lines from another inlet.
                text = text.SkipWhile(l => l != "Front SSL Method").TakeWhile(l => l != string.Empty).ToList();
                Assert.Contains("  Backflush Duration:                   GC Run Time", text);
                // Surge Pressure is listed only for SplitlessWithSurge, and Splitless Time for any
                // mode other than Split. Split shows neither line, and SplitlessWithSurge shows
                // both.
                Assert.Equal(mode == SSLMode.SplitlessWithSurge, text.Contains("  Surge Pressure:                       3 kPa"));
                Assert.Equal(mode != SSLMode.Split, text.Contains("  Splitless Time:                       1 min"));
            }
        }

        [Fact]
        public void ConfigText()
        {
            HermesConfig config = TestData.FullConfig();
            config.Detector[1] = new HermesConfig.DetectorConfig("Rear") { DetectorType = DetectorType.FPD, SampleRate = 20 };
            IList<string> text = config.GetConfigText();

            foreach (string line in text)
            {
                // Every line must be either a section header ending in " Inlet" or " Detector", or
                // a "key = value" pair with a non-empty value.
                Assert.DoesNotContain("{", line);
                Assert.True(line.EndsWith(" Inlet") || line.EndsWith(" Detector") || line.Contains(" = "), line);
                Assert.False(line.EndsWith("= "), line);
            }
            // Entries under a header are tab-indented, and the inlet subtype is printed as
            // "Standard".
            Assert.Equal(new[] { "Front Inlet", "\tInlet Type = SSL", "\tInlet Sub-Type = Standard", "\tInlet Name = Front" }, text.SkipWhile(l => l != "Front Inlet").Take(4));
            // Taking five lines shows that the back detector section has exactly three entries
            // before the next header starts.
            Assert.Equal(new[] { "Back Detector", "\tDetector Type = FPD", "\tChannel Name = Rear", "\tSample Rate = 20 Hz", "Aux Right Detector" },
                text.SkipWhile(l => l != "Back Detector").Take(5));
            Assert.Contains("TCP Timeout = 5 s", text);
            Assert.Contains("Pressure Units = kPa", text);
            Assert.Contains("Remote Start In = High to Low", text);
            Assert.Contains("Has Hydrogen Sensor = No", text);
            Assert.Contains("Has Back Inlet Cryogenics = Yes", text);
            Assert.Contains("Cryogenics Type = Liquid Nitrogen", text);
            Assert.Contains("Aux Carrier 6 Gas Type = Nitrogen", text);

            // Turning the module off removes its gas-type line from the config text.
            config.HasAuxCarrierModule1 = false;
            Assert.DoesNotContain("Aux Carrier 1 Gas Type = Nitrogen", config.GetConfigText());
        }

        [Fact]
        public void MethodDifferences()
        {
            HermesMethod method = TestData.FullMethod();
            // The clone is edited, so the original stays as the baseline passed to
            // GetMethodChanges.
            var edited = (HermesMethod)method.Clone();
            edited.UseOvenRunTime = false;
            edited.Oven.Ramps[0].HoldTime = TimeSpan.FromMinutes(3);
            edited.Oven.Ramps[1].Rate = TemperatureRate.FromCelsiusPerMinute(12);
            edited.Oven.Ramps.RemoveAt(2);
            edited.Inlet[0].Temperature = Temperature.FromCelsius(222);
            edited.Inlet[1].FlowRamps.Add(new VolumeFlowRamp(VolumeFlowRate.FromMilPerMinutePerMinute(1), VolumeFlow.FromMilPerMinute(4), TimeSpan.FromMinutes(1)));
            ((ECDMethod)edited.Detector[1]).PulseAmplitude = Voltage.FromVolts(30);
            ((NPDMethod)edited.Detector[3]).SourceCurrent = Current.FromAmps(3);
            edited.Aux.TemperatureZone[0] = new AuxMethod.AuxZone<Temperature>(true, Temperature.FromCelsius(130));
            edited.Events.ValveOvenEventDefaults[7] = true;
            edited.Events.Events[2] = new EventsMethod.ExternalEvent(TimeSpan.FromMinutes(1.5), 2, false);

            // Each difference string is "name, old value, new value" separated by tabs. An empty
            // field marks an item that was removed or added.
            string[] differences = edited.GetMethodChanges(method).DifferenceStrings;
            foreach (string line in differences)
            {
                Assert.DoesNotContain("{", line);
                Assert.Equal(3, line.Split('\t').Length);
            }
            // Zero-based indices are shown one-based: event default [7] becomes "Event 8" and
            // Events[2] becomes "#3". Ramp [0] is "#Initial", so ramp [1] is "#1". The removed
            // ramp [2] has an empty new value, and the added second flow ramp has an empty old
            // value. Detector [1] is "Back" and [3] is "Aux Left".
            Assert.Equal(new[]
            {
                "Use Oven Run Time\tTrue\tFalse",
                "Oven Ramp Hold Time #Initial\t1.00 min\t3.00 min",
                "Oven Ramp Rate #1\t10ºC/min\t12ºC/min",
                "Oven Ramp #2\t20ºC/min, 300ºC, 5.00 min\t",
                "Front SSL Temperature\t250ºC\t222ºC",
                "Back PTV Carrier Flow Ramp #2\t\t1 ml/min/min, 4 ml/min, 1.00 min",
                "Back ECD Pulse Amplitude\t50 V\t30 V",
                "Aux Left NPD Source Current\t2.5 A\t3 A",
                "Aux Control 1 Temperature\t120ºC\t130ºC",
                "Valve Oven Event 8 Default Initial Value\tFalse\tTrue",
                "External On #3\tTrue\tFalse",
            }, differences);
        }

        [Fact]
        public void ConfigDifferences()
        {
            HermesConfig config = TestData.FullConfig();
            var edited = (HermesConfig)config.Clone();
            edited.TCPPort = 2552;
            // Only fields that differ are listed. Of all these detector edits, only the sample
            // rate shows up, 10 Hz to 20 Hz, so the other values must equal the baseline's.
            edited.Detector[1] = new HermesConfig.DetectorConfig("Channel 1") { DetectorType = DetectorType.ECD, SampleRate = 20, MakeupGasType = MakeupGasType.Nitrogen };
            edited.Detector[2] = new HermesConfig.DetectorConfig("Channel 2") { DetectorType = DetectorType.FPD };
            edited.AuxCarrierGasType5 = CarrierGasType.Helium;
            edited.IsLineFrequency60 = false;

            // Config entries carry no detector position, unlike method differences.
            Assert.Equal(new[]
            {
                "TCP Port\t2551\t2552",
                "Sample Rate\t10 Hz\t20 Hz",
                "Detector Type\tTCD\tFPD",
                "Line Frequency\t60 Hz\t50 Hz",
                "Aux Carrier 5 Gas Type\tNitrogen\tHelium",
            }, edited.GetConfigChanges(config).DifferenceStrings);
            // A config compared with its own clone yields no differences.
            Assert.Empty(config.GetConfigChanges((HermesConfig)config.Clone()).DifferenceStrings);
        }

        [Fact]
        public void RunLogDescriptions()
        {
            // Raw integers are scaled before display. Temperature is in hundredths of a kelvin:
            // 29815 gives 298.15 K, which is 25 °C. Pressure, rates and time are divided by 100,
            // as in 10150 giving 101.5 kPa. Flows are divided by 1000, and pulse time by 10.
            // Current depends on detector type: 250 gives 2.5 nA for ECD, 25 gives 0.0025 A for
            // NPD, and FID gives only "Unknown". A boolean of 2 reads On. With 2 as the last
            // voltage argument, 1234 reads 12.34.
            var expected = new Dictionary<RunLogEntry, string>
            {
                { new RunLogEvent(150, RunLogCode.RunStart), "Run Start" },
                { new RunLogBoolean(1, RunLogCode.RunStop, 0, 2), "Run Stop: Off -> On" },
                { new RunLogInteger(1, RunLogCode.Unknown, 3, 4), "Unknown: 3 -> 4" },
                { new RunLogTemperature(1, RunLogCode.OvenTemperature, 29815, 31315), "Oven Temperature: 25 -> 40 °C" },
                { new RunLogPressure(1, RunLogCode.Unknown, 10150, 20000), "Unknown: 101.5 -> 200 kPa" },
                { new RunLogFlow(1, RunLogCode.Unknown, 1500, 2000), "Unknown: 1.5 -> 2 ml/min" },
                { new RunLogTemperatureRate(1, RunLogCode.Unknown, 1000, 1500), "Unknown: 10 -> 15 °C/min" },
                { new RunLogPressureRate(1, RunLogCode.Unknown, 250, 300), "Unknown: 2.5 -> 3 kPa/min" },
                { new RunLogFlowRate(1, RunLogCode.Unknown, 500, 1500), "Unknown: 0.5 -> 1.5 ml/min/min" },
                { new RunLogTime(1, RunLogCode.Unknown, 250, 300), "Unknown: 2.5 -> 3 min" },
                { new RunLogPulseTime(1, RunLogCode.Unknown, 125, 10), "Unknown: 12.5 -> 1 µs" },
                { new RunLogCurrent(1, RunLogCode.ZeroTCD, 250, 300, DetectorType.ECD), "TCD Zero: 2.5 -> 3 nA" },
                { new RunLogCurrent(1, RunLogCode.ZeroTCD, 25, 30, DetectorType.NPD), "TCD Zero: 0.0025 -> 0.003 A" },
                { new RunLogCurrent(1, RunLogCode.ZeroTCD, 25, 30, DetectorType.FID), "Unknown" },
                { new RunLogVoltage(1, RunLogCode.Unknown, 1234, 1300, 2), "Unknown: 12.34 -> 13 V" },
            };
            foreach (KeyValuePair<RunLogEntry, string> entry in expected)
                Assert.Equal(entry.Value, entry.Key.Description);
            // The first entry was created with 150, which reads as 1.5 minutes of run time.
            Assert.Equal(TimeSpan.FromMinutes(1.5), expected.Keys.First().RunTime);
        }

        [Fact]
        public void DeviceInfoTexts()
        {
            // Each tuple holds the data units, the units for values scaled by the factor, and the
            // integer scale factor. None gives empty strings and 0, and ECD alone uses 100000.
            var expected = new Dictionary<DetectorType, Tuple<string, string, double>>
            {
                { DetectorType.None, Tuple.Create("", "", 0.0) },
                { DetectorType.FID, Tuple.Create("pA", "fA", 1000.0) },
                { DetectorType.ECD, Tuple.Create("kHz", "Hz", 100000.0) },
                { DetectorType.TCD, Tuple.Create("mV", "µV", 1000.0) },
                { DetectorType.NPD, Tuple.Create("pA", "fA", 1000.0) },
                { DetectorType.FPD, Tuple.Create("nA", "pA", 1000.0) },
            };
            foreach (KeyValuePair<DetectorType, Tuple<string, string, double>> type in expected)
            {
                Assert.Equal(type.Value.Item1, DeviceInfo.Detector.GetDataUnits(type.Key));
                Assert.Equal(type.Value.Item2, DeviceInfo.Detector.GetDataUnits1000(type.Key));
                Assert.Equal(type.Value.Item3, DeviceInfo.Detector.GetDataIntegerScaleFactor(type.Key));
            }

            Assert.Equal("SSL", DeviceInfo.Inlet.GetName(InletType.SSL, InletSubtype.Standard));
            Assert.Equal("Split/Splitless inlet GV", DeviceInfo.Inlet.GetName(InletType.SSL, InletSubtype.GasSamplingValve));
            Assert.Equal("Split/Splitless inlet HC", DeviceInfo.Inlet.GetName(InletType.SSL, InletSubtype.HeliumConserving));
            // PTV gives the same name regardless of subtype; only SSL names vary with it.
            Assert.Equal("PTV", DeviceInfo.Inlet.GetName(InletType.PTV, InletSubtype.HeliumConserving));
        }

        /// <summary>
        /// No placeholder or empty value is left, and every value starts at column 40.
        /// </summary>
        private static void AssertWellFormed(IList<string> text)
        {
            foreach (string line in text)
            {
                Assert.DoesNotContain("{", line);
                // Lines without a colon, such as section headers, are skipped. Only the first
                // colon counts, so a value may contain colons.
                int colon = line.IndexOf(':');
                if (colon < 0)
                    continue;
                // The label must end before index 39, index 39 must be a space, and index 40 must
                // hold a non-space character. The length check ensures index 40 exists, so an
                // empty value fails.
                Assert.True(colon < 39 && line.Length > 40 && line[39] == ' ' && line[40] != ' ', line);
            }
        }
    }
}
