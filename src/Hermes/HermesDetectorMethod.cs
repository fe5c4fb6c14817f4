/*
 * Defines two detector method types, TCD and FPD, both derived from DetectorMethod. Each
 * constructor fills the settings with device defaults. Fixed overrides report which support gases
 * the detector uses. AppendMethodText writes a readable summary labelled with the detector
 * location, using the shared HermesMethod helpers and the base-class helpers for temperature, flow
 * and signal lines.
 */
namespace Brimerel.GCMS.Hermes {
    using System.Collections.Generic;
    using Brimerel.GCMS.Data;
    using Brimerel.GCMS.Data.PhysicalQuantity;
    using Brimerel.GCMS.ExtensionMethods;
    using Brimerel.GCMS.GC;

    public sealed class TCDMethod : DetectorMethod {
        public TCDMethod()
            : this(Location.Front) { }

        /// <summary>
        /// Filament temperature is computed once here, from the default detector temperature plus a
        /// default offset. Because it is a stored property, it does not follow later changes to
        /// Temperature. A front location selects the front carrier source, and any other location
        /// selects the rear one.
        /// </summary>
        public TCDMethod(Location location) {
            this.Temperature = DeviceInfo.TCD.Temperature_Default;
            this.ReferenceGasEnable = true;
            this.ReferenceGasFlow = DeviceInfo.TCD.ReferenceGasFlow_Default;
            this.FilamentPowerOn = false;
            this.FilamentTemperature = this.Temperature + DeviceInfo.TCD.FilamentTemperatureOffset_Default_H2He;
            this.CarrierSource = location == Location.Front ? TCDCarrierSource.Front : TCDCarrierSource.Rear;
            this.SignalNegativePolarity = false;
        }

        public bool FilamentPowerOn { get; set; }

        public Temperature FilamentTemperature { get; set; }

        public TCDCarrierSource CarrierSource { get; set; }

        public bool ReferenceGasEnable { get; set; }

        public VolumeFlow ReferenceGasFlow { get; set; }

        public bool SignalNegativePolarity { get; set; }

        /// <summary>
        /// Fixed per class, so the detector kind is decided by which subclass is constructed.
        /// </summary>
        public override DetectorType DetectorType {
            get { return DetectorType.TCD; }
        }

        /// <summary>
        /// A TCD reports that it uses none of air, hydrogen or makeup gas.
        /// </summary>
        public override bool UseAir {
            get { return false; }
        }

        public override bool UseHydrogen {
            get { return false; }
        }

        public override bool UseMakeupGas {
            get { return false; }
        }

        /// <summary>
        /// Lines are written in this order: label, temperature via the base helper, filament power
        /// and temperature, reference gas state with its flow only when enabled, carrier source,
        /// signal lines, then polarity. No flow helper is called here.
        /// </summary>
        public override void AppendMethodText(IList<string> list, Location location) {
            HermesMethod.AddMethodLabel(list, string.Format(Resources.Method_TCDMethod, location.ToStringMsg()));
            this.AppendTemperatureMethodText(list);
            HermesMethod.AddMethodString(list, string.Format(
                Resources.Method_TCDFilamentPowerOn, this.FilamentPowerOn.ToYesNo()));

            HermesMethod.AddMethodString(list, string.Format(
                Resources.Method_TCDFilamentTemperature, this.FilamentTemperature.Celsius));

            HermesMethod.AddMethodString(list, string.Format(
                Resources.Method_ReferenceGasEnable, this.ReferenceGasEnable.ToOnOff()));

            if (this.ReferenceGasEnable) {
                HermesMethod.AddMethodString(list, string.Format(
                    Resources.Method_ReferenceGasFlow, this.ReferenceGasFlow.MilPerMinute));
            }

            HermesMethod.AddMethodString(list, string.Format(
                Resources.Method_TCDCarrierSource, this.CarrierSource.ToStringMsg()));
            this.AppendSignalMethodText(list);
            HermesMethod.AddMethodString(list, string.Format(
                Resources.Method_TCDNegativePolarity, this.SignalNegativePolarity.ToYesNo()));
        }
    }

    public sealed class FPDMethod : DetectorMethod {
        public FPDMethod() {
            // Temperature holds the base temperature. Air and hydrogen flows are set to device
            // defaults here, while the flame and the cell temperature control start off.
            this.Temperature = DeviceInfo.FPD.BaseTemperature_Default;
            this.AirFlow = DeviceInfo.FPD.AirFlow_Default;
            this.HydrogenFlow = DeviceInfo.FPD.HydrogenFlow_Default;
            this.FlameOn = false;
            this.CellTemperatureEnable = false;
            this.CellTemperature = DeviceInfo.FPD.CellTemperature_Default;
            this.IgnitionThreshold = DeviceInfo.FPD.IgnitionThreshold_Default;
            this.PhotoMultiplierVoltage = DeviceInfo.FPD.PhotomultiplierVoltage_Default;
        }

        public bool FlameOn { get; set; }

        public bool CellTemperatureEnable { get; set; }

        public Temperature CellTemperature { get; set; }

        public Current IgnitionThreshold { get; set; }

        public Voltage PhotoMultiplierVoltage { get; set; }

        public override DetectorType DetectorType {
            get { return DetectorType.FPD; }
        }

        /// <summary>
        /// An FPD uses air and hydrogen but no makeup gas.
        /// </summary>
        public override bool UseAir {
            get { return true; }
        }

        public override bool UseHydrogen {
            get { return true; }
        }

        public override bool UseMakeupGas {
            get { return false; }
        }

        /// <summary>
        /// The base temperature is written here, gated by TemperatureEnable, instead of through the
        /// base temperature helper. The cell temperature follows the same pattern with its own
        /// enable. Flow lines and then signal lines close the summary.
        /// </summary>
        public override void AppendMethodText(IList<string> list, Location location) {
            HermesMethod.AddMethodLabel(list, string.Format(Resources.Method_FPDMethod, location.ToStringMsg()));

            HermesMethod.AddMethodString(list, string.Format(
                Resources.Method_FlameOn, this.FlameOn.ToYesNo()));

            HermesMethod.AddMethodString(list, string.Format(
                Resources.Method_BaseTemperatureEnable, this.TemperatureEnable.ToOnOff()));

            if (this.TemperatureEnable) {
                HermesMethod.AddMethodString(list, string.Format(
                    Resources.Method_BaseTemperature, this.Temperature.Celsius));
            }

            HermesMethod.AddMethodString(list, string.Format(
                Resources.Method_FPDCellTemperatureEnable, this.CellTemperatureEnable.ToOnOff()));

            if (this.CellTemperatureEnable) {
                HermesMethod.AddMethodString(list, string.Format(
                    Resources.Method_FPDCellTemperature, this.CellTemperature.Celsius));
            }

            HermesMethod.AddMethodString(list, string.Format(
                Resources.Method_FPDIgnitionThreshold, this.IgnitionThreshold.NanoAmps));

            HermesMethod.AddMethodString(list, string.Format(
                Resources.Method_FPDPhotoMultiplierVoltage, this.PhotoMultiplierVoltage.Volts));

            this.AppendFlowMethodText(list, true, true, true);
            this.AppendSignalMethodText(list);
        }
    }
}
