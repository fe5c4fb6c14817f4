using System.Runtime.Serialization;

namespace Brimerel.GCMS.Data.PhysicalQuantity
{
    /// <summary>
    /// A volume flow, stored in millilitres per minute.
    /// </summary>
    [DataContract]
    public struct VolumeFlow
    {
        public static readonly VolumeFlow Zero = FromMilPerMinute(0);

        [DataMember]
        public double MilPerMinute { get; set; }

        public static VolumeFlow FromMilPerMinute(double milPerMinute)
        {
            return new VolumeFlow { MilPerMinute = milPerMinute };
        }
    }

    /// <summary>
    /// A rate of flow change, stored in millilitres per minute per minute.
    /// </summary>
    [DataContract]
    public struct VolumeFlowRate
    {
        public static readonly VolumeFlowRate Zero = FromMilPerMinutePerMinute(0);

        [DataMember]
        public double MilPerMinutePerMinute { get; set; }

        public VolumeFlow PerMinute
        {
            get { return VolumeFlow.FromMilPerMinute(MilPerMinutePerMinute); }
        }

        public static VolumeFlowRate FromMilPerMinutePerMinute(double milPerMinutePerMinute)
        {
            return new VolumeFlowRate { MilPerMinutePerMinute = milPerMinutePerMinute };
        }
    }
}
