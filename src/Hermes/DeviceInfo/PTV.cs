/*
 * Fixed defaults for a PTV inlet, grouped by stage: split, cryogenic cooling, injection,
 * evaporation, transfer and cleaning. Each default is a pressure, rate, temperature, time or flow
 * built with the physical-quantity factories. All are static readonly structs or TimeSpans, so
 * they are created once when the class is first used and cannot be reassigned.
 */
using System;
using Brimerel.GCMS.Data.PhysicalQuantity;

namespace Brimerel.GCMS.Hermes.DeviceInfo
{
    /// <summary>
    /// PTV inlet constraints and defaults.
    /// </summary>
    public static class PTV
    {
        /// <summary>
        /// The lowest PTV setpoint reachable without cryogenic cooling.
        /// </summary>
        public static readonly Temperature Temperature_MinNoCryo = Temperature.FromCelsius(0);

        public static readonly VolumeFlow SplitFlow_Default = VolumeFlow.FromMilPerMinute(50);
        public static readonly TimeSpan SplitlessTime_Default = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Stored as 323.15 K.
        /// </summary>
        public static readonly Temperature CryoThreshold_Default = Temperature.FromCelsius(50);
        public static readonly TimeSpan CryoTimeout_Default = TimeSpan.FromMinutes(60);

        public static readonly TimeSpan TransferTemperatureDelay_Default = TimeSpan.Zero;

        public static readonly Pressure InjectPressure_Default = Pressure.FromKPA(100);
        /// <summary>
        /// 0.1 minutes is 6 seconds.
        /// </summary>
        public static readonly TimeSpan InjectTime_Default = TimeSpan.FromMinutes(0.1);
        public static readonly VolumeFlow InjectFlow_Default = VolumeFlow.FromMilPerMinute(50);

        public static readonly Pressure EvapPressure_Default = Pressure.FromKPA(100);
        /// <summary>
        /// 600 °C per minute is 10 °C per second.
        /// </summary>
        public static readonly TemperatureRate EvapTemperatureRate_Default = TemperatureRate.FromCelsiusPerMinute(600);
        public static readonly Temperature EvapTemperature_Default = Temperature.FromCelsius(100);
        /// <summary>
        /// 0.5 minutes is 30 seconds.
        /// </summary>
        public static readonly TimeSpan EvapTime_Default = TimeSpan.FromMinutes(0.5);
        public static readonly VolumeFlow EvapFlow_Default = VolumeFlow.FromMilPerMinute(50);

        public static readonly Pressure TransferPressure_Default = Pressure.FromKPA(100);
        public static readonly TemperatureRate TransferTemperatureRate_Default = TemperatureRate.FromCelsiusPerMinute(600);
        /// <summary>
        /// Example: a rise from 100 °C to this 250 °C at 600 °C per minute takes 0.25 minutes,
        /// which is 15 seconds.
        /// </summary>
        public static readonly Temperature TransferTemperature_Default = Temperature.FromCelsius(250);
        public static readonly TimeSpan TransferTime_Default = TimeSpan.FromMinutes(1);

        public static readonly TemperatureRate CleanTemperatureRate_Default = TemperatureRate.FromCelsiusPerMinute(600);
        /// <summary>
        /// Example: a rise from 250 °C to 300 °C at 600 °C per minute takes 5 seconds.
        /// </summary>
        public static readonly Temperature CleanTemperature_Default = Temperature.FromCelsius(300);
        public static readonly TimeSpan CleanTime_Default = TimeSpan.FromMinutes(2);
        public static readonly VolumeFlow CleanFlow_Default = VolumeFlow.FromMilPerMinute(50);
    }
}
