/*
 * Holds the auxiliary part of an instrument method: aux control heater zones, valve oven zones and
 * two modules of aux carrier channels. Each section is stored as a fixed-length array, or as null
 * when the section is absent. The Has* properties count an array as present only when it has the
 * exact length the config constants require, and MatchesConfig, AdjustToConfig and
 * AppendMethodText all rely on that test. AdjustToConfig brings the arrays in line with a
 * HermesConfig, and AppendMethodText writes a readable summary line by line, passing each carrier
 * to Carrier.AppendMethodText. Clone copies the arrays so that a clone can be edited without
 * changing the source.
 */
namespace Brimerel.GCMS.Hermes {
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Brimerel.GCMS.Data;
    using Brimerel.GCMS.Data.PhysicalQuantity;
    using Brimerel.GCMS.ExtensionMethods;
    using Brimerel.GCMS.GC;

    public sealed class AuxMethod : ICloneable {
        public const int MaxCarrierRamps = 4;

        /// <summary>
        /// Leaves every section absent, so all four Has* properties report false until the arrays
        /// are assigned, for example by AdjustToConfig.
        /// </summary>
        public AuxMethod() {
            this.TemperatureZone = null;
            this.ValveOvenZone = null;
            this.Carrier1 = null;
            this.Carrier2 = null;
        }

        /// <summary>
        /// A null config leaves every array at its default of null, which gives the same result as
        /// the parameterless constructor. Otherwise each section the config enables is filled with
        /// default contents.
        /// </summary>
        public AuxMethod(HermesConfig config) {
            if (config == null) {
                return;
            }

            this.AdjustToConfig(config);
        }

        public AuxZone<Temperature>[] TemperatureZone { get; set; }

        public AuxZone<Temperature>[] ValveOvenZone { get; set; }

        public Carrier[] Carrier1 { get; set; }

        public Carrier[] Carrier2 { get; set; }

        /// <summary>
        /// Present only when the array is non-null and exactly NumAuxControlHeaters long. An array
        /// of any other length counts as absent, so AdjustToConfig replaces it and AppendMethodText
        /// skips it.
        /// </summary>
        public bool HasAuxControlHeater {
            get { return this.TemperatureZone != null && this.TemperatureZone.Length == HermesConfig.NumAuxControlHeaters; }
        }

        public bool HasValveOvenHeater {
            get { return this.ValveOvenZone != null && this.ValveOvenZone.Length == HermesConfig.NumValveOvenHeaters; }
        }

        /// <summary>
        /// Both carrier modules are tested against the same per-module length,
        /// NumAuxCarriersPerModule; MatchesConfig compares this one with
        /// config.HasAuxCarrierModule1.
        /// </summary>
        public bool HasAuxCarrier1 {
            get { return this.Carrier1 != null && this.Carrier1.Length == HermesConfig.NumAuxCarriersPerModule; }
        }

        public bool HasAuxCarrier2 {
            get { return this.Carrier2 != null && this.Carrier2.Length == HermesConfig.NumAuxCarriersPerModule; }
        }

        public void AppendMethodText(IList<string> list) {
            // When no section is present nothing is written, not even the heading label.
            if (!(this.HasAuxControlHeater || this.HasValveOvenHeater || this.HasAuxCarrier1 || this.HasAuxCarrier2)) {
                return;
            }

            HermesMethod.AddMethodLabel(list, Resources.Method_AuxMethod);

            if (this.HasAuxControlHeater) {
                for (int i = 0; i < HermesConfig.NumAuxControlHeaters; i++) {
                    HermesMethod.AddMethodString(list, string.Format(
                        Resources.Method_AuxControlTempEnable, i + 1, this.TemperatureZone[i].Enable.ToOnOff()));

                    // A disabled zone prints only its on/off line, and the setpoint line follows
                    // only when the zone is enabled. Zone labels are the 1-based array index.
                    if (this.TemperatureZone[i].Enable) {
                        HermesMethod.AddMethodString(list, string.Format(
                            Resources.Method_AuxControlTempValue, i + 1, this.TemperatureZone[i].Value.Celsius));
                    }
                }
            }

            if (this.HasValveOvenHeater) {
                for (int i = 0; i < HermesConfig.NumValveOvenHeaters; i++) {
                    HermesMethod.AddMethodString(list, string.Format(
                        Resources.Method_ValveOvenTempEnable, i + 1, this.ValveOvenZone[i].Enable.ToOnOff()));

                    if (this.ValveOvenZone[i].Enable) {
                        HermesMethod.AddMethodString(list, string.Format(
                            Resources.Method_ValveOvenTempValue, i + 1, this.ValveOvenZone[i].Value.Celsius));
                    }
                }
            }

            // Module index 0 reads Carrier1 and its flag, and every other index reads Carrier2. An
            // absent module adds no lines, but the numbering below still reserves its range.
            for (int m = 0; m < HermesConfig.NumAuxCarrierModules; m++) {
                bool hasAuxCarrier = m == 0 ? this.HasAuxCarrier1 : this.HasAuxCarrier2;

                if (hasAuxCarrier) {
                    Carrier[] carriers = m == 0 ? this.Carrier1 : this.Carrier2;

                    for (int n = 0; n < HermesConfig.NumAuxCarriersPerModule; n++) {
                        // Carriers are numbered across both modules. For example, module 2 (m = 1)
                        // with n = 0 gives carrierIndex = 3, labelled "4". So module 2 shows 4–6 even when
                        // module 1 is absent.
                        int carrierIndex = (m * HermesConfig.NumAuxCarriersPerModule) + n;
                        HermesMethod.AddMethodString(list, string.Format(
                            Resources.Method_AuxCarrierMethod, carrierIndex + 1));
                        // Each carrier appends its own mode and setpoint lines directly after its
                        // numbered heading.
                        carriers[n].AppendMethodText(list);
                    }
                }
            }
        }

