using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;
using Brimerel.GCMS.Data.PhysicalQuantity;

namespace Brimerel.GCMS.Data
{
    /// <summary>
    /// One step of a temperature program: go to FinalValue at Rate, then hold for HoldTime.
    /// </summary>
    public class TemperatureRamp
    {
        public TemperatureRamp()
        {
        }

        public TemperatureRamp(TemperatureRate rate, Temperature finalValue, TimeSpan holdTime)
        {
            Rate = rate;
            FinalValue = finalValue;
            HoldTime = holdTime;
        }

        public TemperatureRate Rate { get; set; }

        public Temperature FinalValue { get; set; }

        [XmlIgnore]
        public TimeSpan HoldTime { get; set; }

        [XmlElement(ElementName = "HoldTime", DataType = "duration")]
        public string HoldTime_Xml
        {
            get { return XmlConvert.ToString(HoldTime); }
            set { HoldTime = XmlConvert.ToTimeSpan(value); }
        }
    }

    /// <summary>
    /// One step of a pressure program.
    /// </summary>
    public class PressureRamp
    {
        public PressureRamp()
        {
        }

        public PressureRamp(PressureRate rate, Pressure finalValue, TimeSpan holdTime)
        {
            Rate = rate;
            FinalValue = finalValue;
            HoldTime = holdTime;
        }

        public PressureRate Rate { get; set; }

        public Pressure FinalValue { get; set; }

        [XmlIgnore]
        public TimeSpan HoldTime { get; set; }

        [XmlElement(ElementName = "HoldTime", DataType = "duration")]
        public string HoldTime_Xml
        {
            get { return XmlConvert.ToString(HoldTime); }
            set { HoldTime = XmlConvert.ToTimeSpan(value); }
        }
    }

    /// <summary>
    /// One step of a flow program.
    /// </summary>
    public class VolumeFlowRamp
    {
        public VolumeFlowRamp()
        {
        }

        public VolumeFlowRamp(VolumeFlowRate rate, VolumeFlow finalValue, TimeSpan holdTime)
        {
            Rate = rate;
            FinalValue = finalValue;
            HoldTime = holdTime;
        }

        public VolumeFlowRate Rate { get; set; }

        public VolumeFlow FinalValue { get; set; }

        [XmlIgnore]
        public TimeSpan HoldTime { get; set; }

        [XmlElement(ElementName = "HoldTime", DataType = "duration")]
        public string HoldTime_Xml
        {
            get { return XmlConvert.ToString(HoldTime); }
            set { HoldTime = XmlConvert.ToTimeSpan(value); }
        }
    }

    /// <summary>
    /// A temperature program. Ramp 0 is the initial value and its hold time.
    /// </summary>
    public class TemperatureRampCollection : Collection<TemperatureRamp>, ICloneable
    {
        /// <summary>
        /// The initial hold, then for each later ramp the time to reach its final value from the
        /// previous one at its rate, plus its hold time.
        /// </summary>
        public TimeSpan TotalTime
        {
            get
            {
                double minutes = 0;
                for (int i = 0; i < Count; i++)
                {
                    if (i > 0 && this[i].Rate.PerMinute.Celsius > 0)
                        minutes += Math.Abs(this[i].FinalValue.Celsius - this[i - 1].FinalValue.Celsius) / this[i].Rate.PerMinute.Celsius;
                    minutes += this[i].HoldTime.TotalMinutes;
                }
                return TimeSpan.FromMinutes(minutes);
            }
        }

        public object Clone()
        {
            var copy = new TemperatureRampCollection();
            foreach (TemperatureRamp ramp in this)
                copy.Add(new TemperatureRamp(ramp.Rate, ramp.FinalValue, ramp.HoldTime));
            return copy;
        }
    }

    /// <summary>
    /// A pressure program. Ramp 0 is the initial value and its hold time.
    /// </summary>
    public class PressureRampCollection : Collection<PressureRamp>, ICloneable
    {
        public object Clone()
        {
            var copy = new PressureRampCollection();
            foreach (PressureRamp ramp in this)
                copy.Add(new PressureRamp(ramp.Rate, ramp.FinalValue, ramp.HoldTime));
            return copy;
        }
    }

    /// <summary>
    /// A flow program. Ramp 0 is the initial value and its hold time.
    /// </summary>
    public class VolumeFlowRampCollection : Collection<VolumeFlowRamp>, ICloneable
    {
        public object Clone()
        {
            var copy = new VolumeFlowRampCollection();
            foreach (VolumeFlowRamp ramp in this)
                copy.Add(new VolumeFlowRamp(ramp.Rate, ramp.FinalValue, ramp.HoldTime));
            return copy;
        }
    }
}
