/*
 * Nitrogen phosphorous detector method using air, hydrogen and makeup gas, with extra settings for
 * the source current, source saver and polarization voltage. As with FID, the air and hydrogen
 * flows get defaults but stay disabled, while makeup gas is enabled.
 */
using System;
using System.Collections.Generic;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes
{
    /// <summary>
    /// Nitrogen Phosphorous Detector (NPD) Method
    /// </summary>
    [Serializable]
    public sealed class NPDMethod : DetectorMethod
    {
        #region --- Constructors ---

        public NPDMethod()
        {
            Temperature = DeviceInfo.NPD.Temperature_Default;
            HydrogenFlow = DeviceInfo.NPD.HydrogenFlow_Default;
            AirFlow = DeviceInfo.NPD.AirFlow_Default;
            MakeupGasEnable = true;
            MakeupGasFlow = DeviceInfo.NPD.MakeupGasFlow_Default;
            SourceCurrentEnable = false;
            SourceCurrent = DeviceInfo.NPD.SourceCurrent_Default;
            SourceSaverEnable = true;
            PolarizationVoltage = DeviceInfo.NPD.PolarizationVoltage_Default;
        }

        #endregion

        #region --- Properties ---

        public override DetectorType DetectorType
        {
            get { return DetectorType.NPD; }
        }

        public override bool UseAir
        {
            get { return true; }
        }

        public override bool UseHydrogen
        {
            get { return true; }
        }

        public override bool UseMakeupGas
        {
            get { return true; }
        }

        public bool SourceCurrentEnable { get; set; }

        public Current SourceCurrent { get; set; }

        public bool SourceSaverEnable { get; set; }

        /// <summary>
        /// The electrical potential between bead and collector.
        /// </summary>
        public Voltage PolarizationVoltage { get; set; }

        #endregion

        /// <summary>
        /// Unlike ECD and FID, the detector-specific current (SourceCurrent, in amps) is written
        /// before the temperature lines; the polarization voltage in volts follows them, then the
        /// gas groups and the signal lines.
        /// </summary>
        public override void AppendMethodText(IList<string> list, Location location)
        {
            HermesMethod.AddMethodLabel(list, string.Format(Resources.Method_NPDMethod, location.ToStringMsg()));

            HermesMethod.AddMethodString(list, string.Format(Resources.Method_NPDSourceCurrent, SourceCurrent.Amps));
            AppendTemperatureMethodText(list);
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_NPDPolarizationVoltage, PolarizationVoltage.Volts));
            // All three gas groups are written, but each shows a flow value only once its switch
            // is turned on, since the constructor enables only makeup gas.
            AppendFlowMethodText(list, true, true, true);
            AppendSignalMethodText(list);
        }
    }
}
