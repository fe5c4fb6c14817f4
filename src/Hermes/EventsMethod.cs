using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using Brimerel.GCMS.Data;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes;
using DeviceInfo = Brimerel.GCMS.Hermes.DeviceInfo;
using PhysicalQuantity = Brimerel.GCMS.Data.PhysicalQuantity;

namespace Brimerel.GCMS.Hermes
{
    /// <summary>
    /// Holds a method's starting states for the fixed external and valve oven channels, plus the
    /// timed events that change those states during a run. The defaults are plain arrays indexed by
    /// zero-based channel, so entry 0 is channel 1.
    /// </summary>
    public sealed class EventsMethod : ICloneable
    {
        /// <summary>The fixed number of external events.</summary>
        public const int NumExternalEvents = 8;

        /// <summary>The fixed number of valve oven events.</summary>
        public const int NumValveOvenEvents = 8;

        /// <summary>The maximum number of run time events.</summary>
        public const int MaxRunTimeEvents = 63;

        /// <summary>Constructor.</summary>
        public EventsMethod()
        {
            // Both arrays start all false, so every channel begins off. AppendMethodText reads
            // exactly NumExternalEvents and NumValveOvenEvents entries, so any replacement array,
            // such as one read back from XML, must be non-null and at least that long.
            this.ExternalEventDefaults = new Boolean[NumExternalEvents];
            this.ValveOvenEventDefaults = new Boolean[NumValveOvenEvents];
            this.Events = new List<Event>();
        }

        /// <summary>Initial states of the external events.</summary>
        public Boolean[] ExternalEventDefaults { get; set; }

        /// <summary>Initial states of the valve oven events.</summary>
        public Boolean[] ValveOvenEventDefaults { get; set; }

        /// <summary>Events run-time and state changes.</summary>
        public List<Event> Events { get; set; }

        /// <summary>Gets the text describing this parameter group.</summary>
        /// <param name="list">The string list to which the text is added.</param>
        public void AppendMethodText(IList<String> list)
        {
            // The report order is fixed: the label, then external defaults, then valve oven
            // defaults, then events in list order. The list is not sorted here, so the report
            // follows whatever order Events already has.
            HermesMethod.AddMethodLabel(list, Resources.Method_EventsMethod);

            for (int i = 0; i < NumExternalEvents; i++)
            {
                // Channel numbers in the report start at 1, so index 0 prints as channel 1 and
                // index 7 as channel 8.
                HermesMethod.AddMethodString(list, String.Format(Resources.Method_ExternalEventInitialValue, i + 1, ExternalEventDefaults[i].ToOnOff()));
            }

            for (int i = 0; i < NumValveOvenEvents; i++)
            {
                HermesMethod.AddMethodString(list, String.Format(Resources.Method_ValveOvenEventInitialValue, i + 1, ValveOvenEventDefaults[i].ToOnOff()));
            }

            // The run-time events heading only appears when there is at least one event. An empty
            // list reports only the defaults.
            if (Events.Count > 0)
            {
                HermesMethod.AddMethodString(list, Resources.Method_RunTimeEvents);

                foreach (Event evnt in Events)
                {
                    evnt.AppendMethodText(list);
                }
            }
        }

