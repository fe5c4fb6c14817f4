/*
 * Holds the bounds and defaults for the Hermes carrier gas settings: column flow and pressure,
 * their ramp rates, step increases, hold time, and gas saver flow and time, each as a static
 * readonly physical quantity. The time caps are not set here but copied from
 * Oven.AcquisitionTime_Max, so changing the oven's 999.99-minute limit moves the hold and gas
 * saver limits with it.
 */
using Brimerel.GCMS.Data.PhysicalQuantity;
using System;

namespace Brimerel.GCMS.Hermes.DeviceInfo
{
    /// <summary>
    /// Carrier gas constraints and defaults.
    /// </summary>
    public static class Carrier
    {
        /// <summary>
        /// Column flow constraints and defaults 
        /// </summary>
        public static readonly VolumeFlow CarrierFlow_Min = VolumeFlow.FromMilPerMinute(0.001);
        /// <summary>
        /// Flow runs from 0.001 to 100 mL/min, and the 1.5 mL/min default sits inside that range.
        /// </summary>
        public static readonly VolumeFlow CarrierFlow_Max = VolumeFlow.FromMilPerMinute(100);
        public static readonly VolumeFlow CarrierFlow_Default = VolumeFlow.FromMilPerMinute(1.5);

        /// <summary>
        /// Only a default exists for the flow increase; no min or max bounds it here.
        /// </summary>
        public static readonly VolumeFlow CarrierFlowIncrease_Default = VolumeFlow.FromMilPerMinute(1);

        /// <summary>
        /// Pressure is bounded from 5 to 1000 kPa, with 100 kPa as the default and 10 kPa as the
        /// default increase.
        /// </summary>
        public static readonly Pressure CarrierPressure_Min = Pressure.FromKPA(5);
        public static readonly Pressure CarrierPressure_Max = Pressure.FromKPA(1000);
        public static readonly Pressure CarrierPressure_Default = Pressure.FromKPA(100);
        public static readonly Pressure CarrierPressureIncrease_Default = Pressure.FromKPA(10);

        /// <summary>
        /// Ramp rates are in mL/min per minute, so the 1 mL/min/min default takes flow from 1.5 to
        /// 4.5 mL/min over three minutes.
        /// </summary>
        public static readonly VolumeFlowRate CarrierFlowRate_Min = VolumeFlowRate.FromMilPerMinutePerMinute(0.001);
        public static readonly VolumeFlowRate CarrierFlowRate_Max = VolumeFlowRate.FromMilPerMinutePerMinute(100);
        public static readonly VolumeFlowRate CarrierFlowRate_Default = VolumeFlowRate.FromMilPerMinutePerMinute(1);

        public static readonly PressureRate CarrierPressureRate_Min = PressureRate.FromKPAperMinute(0.01);
        public static readonly PressureRate CarrierPressureRate_Max = PressureRate.FromKPAperMinute(1000);
        public static readonly PressureRate CarrierPressureRate_Default = PressureRate.FromKPAperMinute(1);

        /// <summary>
        /// Hold time constraints and default.
        /// </summary>
        public static readonly TimeSpan HoldTime_Min = TimeSpan.Zero;
        public static readonly TimeSpan HoldTime_Max = Oven.AcquisitionTime_Max;
        public static readonly TimeSpan HoldTime_Default = TimeSpan.FromMinutes(1.0);

        /// <summary>
        /// Gas saver flow constraints and defaults.
        /// </summary>
        public static readonly VolumeFlow GasSaverFlow_Min = VolumeFlow.FromMilPerMinute(5);
        /// <summary>
        /// Gas saver flow spans 5 to 500 mL/min, with a default of 20 mL/min.
        /// </summary>
        public static readonly VolumeFlow GasSaverFlow_Max = VolumeFlow.FromMilPerMinute(500);
        public static readonly VolumeFlow GasSaverFlow_Default = VolumeFlow.FromMilPerMinute(20);

        /// <summary>
        /// Gas saver time constraints and default.
        /// </summary>
        public static readonly TimeSpan GasSaverTime_Min = TimeSpan.Zero;
        /// <summary>
        /// Same 999.99-minute cap as HoldTime_Max.
        /// </summary>
        public static readonly TimeSpan MaxGasSaverTime = Oven.AcquisitionTime_Max;
        public static readonly TimeSpan GasSaverTime_Default = TimeSpan.FromMinutes(2.0);
    }
}
