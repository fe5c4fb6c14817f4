/*
 * xUnit tests of the method and config model, each building its own config and method so nothing
 * is shared between them. A method made from TestData.FullConfig takes the inlet, detector and aux
 * shapes that config names. Each single config change is reported as one ConfigMismatch and is
 * then repaired by AdjustToConfig. The remaining tests check what Validate, DataAcqTime, the user
 * pressure units, Clone and IsMatch are expected to give.
 */
using System;
using Brimerel.GCMS.Data;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;
using Xunit;

namespace Brimerel.GCMS.Hermes.Tests
{
    public class MethodModelTests
    {
        [Fact]
        public void MethodFollowsItsConfig()
        {
            // The asserts below pin what FullConfig holds: SSL front and PTV back inlets, FID,
            // ECD, TCD and NPD detectors, and both aux carrier modules. Other tests here depend on
            // this layout.
            HermesConfig config = TestData.FullConfig();
            var method = new HermesMethod(config);

            Assert.IsType<SSLMethod>(method.Inlet[0]);
            Assert.IsType<PTVMethod>(method.Inlet[1]);
            Assert.IsType<FIDMethod>(method.Detector[0]);
            Assert.IsType<ECDMethod>(method.Detector[1]);
            // Only the third detector is a TCD in this config, and its carrier source is Rear.
            // TCDFilamentNeedsItsCarrier depends on that when it expects the back inlet to be
            // needed.
            Assert.Equal(TCDCarrierSource.Rear, Assert.IsType<TCDMethod>(method.Detector[2]).CarrierSource);
            Assert.IsType<NPDMethod>(method.Detector[3]);
            Assert.True(method.Aux.HasAuxControlHeater && method.Aux.HasValveOvenHeater);
            Assert.True(method.Aux.HasAuxCarrier1 && method.Aux.HasAuxCarrier2);
            Assert.True(method.MatchesConfig(config, out ConfigMismatch mismatch));
            Assert.Equal(ConfigMismatch.None, mismatch);
        }

        [Fact]
        public void ConfigChangeIsReportedAndAdjusted()
        {
            // Each change is paired by index with the mismatch in expected, so the two arrays must
            // keep the same length and order.
            var changes = new Action<HermesConfig, HermesMethod>[]
            {
                (c, m) => { m.Oven.CryogenicsEnable = true; c.HasOvenCryogenics = false; },
                (c, m) => c.Inlet[0] = new HermesConfig.InletConfig("Front") { InletType = InletType.SSL, InletSubtype = InletSubtype.GasSamplingValve },
                (c, m) => { ((PTVMethod)m.Inlet[1]).CryogenicsEnable = true; c.Inlet[1] = new HermesConfig.InletConfig("Back") { InletType = InletType.PTV }; },
                (c, m) => c.Detector[3] = new HermesConfig.DetectorConfig("FPD") { DetectorType = DetectorType.FPD },
                (c, m) => c.HasAuxControlModule = false,
                (c, m) => c.HasValveOvenModule = false,
                (c, m) => c.HasAuxCarrierModule2 = false,
                (c, m) => { m.Events.Events.Add(new EventsMethod.AuxCarrierEvent(TimeSpan.FromMinutes(1), 4, true)); c.HasAuxCarrierModule2 = false; m.Aux.Carrier2 = null; },
            };
            var expected = new[]
            {
                ConfigMismatch.OvenCryo, ConfigMismatch.Inlet, ConfigMismatch.InletCryo, ConfigMismatch.Detector,
                ConfigMismatch.AuxTemperature, ConfigMismatch.ValveOven, ConfigMismatch.AuxCarrier, ConfigMismatch.RunTimeEvents,
            };

            for (int i = 0; i < changes.Length; i++)
            {
                HermesConfig config = TestData.FullConfig();
                HermesMethod method = TestData.FullMethod();
                // The oven start and the PTV temperature are put below zero. When a change removes
                // cryogenics, AdjustToConfig is then expected to raise each to 0 °C, as the checks
                // at the end of the loop assert.
                method.Oven.Ramps[0].FinalValue = Temperature.FromCelsius(-20);
                ((PTVMethod)method.Inlet[1]).Temperature = Temperature.FromCelsius(-30);
                changes[i](config, method);

                // Each change on its own must make the match fail and name exactly its mismatch,
                // not some other one found first.
                Assert.False(method.MatchesConfig(config, out ConfigMismatch mismatch));
                Assert.Equal(expected[i], mismatch);

                method.AdjustToConfig(config);
                // The mismatch name is the failure message, so a failing case shows which change
                // AdjustToConfig did not repair.
                Assert.True(method.MatchesConfig(config, out mismatch), expected[i].ToString());
                if (expected[i] == ConfigMismatch.OvenCryo)
                    Assert.Equal(0, method.Oven.Ramps[0].FinalValue.Celsius, 6);
                if (expected[i] == ConfigMismatch.InletCryo)
                    Assert.Equal(0, ((PTVMethod)method.Inlet[1]).Temperature.Celsius, 6);
            }
        }

