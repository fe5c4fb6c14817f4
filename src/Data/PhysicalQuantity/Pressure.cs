/*
 * Pressure and rate of pressure change, both held in kilopascals; only the kPa value is
 * serialized. Bar and psi values are converted on the way in and out through two fixed factors.
 */
using System.Runtime.Serialization;

namespace Brimerel.GCMS.Data.PhysicalQuantity
{
    /// <summary>
    /// A pressure, stored in kilopascals.
    /// </summary>
    [DataContract]
    public struct Pressure
    {
        private const double KPAPerBar = 100.0;
        /// <summary>
        /// The number of kilopascals in one psi; example: FromPSI(10) stores about 68.95 kPa.
        /// </summary>
        private const double KPAPerPSI = 6.894757293168361;

        [DataMember]
        public double KPA { get; set; }

        public double Bar
        {
            // Example: 250 kPa reads as 2.5 bar.
            get { return KPA / KPAPerBar; }
        }

        public double PSI
        {
            get { return KPA / KPAPerPSI; }
        }

        public static Pressure FromKPA(double kpa)
        {
            return new Pressure { KPA = kpa };
        }

        public static Pressure FromBar(double bar)
        {
            // Example: FromBar(1.5) stores 150 kPa.
            return FromKPA(bar * KPAPerBar);
        }

        public static Pressure FromPSI(double psi)
        {
            return FromKPA(psi * KPAPerPSI);
        }
    }

    /// <summary>
    /// A rate of pressure change, stored in kilopascals per minute.
    /// </summary>
    [DataContract]
    public struct PressureRate
    {
        public static readonly PressureRate Zero = FromKPAperMinute(0);

        [DataMember]
        public double KPAperMinute { get; set; }

        /// <summary>
        /// The change over one minute, returned as a pressure in kPa.
        /// </summary>
        public Pressure PerMinute
        {
            get { return Pressure.FromKPA(KPAperMinute); }
        }

        public static PressureRate FromKPAperMinute(double kpaPerMinute)
        {
            return new PressureRate { KPAperMinute = kpaPerMinute };
        }
    }
}
