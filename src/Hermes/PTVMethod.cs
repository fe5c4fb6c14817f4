using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes
{
    /// <summary>
    /// A method that defines all settings for the Programmed Temperature Vaporizing Inlet
    /// </summary>
    [Serializable]
    public sealed class PTVMethod : InletMethod
    {
        #region --- Constructors ---

        /// <summary>
        /// Defaults describe a plain split injection at ratio 10. Cryo, the evaporation and
        /// cleaning phases, ramped pressure and both backflush flags all start off.
        /// </summary>
        public PTVMethod()
        {
            SplitMode = PTVMode.PTV_Split;

            SplitFlowEnable = true;
            SplitFlow = DeviceInfo.PTV.SplitFlow_Default;
            SplitRatio = 10.0;

            SplitlessTime = DeviceInfo.PTV.SplitlessTime_Default;

            CryogenicsEnable = false;
            CryogenicsCoolStage = PTVCryoCoolStage.PostRun;
            CryogenicsThreshold = DeviceInfo.PTV.CryoThreshold_Default;
            CryogenicsTimeout = DeviceInfo.PTV.CryoTimeout_Default;

            UseEvaporationPhase = false;
            UseCleaningPhase = false;
            UseRampedPressure = false;

            TransferTemperatureDelay = DeviceInfo.PTV.TransferTemperatureDelay_Default;

            PostCycleTemperatureMode = PTVPostCycleTempMode.Off;

            InjectPressure = DeviceInfo.PTV.InjectPressure_Default;
            InjectTime = DeviceInfo.PTV.InjectTime_Default;
            InjectFlow = DeviceInfo.PTV.InjectFlow_Default;
            InjectBackflush = false;

            EvapPressure = DeviceInfo.PTV.EvapPressure_Default;
            EvapRate = DeviceInfo.PTV.EvapTemperatureRate_Default;
            EvapTemperature = DeviceInfo.PTV.EvapTemperature_Default;
            EvapTime = DeviceInfo.PTV.EvapTime_Default;
            EvapFlow = DeviceInfo.PTV.EvapFlow_Default;

            TransferPressure = DeviceInfo.PTV.TransferPressure_Default;
            TransferRate = DeviceInfo.PTV.TransferTemperatureRate_Default;
            TransferTemperature = DeviceInfo.PTV.TransferTemperature_Default;
            TransferTime = DeviceInfo.PTV.TransferTime_Default;

            CleanRate = DeviceInfo.PTV.CleanTemperatureRate_Default;
            CleanTemperature = DeviceInfo.PTV.CleanTemperature_Default;
            CleanTime = DeviceInfo.PTV.CleanTime_Default;
            CleanFlow = DeviceInfo.PTV.CleanFlow_Default;
            CleanBackflush = false;
        }

        #endregion

        #region --- Properties ---

        public override InletType InletType
        {
            get { return InletType.PTV; }
        }

        /// <summary>
        /// The injection mode as defined by the <see cref="T:PTVMode"/> enumeration
        /// </summary>
        public PTVMode SplitMode { get; set; }

        /// <summary>
        /// set to true if split flow will be activated following the splitless time
        /// </summary>
        public bool SplitFlowEnable { get; set; }

        /// <summary>
        /// the split flow to be used
        /// </summary>
        public VolumeFlow SplitFlow { get; set; }

        /// <summary>
        /// the split ratio to be used
        /// </summary>
        public double SplitRatio { get; set; }

        /// <summary>
        /// Time until flow has to reach the Split Flow setpoint
        /// </summary>
        [XmlIgnore]
        public TimeSpan SplitlessTime { get; set; }

        /// <summary>
        /// Cryo Cool is turned on only if this is True
        /// </summary>
        public bool CryogenicsEnable { get; set; }

        /// <summary>
        /// Post Run turns CryoCool off together with LN2 and main oven
        /// </summary>
        public PTVCryoCoolStage CryogenicsCoolStage { get; set; }

        /// <summary>
        /// Cryo turns off if temperature is reached
        /// </summary>
        public Temperature CryogenicsThreshold { get; set; }

        /// <summary>
        /// Cryo turns off after timeout
        /// </summary>
        [XmlIgnore]
        public TimeSpan CryogenicsTimeout { get; set; }


        #region --- PTV Method parts ---

        /// <summary>
        /// Set true if the evaporation phase is to be used
        /// </summary>
        public bool UseEvaporationPhase { get; set; }

        /// <summary>
        /// Set true if the cleaning phase is to be used
        /// </summary>
        public bool UseCleaningPhase { get; set; }

        /// <summary>
        /// True if instead of split pressure injection pressure to be used
        /// </summary>
        public bool UseRampedPressure { get; set; }

        /// <summary>
        /// Time delay for starting the PTV temperature ramp
        /// </summary>
        [XmlIgnore]
        public TimeSpan TransferTemperatureDelay { get; set; }

        /// <summary>
        /// As defined by the <see cref="T:PTVPostCycleTempMode"/> enumeration
        /// </summary>
        public PTVPostCycleTempMode PostCycleTemperatureMode { get; set; }

        /// <summary>
        /// Pressure during the injection phase.
        /// </summary>
        public Pressure InjectPressure { get; set; }

        /// <summary>
        /// Hold time of the injection pressure
        /// </summary>
        [XmlIgnore]
        public TimeSpan InjectTime { get; set; }

        /// <summary>
        /// Purge flow during injection for split mode FS
        /// </summary>
        public VolumeFlow InjectFlow { get; set; }

        /// <summary>
        /// Backflush enable for injection state in a solvent vent or large volume injection
        /// </summary>
        public bool InjectBackflush { get; set; }

        /// <summary>
        /// For Split mode only: Evaporation pressure 
        /// </summary>
        public Pressure EvapPressure { get; set; }

        /// <summary>
        /// The temperature ramp rate used for evaporation phase
        /// </summary>
        public TemperatureRate EvapRate { get; set; }

        /// <summary>
        /// A target setpoint for evaporating sample molecules (and the nominal temperature of the transfer stage)
        /// </summary>
        public Temperature EvapTemperature { get; set; }

        /// <summary>
        /// Hold time for Phase 1
        /// </summary>
        [XmlIgnore]
        public TimeSpan EvapTime { get; set; }

        /// <summary>
        /// In Split mode: minimum purge flow
        /// </summary>
        public VolumeFlow EvapFlow { get; set; }

        /// <summary>
        /// For Split mode only: transfer pressure
        /// </summary>
        public Pressure TransferPressure { get; set; }

        /// <summary>
        /// Ramp rate for temperature ramp
        /// </summary>
        public TemperatureRate TransferRate { get; set; }

        /// <summary>
        /// Final temperature of the transfer phase
        /// </summary>
        public Temperature TransferTemperature { get; set; }

        /// <summary>
        /// Hold time of Transfer phase
        /// </summary>
        [XmlIgnore]
        public TimeSpan TransferTime { get; set; }

        /// <summary>
        /// Cleaning temperature ramp
        /// </summary>
        public TemperatureRate CleanRate { get; set; }

        /// <summary>
        /// Temperature target for the cleaning phase
        /// </summary>
        public Temperature CleanTemperature { get; set; }

        /// <summary>
        /// Hold time of the cleaning phase.
        /// </summary>
        [XmlIgnore]
        public TimeSpan CleanTime { get; set; }

        /// <summary>
        /// Purge flow during clean phase
        /// </summary>
        public VolumeFlow CleanFlow { get; set; }

        /// <summary>
        /// Backflush enable for cleaning state in a solvent vent or large volume injection
        /// </summary>
        public bool CleanBackflush { get; set; }

        #endregion

        #region --- XML serialization artifacts

        /// <summary>
        /// XmlSerializer cannot write a TimeSpan as xs:duration, so each TimeSpan property is
        /// XmlIgnore'd and carried by a string proxy under the same element name. For example, 90 s
        /// is written as "PT1M30S". Text that is not a valid duration makes XmlConvert.ToTimeSpan
        /// throw a FormatException while reading.
        /// </summary>
        [XmlElement(ElementName = "SplitlessTime", DataType = "duration")]
        public string SplitlessTime_Xml
        {
            get { return XmlConvert.ToString(SplitlessTime); }
            set { SplitlessTime = XmlConvert.ToTimeSpan(value); }
        }

        [XmlElement(ElementName = "CryogenicsTimeout", DataType = "duration")]
        public string CryogenicsTimeout_Xml
        {
            get { return XmlConvert.ToString(CryogenicsTimeout); }
            set { CryogenicsTimeout = XmlConvert.ToTimeSpan(value); }
        }

        [XmlElement(ElementName = "TransferTemperatureDelay", DataType = "duration")]
        public string TransferTemperatureDelay_Xml
        {
            get { return XmlConvert.ToString(TransferTemperatureDelay); }
            set { TransferTemperatureDelay = XmlConvert.ToTimeSpan(value); }
        }

        [XmlElement(ElementName = "InjectTime", DataType = "duration")]
        public string InjectTime_Xml
        {
            get { return XmlConvert.ToString(InjectTime); }
            set { InjectTime = XmlConvert.ToTimeSpan(value); }
        }

        [XmlElement(ElementName = "EvapTime", DataType = "duration")]
        public string EvapTime_Xml
        {
            get { return XmlConvert.ToString(EvapTime); }
            set { EvapTime = XmlConvert.ToTimeSpan(value); }
        }

        [XmlElement(ElementName = "TransferTime", DataType = "duration")]
        public string TransferTime_Xml
        {
            get { return XmlConvert.ToString(TransferTime); }
            set { TransferTime = XmlConvert.ToTimeSpan(value); }
        }

        [XmlElement(ElementName = "CleanTime", DataType = "duration")]
        public string CleanTime_Xml
        {
            get { return XmlConvert.ToString(CleanTime); }
            set { CleanTime = XmlConvert.ToTimeSpan(value); }
        }

        #endregion --- XML serialization artifacts

        #region --- Derived properties ---

        /// <summary>
        /// Every mode not listed here counts as splitless, so a new PTVMode value is treated as
        /// splitless unless it is added to this list.
        /// </summary>
        public override bool IsSplitless
        {
            get
            {
                return SplitMode != PTVMode.PTV_Split
                       && SplitMode != PTVMode.CT_Split
                       && SplitMode != PTVMode.OnColumn;
            }
        }

        /// <summary>
        /// Only CT_SplitlessWithSurge adds the surge lines to the method text.
        /// </summary>
        public override bool IsSurge
        {
            get { return SplitMode == PTVMode.CT_SplitlessWithSurge; }
        }

        /// <summary>
        /// Only these four modes run the PTV phase program. Every other mode stops after the
        /// backflush text in AppendMethodText.
        /// </summary>
        public bool IsPTVMode
        {
            get
            {
                return SplitMode == PTVMode.PTV_Split
                       || SplitMode == PTVMode.PTV_Splitless
                       || SplitMode == PTVMode.PTV_SolventSplit
                       || SplitMode == PTVMode.PTV_LargeVolume;
            }
        }

        /// <summary>
        /// This is a subset of IsPTVMode. It gates the inject, evaporation and clean flows, both
        /// backflush flags and the post-cycle temperature mode.
        /// </summary>
        public bool IsSolventSplitOrLargeVolume
        {
            get { return SplitMode == PTVMode.PTV_SolventSplit || SplitMode == PTVMode.PTV_LargeVolume; }
        }

        #endregion

        #endregion

        #region --- Public methods ---

        /// <summary>
        /// Writes the report lines in a fixed order. Lines for disabled features are left out,
        /// except for their own on/off or yes/no line.
        /// </summary>
        public override void AppendMethodText(IList<string> list, Location location)
        {
            HermesMethod.AddMethodLabel(list, string.Format(Resources.Method_PTVMethod, location.ToStringMsg()));
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVMode, SplitMode.ToStringMsg()));
            AppendTemperatureMethodText(list);
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_SplitFlowEnable, SplitFlowEnable.ToOnOff()));
            // The split flow value is listed only when split flow is enabled.
            if (SplitFlowEnable)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_SplitFlow, SplitFlow.MilPerMinute));
            }
            if (IsSplitless)
            {
                // Times are printed as minutes, so a 90 s splitless time shows as 1.5.
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_SplitlessTime, SplitlessTime.TotalMinutes));
            }
            if (IsSurge)
            {
                AppendSurgeMethodText(list);
            }
            AppendPurgeMethodText(list);
            AppendCarrierMethodText(list);

            HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVCryoEnable, CryogenicsEnable.ToOnOff()));
            if (CryogenicsEnable)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVCryoCoolStage, CryogenicsCoolStage.ToStringMsg()));
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVCryoThreshold, CryogenicsThreshold.Celsius));
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVCryoTimeout, CryogenicsTimeout.TotalMinutes));
            }

            // Non-PTV modes have no phase program. They get the backflush text, and the phase
            // settings are not listed.
            if (!IsPTVMode)
            {
                AppendBackflushMethodText(list);
                return;
            }

            // The stored UseRampedPressure flag counts only in splitless modes. In a split mode it
            // is reported as No and the inject, evaporation and transfer pressures are hidden,
            // whatever the flag holds.
            var useRampedPressure = UseRampedPressure && IsSplitless;

            HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVUseEvapPhase, UseEvaporationPhase.ToYesNo()));
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVUseCleanPhase, UseCleaningPhase.ToYesNo()));
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVUseRampedPressure, useRampedPressure.ToYesNo()));
            // TotalMinutes gives fractional minutes, for example 30 s shows as 0.5.
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVTransferTemperatureDelay, TransferTemperatureDelay.TotalMinutes));
            if (IsSolventSplitOrLargeVolume)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVPostCycleTempMode, PostCycleTemperatureMode.ToStringMsg()));
            }
            if (useRampedPressure)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVInjectPressure, InjectPressure.KPA));
            }
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVInjectTime, InjectTime.TotalMinutes));
            if (IsSolventSplitOrLargeVolume)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVInjectFlow, InjectFlow.MilPerMinute));
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVInjectBackflush, InjectBackflush.ToOnOff()));
            }
            // Evaporation settings appear only when that phase is used. The transfer settings
            // below are always listed for PTV modes.
            if (UseEvaporationPhase)
            {
                if (useRampedPressure)
                {
                    HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVEvapPressure, EvapPressure.KPA));
                }
                // Rates are reported in degrees Celsius per second.
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVEvapRate, EvapRate.PerSecond.Celsius));
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVEvapTemperature, EvapTemperature.Celsius));
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVEvapTime, EvapTime.TotalMinutes));
                if (IsSolventSplitOrLargeVolume)
                {
                    HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVEvapFlow, EvapFlow.MilPerMinute));
                }
            }
            if (useRampedPressure)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVTransferPressure, TransferPressure.KPA));
            }
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVTransferRate, TransferRate.PerSecond.Celsius));
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVTransferTemperature, TransferTemperature.Celsius));
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVTransferTime, TransferTime.TotalMinutes));
            // Cleaning settings appear only when that phase is used. Flow and backflush are added
            // only for solvent split and large volume.
            if (UseCleaningPhase)
            {
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVCleanRate, CleanRate.PerSecond.Celsius));
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVCleanTemperature, CleanTemperature.Celsius));
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVCleanTime, CleanTime.TotalMinutes));
                if (IsSolventSplitOrLargeVolume)
                {
                    HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVCleanFlow, CleanFlow.MilPerMinute));
                    HermesMethod.AddMethodString(list, string.Format(Resources.Method_PTVCleanBackflush, CleanBackflush.ToOnOff()));
                }
            }
        }

        #endregion
    }
}