        /// <summary>Checks if this method matches the instrument configuration.</summary>
        /// <param name="config">The instrument configuration.</param>
        /// <param name="mismatch">Describes what the mismatch is.</param>
        /// <returns>True if the method matches the instrument configuration, false otherwise.</returns>
        internal Boolean MatchesConfig(HermesConfig config, out ConfigMismatch mismatch)
        {
            // These rules must stay the same as the ones in AdjustToConfig. If they drift apart, a
            // method reported as matching could still lose events when adjusted, or the reverse.
            // The check stops at the first offending event found from the end of the list. An
            // empty list always matches and returns ConfigMismatch.None.
            for (Int32 timedEvent = this.Events.Count - 1; timedEvent >= 0; timedEvent--)
            {
                Boolean delete = false;

                Event evnt = this.Events[timedEvent];
                if (evnt is DetectorEvent)
                {
                    DetectorEvent detEvent = (DetectorEvent)evnt;

                    // The detector Location is cast to an integer and used as an index into
                    // config.Detector, so it must fall inside that array. The event only matches
                    // when the type installed at that position equals the event's Detector.
                    if (detEvent.Detector != config.Detector[(Int32)detEvent.Location].DetectorType)
                    {
                        delete = true;
                    }
                }
                else if (evnt is AuxCarrierEvent)
                {
                    AuxCarrierEvent afcEvent = (AuxCarrierEvent)evnt;

                    // Every aux carrier event needs module 1. Indices 3 and up also need module 2,
                    // so indices 0 to 2 work with module 1 alone. For example, Index 3 (reported
                    // as channel 4) fails when module 2 is absent.
                    if (!config.HasAuxCarrierModule1 || (!config.HasAuxCarrierModule2 && afcEvent.Index >= HermesConfig.NumAuxCarriersPerModule))
                    {
                        delete = true;
                    }
                }
                else if (evnt is ExternalEvent)
                {
                    // Both the aux control module and the external events option must be present.
                    // Either one missing rejects every external event.
                    if (!config.HasAuxControlModule || !config.HasExternalEvents)
                    {
                        delete = true;
                    }
                }
                else if (evnt is ValveOvenEvent)
                {
                    if (!config.HasValveOvenModule || !config.HasValveOvenEvents)
                    {
                        delete = true;
                    }
                }

                // Events of any other Event subclass are never flagged here.
                if (delete)
                {
                    mismatch = ConfigMismatch.RunTimeEvents;
                    return false;
                }
            }

            mismatch = ConfigMismatch.None;
            return true;
        }

        /// <summary>Adjusts the method to match the instrument configuration.</summary>
        /// <param name="config">The instrument configuration.</param>
        internal void AdjustToConfig(HermesConfig config)
        {
            // Walking from the end lets RemoveAt drop an item without shifting the items not yet
            // visited. The events that remain keep their relative order. The removal rules must
            // stay identical to MatchesConfig.
            for (Int32 timedEvent = this.Events.Count - 1; timedEvent >= 0; timedEvent--)
            {
                Boolean delete = false;

                Event evnt = this.Events[timedEvent];
                if (evnt is DetectorEvent)
                {
                    DetectorEvent detEvent = (DetectorEvent)evnt;

                    if (detEvent.Detector != config.Detector[(Int32)detEvent.Location].DetectorType)
                    {
                        delete = true;
                    }
                }
                else if (evnt is AuxCarrierEvent)
                {
                    AuxCarrierEvent afcEvent = (AuxCarrierEvent)evnt;

                    if (!config.HasAuxCarrierModule1 || (!config.HasAuxCarrierModule2 && afcEvent.Index >= HermesConfig.NumAuxCarriersPerModule))
                    {
                        delete = true;
                    }
                }
                else if (evnt is ExternalEvent)
                {
                    if (!config.HasAuxControlModule || !config.HasExternalEvents)
                    {
                        delete = true;
                    }
                }
                else if (evnt is ValveOvenEvent)
                {
                    if (!config.HasValveOvenModule || !config.HasValveOvenEvents)
                    {
                        delete = true;
                    }
                }

                if (delete)
                {
                    this.Events.RemoveAt(timedEvent);
                }
            }
        }

        #region ICloneable Members

        /// <summary>Creates a copy of this object.</summary>
        /// <returns>An object that is a copy of this object.</returns>
        public Object Clone()
        {
            // MemberwiseClone copies every field. The arrays and the list are then replaced so the
            // copy shares none of them with this instance.
            EventsMethod newEvMethod = (EventsMethod)this.MemberwiseClone();

            // ExternalEventDefaults is copied without a null check, so it must be non-null here. A
            // null ValveOvenEventDefaults stays null in the copy.
            newEvMethod.ExternalEventDefaults = (Boolean[])this.ExternalEventDefaults.Clone();
            if (this.ValveOvenEventDefaults != null)
            {
                newEvMethod.ValveOvenEventDefaults = (Boolean[])this.ValveOvenEventDefaults.Clone();
            }

            // Each event is cloned into a new list, so editing the copy's events leaves this
            // method's events unchanged.
            newEvMethod.Events = new List<Event>();
            foreach (Event e in this.Events)
            {
                newEvMethod.Events.Add((Event)e.Clone());
            }
            return newEvMethod;
        }

        #endregion

