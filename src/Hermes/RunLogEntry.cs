/*
 * Turns raw run-log records into typed entries that carry physical quantities and a localized
 * description. Each record is an unsigned run time, a code, and an old and a new raw value.
 * RunLogEntry holds the shared time and code. Each subclass constructor scales its two raw
 * integers by its own fixed divisor into a unit type, and Description formats them through a
 * resource string. XmlRequest pairs a request kind with an optional payload, and the small data
 * classes bundle an inlet location with the value it applies to.
 */
using System;
using System.Runtime.Serialization;
using Brimerel.GCMS.Common;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes
{


	/// <summary>
	/// The serializer can only write or read a subclass where RunLogEntry is the declared type, as
	/// in a RunLogEntry array, if that subclass is listed here; a new subclass must be added to
	/// this list.
	/// </summary>
	[DataContract]
	[KnownType(typeof(RunLogEvent))]
	[KnownType(typeof(RunLogBoolean))]
	[KnownType(typeof(RunLogInteger))]
	[KnownType(typeof(RunLogTemperature))]
	[KnownType(typeof(RunLogPressure))]
	[KnownType(typeof(RunLogFlow))]
	[KnownType(typeof(RunLogTemperatureRate))]
	[KnownType(typeof(RunLogPressureRate))]
	[KnownType(typeof(RunLogFlowRate))]
	[KnownType(typeof(RunLogTime))]
	[KnownType(typeof(RunLogPulseTime))]
	[KnownType(typeof(RunLogCurrent))]
	[KnownType(typeof(RunLogVoltage))]
	public abstract class RunLogEntry
    {
        #region Constructor

        /// <summary>
        /// Raw run time is in hundredths of a minute, so 1250 becomes 12.5 minutes. The
        /// floating-point division keeps fractions, so raw 1 gives 0.6 seconds.
        /// </summary>
        protected RunLogEntry(uint runTime, RunLogCode code)
        {
            RunTime = TimeSpan.FromMinutes(runTime / 100.0);
            Code = code;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Not a data member, so it is rebuilt wherever it is read, from Code and the subclass
        /// values, using that process's resource strings.
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// On deserialization the data contract serializer sets members directly without running a
        /// constructor, so received values are already converted and are not divided again.
        /// </summary>
        [DataMember]
        public TimeSpan RunTime { get; set; }
        [DataMember]
        public RunLogCode Code { get; set; }

        #endregion
    }

	[DataContract]
    public class RunLogEvent : RunLogEntry
    {
		public RunLogEvent(uint runTime, RunLogCode code)
            : base(runTime, code)
        {
        }

		/// <summary>
		/// Carries no old or new values; the text is just the code's message.
		/// </summary>
		public override string Description
		{
			get {return Code.ToStringMsg();}
		}
    }

	[DataContract]
    public class RunLogBoolean : RunLogEntry
    {
		/// <summary>
		/// Any nonzero raw value counts as true, so 0 maps to false and both 1 and 255 map to true.
		/// </summary>
		public RunLogBoolean(uint runTime, RunLogCode code, uint oldValue, uint newValue)
            : base(runTime, code)
        {
            Old = (oldValue != 0);
            New = (newValue != 0);
        }


		[DataMember]
        public bool Old { get; set; }
		[DataMember]
        public bool New { get; set; }

		public override string Description
		{
			get { return String.Format(Resources.RunLogBoolean_Description, Code.ToStringMsg(), Old.ToOnOff(), New.ToOnOff()); }
		}
    }

	[DataContract]
    public class RunLogInteger : RunLogEntry
    {
		/// <summary>
		/// Values are kept as given, with no scaling.
		/// </summary>
		public RunLogInteger(uint runTime, RunLogCode code, uint oldValue, uint newValue)
            : base(runTime, code)
        {
            Old = oldValue;
            New = newValue;
        }


		[DataMember]
        public uint Old { get; set; }
		[DataMember]
        public uint New { get; set; }

		public override string Description
		{
			get { return String.Format(Resources.RunLogInteger_Description, Code.ToStringMsg(), Old, New); }
		}
    }

	[DataContract]
    public class RunLogTemperature : RunLogEntry
    {
		/// <summary>
		/// Raw values are hundredths of a kelvin, so 29815 becomes 298.15 K; Description reports
		/// them in Celsius.
		/// </summary>
		public RunLogTemperature(uint runTime, RunLogCode code, uint oldValue, uint newValue)
            : base(runTime, code)
        {
            Old = Temperature.FromKelvin(oldValue / 100.0);
            New = Temperature.FromKelvin(newValue / 100.0);
        }


		[DataMember]
        public Temperature Old { get; set; }
		[DataMember]
        public Temperature New { get; set; }

		public override string Description
		{
			get { return String.Format(Resources.RunLogTemperature_Description, Code.ToStringMsg(), Old.Celsius, New.Celsius); }
		}
    }

	[DataContract]
    public class RunLogPressure : RunLogEntry
    {
		/// <summary>
		/// Raw values are hundredths of a kPa, so 10125 becomes 101.25 kPa.
		/// </summary>
		public RunLogPressure(uint runTime, RunLogCode code, uint oldValue, uint newValue)
            : base(runTime, code)
        {
            Old = Pressure.FromKPA(oldValue / 100.0);
            New = Pressure.FromKPA(newValue / 100.0);
        }


		[DataMember]
        public Pressure Old { get; set; }
		[DataMember]
        public Pressure New { get; set; }

		public override string Description
		{
			// The unit text comes from PressureUnits.KPA as a fourth format argument, matching the
			// KPA values shown.
			get {return String.Format(Resources.RunLogPressure_Description, Code.ToStringMsg(), Old.KPA, New.KPA, PressureUnits.KPA.ToStringMsg());}
		}
    }

	[DataContract]
    public class RunLogFlow : RunLogEntry
    {
		/// <summary>
		/// Flows use a divisor of 1000, not 100, so raw 1500 becomes 1.5 in MilPerMinute units.
		/// </summary>
		public RunLogFlow(uint runTime, RunLogCode code, uint oldValue, uint newValue)
            : base(runTime, code)
        {
            Old = VolumeFlow.FromMilPerMinute(oldValue / 1000.0);
            New = VolumeFlow.FromMilPerMinute(newValue / 1000.0);
        }

		[DataMember]
        public VolumeFlow Old { get; set; }
		[DataMember]
        public VolumeFlow New { get; set; }

		public override string Description
		{
			get { return String.Format(Resources.RunLogFlow_Description,Code.ToStringMsg(),Old.MilPerMinute, New.MilPerMinute); }
		}
    }

	[DataContract]
    public class RunLogTemperatureRate : RunLogEntry
    {
		/// <summary>
		/// Raw values are hundredths of a kelvin per minute, so 1000 becomes 10 per minute.
		/// </summary>
		public RunLogTemperatureRate(uint runTime, RunLogCode code, uint oldValue, uint newValue)
            : base(runTime, code)
        {
            Old = TemperatureRate.FromKelvinPerMinute(oldValue / 100.0);
            New = TemperatureRate.FromKelvinPerMinute(newValue / 100.0);
        }

		[DataMember]
        public TemperatureRate Old { get; set; }
		[DataMember]
        public TemperatureRate New { get; set; }

		public override string Description
		{
			get { return String.Format(Resources.RunLogTemperatureRate_Description,Code.ToStringMsg(),Old.PerMinute.Celsius,New.PerMinute.Celsius); }
		}
    }

	[DataContract]
    public class RunLogPressureRate : RunLogEntry
    {
		public RunLogPressureRate(uint runTime, RunLogCode code, uint oldValue, uint newValue)
            : base(runTime, code)
        {
            // Raw values are hundredths of a kPa per minute, so 250 becomes 2.5.
            Old = PressureRate.FromKPAperMinute(oldValue / 100.0);
            New = PressureRate.FromKPAperMinute(newValue / 100.0);
        }


		[DataMember]
        public PressureRate Old { get; set; }
		[DataMember]
        public PressureRate New { get; set; }

		public override string Description
		{
			get
			{
                // Builds the per-minute unit label first, then passes it as the last argument of
                // the description format.
                var perMinuteUnits = String.Format(Resources.RunLogRate_PerMinute, PressureUnits.KPA.ToStringMsg());
                return String.Format(Resources.RunLogPressureRate_Description, Code.ToStringMsg(), Old.PerMinute.KPA, New.PerMinute.KPA, perMinuteUnits);
			}
		}
    }

	[DataContract]
    public class RunLogFlowRate : RunLogEntry
    {
		public RunLogFlowRate(uint runTime, RunLogCode code, uint oldValue, uint newValue)
            : base(runTime, code)
        {
            // Uses the same divisor of 1000 as RunLogFlow, so raw 500 becomes 0.5.
            Old = VolumeFlowRate.FromMilPerMinutePerMinute(oldValue / 1000.0);
            New = VolumeFlowRate.FromMilPerMinutePerMinute(newValue / 1000.0);
        }


		[DataMember]
        public VolumeFlowRate Old { get; set; }
		[DataMember]
        public VolumeFlowRate New { get; set; }

		public override string Description
		{
			get { return String.Format(Resources.RunLogFlowRate_Description, Code.ToStringMsg(), Old.PerMinute.MilPerMinute, New.PerMinute.MilPerMinute); }
		}
    }

	[DataContract]
    public class RunLogTime : RunLogEntry
	{
		/// <summary>
		/// Uses the same hundredths-of-a-minute scale as RunTime, so raw 90 becomes 0.9 minutes;
		/// Description shows the values as TotalMinutes.
		/// </summary>
		public RunLogTime(uint runTime, RunLogCode code, uint oldValue, uint newValue)
			: base(runTime, code)
		{
			Old = TimeSpan.FromMinutes(oldValue / 100.0);
			New = TimeSpan.FromMinutes(newValue / 100.0);
		}


		[DataMember]
		public TimeSpan Old { get; set; }
		[DataMember]
		public TimeSpan New { get; set; }

		public override string Description
		{
			get  {return String.Format(Resources.RunLogTime_Description, Code.ToStringMsg(), Old.TotalMinutes, New.TotalMinutes); }
		}
    }

	[DataContract]
    public class RunLogPulseTime : RunLogEntry
    {
		/// <summary>
		/// Kept as plain doubles rather than a unit type. Raw values are tenths of a microsecond,
		/// so 25 becomes 2.5.
		/// </summary>
		public RunLogPulseTime(uint runTime, RunLogCode code, uint oldValue, uint newValue)
            : base(runTime, code)
        {
            OldMicroseconds = oldValue / 10.0;
            NewMicroseconds = newValue / 10.0;
        }


		[DataMember]
        public double OldMicroseconds { get; set; }
		[DataMember]
        public double NewMicroseconds { get; set; }

		public override string Description
		{
			get {return String.Format(Resources.RunLogPulseTime_Description, Code.ToStringMsg(), OldMicroseconds, NewMicroseconds); }
		}
    }

	[DataContract]
    public class RunLogCurrent : RunLogEntry
    {
		/// <summary>
		/// The scale depends on the detector: ECD values are hundredths of a nanoamp and NPD values
		/// are tenths of a milliamp. Raw 250 therefore gives 2.5 nA for ECD or 25 mA for NPD.
		/// </summary>
		public RunLogCurrent(uint runTime, RunLogCode code, uint oldValue, uint newValue, DetectorType detType)
            : base(runTime, code)
        {
            DetectorType = detType;
            switch (detType)
            {
                case DetectorType.ECD:
                    Old = Current.FromNanoAmps(oldValue / 100.0);
                    New = Current.FromNanoAmps(newValue / 100.0);
                    break;
                case DetectorType.NPD:
                    Old = Current.FromMilliAmps(oldValue / 10.0);
                    New = Current.FromMilliAmps(newValue / 10.0);
                    break;
                // Any other detector type leaves Old and New at their defaults and replaces the
                // code with Unknown, so the entry no longer reports the code it was read with.
                default:
                    Code = RunLogCode.Unknown;
                    break;
            }
        }


		[DataMember]
        public DetectorType DetectorType { get; set; }
		[DataMember]
        public Current Old { get; set; }
		[DataMember]
        public Current New { get; set; }

		public override string Description
		{
			get
			{
            switch (DetectorType)
            {
                case DetectorType.ECD:
                    return String.Format(Resources.RunLogCurrent_Description_NanoAmps, Code.ToStringMsg(), Old.NanoAmps, New.NanoAmps);
                case DetectorType.NPD:
                    // NPD values are shown in amps, so a 25 mA reading appears as 0.025.
                    return String.Format(Resources.RunLogCurrent_Description_Amps, Code.ToStringMsg(), Old.Amps, New.Amps);
                default:
                    // Falls back to the Unknown message whatever Code holds.
                    return RunLogCode.Unknown.ToStringMsg();
            }
            }
		}
    }

	[DataContract]
    public class RunLogVoltage : RunLogEntry
    {
		/// <summary>
		/// decimals is the number of implied decimal places. With 2, raw 1234 becomes 12.34 V; with
		/// 0, the raw value is taken as whole volts.
		/// </summary>
		public RunLogVoltage(uint runTime, RunLogCode code, uint oldValue, uint newValue, int decimals)
            : base(runTime, code)
        {
            double scale = Math.Pow(10, decimals);
            Old = Voltage.FromVolts(oldValue/scale);
            New = Voltage.FromVolts(newValue/scale);
        }


		[DataMember]
        public Voltage Old { get; set; }
		[DataMember]
        public Voltage New { get; set; }

		public override string Description
		{
			get {return String.Format(Resources.RunLogVoltage_Description, Code.ToStringMsg(), Old.Volts, New.Volts);}
		}
    }

}
namespace Brimerel.GCMS.Hermes
{
	using Brimerel.GCMS.GC;
	using Brimerel.GCMS.Data.PhysicalQuantity;


	/// <summary>
	/// Data is typed as object, so every concrete payload type must appear in this KnownType list
	/// for the request to serialize.
	/// </summary>
	[DataContract]
	[KnownType(typeof(Location))]
	[KnownType(typeof(InletLocation))]
	[KnownType(typeof(MaintenanceCool))]
	[KnownType(typeof(MaintenanceItem))]
	[KnownType(typeof(LeakCheckParamsData))]
	[KnownType(typeof(ColumnInfoData))]
	[KnownType(typeof(MeasuredFlowData))]
	public class XmlRequest
	{
		/// <summary>
		/// Data contract enums are serialized by member name, so renaming a member changes the
		/// serialized form, while reordering members does not.
		/// </summary>
		public enum RequestType
		{
			GetStatus,
			GetDiagnostics,
			GetRunLog,
			StartLeakCheck,
			StopLeakCheck,
			GetLeakCheckParams,
			SendLeakCheckParams,
			GetLeakCheckRunStatus,
			StartColumnEval,
			StopColumnEval,
			GetColumnInfo,
			SendColumnInfo,
			SendMeasuredFlow,
			GetColumnEvalStatus,
			StartMaintenanceCooldown,
			StopMaintenanceCooldown,
			GetMaintenanceRecord,
			SetMaintenanceItem,
			AppendCustomMaintenanceItem,
			DeleteMaintenanceItem,
			DeleteCustomMaintenanceItem,
			ClearMaintenanceRecord,
			GetConfiguration,
			SendStartKeyPress,
			SendStopKeyPress,
			ZeroTCD,
			GetMaintenanceCool,
		}

		/// <summary>
		/// For requests that need no payload; Data stays null.
		/// </summary>
		public XmlRequest(RequestType type)
			: this(type, null)
		{
		}

		public XmlRequest(RequestType type, object data)
		{
			Type = type;
			Data = data;
		}


		[DataMember]
		public RequestType Type { get; set; }
		[DataMember]
		public object Data { get; set; }
	}

	[DataContract]
	public class LeakCheckParamsData
	{
		/// <summary>
		/// Bundles an inlet with its leak-check parameters so both fit in the single
		/// XmlRequest.Data slot.
		/// </summary>
		public LeakCheckParamsData(InletLocation location, LeakCheckParams info)
		{
			Location = location;
			LeakCheckParams = info;
		}

		[DataMember]
		public InletLocation Location { get; set; }

		[DataMember]
		public LeakCheckParams LeakCheckParams { get; set; }
	}

	[DataContract]
	public class ColumnInfoData
	{
		/// <summary>
		/// Pairs the inlet with its column information as one Data payload.
		/// </summary>
		public ColumnInfoData(InletLocation location, ColumnInfo info)
		{
			Location = location;
			ColumnInfo = info;
		}

		[DataMember]
		public InletLocation Location { get; set; }

		[DataMember]
		public ColumnInfo ColumnInfo { get; set; }
	}

	[DataContract]
	public class MeasuredFlowData
	{
		/// <summary>
		/// Pairs the inlet with a flow value as one Data payload.
		/// </summary>
		public MeasuredFlowData(InletLocation location, VolumeFlow flow)
		{
			Location = location;
			Flow = flow;
		}


		[DataMember]
		public InletLocation Location { get; set; }

		[DataMember]
		public VolumeFlow Flow { get; set; }
	}

}