        [Fact]
        public void TCDFilamentNeedsItsCarrier()
        {
            HermesConfig config = TestData.FullConfig();
            config.Detector[0] = new HermesConfig.DetectorConfig("TCD") { DetectorType = DetectorType.TCD };
            var method = new HermesMethod(config);

            // The filament is turned off again after each slot, so each TCD is tested on its own
            // with no carrier pressure enabled.
            foreach (int slot in new[] { 0, 2 })
            {
                var tcd = (TCDMethod)method.Detector[slot];
                tcd.FilamentPowerOn = true;
                Assert.Equal(ValidateError.TCDFilament, method.Validate());
                Assert.False(string.IsNullOrEmpty(HermesMethod.GetValidateMessage(method.Validate())));
                tcd.FilamentPowerOn = false;
            }

            ((TCDMethod)method.Detector[2]).FilamentPowerOn = true;
            // With only the front inlet under pressure, the TCD in slot 2, whose carrier source is
            // Rear, still gives TCDFilament. Only after the back inlet is also enabled is the
            // method valid.
            method.Inlet[0].PressureEnable = true;
            Assert.Equal(ValidateError.TCDFilament, method.Validate());
            method.Inlet[1].PressureEnable = true;
            Assert.Equal(ValidateError.None, method.Validate());
            Assert.Equal(string.Empty, HermesMethod.GetValidateMessage(ValidateError.None));
        }

        [Fact]
        public void DataAcqTimeFollowsTheOvenProgram()
        {
            // A plain config is used here, so only the one added ramp shapes the oven program.
            var method = new HermesMethod(new HermesConfig());
            method.Oven.Ramps.Add(new TemperatureRamp(TemperatureRate.FromCelsiusPerMinute(10), Temperature.FromCelsius(140), TimeSpan.FromMinutes(2)));
            // With UseOvenRunTime left at its default, the acquisition time is taken from the oven
            // program: the expected 13 minutes includes the ramp's 2-minute hold. Once
            // UseOvenRunTime is false, CustomDataAcqTime is used as it stands.
            Assert.Equal(TimeSpan.FromMinutes(13), method.DataAcqTime);

            method.UseOvenRunTime = false;
            method.CustomDataAcqTime = TimeSpan.FromMinutes(7.5);
            Assert.Equal(TimeSpan.FromMinutes(7.5), method.DataAcqTime);
        }

        [Fact]
        public void UserPressureUnits()
        {
            Pressure pressure = Pressure.FromKPA(100);
            // 100 kPa is 1 bar and about 14.5038 psi. Going the other way, 2.5 bar is 250 kPa and
            // 10 psi is about 68.9476 kPa, while kPa passes through unchanged.
            Assert.Equal(100, HermesMethod.ToUserPressure(pressure, PressureUnits.KPA), 6);
            Assert.Equal(1, HermesMethod.ToUserPressure(pressure, PressureUnits.BAR), 6);
            Assert.Equal(14.5038, HermesMethod.ToUserPressure(pressure, PressureUnits.PSI), 3);
            Assert.Equal(250, HermesMethod.FromUserPressure(2.5, PressureUnits.BAR).KPA, 6);
            Assert.Equal(68.9476, HermesMethod.FromUserPressure(10, PressureUnits.PSI).KPA, 3);
            Assert.Equal(42, HermesMethod.FromUserPressure(42, PressureUnits.KPA).KPA, 6);
        }