        /// <summary>
        /// Compares presence section by section in a fixed order and reports only the first
        /// difference: aux temperature, then valve oven, then both carrier modules together as a
        /// single AuxCarrier mismatch. Presence follows the Has* rules, so a wrong-length array
        /// mismatches a config that enables that section. On success, mismatch stays None.
        /// </summary>
        internal bool MatchesConfig(HermesConfig config, out ConfigMismatch mismatch) {
            mismatch = ConfigMismatch.None;

            if (this.HasAuxControlHeater != config.HasAuxControlHeater) {
                mismatch = ConfigMismatch.AuxTemperature;
                return false;
            }

            if (this.HasValveOvenHeater != config.HasValveOvenHeater) {
                mismatch = ConfigMismatch.ValveOven;
                return false;
            }

            if (this.HasAuxCarrier1 != config.HasAuxCarrierModule1 ||
                this.HasAuxCarrier2 != config.HasAuxCarrierModule2) {
                mismatch = ConfigMismatch.AuxCarrier;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adjusts presence only. Sections the config lacks are set to null. Sections the config
        /// has but this method lacks, whether null or the wrong length, are rebuilt with defaults.
        /// Correctly sized sections keep their current values. For example, a config with both
        /// heater kinds and only carrier module 2 keeps or creates both zone arrays, sets Carrier1
        /// to null and keeps or creates Carrier2. Afterwards MatchesConfig against the same config
        /// returns true.
        /// </summary>
        internal void AdjustToConfig(HermesConfig config) {
            // Look for a mismatch on aux control temperature
            if (!config.HasAuxControlHeater) {
                this.TemperatureZone = null;
            } else if (!this.HasAuxControlHeater) {
                this.TemperatureZone = new AuxZone<Temperature>[HermesConfig.NumAuxControlHeaters];
                for (int i = 0; i < HermesConfig.NumAuxControlHeaters; i++) {
                    // New zones start disabled at the device default temperature, so adding the
                    // section leaves every zone off.
                    this.TemperatureZone[i] = new AuxZone<Temperature>(false, DeviceInfo.AuxControl.Temperature_Default);
                }
            }

            // Look for a mismatch on valve oven temperature
            if (!config.HasValveOvenHeater) {
                this.ValveOvenZone = null;
            } else if (!this.HasValveOvenHeater) {
                this.ValveOvenZone = new AuxZone<Temperature>[HermesConfig.NumValveOvenHeaters];
                for (int i = 0; i < HermesConfig.NumValveOvenHeaters; i++) {
                    // Valve oven zones follow the same rule: disabled, at the valve oven default
                    // temperature.
                    this.ValveOvenZone[i] = new AuxZone<Temperature>(false, DeviceInfo.ValveOven.Temperature_Default);
                }
            }

            // Look for a mismatch on aux carrier
            if (!config.HasAuxCarrierModule1) {
                this.Carrier1 = null;
            } else if (!this.HasAuxCarrier1) {
                this.Carrier1 = new Carrier[HermesConfig.NumAuxCarriersPerModule];
                for (int i = 0; i < HermesConfig.NumAuxCarriersPerModule; i++) {
                    // New carriers are built with default ramps, so each already has the entry 0
                    // ramp that the programmed modes read as their initial value.
                    this.Carrier1[i] = new Carrier(true);
                }
            }

            if (!config.HasAuxCarrierModule2) {
                this.Carrier2 = null;
            } else if (!this.HasAuxCarrier2) {
                this.Carrier2 = new Carrier[HermesConfig.NumAuxCarriersPerModule];
                for (int i = 0; i < HermesConfig.NumAuxCarriersPerModule; i++) {
                    this.Carrier2[i] = new Carrier(true);
                }
            }
        }

        /// <summary>
        /// MemberwiseClone alone would leave the clone sharing the arrays with this instance, so
        /// each non-null array is replaced by a copy. The zone arrays can use Array.Clone because
        /// AuxZone is a struct, so its elements are copied by value. The carrier arrays are rebuilt
        /// element by element because Carrier is a class and each instance must be cloned
        /// separately. Null arrays stay null in the clone.
        /// </summary>
        public object Clone() {
            AuxMethod clone = (AuxMethod)this.MemberwiseClone();

            if (this.TemperatureZone != null) {
                clone.TemperatureZone = (AuxZone<Temperature>[])this.TemperatureZone.Clone();
            }

            if (this.ValveOvenZone != null) {
                clone.ValveOvenZone = (AuxZone<Temperature>[])this.ValveOvenZone.Clone();
            }

            if (this.Carrier1 != null) {
                clone.Carrier1 = new Carrier[this.Carrier1.Length];
                for (int i = 0; i < this.Carrier1.Length; i++) {
                    clone.Carrier1[i] = (Carrier)this.Carrier1[i].Clone();
                }
            }

            if (this.Carrier2 != null) {
                clone.Carrier2 = new Carrier[this.Carrier2.Length];
                for (int i = 0; i < this.Carrier2.Length; i++) {
                    clone.Carrier2[i] = (Carrier)this.Carrier2[i].Clone();
                }
            }

            return clone;
        }

        /// <summary>
        /// Pairs an on/off flag with a setpoint of type T. Because it is a struct, copying a zone
        /// copies both fields.
        /// </summary>
        public struct AuxZone<T> where T : struct {
            public AuxZone(bool enable, T value)
                : this() {
                this.Enable = enable;
                this.Value = value;
            }

            /// <summary>
            /// XmlSerializer writes the flag as an attribute of the zone element rather than as a
            /// child element.
            /// </summary>
            [XmlAttribute]
            public bool Enable { get; set; }

            public T Value { get; set; }
        }

        /// <summary>
        /// One aux carrier channel. CarrierMode decides which settings apply: the constant modes
        /// use ConstantFlow or ConstantPressure, and the programmed modes use FlowRamps or
        /// PressureRamps. FlowEnable or PressureEnable gates the matching setting.
        /// </summary>
        public class Carrier : ICarrierProgram, ICloneable {
            public Carrier() : this(false) { }

            /// <summary>
            /// Starts in constant-pressure mode with both enables off. When addDefaultRamps is
            /// true, each collection gets one zero-rate ramp at the default setpoint and hold time;
            /// otherwise both collections start empty.
            /// </summary>
            public Carrier(bool addDefaultRamps) {
                this.CarrierMode = CarrierMode.ConstantPressure;
                this.FlowEnable = false;
                this.PressureEnable = false;

                this.ConstantFlow = DeviceInfo.Carrier.CarrierFlow_Default;
                this.ConstantPressure = DeviceInfo.Carrier.CarrierPressure_Default;

                this.FlowRamps = new VolumeFlowRampCollection();
                this.PressureRamps = new PressureRampCollection();

                if (addDefaultRamps) {
                    this.FlowRamps.Add(new VolumeFlowRamp(VolumeFlowRate.Zero, DeviceInfo.Carrier.CarrierFlow_Default, DeviceInfo.Carrier.HoldTime_Default));
                    this.PressureRamps.Add(new PressureRamp(PressureRate.Zero, DeviceInfo.Carrier.CarrierPressure_Default, DeviceInfo.Carrier.HoldTime_Default));
                }
            }

            public CarrierMode CarrierMode { get; set; }

            public bool FlowEnable { get; set; }

            public bool PressureEnable { get; set; }

            public VolumeFlow ConstantFlow { get; set; }

            public Pressure ConstantPressure { get; set; }

            public VolumeFlowRampCollection FlowRamps { get; set; }

            public PressureRampCollection PressureRamps { get; set; }

            /// <summary>
            /// True for the constant and programmed flow modes; both pressure modes give false.
            /// </summary>
            public bool IsFlowMode {
                get { return this.CarrierMode == CarrierMode.ConstantFlow || this.CarrierMode == CarrierMode.ProgrammedFlow; }
            }

            /// <summary>
            /// True for the programmed flow and programmed pressure modes; both constant modes give
            /// false.
            /// </summary>
            public bool IsProgramMode {
                get { return this.CarrierMode == CarrierMode.ProgrammedFlow || this.CarrierMode == CarrierMode.ProgrammedPressure; }
            }

            /// <summary>
            /// Writes the mode line, then only the lines the current mode uses; settings that
            /// belong to other modes are not shown. In the programmed modes, entry 0 of the ramp
            /// collection is printed as the initial value and hold time, and entries from 1 onward
            /// as numbered ramps. At least one ramp must therefore exist whenever the matching
            /// enable is on.
            /// </summary>
            internal void AppendMethodText(IList<string> list) {
                HermesMethod.AddMethodString(list, string.Format(
                    Resources.Method_CarrierMode, this.CarrierMode.ToStringMsg()), 2);

                switch (this.CarrierMode) {
                    case CarrierMode.ConstantFlow:
                        HermesMethod.AddMethodString(list, string.Format(
                            Resources.Method_CarrierFlowEnable, this.FlowEnable.ToOnOff()), 2);

                        if (this.FlowEnable) {
                            HermesMethod.AddMethodString(list, string.Format(
                                Resources.Method_CarrierFlow, this.ConstantFlow.MilPerMinute), 2);
                        }

                        break;

                    case CarrierMode.ConstantPressure:
                        HermesMethod.AddMethodString(list, string.Format(
                            Resources.Method_CarrierPressureEnable, this.PressureEnable.ToOnOff()), 2);

                        if (this.PressureEnable) {
                            HermesMethod.AddMethodString(list, string.Format(
                                Resources.Method_CarrierPressure, this.ConstantPressure.KPA), 2);
                        }

                        break;

                    case CarrierMode.ProgrammedFlow:
                        HermesMethod.AddMethodString(list, string.Format(
                            Resources.Method_CarrierFlowEnable, this.FlowEnable.ToOnOff()), 2);

                        if (this.FlowEnable) {
                            HermesMethod.AddMethodString(list, string.Format(
                                Resources.Method_CarrierInitialFlow, this.FlowRamps[0].FinalValue.MilPerMinute), 2);

                            HermesMethod.AddMethodString(list, string.Format(
                                Resources.Method_CarrierInitialHoldTime, this.FlowRamps[0].HoldTime.TotalMinutes), 2);

                            // Ramp numbering starts at 1 because entry 0 is the initial step. With
                            // three ramps, entry 0 gives the initial lines, and entries 1 and 2
                            // print as ramps 1 and 2, each with its rate, final flow and hold
                            // time.
                            for (int i = 1; i < this.FlowRamps.Count; i++) {
                                HermesMethod.AddMethodString(list, string.Format(
                                    Resources.Method_CarrierRampRateFlow, i, this.FlowRamps[i].Rate.PerMinute.MilPerMinute), 3);

                                HermesMethod.AddMethodString(list, string.Format(
                                    Resources.Method_CarrierRampFlow, i, this.FlowRamps[i].FinalValue.MilPerMinute), 3);

                                HermesMethod.AddMethodString(list, string.Format(
                                    Resources.Method_CarrierRampHoldTime, i, this.FlowRamps[i].HoldTime.TotalMinutes), 3);
                            }
                        }

                        break;

                    case CarrierMode.ProgrammedPressure:
                        HermesMethod.AddMethodString(list, string.Format(
                            Resources.Method_CarrierPressureEnable, this.PressureEnable.ToOnOff()), 2);

                        if (this.PressureEnable) {
                            HermesMethod.AddMethodString(list, string.Format(
                                Resources.Method_CarrierInitialPressure, this.PressureRamps[0].FinalValue.KPA), 2);

                            HermesMethod.AddMethodString(list, string.Format(
                                Resources.Method_CarrierInitialHoldTime, this.PressureRamps[0].HoldTime.TotalMinutes), 2);

                            // Pressure ramps follow the same numbering, printed in kPa.
                            for (int i = 1; i < this.PressureRamps.Count; i++) {
                                HermesMethod.AddMethodString(list, string.Format(
                                    Resources.Method_CarrierRampRatePressure, i, this.PressureRamps[i].Rate.PerMinute.KPA), 3);

                                HermesMethod.AddMethodString(list, string.Format(
                                    Resources.Method_CarrierRampPressure, i, this.PressureRamps[i].FinalValue.KPA), 3);

                                HermesMethod.AddMethodString(list, string.Format(
                                    Resources.Method_CarrierRampHoldTime, i, this.PressureRamps[i].HoldTime.TotalMinutes), 3);
                            }
                        }

                        break;
                }
            }

            /// <summary>
            /// Both ramp collections are replaced by their own clones, so adding or removing ramps
            /// on the clone does not change this carrier's collections.
            /// </summary>
            public object Clone() {
                Carrier clone = (Carrier)this.MemberwiseClone();

                clone.PressureRamps = (PressureRampCollection)this.PressureRamps.Clone();
                clone.FlowRamps = (VolumeFlowRampCollection)this.FlowRamps.Clone();

                return clone;
            }
        }
    }
}
