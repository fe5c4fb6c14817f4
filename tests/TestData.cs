/*
 * Builds a fully populated instrument configuration and a method based on it, and converts
 * settings to and from UTF-8 XML through streams. FullMethod starts from FullConfig, so the inlet
 * it casts to PTVMethod and the aux, valve oven and external events it fills all depend on the
 * modules that config switches on. ToXml asserts inside the helper, so a failed write fails the
 * calling test directly.
 */
using System;
using System.IO;
using System.Text;
using Brimerel.GCMS.Data;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes.Tests
{
    /// <summary>
    /// Configs and methods as a caller builds them.
    /// </summary>
    internal static class TestData
    {
        /// <summary>
        /// SSL front and PTV back inlets, FID/ECD/TCD/NPD detectors, aux heaters, a valve oven and
        /// both aux carrier modules.
        /// </summary>
        public static HermesConfig FullConfig()
        {
            var config = new HermesConfig();
            // Index 0 is the front inlet and index 1 the back inlet, the same order the service
            // tests assume for inlet slots.
            config.Inlet[0] = new HermesConfig.InletConfig("Front") { InletType = InletType.SSL };
            // The back inlet is a PTV with cryogenics, which makes method.Inlet[1] a PTVMethod in
            // FullMethod.
            config.Inlet[1] = new HermesConfig.InletConfig("Back") { InletType = InletType.PTV, HasCryogenics = true };
            DetectorType[] types = { DetectorType.FID, DetectorType.ECD, DetectorType.TCD, DetectorType.NPD };
            // Detector slots 0 to 3 get FID, ECD, TCD and NPD in order, all with nitrogen makeup
            // gas.
            for (int i = 0; i < 4; i++)
                config.Detector[i] = new HermesConfig.DetectorConfig("Channel " + i) { DetectorType = types[i], MakeupGasType = MakeupGasType.Nitrogen };
            config.HasAuxControlModule = true;
            config.HasExternalEvents = true;
            config.AuxHeater1 = AuxHeaterType.Standard;
            config.HasOvenCryogenics = true;
            config.HasValveOvenModule = true;
            config.HasValveOvenEvents = true;
            config.ValveOvenHeater2 = AuxHeaterType.Standard;
            config.HasAuxCarrierModule1 = true;
            config.HasAuxCarrierModule2 = true;
            return config;
        }

        /// <summary>
        /// The full config's method with an oven program, programmed carriers and every kind of
        /// timed event.
        /// </summary>
        public static HermesMethod FullMethod()
        {
            // Building the method from the config sets which inlet, aux and event settings exist
            // before they are filled in below.
            var method = new HermesMethod(FullConfig());
            method.Oven.Ramps.Add(new TemperatureRamp(TemperatureRate.FromCelsiusPerMinute(10), Temperature.FromCelsius(140), TimeSpan.FromMinutes(2)));
            method.Oven.Ramps.Add(new TemperatureRamp(TemperatureRate.FromCelsiusPerMinute(20), Temperature.FromCelsius(300), TimeSpan.FromMinutes(5)));

            InletMethod ssl = method.Inlet[0];
            ssl.CarrierMode = CarrierMode.ProgrammedPressure;
            ssl.PressureEnable = true;
            ssl.PressureRamps.Add(new PressureRamp(PressureRate.FromKPAperMinute(5), Pressure.FromKPA(150), TimeSpan.FromMinutes(3)));

            // The cast throws InvalidCastException if the back inlet in FullConfig is not a PTV.
            var ptv = (PTVMethod)method.Inlet[1];
            ptv.SplitMode = PTVMode.PTV_SolventSplit;
            ptv.UseEvaporationPhase = true;
            ptv.UseCleaningPhase = true;
            ptv.CarrierMode = CarrierMode.ProgrammedFlow;
            ptv.FlowEnable = true;
            ptv.FlowRamps.Add(new VolumeFlowRamp(VolumeFlowRate.FromMilPerMinutePerMinute(0.5), VolumeFlow.FromMilPerMinute(2.5), TimeSpan.FromMinutes(4)));

            // Aux temperature zone 0 is enabled at 120 °C.
            method.Aux.TemperatureZone[0] = new AuxMethod.AuxZone<Temperature>(true, Temperature.FromCelsius(120));
            method.Aux.Carrier2[1].CarrierMode = CarrierMode.ProgrammedFlow;
            method.Aux.Carrier2[1].FlowEnable = true;
            method.Aux.Carrier2[1].FlowRamps.Add(new VolumeFlowRamp(VolumeFlowRate.FromMilPerMinutePerMinute(1), VolumeFlow.FromMilPerMinute(3), TimeSpan.FromMinutes(1)));

            method.Events.ExternalEventDefaults[2] = true;
            // The first event is timed at minus one minute, and the method is expected to keep and
            // write it as given.
            method.Events.Events.Add(new EventsMethod.DetectorEvent(TimeSpan.FromMinutes(-1), Location.Front, DetectorType.FID));
            method.Events.Events.Add(new EventsMethod.DetectorEvent(TimeSpan.FromMinutes(2), Location.AuxLeft, DetectorType.NPD) { Action = EventsMethod.DetectorEvent.ActionType.NPDSourceCurrent, NPDSourceCurrent = Current.FromAmps(3) });
            method.Events.Events.Add(new EventsMethod.ExternalEvent(TimeSpan.FromMinutes(1.5), 2, true));
            method.Events.Events.Add(new EventsMethod.ValveOvenEvent(TimeSpan.FromMinutes(3), 1, true));
            method.Events.Events.Add(new EventsMethod.ValveOvenEvent(TimeSpan.FromMinutes(4), 4, TimeSpan.FromMinutes(2.5)));
            method.Events.Events.Add(new EventsMethod.AuxCarrierEvent(TimeSpan.FromMinutes(5), 4, Pressure.FromKPA(80)));
            method.Events.Events.Add(new EventsMethod.AuxCarrierEvent(TimeSpan.FromMinutes(6), 0, VolumeFlow.FromMilPerMinute(2)));
            return method;
        }

        /// <summary>
        /// Writes the settings to a memory stream and decodes the bytes as UTF-8 text.
        /// </summary>
        public static string ToXml<T>(InstrumentSettings<T> settings) where T : InstrumentSettings<T>
        {
            using (var stream = new MemoryStream())
            {
                // A false return from Write fails the test here instead of returning partial XML.
                Xunit.Assert.True(settings.Write(stream));
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Reverses ToXml by encoding the text as UTF-8 and reading the settings back with
        /// InstrumentSettings&lt;T&gt;.Read.
        /// </summary>
        public static T FromXml<T>(string xml) where T : InstrumentSettings<T>
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
                return InstrumentSettings<T>.Read(stream);
        }
    }
}
