/*
 * Provides the display name for an inlet type and subtype, along with the defaults and bounds for
 * inlet settings. GetName gives resource names only to SSL inlets that have a gas sampling valve
 * or helium-conserving subtype; every other combination uses the type's ToStringMsg text.
 */
using System;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.Properties;

namespace Brimerel.GCMS.Hermes.DeviceInfo
{
    using Resources = Brimerel.GCMS.Properties.Resources;

    /// <summary>
    /// This class abstracts inlet information needed to communicate with the Hermes device.
    /// </summary>
    public static class Inlet
    {
        /// <summary>
        /// Gets the inlet name to display.
        /// </summary>
        /// <param name="type">The InletType.</param>
        /// <param name="subtype">The InletSubtype.</param>
        /// <returns>The inlet name to display.</returns>
        public static string GetName(GC.InletType type, GC.InletSubtype subtype)
        {
            // Subtype matters only when the type is SSL; for other types it is ignored, and an SSL
            // with any other subtype falls through to the plain type name.
            if (type == GC.InletType.SSL)
            {
                if (subtype == GC.InletSubtype.GasSamplingValve)
                    return Resources.InletType_SSLGV;
                if (subtype == GC.InletSubtype.HeliumConserving)
                    return Resources.InletType_SSLHC;
            }
            return type.ToStringMsg();
        }

        /// <summary>
        /// These are defaults only, except for the helium conservation delay, which also has
        /// bounds.
        /// </summary>
        public static readonly Temperature Temperature_Default = Temperature.FromCelsius(200);
        public static readonly Pressure SurgePressure_Default = Pressure.FromKPA(3);
        public static readonly TimeSpan SurgeDuration_Default = TimeSpan.Zero;
        public static readonly VolumeFlow PurgeFlow_Default = VolumeFlow.FromMilPerMinute(5);
        public static readonly TimeSpan StopPurgeTime_Default = TimeSpan.Zero;
        public static readonly TimeSpan BackflushStartTime_Default = TimeSpan.FromMinutes(1.5);
        public static readonly TimeSpan BackflushCustomDuration_Default = TimeSpan.FromMinutes(1.5);
        /// <summary>
        /// 0.05 to 0.5 minutes is 3 to 30 seconds, and the 0.1-minute default is 6 seconds.
        /// </summary>
        public static readonly TimeSpan HeliumConservationDelay_Min = TimeSpan.FromMinutes(0.05);
        public static readonly TimeSpan HeliumConservationDelay_Max = TimeSpan.FromMinutes(0.5);
        public static readonly TimeSpan HeliumConservationDelay_Default = TimeSpan.FromMinutes(0.1);
    }
}