        [Fact]
        public void ClonesAreIndependent()
        {
            HermesMethod method = TestData.FullMethod();
            string xml = TestData.ToXml(method);
            // Each change below reaches into a nested object: ramps, inlet and detector settings,
            // aux zones, carrier ramps and events. The original's XML must stay unchanged, which
            // is only true if Clone copies all of these.
            var copy = (HermesMethod)method.Clone();
            copy.Oven.Ramps[1].FinalValue = Temperature.FromCelsius(99);
            copy.Inlet[0].PressureRamps[1].HoldTime = TimeSpan.FromMinutes(9);
            copy.Inlet[1].Temperature = Temperature.FromCelsius(99);
            copy.Detector[0].Temperature = Temperature.FromCelsius(99);
            copy.Aux.TemperatureZone[1] = new AuxMethod.AuxZone<Temperature>(true, Temperature.FromCelsius(99));
            copy.Aux.Carrier1[0].FlowRamps[0].FinalValue = VolumeFlow.FromMilPerMinute(9);
            copy.Events.Events[2].RunTime = TimeSpan.FromMinutes(9);
            copy.Events.ValveOvenEventDefaults[0] = true;
            Assert.Equal(xml, TestData.ToXml(method));
            Assert.NotEqual(xml, TestData.ToXml(copy));

            HermesConfig config = TestData.FullConfig();
            string configXml = TestData.ToXml(config);
            var configCopy = (HermesConfig)config.Clone();
            configCopy.Inlet[0] = new HermesConfig.InletConfig("Changed");
            configCopy.Detector[1] = new HermesConfig.DetectorConfig("Changed");
            configCopy.ValveTypes[0] = ValveType.Sampling;
            Assert.Equal(configXml, TestData.ToXml(config));
            Assert.NotEqual(configXml, TestData.ToXml(configCopy));
        }

        [Fact]
        public void ConfigMatchRules()
        {
            HermesConfig config = TestData.FullConfig();
            var other = (HermesConfig)config.Clone();
            other.DeviceName = "Other";
            other.Detector[0] = new HermesConfig.DetectorConfig("Other") { DetectorType = DetectorType.FID, MakeupGasType = MakeupGasType.ArgonMethane };
            // The loose match ignores the device name and detector makeup gas, while the strict
            // match (true) catches them.
            Assert.True(config.IsMatch(other, false));
            Assert.False(config.IsMatch(other, true));

            other = (HermesConfig)config.Clone();
            // A differing cryogenics type passes the loose match and fails the strict one. The
            // test expects the strict match to pass again once both configs lose the aux control
            // module.
            other.CryogenicsType = CryogenicsType.CarbonDioxide;
            Assert.True(config.IsMatch(other, false));
            Assert.False(config.IsMatch(other, true));
            other.HasAuxControlModule = config.HasAuxControlModule = false;
            Assert.True(config.IsMatch(other, true));

            // A differing inlet type fails even the loose match, and a null config never matches.
            other.Inlet[1] = new HermesConfig.InletConfig("Back") { InletType = InletType.PTV };
            Assert.False(config.IsMatch(other, false));
            Assert.False(config.IsMatch(null, false));

            // A timeout of 2 seconds is expected to be raised to MinTCPTimeout rather than kept.
            config.TCPTimeout = TimeSpan.FromSeconds(2);
            Assert.Equal(HermesConfig.MinTCPTimeout, config.TCPTimeout);
            // Aux carrier module 2 is still set here, yet the count is expected to drop to 0 once
            // module 1 is off.
            config.HasAuxCarrierModule1 = false;
            Assert.Equal(0, config.NumAuxCarriers);
        }
    }
}
