/*
 * Holds the settings every detector method shares (heater temperature, air, hydrogen and makeup
 * gas flows with their enable switches, data acquisition and filtering) and builds the concrete
 * method for a configured detector through Create. Each subclass fixes its detector type and gas
 * usage and sets its own defaults over the neutral ones set here. It then writes its method text
 * as a label followed by calls to the protected Append helpers, which share one pattern: an enable
 * line always, and the value line only when enabled.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes
{
    /// <summary>
    /// XmlInclude lists the five concrete subclasses so XmlSerializer can write and read them where
    /// a value is typed as the abstract DetectorMethod.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(FIDMethod))]
    [XmlInclude(typeof(ECDMethod))]
    [XmlInclude(typeof(NPDMethod))]
    [XmlInclude(typeof(TCDMethod))]
    [XmlInclude(typeof(FPDMethod))]
    public abstract class DetectorMethod : ICloneable
    {
        #region --- Constructors ---

        /// <summary>
        /// Runs before any subclass constructor body, so every switch off, every value zero, and
        /// acquisition and filtering on are what a subclass keeps for anything it does not set
        /// itself.
        /// </summary>
        protected DetectorMethod()
        {
            TemperatureEnable = false;
            Temperature = Temperature.ZeroCelsius;
            AirEnable = false;
            AirFlow = VolumeFlow.Zero;
            HydrogenEnable = false;
            HydrogenFlow = VolumeFlow.Zero;
            MakeupGasEnable = false;
            MakeupGasFlow = VolumeFlow.Zero;
            AcquireData = true;
            UseDigitalFilter = true;
        }

        #endregion

        #region --- Properties ---

        public abstract DetectorType DetectorType { get; }

        public abstract bool UseAir { get; }

        public abstract bool UseHydrogen { get; }

        public abstract bool UseMakeupGas { get; }

        public bool TemperatureEnable { get; set; }

        /// <summary>
        /// Initial set value of the the detector unit heater controller.
        /// Range: Ambient to  MaximumDetectorTemperature
        /// </summary>
        public Temperature Temperature { get; set; }

        public bool AirEnable { get; set; }

        /// <summary>
        /// Gas flow that is provided to FPD air/oxygen inlet after End Of Run
        /// </summary>
        public VolumeFlow AirFlow { get; set; }

        public bool HydrogenEnable { get; set; }

        /// <summary>
        /// Gas flow that is provided to FPD hydrogen inlet after End Of Run
        /// </summary>
        public VolumeFlow HydrogenFlow { get; set; }

        public bool MakeupGasEnable { get; set; }

        /// <summary>
        /// Flow value for the detector instrument
        /// </summary>
        public VolumeFlow MakeupGasFlow { get; set; }

        public bool AcquireData { get; set; }

        public bool UseDigitalFilter { get; set; }

        #endregion

        #region --- Public methods ---

        /// <summary>
        /// The subclass is picked by config.DetectorType; only ECD reads the config and only TCD
        /// receives the location. A detector type that no case matches falls through to null, so
        /// callers must check the result.
        /// </summary>
        public static DetectorMethod Create(HermesConfig.DetectorConfig config, Location location)
        {
            switch (config.DetectorType)
            {
                case DetectorType.FID:
                    return new FIDMethod();
                case DetectorType.ECD:
                    return new ECDMethod(config);
                case DetectorType.TCD:
                    return new TCDMethod(location);
                case DetectorType.NPD:
                    return new NPDMethod();
                case DetectorType.FPD:
                    return new FPDMethod();
            }

            return null;
        }

        public abstract void AppendMethodText(IList<string> list, Location location);

        /// <summary>
        /// The on/off line is always written, and the Celsius set point only when the heater is
        /// enabled, so a disabled heater yields a single line.
        /// </summary>
        protected void AppendTemperatureMethodText(IList<string> list)
        {
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_TemperatureEnable, TemperatureEnable.ToOnOff()));
            if (TemperatureEnable)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_Temperature, Temperature.Celsius));
            }
        }

        /// <summary>
        /// The flags choose which gas groups are written, in the order air, hydrogen, makeup; each
        /// chosen group writes its on/off line and, only if enabled, its flow in mL/min. For
        /// example, false, false, true with MakeupGasEnable on gives exactly two lines.
        /// </summary>
        protected void AppendFlowMethodText(IList<string> list, bool air, bool hydrogen, bool makeup)
        {
            if (air)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_AirEnable, AirEnable.ToOnOff()));
                if (AirEnable)
                {
                    HermesMethod.AddMethodString(list, string.Format(Resources.Method_AirFlow, AirFlow.MilPerMinute));
                }
            }
            if (hydrogen)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_HydrogenEnable, HydrogenEnable.ToOnOff()));
                if (HydrogenEnable)
                {
                    HermesMethod.AddMethodString(list, string.Format(Resources.Method_HydrogenFlow, HydrogenFlow.MilPerMinute));
                }
            }
            if (makeup)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_MakeupGasEnable, MakeupGasEnable.ToOnOff()));
                if (MakeupGasEnable)
                {
                    HermesMethod.AddMethodString(list, string.Format(Resources.Method_MakeupGasFlow, MakeupGasFlow.MilPerMinute));
                }
            }
        }

        /// <summary>
        /// Always writes two lines: acquisition as yes/no, then one of the two signal-processing
        /// texts chosen by UseDigitalFilter.
        /// </summary>
        protected void AppendSignalMethodText(IList<string> list)
        {
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_AcquireData, AcquireData.ToYesNo()));
            var signalProcessing = UseDigitalFilter ? Resources.SignalProcessing_UseFilter : Resources.SignalProcessing_NoFilter;
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_SignalProcessing, signalProcessing));
        }

        /// <summary>
        /// MemberwiseClone copies the whole runtime object, so cloning an FIDMethod yields an
        /// FIDMethod with its subclass properties copied too; the copy is shallow.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion
    }
}
