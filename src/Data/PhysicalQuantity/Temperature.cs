/*
 * Absolute temperatures, temperature differences and temperature rates, each held as one kelvin
 * value that is the only serialized member. A Celsius input is shifted by 273.15 for an absolute
 * temperature, but not for a difference or a rate, because a kelvin and a degree Celsius are the
 * same size. Adding a difference to a temperature yields a new absolute temperature, and
 * comparisons work on the kelvin values.
 */
using System;
using System.Runtime.Serialization;

namespace Brimerel.GCMS.Data.PhysicalQuantity
{
    /// <summary>
    /// An absolute temperature, stored in kelvin.
    /// </summary>
    [DataContract]
    public struct Temperature
    {
        private const double CelsiusOffset = 273.15;

        /// <summary>
        /// Holds 273.15 K.
        /// </summary>
        public static readonly Temperature ZeroCelsius = FromCelsius(0);

        [DataMember]
        public double Kelvin { get; set; }

        public double Celsius
        {
            // Example: 523.15 K reads as 250 °C.
            get { return Kelvin - CelsiusOffset; }
        }

        public static Temperature FromKelvin(double kelvin)
        {
            return new Temperature { Kelvin = kelvin };
        }

        public static Temperature FromCelsius(double celsius)
        {
            return FromKelvin(celsius + CelsiusOffset);
        }

        /// <summary>
        /// Only &lt; and &gt; are defined; they compare kelvin values, which order the same way as
        /// Celsius values.
        /// </summary>
        public static bool operator <(Temperature a, Temperature b)
        {
            return a.Kelvin < b.Kelvin;
        }

        public static bool operator >(Temperature a, Temperature b)
        {
            return a.Kelvin > b.Kelvin;
        }

        /// <summary>
        /// Example: 100 °C (373.15 K) plus a 20 °C difference gives 393.15 K, which is 120 °C.
        /// </summary>
        public static Temperature operator +(Temperature a, TemperatureDifference b)
        {
            return FromKelvin(a.Kelvin + b.Kelvin);
        }
    }

    /// <summary>
    /// A difference between two temperatures, stored in kelvin; one kelvin is one degree Celsius.
    /// </summary>
    [DataContract]
    public struct TemperatureDifference
    {
        [DataMember]
        public double Kelvin { get; set; }

        public double Celsius
        {
            // No offset is applied, because a difference of one kelvin equals a difference of one
            // degree Celsius.
            get { return Kelvin; }
        }

        public static TemperatureDifference FromCelsius(double celsius)
        {
            return new TemperatureDifference { Kelvin = celsius };
        }
    }

    /// <summary>
    /// A rate of temperature change, stored in kelvin per minute.
    /// </summary>
    [DataContract]
    public struct TemperatureRate
    {
        public static readonly TemperatureRate Zero = FromKelvinPerMinute(0);

        [DataMember]
        public double KelvinPerMinute { get; set; }

        public TemperatureDifference PerMinute
        {
            get { return TemperatureDifference.FromCelsius(KelvinPerMinute); }
        }

        public TemperatureDifference PerSecond
        {
            // Example: 600 °C per minute gives a 10 °C difference per second.
            get { return TemperatureDifference.FromCelsius(KelvinPerMinute / 60.0); }
        }

        public static TemperatureRate FromKelvinPerMinute(double kelvinPerMinute)
        {
            return new TemperatureRate { KelvinPerMinute = kelvinPerMinute };
        }

        public static TemperatureRate FromCelsiusPerMinute(double celsiusPerMinute)
        {
            // The value is stored unchanged, since a rate in °C per minute equals the same rate in
            // K per minute.
            return FromKelvinPerMinute(celsiusPerMinute);
        }
    }
}
