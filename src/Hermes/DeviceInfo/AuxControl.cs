/*
 * Fixed temperature bounds and default for AuxControl settings: 0 to 400 °C, with 50 °C as the
 * default.
 */
using Brimerel.GCMS.Data.PhysicalQuantity;

namespace Brimerel.GCMS.Hermes.DeviceInfo
{
	public static class AuxControl
	{
		public static readonly Temperature Temperature_Min = Temperature.FromCelsius(0);
		public static readonly Temperature Temperature_Max = Temperature.FromCelsius(400);
		public static readonly Temperature Temperature_Default = Temperature.FromCelsius(50);
	}
}