        /// <summary>Abstract base class for a timed events.</summary>
        [XmlInclude(typeof(DetectorEvent)),
        XmlInclude(typeof(ExternalEvent)),
        XmlInclude(typeof(ValveOvenEvent)),
        XmlInclude(typeof(AuxCarrierEvent))]
        // See Appendix A in the XML Serialization Chapter of the .NET Framework Developer’s Guide for
        // a list of legal types that can be included for serialization.
        public abstract class Event : ICloneable
        {
            /// <summary>
            /// Each subclass writes its own report line. The XmlInclude list on this class lets
            /// XmlSerializer read and write the concrete subclasses held in List&lt;Event&gt;, so
            /// any new subclass needs its own entry there.
            /// </summary>
            public abstract void AppendMethodText(IList<String> list);

            /// <summary>Default constructor.</summary>
            public Event()
            {
                // XmlSerializer needs this parameterless constructor. A zero run-time counts as a
                // normal event, not a prep run.
                this.RunTime = TimeSpan.Zero;
            }

            /// <summary>Constructor.</summary>
            /// <param name="time">Time at which this event occurs.</param>
            public Event(TimeSpan time)
            {
                // A negative time marks a prep-run event. The value is written through RunTimeXml
                // as an xs:duration string, for example 90 seconds as "PT1M30S" and minus 90
                // seconds as "-PT1M30S".
                this.RunTime = time;
            }

            /// <summary>
            /// Gets or sets the run-time at which this event should take place.
            /// </summary>
            [XmlIgnore]
            public TimeSpan RunTime { get; set; }

            /// <summary>
            /// Gets or sets the run-time at which this event should take place.
            /// </summary>
            /// <remarks>
            /// This Xml property has been provided because due to a .NET bug, the XML serializer cannot
            /// handle serialization of <see cref="RunTime"/> if it is a value type and the run-time is a
            /// negative value (i.e. a prep-run). As a "hack" the <see cref="RunTime"/> should be omitted from
            /// the serialization process and instead this property should be used.
            /// </remarks>
            [XmlElement(ElementName = "RunTime", DataType = "duration")]
            public string RunTimeXml { get { return XmlConvert.ToString(this.RunTime); } set { this.RunTime = XmlConvert.ToTimeSpan(value); } }

            /// <summary>Gets if the event is a prep run.</summary>
            public Boolean IsPrepRun
            {
                // NOTE: Needed to rename this property from IsPreRun to IsPrepRun when the autosampler
                // library gets included, because the autosampler library will detect that there is an
                // extended object that includes a property that has the same name as the property in
                // the Autosampler.Event object.
                get { return this.RunTime < TimeSpan.Zero; }
            }

            /// <summary>Gets the run-time as a string suitable for display.</summary>
            public String RunTimeString
            {
                get
                {
                    // Every negative RunTime shows the same prep-run text, whatever its size.
                    // Other times show fractional total minutes, so 90 seconds displays as 1.5.
                    if (this.IsPrepRun)
                    {
                        return Resources.EventTime_PrepRun;
                    }
                    else
                    {
                        return String.Format(Resources.EventTime_Time, this.RunTime.TotalMinutes);
                    }
                }
            }

            #region ICloneable Members

            public virtual Object Clone()
            {
                // This is a shallow copy: value fields are duplicated, while reference fields are
                // shared with the clone unless a subclass overrides this.
                return this.MemberwiseClone();
            }

            #endregion
        }

        /// <summary>Detector events.</summary>
        public class DetectorEvent : Event
        {
            /// <summary>Enumerates the possible actions of a detector event.</summary>
            [XmlType("DetectorActionType")]
            public enum ActionType
            {
                #region enumerators
                
                /// <summary>No action.</summary>
                None = -1,
                /// <summary>Autozero the detector</summary>
                AutoZero = 0,
                /// <summary>Set NPD source current.</summary>
                NPDSourceCurrent = 1,
                /// <summary>Set TCD polarity to negative.</summary>
                TCDPolarityNegative = 2,
                /// <summary>Set Flame On.</summary>
                FlameOn = 3,
                
                #endregion

            }

