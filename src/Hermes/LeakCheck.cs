/*
 * Two data contracts carry a leak check request (target pressure, allowed drop, duration) and a
 * snapshot of its progress (status, measured pressure, remaining time).
 */
using System;
using System.Runtime.Serialization;

using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.ExtensionMethods;

namespace Brimerel.GCMS.Hermes
{
	[DataContract]
    public class LeakCheckParams
    {
        [DataMember]
        public Pressure PressureSetpoint;

        [DataMember]
        public Pressure PressureAllowedDrop;

        [DataMember]
        public TimeSpan Duration;
    };

	[DataContract]
    public class LeakCheckRunStatus
    {
        [DataMember]
        public LeakCheckStatus Status;

        [DataMember]
        public Pressure MeasuredPressure;

        [DataMember]
        public TimeSpan RemainingTime;
    };
}
