/*
 * Flame ionization detector method using air, hydrogen and makeup gas. Its constructor stores
 * default air and hydrogen flows but leaves their switches off from the base defaults, so until
 * they are enabled the method text shows them off with no flow value.
 */
using System;
using System.Collections.Generic;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes
{
    /// <summary>
    /// Flame Ionization Detector (FID) Method
    /// </summary>
    [Serializable]
    public sealed class FIDMethod : DetectorMethod
    {
        #region --- Constructors ---

        public FIDMethod()
        {
            Temperature = DeviceInfo.FID.Temperature_Default;
            AirFlow = DeviceInfo.FID.AirFlow_Default;
            HydrogenFlow = DeviceInfo.FID.HydrogenFlow_Default;
            MakeupGasEnable = true;
            MakeupGasFlow = DeviceInfo.FID.MakeupGasFlow_Default;
            FlameOn = false;
            IgnitionThreshold = DeviceInfo.FID.IgnitionThreshold_Default;
        }

        #endregion

        #region --- Properties ---

        public override DetectorType DetectorType
        {
            get { return DetectorType.FID; }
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

        /// <summary>
        /// Starts false and is written to the method text as yes/no, ahead of the temperature
        /// lines.
        /// </summary>
        public bool FlameOn { get; set; }

        /// <summary>
        /// Ignition current threshold. Automated re-ignition of the FID is activated if: I &lt; ignitionThreshold during the time frame of RunTime + 60s, PollInterval = 5s
        /// </summary>
        public Current IgnitionThreshold { get; set; }

        #endregion

        #region --- Public methods ---

        /// <summary>
        /// The order is label, flame line, temperature lines, ignition threshold in picoamps, all
        /// three gas groups, then the signal lines.
        /// </summary>
        public override void AppendMethodText(IList<string> list, Location location)
        {
            HermesMethod.AddMethodLabel(list, string.Format(Resources.Method_FIDMethod, location.ToStringMsg()));
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_FlameOn, FlameOn.ToYesNo()));
            AppendTemperatureMethodText(list);
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_FIDIgnitionThreshold, IgnitionThreshold.PicoAmps));
            // Passes true for every gas group, matching the three Use properties, which all return
            // true.
            AppendFlowMethodText(list, true, true, true);
            AppendSignalMethodText(list);
        }
        #endregion
    }
}