            /// <summary>Default constructor.</summary>
            public DetectorEvent() :
                base()
            {
                // XmlSerializer uses this constructor. The nested ActionType is named
                // DetectorActionType in XML because AuxCarrierEvent also nests an enum called
                // ActionType, and XmlSerializer rejects two types with the same XML name.
                // NPDSourceCurrent gets its default even for non-NPD actions, so it holds a valid
                // value if Action is changed later.
                this.Location = Location.None;
                this.Detector = DetectorType.None;
                this.Action = ActionType.AutoZero;
                this.On = false;
                this.NPDSourceCurrent = DeviceInfo.NPD.SourceCurrent_Default;
            }

            /// <summary>Constructor.</summary>
            /// <param name="time">Time at which this event should take place.</param>
            /// <param name="location">The detector location.</param>
            /// <param name="detType">The detector type.</param>
            public DetectorEvent(TimeSpan time, Location location, DetectorType detType)
                : base(time)
            {
                this.Location = location;
                this.Detector = detType;
                this.Action = ActionType.AutoZero;
                this.On = false;
                this.NPDSourceCurrent = DeviceInfo.NPD.SourceCurrent_Default;
            }

            /// <summary>The detector location.</summary>
            public Location Location { get; set; }

            /// <summary>The detector type.</summary>
            public DetectorType Detector { get; set; }

            /// <summary>The detector action.</summary>
            public ActionType Action { get; set; }

            /// <summary>(NPD source current only) Source current on/off</summary>
            public Boolean On { get; set; }

            /// <summary>(NPD source current only) The source current.</summary>
            public PhysicalQuantity.Current NPDSourceCurrent { get; set; }

            /// <summary>Gets the text describing this parameter group.</summary>
            /// <param name="list">The string list to which the text is added.</param>
            public override void AppendMethodText(IList<String> list)
            {
                String action = String.Empty;

                // FlameOn and None have no case. Their action text stays empty, but the event line
                // is still added.
                switch (this.Action)
                {
                    case ActionType.AutoZero:
                        action = Resources.DetectorEvent_Autozero;
                        break;

                    case ActionType.NPDSourceCurrent:
                        // The source current is reported in amps.
                        action = String.Format(Resources.DetectorEvent_NPDSourceCurrent, this.NPDSourceCurrent.Amps);
                        break;

                    case ActionType.TCDPolarityNegative:
                        // On selects which polarity text is shown.
                        action = String.Format(Resources.DetectorEvent_TCDPolarity, this.On.ToPositiveNegative());
                        break;
                }

                // The line combines the run time, the detector type, the location text and the
                // action text.
                HermesMethod.AddMethodString(list, String.Format(Resources.Method_Event_Detector, this.RunTimeString, this.Detector.ToStringMsg(), this.Location.ToStringMsg(), action), 2);
            }
        }

        /// <summary>External events.</summary>
        public class ExternalEvent : Event
        {
            /// <summary>Default Constructor.</summary>
            public ExternalEvent() :
                base()
            {
                // XmlSerializer uses this constructor, which gives channel index 0 switched off.
                this.Index = 0;
                this.On = false;
            }

            /// <summary>Constructor.</summary>
            /// <param name="time">Time at which this event should take place.</param>
            /// <param name="index">The external event channel index (zero-based).</param>
            /// <param name="on">Whether the external event will be turned on.</param>
            public ExternalEvent(TimeSpan time, int index, Boolean on)
                : base(time)
            {
                this.Index = index;
                this.On = on;
            }

            /// <summary>The index of the external event channel (zero-based).</summary>
            public Int32 Index { get; set; }

            /// <summary>Whether the external event will be turned on.</summary>
            public Boolean On { get; set; }

            /// <summary>Gets the text describing this parameter group.</summary>
            /// <param name="list">The string list to which the text is added.</param>
            public override void AppendMethodText(IList<String> list)
            {
                // The zero-based Index is reported one higher, so index 0 is shown as channel 1.
                HermesMethod.AddMethodString(list, String.Format(Resources.Method_Event_External, this.RunTimeString, Index + 1, this.On.ToOnOff()), 2);
            }
        }

        /// <summary>Valve oven events.</summary>
        public class ValveOvenEvent : Event
        {
            /// <summary>Default Constructor.</summary>
            public ValveOvenEvent() :
                base()
            {
                this.Index = 0;
                // These defaults make a switching event. Only the duration constructor creates a
                // sampling event.
                this.ValveType = ValveType.Switching;
                this.On = false;
                this.Duration = TimeSpan.Zero;
            }

