/*
 * Pairs of a setpoint and a measured value for temperature, flow and pressure. They are data
 * contracts, so both values travel in service replies, such as the oven temperature in a status
 * reply.
 */
using System.Runtime.Serialization;
using Brimerel.GCMS.Data.PhysicalQuantity;

namespace Brimerel.GCMS.GC
{
    [DataContract]
    public class TemperatureStatus
    {
        [DataMember]
        public Temperature Setpoint { get; set; }

        [DataMember]
        public Temperature Actual { get; set; }
    }

    [DataContract]
    public class FlowStatus
    {
        [DataMember]
        public VolumeFlow Setpoint { get; set; }

        [DataMember]
        public VolumeFlow Actual { get; set; }
    }

    [DataContract]
    public class PressureStatus
    {
        [DataMember]
        public Pressure Setpoint { get; set; }

        [DataMember]
        public Pressure Actual { get; set; }
    }
}
