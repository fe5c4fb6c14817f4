using System;
using Brimerel.GCMS.Data.PhysicalQuantity;

namespace Brimerel.GCMS.Data
{
    public class TemperatureRampCollection : RampCollection<TemperatureRamp>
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
    }

    public class PressureRampCollection : RampCollection<PressureRamp>
    {
    }

    public class VolumeFlowRampCollection : RampCollection<VolumeFlowRamp>
    {
    }
}
