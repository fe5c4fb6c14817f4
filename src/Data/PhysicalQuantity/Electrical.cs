/*
 * Electric current and voltage, each held in its SI base unit and marked as a data contract, so
 * only that one value is serialized. Factory methods convert smaller units into the base unit, and
 * the read-only properties convert it back.
 */
using System.Runtime.Serialization;

namespace Brimerel.GCMS.Data.PhysicalQuantity
{
    /// <summary>
    /// An electric current, stored in amps.
    /// </summary>
    [DataContract]
    public struct Current
    {
        public static readonly Current Zero = FromAmps(0);

        [DataMember]
        public double Amps { get; set; }

        /// <summary>
        /// Example: 2e-9 A reads as 2 nA.
        /// </summary>
        public double NanoAmps
        {
            get { return Amps * 1e9; }
        }

        public double PicoAmps
        {
            get { return Amps * 1e12; }
        }

        public static Current FromAmps(double amps)
        {
            return new Current { Amps = amps };
        }

        public static Current FromMilliAmps(double milliAmps)
        {
            // Example: 5 mA is stored as 0.005 A.
            return FromAmps(milliAmps / 1e3);
        }

        public static Current FromNanoAmps(double nanoAmps)
        {
            return FromAmps(nanoAmps / 1e9);
        }

        public static Current FromPicoAmps(double picoAmps)
        {
            // Example: 250 pA is stored as 2.5e-10 A.
            return FromAmps(picoAmps / 1e12);
        }
    }

    /// <summary>
    /// A voltage, stored in volts.
    /// </summary>
    [DataContract]
    public struct Voltage
    {
        [DataMember]
        public double Volts { get; set; }

        public static Voltage FromVolts(double volts)
        {
            return new Voltage { Volts = volts };
        }
    }
}
