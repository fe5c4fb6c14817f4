/*
 * Holds the oven's bounds and defaults for temperature, ramp rate, timing and cryo cooling. Most
 * time limits share one private 999.99-minute cap, which Carrier also reuses through
 * AcquisitionTime_Max.
 */
using System;
using Brimerel.GCMS.Data.PhysicalQuantity;

namespace Brimerel.GCMS.Hermes.DeviceInfo
{
    /// <summary>
    /// Oven constraints and defaults.
    /// </summary>
    public static class Oven
    {
        /// <summary>
        /// This field must stay declared above the fields that copy it, because static initializers
        /// run in text order and a field placed earlier would read TimeSpan.Zero. 999.99 minutes is
        /// 59999.4 s, about 16 h 40 min.
        /// </summary>
        private static readonly TimeSpan Time_Max = TimeSpan.FromMinutes(999.99);

        /// <summary>
        /// Oven temperature constraints and default.
        /// </summary>
        public static readonly TimeSpan AcquisitionTime_Max = Time_Max;
        /// <summary>
        /// The lowest oven temperature depends on the coolant: 0 °C without cryo, −50 °C with CO2
        /// and −100 °C with LN2.
        /// </summary>
        public static readonly Temperature Temperature_MinNoCryo = Temperature.FromCelsius(0);
        public static readonly Temperature Temperature_MinLN2 = Temperature.FromCelsius(-100);
        public static readonly Temperature Temperature_MinCO2 = Temperature.FromCelsius(-50);
        /// <summary>
        /// The oven's maximum-temperature setting may be chosen from 0 to 450 °C, with a default of
        /// 350 °C.
        /// </summary>
        public static readonly Temperature MaxTemperature_Min = Temperature.FromCelsius(0);
        public static readonly Temperature MaxTemperature_Max = Temperature.FromCelsius(450);
        public static readonly Temperature MaxTemperature_Default = Temperature.FromCelsius(350);
        public static readonly TemperatureRate TemperatureRate_Min = TemperatureRate.FromCelsiusPerMinute(0.1);
        public static readonly TemperatureRate TemperatureRate_Max = TemperatureRate.FromCelsiusPerMinute(125);
        public static readonly TimeSpan HoldTime_Max = Time_Max;

        /// <summary>
        /// Oven time constraints and default.
        /// </summary>
        public static readonly TimeSpan PrepRunTimeout_Max = Time_Max;
        public static readonly TimeSpan PrepRunTimeout_Default = TimeSpan.FromMinutes(10);
        public static readonly TimeSpan EquilibrationTime_Max = Time_Max;
        public static readonly TimeSpan EquilibrationTime_Default = TimeSpan.FromMinutes(0.5);
        /// <summary>
        /// Ready delay has its own lower cap of 99.99 minutes instead of the shared 999.99.
        /// </summary>
        public static readonly TimeSpan ReadyDelay_Max = TimeSpan.FromMinutes(99.99);
        public static readonly TimeSpan ReadyDelay_Default = TimeSpan.Zero;

        /// <summary>
        /// CryoThreshold constraints and defaults.
        /// </summary>
        public static readonly Temperature CryoThreshold_Min = Temperature.FromCelsius(40);
        public static readonly Temperature CryoThreshold_Max = Temperature.FromCelsius(200);
        public static readonly Temperature CryoThreshold_Default = Temperature.FromCelsius(50);
        public static readonly TimeSpan CryoTimeout_Max = Time_Max;
        /// <summary>
        /// Cryo timeout defaults to 60 minutes under the shared cap, and the 50 °C threshold
        /// default sits near its 40 °C minimum.
        /// </summary>
        public static readonly TimeSpan CryoTimeout_Default = TimeSpan.FromMinutes(60);
    }
}
