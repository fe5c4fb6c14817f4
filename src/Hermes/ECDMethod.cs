/*
 * Electron capture detector method that uses makeup gas only, so no air or hydrogen lines are ever
 * written. Makeup gas is enabled by default, while air and hydrogen stay off from the base
 * defaults.
 */
using System;
using System.Collections.Generic;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes
{
    /// <summary>
    /// Electron Capture Detector (ECD) Method
    /// </summary>
    [Serializable]
    public sealed class ECDMethod : DetectorMethod
    {
        #region --- Constructors ---

        public ECDMethod()
        {
            Temperature = DeviceInfo.ECD.Temperature_Default;
            MakeupGasEnable = true;
            MakeupGasFlow = DeviceInfo.ECD.MakeupGasFlow_Default;
            ReferenceCurrent = DeviceInfo.ECD.ReferenceCurrent_Default;
            PulseAmplitude = DeviceInfo.ECD.PulseAmplitude_Default;
            PulseWidthMicroseconds = DeviceInfo.ECD.PulseWidthMicroseconds_Default;
        }

        /// <summary>
        /// Chains to the parameterless constructor for all defaults, then replaces the pulse width
        /// by makeup gas type: ArgonMethane gives 0.1 and every other type gives 1.0.
        /// DetectorMethod.Create uses this constructor.
        /// </summary>
        public ECDMethod(HermesConfig.DetectorConfig config) : this()
        {
            //1.0us for Nitrogen make up gas, and 0.1us for Argon make up gas.
            PulseWidthMicroseconds = config.MakeupGasType == MakeupGasType.ArgonMethane ? 0.1 : 1.0;
        }

        #endregion

        #region --- Properties ---

        public override DetectorType DetectorType
        {
            get { return DetectorType.ECD; }
        }

        public override bool UseAir
        {
            get { return false; }
        }

        public override bool UseHydrogen
        {
            get { return false; }
        }

        public override bool UseMakeupGas
        {
            get { return true; }
        }

        public Current ReferenceCurrent { get; set; }

        public Voltage PulseAmplitude { get; set; }

        /// <summary>
        /// A plain number in microseconds, written to the method text as is, unlike the unit-typed
        /// current and voltage.
        /// </summary>
        public double PulseWidthMicroseconds { get; set; }

        #endregion

        /// <summary>
        /// Writes the label, the temperature lines, the reference current in nanoamps, the pulse
        /// amplitude in volts and the pulse width, then the makeup-only flow lines and the two
        /// signal lines, in that order.
        /// </summary>
        public override void AppendMethodText(IList<string> list, Location location)
        {
            HermesMethod.AddMethodLabel(list, string.Format(Resources.Method_ECDMethod, location.ToStringMsg()));

            AppendTemperatureMethodText(list);
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_ECDReferenceCurrent, ReferenceCurrent.NanoAmps));
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_ECDPulseAmplitude, PulseAmplitude.Volts));
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_ECDPulseWidth, PulseWidthMicroseconds));
            AppendFlowMethodText(list, false, false, true);
            AppendSignalMethodText(list);
        }
    }
}