            /// <summary>Constructor.</summary>
            /// <param name="time">Time at which this event should take place.</param>
            /// <param name="index">The valve oven event channel index (zero-based).</param>
            /// <param name="on">Whether the external event will be turned on.</param>
            public ValveOvenEvent(TimeSpan time, int index, Boolean on)
                : base(time)
            {
                this.Index = index;
                this.ValveType = ValveType.Switching;
                this.On = on;
                this.Duration = TimeSpan.Zero;
            }

            /// <summary>Constructor.</summary>
            /// <param name="time">Time at which this event should take place.</param>
            /// <param name="index">The valve oven event channel index (zero-based).</param>
            /// <param name="duration">How long to open the sampling valve.</param>
            public ValveOvenEvent(TimeSpan time, int index, TimeSpan duration)
                : base(time)
            {
                this.Index = index;
                // A sampling event leaves On false. Only Duration is reported for it, and Duration
                // is written to XML through DurationXml as xs:duration, so 5 minutes becomes
                // "PT5M".
                this.ValveType = ValveType.Sampling;
                this.On = false;
                this.Duration = duration;
            }

            /// <summary>The index of the valve oven event channel (zero-based).</summary>
            public Int32 Index { get; set; }

            /// <summary>The type of valve oven event (switching or sampling).</summary>
            public ValveType ValveType { get; set; }

            /// <summary>Whether the valve oven event will be turned on.</summary>
            public Boolean On { get; set; }

            #region Diffusion Sampling Valve Properties

            // NOTE TO STABILITY TESTER: Notice that this is of type TimeSpan, not Time. Nominal duration
            // values are in the order of 1-5 minutes, but can be as long as 30 minutes (or even greater
            // I'm guessing. Not sure as time resolution is 1 minute).

            /// <summary>The Sampling Valve open time.</summary>
            [XmlIgnore]
            public TimeSpan Duration { get; set; }

            /// <summary>The Sampling Valve open time.</summary>
            [XmlElement(ElementName = "Duration", DataType = "duration")]
            public String DurationXml { get { return XmlConvert.ToString(this.Duration); } set { this.Duration = XmlConvert.ToTimeSpan(value); } }

            #endregion

            /// <summary>Gets the text describing this parameter group.</summary>
            /// <param name="list">The string list to which the text is added.</param>
            public override void AppendMethodText(IList<String> list)
            {
                switch (this.ValveType)
                {
                    case ValveType.Switching:
                        // A switching event reports its on or off state and ignores Duration.
                        HermesMethod.AddMethodString(list, String.Format(Resources.Method_Event_ValveOvenSwitching, this.RunTimeString, Index + 1, this.On.ToOnOff()), 2);
                        break;
                    case ValveType.Sampling:
                        // A sampling event reports Duration in fractional minutes, so 150 seconds
                        // shows as 2.5.
                        HermesMethod.AddMethodString(list, String.Format(Resources.Method_Event_ValveOvenSampling, this.RunTimeString, Index + 1, this.Duration.TotalMinutes), 2);
                        break;
                    // Any other ValveType value adds no report line at all.
                    default:
                        break;
                }
            }
        }

        /// <summary>Auxiliary Carrier Flow Module events.</summary>
        public class AuxCarrierEvent : Event
        {
            /// <summary>Enumerates the possible actions of an auxiliary carrier flow module event.</summary>
            [XmlType("CarrierActionType")]
            public enum ActionType
            {
                // NOTE TO DEVELOPER: Leave these enumerators as contiguous as our software uses the enum
                // values to index into string resource arrays.

                #region enumerators
                
                /// <summary>Turn the flow on, then off again.</summary>
                OnOff = 0,
                /// <summary>Set the desired pressure.</summary>
                Pressure = 1,
                /// <summary>Set the desired flow.</summary>
                Flow = 2,
                
                #endregion

            }

            #region Constants

            /// <summary>
            /// These static readonly defaults are read once, when the class is first initialized.
            /// </summary>
            private static readonly PhysicalQuantity.Pressure PressureDefault = Brimerel.GCMS.Hermes.DeviceInfo.Carrier.CarrierPressure_Default;
            private static readonly PhysicalQuantity.VolumeFlow FlowDefault = Brimerel.GCMS.Hermes.DeviceInfo.Carrier.CarrierFlow_Default;

