using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using Brimerel.GCMS.Data;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.Hermes;

namespace Brimerel.GCMS.Hermes
{
    /// <summary>
    /// Oven settings and temperature program. Ramps[0] holds the initial temperature and hold time,
    /// and the entries after it are the ramps.
    /// </summary>
    public sealed class OvenMethod : ICloneable
    {
        public const int MaxOvenRamps = 33;

        public OvenMethod()
        {
            // Each default comes from DeviceInfo.Oven, so a new oven method matches the
            // instrument's stock settings.
            MaxTemperature = DeviceInfo.Oven.MaxTemperature_Default;
            PrepRunTimeout = DeviceInfo.Oven.PrepRunTimeout_Default;
            EquilibrationTime = DeviceInfo.Oven.EquilibrationTime_Default;
            ReadyDelay = DeviceInfo.Oven.ReadyDelay_Default;
            OvenOn = true;
            CryogenicsEnable = false;
            CryogenicsThreshold = DeviceInfo.Oven.CryoThreshold_Default;
            CryogenicsTimeout = DeviceInfo.Oven.CryoTimeout_Default;
            // The collection starts empty. AppendMethodText reads Ramps[0], so at least one entry
            // must be added before the text is built, as the HermesMethod config constructor does.
            Ramps = new TemperatureRampCollection();
        }

        /// <summary>
        /// Gets the turned on status of the oven.
        /// </summary>
        public bool OvenOn { get; set; }

        /// <summary>
        /// Gets the maximun temperature of the oven.
        /// </summary>
        public Temperature MaxTemperature { get; set; }

        /// <summary>
        /// Gets the oven prep run timeout in minutes.
        /// </summary>
        [XmlIgnore]
        public TimeSpan PrepRunTimeout { get; set; }

        /// <summary>
        /// Gets the oven equilibration time in minutes.
        /// </summary>
        [XmlIgnore]
        public TimeSpan EquilibrationTime { get; set; }

        /// <summary>
        /// Gets the oven ready delay in minutes.
        /// </summary>
        [XmlIgnore]
        public TimeSpan ReadyDelay { get; set; }

        /// <summary>
        /// Gets the oven cryogenics status.
        /// </summary>
        public bool CryogenicsEnable { get; set; }

        /// <summary>
        /// Gets the oven cryogenics temperature.
        /// </summary>
        public Temperature CryogenicsThreshold { get; set; }

        /// <summary>
        /// Gets the oven cryogenics timeout.
        /// </summary>
        [XmlIgnore]
        public TimeSpan CryogenicsTimeout { get; set; }

        /// <summary>
        /// Gets the oven ramps.
        /// </summary>
        public TemperatureRampCollection Ramps { get; set; }

        /// <summary>
        /// Gets/Sets the prep run timeout duration value (private property used for XML Serialization support).
        /// </summary>
        [XmlElement(ElementName = "PrepRunTimeout", DataType = "duration")]
        public string PrepRunTimeout_Xml
        {
            get
            {
                // Stored as an xs:duration string, for example 2.5 minutes is written as
                // "PT2M30S".
                return XmlConvert.ToString(PrepRunTimeout);
            }
            set
            {
                PrepRunTimeout = XmlConvert.ToTimeSpan(value);
            }
        }

        /// <summary>
        /// Gets/Sets the equilibration time duration value (private property used for XML Serialization support).
        /// </summary>
        [XmlElement(ElementName = "EquilibrationTime", DataType = "duration")]
        public string EquilibrationTime_Xml
        {
            get
            {
                return XmlConvert.ToString(EquilibrationTime);
            }
            set
            {
                EquilibrationTime = XmlConvert.ToTimeSpan(value);
            }
        }

        /// <summary>
        /// Gets/Sets the ready delay duration value (private property used for XML Serialization support).
        /// </summary>
        [XmlElement(ElementName = "ReadyDelay", DataType = "duration")]
        public string ReadyDelay_Xml
        {
            get
            {
                return XmlConvert.ToString(ReadyDelay);
            }
            set
            {
                ReadyDelay = XmlConvert.ToTimeSpan(value);
            }
        }

        /// <summary>
        /// Gets/Sets the cryogenics timeout duration value (private property used for XML Serialization support).
        /// </summary>
        [XmlElement(ElementName = "CryogenicsTimeout", DataType = "duration")]
        public string CryogenicsTimeout_Xml
        {
            get
            {
                return XmlConvert.ToString(CryogenicsTimeout);
            }
            set
            {
                CryogenicsTimeout = XmlConvert.ToTimeSpan(value);
            }
        }

        /// <summary>
        /// Gets the run time.
        /// </summary>
        public TimeSpan RunTime
        {
            get
            {
                // A null Ramps gives a zero run time, so DataAcqTime is also zero when the oven
                // time is used.
                if (this.Ramps == null)
                    return TimeSpan.Zero;
                return Ramps.TotalTime;
            }
        }

        public void AppendMethodText(IList<String> list)
        {
            HermesMethod.AddMethodLabel(list, Resources.Method_OvenMethod);
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_MaxTemperature, MaxTemperature.Celsius));
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_PrepRunTimeout, PrepRunTimeout.TotalMinutes));
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_EquilibrationTime, EquilibrationTime.TotalMinutes));
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_ReadyDelay, ReadyDelay.TotalMinutes));
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_OvenOn, OvenOn.ToOnOff()));
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_CryogenicsEnable, CryogenicsEnable.ToOnOff()));
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_CryogenicsThreshold, CryogenicsThreshold.Celsius));
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_CryogenicsTimeout, CryogenicsTimeout.TotalMinutes));
            // The rate of entry 0 is never printed. Only its set point and hold time are shown as
            // the initial values.
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_InitialTemperature, Ramps[0].FinalValue.Celsius));
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_InitialHoldTime, Ramps[0].HoldTime.TotalMinutes));
            // The initial entry is left out of the count. For example, three entries print "2"
            // ramps, numbered 1 and 2.
            HermesMethod.AddMethodString(list, string.Format(Resources.Method_NumberOfRamps, (Ramps.Count - 1)));
            for (int i = 1; i < Ramps.Count; ++i)
            {
                // Indent level 2 gives four leading spaces, so ramp lines sit one level deeper
                // than the oven settings.
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_OvenRampRate, i, Ramps[i].Rate.PerMinute.Celsius), 2);
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_OvenRampTemperature, i, Ramps[i].FinalValue.Celsius), 2);
                HermesMethod.AddMethodString(list, string.Format(Resources.Method_OvenRampHoldTime, i, Ramps[i].HoldTime.TotalMinutes), 2);
            }
        }

        public object Clone()
        {
            // Only Ramps is copied separately. Every other member is copied by MemberwiseClone as
            // it stands.
            OvenMethod copy = (OvenMethod)this.MemberwiseClone();
            copy.Ramps = (TemperatureRampCollection)this.Ramps.Clone();
            return copy;
        }
    }
}
