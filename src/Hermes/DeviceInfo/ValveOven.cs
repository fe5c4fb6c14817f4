/*
 * Holds the default valve oven temperature: 100 °C, stored as 373.15 K.
 */
using Brimerel.GCMS.Data.PhysicalQuantity;

namespace Brimerel.GCMS.Hermes.DeviceInfo
{
    /// <summary>
    /// Valve oven defaults.
    /// </summary>
    public static class ValveOven
    {
        public static readonly Temperature Temperature_Default = Temperature.FromCelsius(100);
    }
}
