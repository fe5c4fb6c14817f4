using System;
using Brimerel.GCMS.Data.PhysicalQuantity;

namespace Brimerel.GCMS.Hermes.DeviceInfo
{
    /// <summary>
    /// SSL inlet defaults.
    /// </summary>
    public static class SSL
    {
        public static readonly Temperature Temperature_Default = Temperature.FromCelsius(250);
        /// <summary>
        /// A gas sampling valve inlet runs cooler than a liquid injection inlet.
        /// </summary>
        public static readonly Temperature GSVTemperature_Default = Temperature.FromCelsius(150);
        public static readonly VolumeFlow SplitFlow_Default = VolumeFlow.FromMilPerMinute(50);
        public static readonly TimeSpan SplitlessTime_Default = TimeSpan.FromMinutes(1);
        public static readonly TimeSpan GSVStartTime_Default = TimeSpan.Zero;
        public static readonly TimeSpan GSVDuration_Default = TimeSpan.FromMinutes(0.5);
    }
}