            #endregion

            /// <summary>Default constructor.</summary>
            public AuxCarrierEvent() :
                base()
            {
                // XmlSerializer uses this constructor, which starts as a Pressure action with the
                // flow on. The XML name CarrierActionType keeps this enum apart from the
                // detector's ActionType.
                this.Index = 0;
                this.Action = ActionType.Pressure;
                this.On = true;
                this.Pressure = PressureDefault;
                this.Flow = FlowDefault;
            }

            /// <summary>
            /// Constructor for the CarrierActionType_OnOff event.
            /// </summary>
            /// <param name="time">Time at which this event should take place.</param>
            /// <param name="index">The auxiliary carrier channel index (zero-based).</param>
            /// <param name="on">If true, turn the flow on, else turn the flow off.</param>
            public AuxCarrierEvent(TimeSpan time, int index, Boolean on)
                : base(time)
            {
                this.Index = index;
                // Pressure and Flow still receive their defaults, so they hold valid values if
                // Action is later switched away from OnOff.
                this.Action = ActionType.OnOff;
                this.On = on;
                this.Pressure = PressureDefault;
                this.Flow = FlowDefault;
            }

            /// <summary>
            /// Constructor for the CarrierActionType_Pressure event.
            /// </summary>
            /// <param name="time">Time at which this event should take place.</param>
            /// <param name="index">The auxiliary carrier channel index (zero-based).</param>
            /// <param name="pressure">The desired control pressure.</param>
            public AuxCarrierEvent(TimeSpan time, int index, PhysicalQuantity.Pressure pressure)
                : base(time)
            {
                this.Index = index;
                this.Action = ActionType.Pressure;
                this.On = true;
                this.Pressure = pressure;
                this.Flow = FlowDefault;
            }

            /// <summary>
            /// Constructor for the CarrierActionType_Flow event.
            /// </summary>
            /// <param name="time">Time at which this event should take place.</param>
            /// <param name="index">The auxiliary carrier channel index (zero-based).</param>
            /// <param name="flow">The desired control flow.</param>
            public AuxCarrierEvent(TimeSpan time, int index, PhysicalQuantity.VolumeFlow flow)
                : base(time)
            {
                this.Index = index;
                this.Action = ActionType.Flow;
                this.On = true;
                this.Pressure = PressureDefault;
                this.Flow = flow;
            }

            /// <summary>The auxiliary carrier channel index (zero-based).</summary>
            public Int32 Index { get; set; }

            /// <summary>The action to perform.</summary>
            public ActionType Action { get; set; }

            /// <summary>For ActionType_OnOff</summary>
            public Boolean On { get; set; }

            #region Pressure Action properties

            /// <summary>For ActionType_Pressure - The desired control pressure.</summary>
            public Brimerel.GCMS.Data.PhysicalQuantity.Pressure Pressure { get; set; }

            #endregion

            #region Flow Action properties

            /// <summary>For ActionType_Flow - The desired control flow.</summary>
            public Brimerel.GCMS.Data.PhysicalQuantity.VolumeFlow Flow { get; set; }

            #endregion

            /// <summary>Gets the text describing this parameter group.</summary>
            /// <param name="list">The string list to which the text is added.</param>
            public override void AppendMethodText(IList<String> list)
            {
                String action = String.Empty;

                switch (this.Action)
                {
                    case ActionType.OnOff:
                        action = String.Format(Resources.Method_Event_AuxCarrierOnOff, this.RunTimeString, Index + 1, this.On.ToOnOff());
                        break;
                    case ActionType.Pressure:
                        // Pressure is reported through its KPA value.
                        action = String.Format(Resources.Method_Event_AuxCarrierPressure, this.RunTimeString, Index + 1, this.Pressure.KPA);
                        break;
                    case ActionType.Flow:
                        // Flow is reported through its MilPerMinute value.
                        action = String.Format(Resources.Method_Event_AuxCarrierFlow, this.RunTimeString, Index + 1, this.Flow.MilPerMinute);
                        break;
                }

                // An Action value outside the three cases adds an empty string rather than
                // skipping the line.
                HermesMethod.AddMethodString(list, action, 2);
            }
        }
    }
}
