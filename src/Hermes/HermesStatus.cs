using System;
using System.Runtime.Serialization;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes
{
    /// <summary>The combined instrument status of a Hermes GC terminal.</summary>
    [DataContract]
    public class HermesStatus
    {
        /// <summary>Default constructor.</summary>
        public HermesStatus()
        {
            // The array lengths are fixed here: 2 inlets, 4 detectors, 4 aux temperatures and 6
            // aux carriers. Their elements stay null until they are filled. WaitStatus is not
            // allocated and starts null. DataContractSerializer does not run constructors, so a
            // deserialized status has whatever arrays and lengths the data holds, not these.
            this.Inlets = new InletStatus[HermesConfig.NumInlets];
            this.Detectors = new DetectorStatus[HermesConfig.NumDetectors];
            this.AuxTemperatures = new TemperatureStatus[HermesConfig.MaxAuxHeaters];
            this.AuxCarriers = new AuxCarrierStatus[HermesConfig.MaxAuxCarriers];
        }

        /// <summary>Gets or sets whether the client application is connected to a GC.</summary>
        [DataMember]
        public Boolean IsConnected { get; set; }

        /// <summary>
        /// Gets or sets whether the last analysis would've run if it hadn't been for a configuration
        /// mismatch between the method file and the GC.
        /// </summary>
        [DataMember]
        public Boolean IsConfigMismatch { get; set; }

        /// <summary>Gets or sets the GC main status.</summary>
        [DataMember]
        public GCMainStatus MainStatus { get; set; }

        /// <summary>Gets or sets the current wait-status.</summary>
        [DataMember]
        public WaitStatus[] WaitStatus { get; set; }

        /// <summary>
        /// Gets or sets the current run-time of an analysis.
        /// </summary>
        [DataMember]
        public TimeSpan ElapsedTime { get; set; }

        /// <summary>Gets or sets the time remaining of an analysis.</summary>
        [DataMember]
        public TimeSpan RemainingTime { get; set; }

        /// <summary>Gets or sets the GC oven temperature status.</summary>
        [DataMember]
        public TemperatureStatus OvenTemperature { get; set; }

        /// <summary>Gets or sets the GC inlet status.</summary>
        [DataMember]
        public InletStatus[] Inlets { get; set; }

        /// <summary>Gets or sets the GC detector status.</summary>
        [DataMember]
        public DetectorStatus[] Detectors { get; set; }

        /// <summary>Gets or sets the GC auxiliary temperature control status.</summary>
        [DataMember]
        public TemperatureStatus[] AuxTemperatures { get; set; }

        /// <summary>Gets or sets the GC auxiliary carrier flow control status.</summary>
        [DataMember]
        public AuxCarrierStatus[] AuxCarriers { get; set; }
    }

    /// <summary>The status of a Brimerel Fastgas GC terminal inlet.</summary>
    [DataContract]
    public class InletStatus
    {
        /// <summary>Default constructor.</summary>
        public InletStatus()
        {
        }

        /// <summary>Gets or sets the inlet temperature status.</summary>
        [DataMember]
        public TemperatureStatus Temperature { get; set; }

        /// <summary>Gets or sets the inlet carrier mode.</summary>
        [DataMember]
        public CarrierModeStatus CarrierMode { get; set; }

        /// <summary>Gets or sets the inlet carrier flow status (only relevant if CarrierMode is Controlled_Flow).</summary>
        [DataMember]
        public FlowStatus CarrierFlow { get; set; }

        /// <summary>Gets or sets the inlet split flow status (only relevant if CarrierMode is Split).</summary>
        [DataMember]
        public FlowStatus SplitFlow { get; set; }

        /// <summary>Gets or sets the inlet carrier pressure status (only relevant if CarrierMode is Pressure Programmed).</summary>
        [DataMember]
        public PressureStatus CarrierPressure { get; set; }
    }

    /// <summary>The status of a Brimerel Fastgas GC terminal detector.</summary>
    [DataContract]
    public class DetectorStatus
    {
        /// <summary>Default constructor.</summary>
        public DetectorStatus()
        {
        }

        /// <summary>Gets or sets the detector signal level.</summary>
        [DataMember]
        public Double SignalLevel { get; set; }

        /// <summary>Gets or sets the detector temperature status.</summary>
        [DataMember]
        public TemperatureStatus Temperature { get; set; }

        /// <summary>Gets or sets the detector cell temperature status (TCD/FID only).</summary>
        [DataMember]
        public TemperatureStatus CellTemperature { get; set; }

        /// <summary>Gets or sets the detector hydrogen flow status (FID only).</summary>
        [DataMember]
        public FlowStatus HydrogenFlow { get; set; }

        /// <summary>Gets or sets the detector air flow status (FID only).</summary>
        [DataMember]
        public FlowStatus AirFlow { get; set; }

        /// <summary>Gets or sets the detector makeup gas flow status.</summary>
        [DataMember]
        public FlowStatus MakeupGasFlow { get; set; }

        /// <summary>Gets or sets the detector state.</summary>
        [DataMember]
        public DetectorState State { get; set; }
    }

    /// <summary>The current status of an auxiliary carrier pressure/flow control module.</summary>
    [DataContract]
    public class AuxCarrierStatus
    {
        /// <summary>Default constructor.</summary>
        public AuxCarrierStatus()
        {
        }

        /// <summary>Gets or sets the carrier mode status.</summary>
        [DataMember]
        public CarrierModeStatus CarrierMode { get; set; }

        /// <summary>Gets or sets the carrier flow status (only relevant if CarrierMode is Controlled_Flow).</summary>
        [DataMember]
        public FlowStatus Flow { get; set; }

        /// <summary>Gets or sets the inlet carrier pressure status (only relevant if CarrierMode is Controlled_Pressure).</summary>
        [DataMember]
        public PressureStatus Pressure { get; set; }
    }

    // NOTE: The following classes were deliberatly put in the same file as the rest of the code,
    // and not put in their own file, because they are extremely small pieces of code that do not
    // belong anywhere else. If placed in their own file along with the many accompanying
    // "using statements" it would look quite untidy.

    /// <summary>Encapsulates a maintenance entry.</summary>
    [DataContract]
    public class MaintenanceEntry : IComparable<MaintenanceEntry>
    {
        /// <summary>Constructor for serialization.</summary>
        public MaintenanceEntry()
        {
            // An entry built this way is neither standard nor custom. StandardItemIndex is
            // Unknown, and CustomItemIndex -1 means no custom index. DateTime.MinValue sorts
            // before any real time stamp, and the empty Description keeps CompareTo from failing.
            this.IsStandardItem = false;
            this.StandardItemIndex = MaintenanceItem.Unknown;
            this.CustomItemIndex = -1;
            this.TimeStamp = DateTime.MinValue;
            this.Description = String.Empty;
        }

        /// <summary>Standard maintenance entry constructor.</summary>
        /// <param name="timeStamp">The date and time of the maintenance entry.</param>
        /// <param name="item">The maintenance item.</param>
        public MaintenanceEntry(DateTime timeStamp, MaintenanceItem item)
        {
            // The item's message text is captured once, at construction. The stored Description
            // does not follow later changes to that text, and sorting uses this captured copy.
            this.IsStandardItem = true;
            this.StandardItemIndex = item;
            this.CustomItemIndex = -1;
            this.TimeStamp = timeStamp;
            this.Description = item.ToStringMsg();
        }

        /// <summary>Custom maintenance entry constructor.</summary>
        /// <param name="timeStamp">The date and time of the maintenance entry.</param>
        /// <param name="index">The index of the custom maintenance item.</param>
        /// <param name="description">A brief description of the custom maintenance item.</param>
        public MaintenanceEntry(DateTime timeStamp, int index, string description)
        {
            this.IsStandardItem = false;
            this.StandardItemIndex = MaintenanceItem.Unknown;
            // The description is stored without a check. A null description makes CompareTo throw
            // whenever this entry's time stamp ties with another entry's.
            this.CustomItemIndex = index;
            this.TimeStamp = timeStamp;
            this.Description = description;
        }

        /// <summary>Whether or not the serialized record is of the standard type.</summary>
        [DataMember]
        public bool IsStandardItem { get; set; }

        /// <summary>The standard item index.</summary>
        [DataMember]
        public MaintenanceItem StandardItemIndex { get; set; }

        /// <summary>The custom item index.</summary>
        [DataMember]
        public int CustomItemIndex { get; set; }

        /// <summary>The date and time of the maintenance entry.</summary>
        [DataMember]
        public DateTime TimeStamp { get; set; }

        /// <summary>A brief description of the custom maintenance item.</summary>
        [DataMember]
        public string Description { get; set; }

        #region IComparable<MaintenanceEntry> Members

        /// <summary>Compares entries based on their time-stamp first, then description.</summary>
        /// <param name="other">The maintenance entry to compare to this entry.</param>
        /// <returns>+1 if this context is greater than the other, 0 if the two are equal, or -1 if this context is less than the other.</returns>
        public int CompareTo(MaintenanceEntry other)
        {
            // A null entry sorts before every real entry.
            if (other == null)
            {
                return +1;
            }
            else
            {
                // Entries are ordered by time stamp first. Ties are broken by Description using
                // String.CompareTo, which is culture-sensitive. For example, two entries logged at
                // the same moment are ordered by their description text.
                int i = this.TimeStamp.CompareTo(other.TimeStamp);
                if (i == 0)
                {
                    // This entry's Description must be non-null here, or a NullReferenceException
                    // is thrown. A null Description on the other entry sorts first.
                    i = this.Description.CompareTo(other.Description);
                }
                return i;
            }
        }

        #endregion
    }
}
