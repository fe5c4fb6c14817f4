namespace Brimerel.GCMS.Hermes
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml;
    using System.Xml.Serialization;

    using Brimerel.GCMS.Data;
    using Brimerel.GCMS.Data.PhysicalQuantity;
    using Brimerel.GCMS.ExtensionMethods;
    using Brimerel.GCMS.GC;

    /// <summary>
    /// Used for serialize inlet method.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [XmlInclude(typeof(SSLMethod))]
    [XmlInclude(typeof(PTVMethod))]
    public abstract class InletMethod : ICarrierProgram, ICloneable
    {
        /// <summary>
        /// The Max carrier ramps
        /// </summary>
        public const int MaxCarrierRamps = 4;

        /// <summary>
        /// Inlet type
        /// </summary>
        public abstract InletType InletType { get; }

        /// <summary>
        /// Whether is splitless mode
        /// </summary>
        public abstract bool IsSplitless { get; }

        /// <summary>
        /// Whether is surge mode
        /// </summary>
        public abstract bool IsSurge { get; }

        /// <summary>
        /// Appends the readable report lines of this inlet, headed by a label that names the inlet
        /// and its location.
        /// </summary>
        public abstract void AppendMethodText(IList<string> list, Location location);

        /// <summary>
        /// Initializes a new instance of the <see cref="InletMethod"/> class.
        /// </summary>
        protected InletMethod()
        {
            this.InletSubtype = InletSubtype.Standard;
            this.TemperatureEnable = false;
            this.Temperature = DeviceInfo.Inlet.Temperature_Default;
            this.SurgePressure = DeviceInfo.Inlet.SurgePressure_Default;
            this.SurgeDuration = DeviceInfo.Inlet.SurgeDuration_Default;
            this.PurgeFlow = DeviceInfo.Inlet.PurgeFlow_Default;
            this.ConstantSeptumPurge = true;
            this.StopPurgeTime = DeviceInfo.Inlet.StopPurgeTime_Default;

            this.CarrierMode = CarrierMode.ConstantPressure;
            this.FlowEnable = false;
            this.PressureEnable = false;
            this.ConstantFlow = DeviceInfo.Carrier.CarrierFlow_Default;
            this.ConstantPressure = DeviceInfo.Carrier.CarrierPressure_Default;
            // Both ramp collections start empty here. Create adds the initial ramp entry.
            this.FlowRamps = new VolumeFlowRampCollection();
            this.PressureRamps = new PressureRampCollection();
            this.VacuumCompensation = false;
            this.GasSaverEnable = false;
            this.GasSaverFlow = DeviceInfo.Carrier.GasSaverFlow_Default;
            this.GasSaverTime = DeviceInfo.Carrier.GasSaverTime_Default;

            // Backflush and constant septum purge start switched on, while temperature, carrier
            // flow or pressure, gas saver and helium saving start switched off.
            this.BackflushEnable = true;
            this.BackflushStartTime = DeviceInfo.Inlet.BackflushStartTime_Default;
            this.BackflushUseCustomDuration = false;
            this.BackflushCustomDuration = DeviceInfo.Inlet.BackflushCustomDuration_Default;

            this.HeliumConservationEnable = false;
            this.HeliumConservationDelay = DeviceInfo.Inlet.HeliumConservationDelay_Default;
        }

        #region Common Properties

        /// <summary>
        /// Gets or sets the inlet subtype
        /// </summary>
        public InletSubtype InletSubtype { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether enable temperature or not.
        /// </summary>
        public bool TemperatureEnable { get; set; }

        /// <summary>
        /// Gets or sets the temperature.
        /// </summary>
        public Temperature Temperature { get; set; }

        /// <summary>
        /// Gets or sets a value indicating surge pressure
        /// </summary>
        public Pressure SurgePressure { get; set; }

        /// <summary>
        /// Gets or sets the surge duration.
        /// </summary>
        [XmlIgnore]
        public TimeSpan SurgeDuration { get; set; }

        /// <summary>
        /// Gets or sets the purge flow.
        /// </summary>
        public VolumeFlow PurgeFlow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether constant septum purge
        /// </summary>
        public bool ConstantSeptumPurge { get; set; }

        /// <summary>
        /// Gets or sets the stop purge time.
        /// </summary>
        [XmlIgnore]
        public TimeSpan StopPurgeTime { get; set; }

        /// <summary>
        /// Gets or sets the carrier flow mode.
        /// </summary>
        public CarrierMode CarrierMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether enable flow or not.
        /// </summary>
        public bool FlowEnable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether enable pressure or not.
        /// </summary>
        public bool PressureEnable { get; set; }

        /// <summary>
        /// Gets or sets the constant carrier flow.
        /// </summary>
        public VolumeFlow ConstantFlow { get; set; }

        /// <summary>
        /// Gets or sets the constant carrier pressure.
        /// </summary>
        public Pressure ConstantPressure { get; set; }

        /// <summary>
        /// Gets or sets the flow ramps.
        /// </summary>
        public VolumeFlowRampCollection FlowRamps { get; set; }

        /// <summary>
        /// Gets or sets the pressure ramps.
        /// </summary>
        public PressureRampCollection PressureRamps { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether vacuum compensation.
        /// </summary>
        public bool VacuumCompensation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether gas saver enable.
        /// </summary>
        public bool GasSaverEnable { get; set; }

        /// <summary>
        /// Gets or sets the gas saver flow.
        /// </summary>
        public VolumeFlow GasSaverFlow { get; set; }

        /// <summary>
        /// Gets or sets the gas saver time.
        /// </summary>
        [XmlIgnore]
        public TimeSpan GasSaverTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether enable back flush or not.
        /// </summary>
        public bool BackflushEnable { get; set; }

        /// <summary>
        /// Gets or sets the back flush start time.
        /// </summary>
        [XmlIgnore]
        public TimeSpan BackflushStartTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether use custom back flush
        /// </summary>
        public bool BackflushUseCustomDuration { get; set; }

        /// <summary>
        /// Gets or sets the custom back flush duration.
        /// </summary>
        [XmlIgnore]
        public TimeSpan BackflushCustomDuration { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether enable helium conservation or not.
        /// </summary>
        public bool HeliumConservationEnable { get; set; }

        /// <summary>
        /// Gets or sets the helium conservation delay.
        /// </summary>
        [XmlIgnore]
        public TimeSpan HeliumConservationDelay { get; set; }
        #endregion

        #region XmlElement for DataType
        /// <summary>
        /// Gets or sets the surge durations_ XML.
        /// </summary>
        [XmlElement(ElementName = "SurgeDuration", DataType = "duration")]
        public string SurgeDuration_Xml
        {
            // TimeSpan properties are marked XmlIgnore and are stored through these string
            // properties as xs:duration text. For example, 1.5 minutes is written as "PT1M30S".
            get
            {
                return XmlConvert.ToString(this.SurgeDuration);
            }

            set
            {
                // Text that is not a valid xs:duration makes XmlConvert throw a FormatException
                // while the method file is read.
                this.SurgeDuration = XmlConvert.ToTimeSpan(value);
            }
        }

        /// <summary>
        /// Gets or sets the stop purge time_ XML.
        /// </summary>
        [XmlElement(ElementName = "StopPurgeTime", DataType = "duration")]
        public string StopPurgeTime_Xml
        {
            get
            {
                return XmlConvert.ToString(this.StopPurgeTime);
            }

            set
            {
                this.StopPurgeTime = XmlConvert.ToTimeSpan(value);
            }
        }

        /// <summary>
        /// Gets or sets the gas saver time_ XML.
        /// </summary>
        [XmlElement(ElementName = "GasSaverTime", DataType = "duration")]
        public string GasSaverTime_Xml
        {
            get
            {
                return XmlConvert.ToString(this.GasSaverTime);
            }

            set
            {
                this.GasSaverTime = XmlConvert.ToTimeSpan(value);
            }
        }

        /// <summary>
        /// Gets or sets the back flush start time_ XML.
        /// </summary>
        [XmlElement(ElementName = "BackflushStartTime", DataType = "duration")]
        public string BackflushStartTime_Xml
        {
            get
            {
                return XmlConvert.ToString(this.BackflushStartTime);
            }

            set
            {
                this.BackflushStartTime = XmlConvert.ToTimeSpan(value);
            }
        }

        /// <summary>
        /// Gets or sets the custom back flush duration_ XML.
        /// </summary>
        [XmlElement(ElementName = "BackflushCustomDuration", DataType = "duration")]
        public string CustomBackflushDuration_Xml
        {
            // The element name "BackflushCustomDuration" differs from this property name. Existing
            // files are read by the element name, so it must not change.
            get
            {
                return XmlConvert.ToString(this.BackflushCustomDuration);
            }

            set
            {
                this.BackflushCustomDuration = XmlConvert.ToTimeSpan(value);
            }
        }

        /// <summary>
        /// Gets or sets the helium conservation delay_ XML.
        /// </summary>
        [XmlElement(ElementName = "HeliumConservationDelay", DataType = "duration")]
        public string HeliumConservationDelay_Xml
        {
            get
            {
                return XmlConvert.ToString(this.HeliumConservationDelay);
            }

            set
            {
                this.HeliumConservationDelay = XmlConvert.ToTimeSpan(value);
            }
        }
        #endregion

        /// <summary>
        /// Gets a value indicating whether carrier flow mode. It is true if carrier mode is ConstantFlow or ProgrammedFlow.
        /// </summary>
        public bool IsCarrierFlowMode
        {
            get
            {
                // True for both flow-controlled modes, so IsCarrierOn reads FlowEnable for these
                // modes and PressureEnable for all others.
                return (this.CarrierMode == CarrierMode.ConstantFlow)
                    || (this.CarrierMode == CarrierMode.ProgrammedFlow);
            }
        }

        /// <summary>
        /// Gets a value indicating whether carrier program mode. It is true if carrier mode is ProgrammedFlow or ProgrammedPressure.
        /// </summary>
        public bool IsCarrierProgramMode
        {
            get
            {
                // True for both ramped modes, where the ramp collections apply instead of
                // ConstantFlow or ConstantPressure.
                return (this.CarrierMode == CarrierMode.ProgrammedFlow)
                    || (this.CarrierMode == CarrierMode.ProgrammedPressure);
            }
        }

        /// <summary>
        /// Gets a value indicating whether carrier is turned on.
        /// </summary>
        public bool IsCarrierOn
        {
            get
            {
                // An inlet of type UnDefined always counts as off, whatever the enable flags say.
                if (this.InletType == InletType.UnDefined)
                {
                    return false;
                }

                // Flow modes read only FlowEnable, and pressure modes read only PressureEnable.
                // The other flag is ignored even if it is set.
                return this.IsCarrierFlowMode ? this.FlowEnable : this.PressureEnable;
            }
        }

        /// <summary>
        /// Create inlet method instance by information in inlet configuration.
        /// </summary>
        /// <param name="config">
        /// Inlet configuration
        /// </param>
        /// <returns>
        /// inlet method instance.
        /// </returns>
        public static InletMethod Create(HermesConfig.InletConfig config)
        {
            InletMethod method;
            // Only SSL and PTV have method classes, so any other inlet type, including UnDefined,
            // returns null. Callers must handle a null result.
            switch (config.InletType)
            {
                case InletType.SSL:
                    // The subtype is passed through so the SSL constructor can pick the
                    // subtype-specific temperature default.
                    method = new SSLMethod(config.InletSubtype);
                    break;
                case InletType.PTV:
                    method = new PTVMethod();
                    break;
                default:
                    method = null;
                    break;
            }

            if (method != null)
            {
                // Each collection is seeded with one zero-rate ramp so that entry 0 exists as the
                // initial setpoint and hold. Both collections are seeded so either programmed mode
                // has a start value after the carrier mode changes. The constructor leaves both
                // collections empty, so only methods built here get this entry.
                method.FlowRamps.Add(new VolumeFlowRamp(VolumeFlowRate.Zero, DeviceInfo.Carrier.CarrierFlow_Default, DeviceInfo.Carrier.HoldTime_Default));
                method.PressureRamps.Add(new PressureRamp(PressureRate.Zero, DeviceInfo.Carrier.CarrierPressure_Default, DeviceInfo.Carrier.HoldTime_Default));
            }

            return method;
        }

        protected void AppendTemperatureMethodText(IList<string> list)
        {
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_TemperatureEnable, this.TemperatureEnable.ToOnOff()));
            // The setpoint is printed only when heating is on. The off state is shown by the
            // enable line alone.
            if (this.TemperatureEnable)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_Temperature, this.Temperature.Celsius));
            }
        }

        protected void AppendSurgeMethodText(IList<string> list)
        {
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_SurgePressure, this.SurgePressure.KPA));
            // Durations are printed as minutes, for example 90 seconds prints as 1.5.
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_SurgeDuration, this.SurgeDuration.TotalMinutes));
        }

        protected void AppendPurgeMethodText(IList<string> list)
        {
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_PurgeFlow, this.PurgeFlow.MilPerMinute));
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_ConstantSeptumPurge, this.ConstantSeptumPurge.ToOnOff()));
            // The stop purge time only applies when the septum purge is not constant, so it is
            // printed only in that case.
            if (!this.ConstantSeptumPurge)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_StopPurgeTime, this.StopPurgeTime.TotalMinutes));
            }
        }

        protected void AppendCarrierMethodText(IList<string> list)
        {
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierMode, this.CarrierMode.ToStringMsg()));

            // Each mode prints only its own enable flag and setpoints. Vacuum compensation and gas
            // saver follow for every mode.
            switch (this.CarrierMode)
            {
                case CarrierMode.ConstantFlow:
                    HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierFlowEnable, this.FlowEnable.ToOnOff()));

                    if (this.FlowEnable)
                    {
                        HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierFlow, this.ConstantFlow.MilPerMinute));
                    }

                    break;

                case CarrierMode.ConstantPressure:
                    HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierPressureEnable, this.PressureEnable.ToOnOff()));

                    if (this.PressureEnable)
                    {
                        HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierPressure, this.ConstantPressure.KPA));
                    }

                    break;

                case CarrierMode.ProgrammedFlow:
                    HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierFlowEnable, this.FlowEnable.ToOnOff()));

                    if (this.FlowEnable)
                    {
                        // Ramp 0 holds the initial setpoint and initial hold time, and its rate is
                        // not printed. The collection must hold at least one ramp whenever the
                        // mode is ProgrammedFlow and FlowEnable is true, or this index throws.
                        HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierInitialFlow, this.FlowRamps[0].FinalValue.MilPerMinute));
                        HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierInitialHoldTime, this.FlowRamps[0].HoldTime.TotalMinutes));
                        // Ramps from index 1 on are the real ramps, and the index is printed as
                        // the ramp number, so the first real ramp reads as ramp 1.
                        for (int i = 1; i < this.FlowRamps.Count; i++)
                        {
                            HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierRampRateFlow, i, this.FlowRamps[i].Rate.PerMinute.MilPerMinute), 2);
                            HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierRampFlow, i, this.FlowRamps[i].FinalValue.MilPerMinute), 2);
                            HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierRampHoldTime, i, this.FlowRamps[i].HoldTime.TotalMinutes), 2);
                        }
                    }

                    break;

                case CarrierMode.ProgrammedPressure:
                    HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierPressureEnable, this.PressureEnable.ToOnOff()));

                    if (this.PressureEnable)
                    {
                        // Ramp 0 holds the initial pressure and initial hold. The collection must
                        // not be empty in ProgrammedPressure mode with PressureEnable set, or this
                        // index throws.
                        HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierInitialPressure, this.PressureRamps[0].FinalValue.KPA));
                        HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierInitialHoldTime, this.PressureRamps[0].HoldTime.TotalMinutes));
                        for (int i = 1; i < this.PressureRamps.Count; i++)
                        {
                            HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierRampRatePressure, i, this.PressureRamps[i].Rate.PerMinute.KPA), 2);
                            HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierRampPressure, i, this.PressureRamps[i].FinalValue.KPA), 2);
                            HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierRampHoldTime, i, this.PressureRamps[i].HoldTime.TotalMinutes), 2);
                        }
                    }

                    break;
            }

            HermesMethod.AddMethodString(list, string.Format(Resources.Method_VacuumCompensation, this.VacuumCompensation.ToOnOff()));
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierGasSaverEnable, this.GasSaverEnable.ToOnOff()));
            // The gas saver flow and time are printed only while the gas saver is enabled.
            if (this.GasSaverEnable)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierGasSaverFlow, this.GasSaverFlow.MilPerMinute));
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_CarrierGasSaverTime, this.GasSaverTime.TotalMinutes));
            }
        }

        protected void AppendBackflushMethodText(IList<string> list)
        {
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_BackflushEnable, this.BackflushEnable.ToOnOff()));
            // The start time and duration are printed only while backflush is enabled.
            if (this.BackflushEnable)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_BackflushStartTime, this.BackflushStartTime.TotalMinutes));
                // The duration argument is a string because it is either the custom minutes with
                // two decimals, for example 2.5 gives "2.50", or the resource text that stands for
                // the whole GC run time.
                string duration = this.BackflushUseCustomDuration ? this.BackflushCustomDuration.TotalMinutes.ToString("F2") : Resources.Backflush_DurationGCRunTime;
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_BackflushDuration, duration));
            }
        }

        protected void AppendHeliumConservationMethodText(IList<string> list)
        {
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_HeliumConservationEnable, this.HeliumConservationEnable.ToOnOff()));
            // The delay is printed only while helium saving is enabled.
            if (this.HeliumConservationEnable)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_HeliumConservationDelay, this.HeliumConservationDelay.TotalMinutes));
            }
        }

        /// <summary>
        /// Same as MemberwiseClone, exception couple of fields that require deep copy.
        /// </summary>
        /// <returns>
        /// Clone as object
        /// </returns>
        public virtual object Clone()
        {
            // MemberwiseClone copies the references to the ramp collections, so both collections
            // are replaced by their own clones. Without this, editing ramps on the copy would also
            // change the source.
            var result = (InletMethod)this.MemberwiseClone();
            result.PressureRamps = (PressureRampCollection)this.PressureRamps.Clone();
            result.FlowRamps = (VolumeFlowRampCollection)this.FlowRamps.Clone();
            return result;
        }
    }

    /// <summary>
    /// Specific class for SSL inlet.
    /// </summary>
    public sealed class SSLMethod : InletMethod
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object when reading
        /// a method file. It builds a Standard inlet, and the values read from the file then
        /// overwrite the defaults.
        /// </summary>
        public SSLMethod()
            : this(InletSubtype.Standard)
        {
        }

        public SSLMethod(InletSubtype subType)
        {
            this.InletSubtype = subType;
            // The base constructor has already run and set Temperature to the generic inlet
            // default, so this line replaces it with the SSL default, or the GSV default for the
            // gas sampling valve subtype. Moving this assignment into the base constructor would
            // lose the subtype choice.
            this.Temperature = (subType == InletSubtype.GasSamplingValve) ? DeviceInfo.SSL.GSVTemperature_Default : DeviceInfo.SSL.Temperature_Default;
            this.SplitMode = SSLMode.Split;
            this.SplitFlowEnable = true;
            this.SplitFlow = DeviceInfo.SSL.SplitFlow_Default;
            // The split ratio default is set directly here and is not taken from DeviceInfo like
            // the other defaults.
            this.SplitRatio = 10;
            this.SplitlessTime = DeviceInfo.SSL.SplitlessTime_Default;
            this.GSVStartTime = DeviceInfo.SSL.GSVStartTime_Default;
            this.GSVDuration = DeviceInfo.SSL.GSVDuration_Default;
        }
        #region SSL specific part

        public override InletType InletType
        {
            get { return InletType.SSL; }
        }

        /// <summary>
        /// Gets or sets the SSL split mode.
        /// </summary>
        public SSLMode SplitMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether enable split flow.
        /// </summary>
        public bool SplitFlowEnable { get; set; }

        /// <summary>
        /// Gets or sets the split flow.
        /// </summary>
        public VolumeFlow SplitFlow { get; set; }

        /// <summary>
        /// Gets or sets the split ratio.
        /// </summary>
        public double SplitRatio { get; set; }

        /// <summary>
        /// Gets or sets the splitless time.
        /// </summary>
        [XmlIgnore]
        public TimeSpan SplitlessTime { get; set; }

        /// <summary>
        /// Gets or sets the start time of GSV.
        /// </summary>
        [XmlIgnore]
        public TimeSpan GSVStartTime { get; set; }

        /// <summary>
        /// Gets or sets the duration of GSV.
        /// </summary>
        [XmlIgnore]
        public TimeSpan GSVDuration { get; set; }

        /// <summary>
        /// Gets or sets the splitless time_ XML.
        /// </summary>
        [XmlElement(ElementName = "SplitlessTime", DataType = "duration")]
        public string SplitlessTime_Xml
        {
            get
            {
                return XmlConvert.ToString(this.SplitlessTime);
            }

            set
            {
                this.SplitlessTime = XmlConvert.ToTimeSpan(value);
            }
        }

        /// <summary>
        /// Gets or sets the GSV start time_ XML.
        /// </summary>
        [XmlElement(ElementName = "GSVStartTime", DataType = "duration")]
        public string GSVStartTime_Xml
        {
            get
            {
                return XmlConvert.ToString(this.GSVStartTime);
            }

            set
            {
                this.GSVStartTime = XmlConvert.ToTimeSpan(value);
            }
        }

        /// <summary>
        /// Gets or sets the GSV duration_ XML.
        /// </summary>
        [XmlElement(ElementName = "GSVDuration", DataType = "duration")]
        public string GSVDuration_Xml
        {
            get
            {
                return XmlConvert.ToString(this.GSVDuration);
            }

            set
            {
                this.GSVDuration = XmlConvert.ToTimeSpan(value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether is splitless mode
        /// </summary>
        public override bool IsSplitless
        {
            get
            {
                // Every mode other than Split counts as splitless, including SplitlessWithSurge. A
                // surge method therefore also prints the splitless time line.
                return this.SplitMode != SSLMode.Split;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is surge mode
        /// </summary>
        public override bool IsSurge
        {
            get
            {
                return this.SplitMode == SSLMode.SplitlessWithSurge;
            }
        }

        #endregion

        public override void AppendMethodText(IList<string> list, Location location)
        {
            // The displayed inlet name depends on both the type and the subtype.
            string inletName = DeviceInfo.Inlet.GetName(this.InletType, this.InletSubtype);
            HermesMethod.AddMethodLabel(list, string.Format(Resources.Method_SSLMethod, inletName, location.ToStringMsg()));

            // The mode line comes first, followed by the temperature and split flow lines, then
            // the lines that depend on the mode and subtype.
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_SSLMode, this.SplitMode.ToStringMsg()));
            this.AppendTemperatureMethodText(list);
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_SplitFlowEnable, this.SplitFlowEnable.ToOnOff()));
            if (this.SplitFlowEnable)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_SplitFlow, this.SplitFlow.MilPerMinute));
            }

            // Applies to both splitless modes.
            if (this.IsSplitless)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_SplitlessTime, this.SplitlessTime.TotalMinutes));
            }

            // Only SplitlessWithSurge adds the surge pressure and duration.
            if (this.IsSurge)
            {
                this.AppendSurgeMethodText(list);
            }

            // A gas sampling valve inlet reports its valve start time and duration instead of the
            // purge settings.
            if (this.InletSubtype == InletSubtype.GasSamplingValve)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_GSVStartTime, this.GSVStartTime.TotalMinutes));
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_GSVDuration, this.GSVDuration.TotalMinutes));
            }
            else
            {
                this.AppendPurgeMethodText(list);
            }

            this.AppendCarrierMethodText(list);
            // Only HeliumConserving inlets report helium saving, and only Standard inlets report
            // backflush. A GasSamplingValve inlet reports neither section.
            if (this.InletSubtype == InletSubtype.HeliumConserving)
            {
                this.AppendHeliumConservationMethodText(list);
            }
            else if (this.InletSubtype == InletSubtype.Standard)
            {
                this.AppendBackflushMethodText(list);
            }
        }
    }
}
