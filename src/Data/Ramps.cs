/*
 * Program steps for temperature, pressure and flow, each made of a rate, a final value and a hold
 * time, plus an abstract collection of steps that can be cloned. The hold time goes to XML as a
 * duration string through HoldTime_Xml, because the TimeSpan property itself is marked to be
 * skipped by the serializer. Cloning creates a new collection of the same runtime type and adds a
 * memberwise copy of each step.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;
using Brimerel.GCMS.Data.PhysicalQuantity;

namespace Brimerel.GCMS.Data
{
    /// <summary>
    /// One step of a program.
    /// </summary>
    public abstract class Ramp
    {
        internal Ramp Copy()
        {
            // A memberwise copy; in the three ramp types here the rate and final value are
            // structs, so the copy holds its own values of them.
            return (Ramp)MemberwiseClone();
        }
    }

    /// <summary>
    /// One step of a program: go to FinalValue at Rate, then hold for HoldTime.
    /// </summary>
    public abstract class Ramp<TRate, TValue> : Ramp
    {
        /// <summary>
        /// The parameterless constructors let the XML serializer create a ramp before it sets the
        /// properties.
        /// </summary>
        protected Ramp()
        {
        }

        protected Ramp(TRate rate, TValue finalValue, TimeSpan holdTime)
        {
            Rate = rate;
            FinalValue = finalValue;
            HoldTime = holdTime;
        }

        public TRate Rate { get; set; }

        public TValue FinalValue { get; set; }

        [XmlIgnore]
        public TimeSpan HoldTime { get; set; }

        [XmlElement(ElementName = "HoldTime", DataType = "duration")]
        public string HoldTime_Xml
        {
            // Example: a 5-minute hold is written as PT5M.
            get { return XmlConvert.ToString(HoldTime); }
            // Text that is not a valid duration makes XmlConvert throw a FormatException.
            set { HoldTime = XmlConvert.ToTimeSpan(value); }
        }
    }

    public class TemperatureRamp : Ramp<TemperatureRate, Temperature>
    {
        public TemperatureRamp()
        {
        }

        public TemperatureRamp(TemperatureRate rate, Temperature finalValue, TimeSpan holdTime)
            : base(rate, finalValue, holdTime)
        {
        }
    }

    public class PressureRamp : Ramp<PressureRate, Pressure>
    {
        public PressureRamp()
        {
        }

        public PressureRamp(PressureRate rate, Pressure finalValue, TimeSpan holdTime)
            : base(rate, finalValue, holdTime)
        {
        }
    }

    public class VolumeFlowRamp : Ramp<VolumeFlowRate, VolumeFlow>
    {
        public VolumeFlowRamp()
        {
        }

        public VolumeFlowRamp(VolumeFlowRate rate, VolumeFlow finalValue, TimeSpan holdTime)
            : base(rate, finalValue, holdTime)
        {
        }
    }

    /// <summary>
    /// A program. Ramp 0 is the initial value and its hold time.
    /// </summary>
    public abstract class RampCollection<TRamp> : Collection<TRamp>, ICloneable where TRamp : Ramp
    {
        /// <summary>
        /// A collection of copies of the ramps.
        /// </summary>
        public object Clone()
        {
            // Uses the runtime type, so a derived collection such as TemperatureRampCollection
            // clones to its own type; that type needs a public parameterless constructor.
            var copy = (RampCollection<TRamp>)Activator.CreateInstance(GetType());
            foreach (TRamp ramp in this)
                copy.Add((TRamp)ramp.Copy());
            return copy;
        }
    }
}
