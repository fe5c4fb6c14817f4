/*
 * A length held in meters, serialized as its single data member and built through one factory.
 */
using System.Runtime.Serialization;

namespace Brimerel.GCMS.Data.PhysicalQuantity
{
    /// <summary>
    /// A length, stored in meters.
    /// </summary>
    [DataContract]
    public struct Length
    {
        [DataMember]
        public double Meters { get; set; }

        public static Length FromMeters(double meters)
        {
            return new Length { Meters = meters };
        }
    }
}
