#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;
using Brimerel.GCMS.Data;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Properties;

#endregion

namespace Brimerel.GCMS.Hermes
{
    /// <summary>
    /// Hermes configuration data.
    /// </summary>
    /// <seealso cref="Brimerel.GCMS.Data.InstrumentSettings{HermesConfig}" />
    /// <seealso cref="System.ICloneable" />
    public sealed class HermesConfig : InstrumentConfig<HermesConfig>, ICloneable
    {
        //! Number of Hermes inlets
        public const int NumInlets = 2;
        //! Number of Hermes detectors
        public const int NumDetectors = 4;
        //! Number of auxiliary heater modules
        public const int NumAuxHeaterModules = 2;
        //! Number of auxiliary control heaters
        public const int NumAuxControlHeaters = 2;
        //! Number of valve/oven heaters
        public const int NumValveOvenHeaters = 2;
        //! Maximum number of combined auxiliary heaters
        public const int MaxAuxHeaters = NumAuxControlHeaters + NumValveOvenHeaters;
        //! Number of valve/oven valves
        public const int NumValveOvenValves = 8;
        //! Number of auxiliary carrier modules
        public const int NumAuxCarrierModules = 2;
        //! Number of auxiliary carriers per module
        public const int NumAuxCarriersPerModule = 3;
        //! Maximum number of combined auxiliary carriers
        public const int MaxAuxCarriers = NumAuxCarrierModules * NumAuxCarriersPerModule;
        //! Maximum number of Xcalibur device instances
        public const int XcalMaxDeviceInstances = 2;

        /// <summary>
        /// Minimum TCP Timeout in seconds.
        /// </summary>
        public static readonly TimeSpan MinTCPTimeout = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Maximum TCPTimeout in seconds.
        /// </summary>
        public static readonly TimeSpan MaxTCPTimeout = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Indexed by instance ID. The length must stay equal to XcalMaxDeviceInstances.
        /// </summary>
        private static readonly string[] XcalDeviceKeyNames = new[]
            {"TraceII", "TraceII-2"};

        private TimeSpan m_tcpTimeout;

        /// <summary>
        /// Initializes a new instance of the <see cref="HermesConfig"/> class.
        /// </summary>
        public HermesConfig()
        {
            DeviceName = Brimerel.GCMS.Properties.Resources.DeviceNameDefault;
            IPAddress = new IPAddress(new byte[] { 169, 254, 250, 5 });
            TCPPort = 2551;
            TCPTimeout = MinTCPTimeout;

            PressureUnits = PressureUnits.KPA;
            LockGCInputDuringRun = true;
            AutoStart = false;
            GCReadyOut = LevelSignal.High;
            InhibitReady = LevelSignal.None;
            PrepRunOut = LevelSignal.High;
            RemoteStartIn = EdgeSignal.HighToLow;
            StartRunOut = EdgeSignal.HighToLow;
            EndRunOut = EdgeSignal.HighToLow;

            // Index 0 is the front inlet and index 1 the back inlet. Other methods rely on this
            // order through the Location cast.
            Inlet = new[]
                {new InletConfig(Brimerel.GCMS.Properties.Resources.InletNameDefault_Front),
                new InletConfig(Brimerel.GCMS.Properties.Resources.InletNameDefault_Back)};

            HasHydrogenSensor = false;
            // The order front, back, aux right, aux left must match the Location numbering used
            // when labelling detectors.
            Detector = new[]
                {new DetectorConfig(Brimerel.GCMS.Properties.Resources.ChannelNameDefault_Front), 
                new DetectorConfig(Brimerel.GCMS.Properties.Resources.ChannelNameDefault_Back),
                new DetectorConfig(Brimerel.GCMS.Properties.Resources.ChannelNameDefault_AuxRight),
                new DetectorConfig(Brimerel.GCMS.Properties.Resources.ChannelNameDefault_AuxLeft)};
            IsLineFrequency60 = true;

            HasAuxControlModule = false;
            HasExternalEvents = false;
            AuxHeater1 = AuxHeaterType.None;
            AuxHeater2 = AuxHeaterType.None;
            HasOvenCryogenics = false;
            CryogenicsType = CryogenicsType.LiquidNitrogen;

            HasValveOvenModule = false;
            HasValveOvenEvents = false;
            ValveOvenHeater1 = AuxHeaterType.None;
            ValveOvenHeater2 = AuxHeaterType.None;
            // One entry per valve. Each starts at the enum's default value.
            ValveTypes = new ValveType[NumValveOvenValves];

            HasAuxCarrierModule1 = false;
            HasAuxCarrierModule2 = false;
            AuxCarrierGasType1 = CarrierGasType.Nitrogen;
            AuxCarrierGasType2 = CarrierGasType.Nitrogen;
            AuxCarrierGasType3 = CarrierGasType.Nitrogen;
            AuxCarrierGasType4 = CarrierGasType.Nitrogen;
            AuxCarrierGasType5 = CarrierGasType.Nitrogen;
            AuxCarrierGasType6 = CarrierGasType.Nitrogen;
        }

        /// <summary>
        /// Gets or sets the name of the device.
        /// </summary>
        /// <value>
        /// The name of the device.
        /// </value>
        public string DeviceName { get; set; }

        /// <summary>
        /// Gets or sets the ip address of the device on the network.
        /// </summary>
        /// <value>
        /// The ip address.
        /// </value>
        [XmlIgnore]
        public IPAddress IPAddress { get; set; }

        /// <summary>
        /// Gets or sets the TCP port used to communicate with the device on the network.
        /// </summary>
        /// <value>
        /// The TCP port.
        /// </value>
        public int TCPPort { get; set; }

        /// <summary>
        /// Gets or sets the TCP timeout on send and receive operations.
        /// </summary>
        /// <value>
        /// The TCP timeout.
        /// </value>
        [XmlIgnore]
        public TimeSpan TCPTimeout
        {
            get => m_tcpTimeout;
            set
            {
                // Values under MinTCPTimeout are raised to it, so 2 s is stored as 5 s.
                // MaxTCPTimeout is not applied here. Values read from XML go through this setter
                // too, so they are raised the same way.
                if (value < MinTCPTimeout)
                {
                    value = MinTCPTimeout;
                }
                m_tcpTimeout = value;
            }
        }

        /// <summary>
        /// Gets or sets the ip address of the device - Xml serialization.
        /// </summary>
        /// <value>
        /// The ip address.
        /// </value>
        [XmlElement(ElementName = "IPAddress", DataType = "string")]
        public string IPAddress_Xml
        {
            // IPAddress itself is ignored by the serializer, so this string form is what gets
            // written under the IPAddress element. Parse throws on malformed text.
            get => IPAddress.ToString();
            set => IPAddress = System.Net.IPAddress.Parse(value);
        }

        /// <summary>
        /// Gets or sets the TCP timeout - Xml serialization.
        /// </summary>
        /// <value>
        /// The TCP timeout.
        /// </value>
        [XmlElement(ElementName = "TCPTimeout", DataType = "duration")]
        public string TCPTimeout_Xml
        {
            // This is written as an XML duration, for example PT5S for 5 s. Reading goes through
            // TCPTimeout, so the minimum is applied.
            get => XmlConvert.ToString(TCPTimeout);
            set => TCPTimeout = XmlConvert.ToTimeSpan(value);
        }

        /// <summary>
        /// Gets or sets the pressure units.
        /// </summary>
        /// <value>
        /// The pressure units.
        /// </value>
        public PressureUnits PressureUnits { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether locking the GC input during run is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if locking is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool LockGCInputDuringRun { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether GC auto start is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if auto start is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool AutoStart { get; set; }

        /// <summary>
        /// Gets or sets the GC Ready output level signal.
        /// </summary>
        /// <value>
        /// The GC Ready output signal.
        /// </value>
        public LevelSignal GCReadyOut { get; set; }

        /// <summary>
        /// Gets or sets the Inhibit Ready input level signal.
        /// </summary>
        /// <value>
        /// The Inhibit Ready input signal.
        /// </value>
        public LevelSignal InhibitReady { get; set; }

        /// <summary>
        /// Gets or sets the Prep Run output level signal.
        /// </summary>
        /// <value>
        /// The Prep Run output signal.
        /// </value>
        public LevelSignal PrepRunOut { get; set; }

        /// <summary>
        /// Gets or sets the Remote Start input edge signal.
        /// </summary>
        /// <value>
        /// The Remote Start input signal.
        /// </value>
        public EdgeSignal RemoteStartIn { get; set; }

        /// <summary>
        /// Gets or sets the Start Run output edge signal.
        /// </summary>
        /// <value>
        /// The StartRun output signal.
        /// </value>
        public EdgeSignal StartRunOut { get; set; }

        /// <summary>
        /// Gets or sets the End Run output edge signal.
        /// </summary>
        /// <value>
        /// The End run output signal.
        /// </value>
        public EdgeSignal EndRunOut { get; set; }

        /// <summary>
        /// Gets or sets the inlet configs.
        /// </summary>
        /// <value>
        /// The inlet configs.
        /// </value>
        public InletConfig[] Inlet { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether GC has a hydrogen sensor.
        /// </summary>
        /// <value>
        /// <c>true</c> if gc has hydrogen sensor; otherwise, <c>false</c>.
        /// </value>
        public bool HasHydrogenSensor { get; set; }

        /// <summary>
        /// Gets or sets the detector configs.
        /// </summary>
        /// <value>
        /// The detector configs.
        /// </value>
        public DetectorConfig[] Detector { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the line frequency is 60Hz.
        /// </summary>
        /// <value>
        /// <c>true</c> if line frequency is 60Hz; otherwise, <c>false</c>.
        /// </value>
        public bool IsLineFrequency60 { get; set; }

        /// <summary>
        /// Gets a value indicating whether GC has any detectors.
        /// </summary>
        /// <value>
        /// <c>true</c> if gc has a detector; otherwise, <c>false</c>.
        /// </value>
        public bool HasDetector => Detector.Any(det => det.DetectorType != DetectorType.None);

        /// <summary>
        /// Gets or sets a value indicating whether GC has an Auxiliary Control Module.
        /// </summary>
        /// <value>
        ///   <c>true</c> if gc has auxiliary control module; otherwise, <c>false</c>.
        /// </value>
        public bool HasAuxControlModule { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether GC has External Events.
        /// </summary>
        /// <value>
        ///   <c>true</c> if gc has external events; otherwise, <c>false</c>.
        /// </value>
        public bool HasExternalEvents { get; set; }

        /// <summary>
        /// Gets or sets the type of the auxiliary heater 1.
        /// </summary>
        /// <value>
        /// The type of the auxiliary heater.
        /// </value>
        public AuxHeaterType AuxHeater1 { get; set; }

        /// <summary>
        /// Gets or sets the type of the auxiliary heater 2.
        /// </summary>
        /// <value>
        /// The type of the auxiliary heater.
        /// </value>
        public AuxHeaterType AuxHeater2 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether GC has oven cryogenics enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if gc has oven cryogenics; otherwise, <c>false</c>.
        /// </value>
        public bool HasOvenCryogenics { get; set; }

        /// <summary>
        /// Gets or sets the type of the cryogenics.
        /// </summary>
        /// <value>
        /// The type of the cryogenics.
        /// </value>
        public CryogenicsType CryogenicsType { get; set; }

        /// <summary>
        /// Gets a value indicating whether GC has an auxiliary control heater.
        /// </summary>
        /// <value>
        ///   <c>true</c> if gc has auxiliary control heater; otherwise, <c>false</c>.
        /// </value>
        public bool HasAuxControlHeater => HasAuxHeater1 || HasAuxHeater2;

        /// <summary>
        /// Gets a value indicating whether GC has auxiliary control heater 1.
        /// </summary>
        /// <value>
        ///   <c>true</c> if gc has auxiliary heater; otherwise, <c>false</c>.
        /// </value>
        public bool HasAuxHeater1 => HasAuxControlModule && AuxHeater1 != AuxHeaterType.None;

        /// <summary>
        /// Gets a value indicating whether GC has auxiliary control heater 2.
        /// </summary>
        /// <value>
        ///   <c>true</c> if gc has auxiliary heater; otherwise, <c>false</c>.
        /// </value>
        public bool HasAuxHeater2 => HasAuxControlModule && AuxHeater2 != AuxHeaterType.None;

        /// <summary>
        /// Gets a value indicating whether GC has cryogenics enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if gc has cryogenics; otherwise, <c>false</c>.
        /// </value>
        public bool HasCryogenics
        {
            get
            {
                if (HasOvenCryogenics)
                {
                    return true;
                }
                // Any inlet's flag counts here, whatever its inlet type and whether or not an
                // auxiliary control module is present.
                return Inlet.Any(inlet => inlet.HasCryogenics);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether GC has a Valve/Oven Module.
        /// </summary>
        /// <value>
        ///   <c>true</c> if gc has valve/oven module; otherwise, <c>false</c>.
        /// </value>
        public bool HasValveOvenModule { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether GC has Valve/Oven Events.
        /// </summary>
        /// <value>
        ///   <c>true</c> if gc has valve/oven events; otherwise, <c>false</c>.
        /// </value>
        public bool HasValveOvenEvents { get; set; }

        /// <summary>
        /// Gets or sets the type of the valve oven heater 1.
        /// </summary>
        /// <value>
        /// The type of the valve oven heater.
        /// </value>
        public AuxHeaterType ValveOvenHeater1 { get; set; }

        /// <summary>
        /// Gets or sets the type of the valve oven heater 2.
        /// </summary>
        /// <value>
        /// The type of the valve oven heater.
        /// </value>
        public AuxHeaterType ValveOvenHeater2 { get; set; }

        /// <summary>
        /// Gets a value indicating whether GC has a valve/oven heater.
        /// </summary>
        /// <value>
        ///   <c>true</c> if gc has valve/oven heater; otherwise, <c>false</c>.
        /// </value>
        public bool HasValveOvenHeater => HasValveOvenHeater1 || HasValveOvenHeater2;

        /// <summary>
        /// Gets a value indicating whether GC has valve/oven heater 1.
        /// </summary>
        /// <value>
        ///   <c>true</c> if gc has valve/oven heater; otherwise, <c>false</c>.
        /// </value>
        public bool HasValveOvenHeater1 => HasValveOvenModule && ValveOvenHeater1 != AuxHeaterType.None;

        /// <summary>
        /// Gets a value indicating whether GC has valve/oven heater 2.
        /// </summary>
        /// <value>
        ///   <c>true</c> if gc has valve/oven heater; otherwise, <c>false</c>.
        /// </value>
        public bool HasValveOvenHeater2 => HasValveOvenModule && ValveOvenHeater2 != AuxHeaterType.None;

        /// <summary>
        /// Gets or sets the valve/oven valve types.
        /// </summary>
        /// <value>
        /// The valve types.
        /// </value>
        public ValveType[] ValveTypes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether GC has auxiliary carrier module 1.
        /// </summary>
        /// <value>
        ///   <c>true</c> if gc has auxiliary carrier module 1; otherwise, <c>false</c>.
        /// </value>
        public bool HasAuxCarrierModule1 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether GC has auxiliary carrier module 2.
        /// </summary>
        /// <value>
        ///   <c>true</c> if gc has auxiliary carrier module 2; otherwise, <c>false</c>.
        /// </value>
        public bool HasAuxCarrierModule2 { get; set; }

        /// <summary>
        /// Gets or sets the type of auxiliary carrier gas 1.
        /// </summary>
        /// <value>
        /// The type of the auxiliary carrier gas.
        /// </value>
        public CarrierGasType AuxCarrierGasType1 { get; set; }

        /// <summary>
        /// Gets or sets the type of auxiliary carrier gas 2.
        /// </summary>
        /// <value>
        /// The type of the auxiliary carrier gas.
        /// </value>
        public CarrierGasType AuxCarrierGasType2 { get; set; }

        /// <summary>
        /// Gets or sets the type of auxiliary carrier gas 3.
        /// </summary>
        /// <value>
        /// The type of the auxiliary carrier gas.
        /// </value>
        public CarrierGasType AuxCarrierGasType3 { get; set; }

        /// <summary>
        /// Gets or sets the type of auxiliary carrier gas 4.
        /// </summary>
        /// <value>
        /// The type of the auxiliary carrier gas.
        /// </value>
        public CarrierGasType AuxCarrierGasType4 { get; set; }

        /// <summary>
        /// Gets or sets the type of auxiliary carrier gas 5.
        /// </summary>
        /// <value>
        /// The type of the auxiliary carrier gas.
        /// </value>
        public CarrierGasType AuxCarrierGasType5 { get; set; }

        /// <summary>
        /// Gets or sets the type of auxiliary carrier gas 6.
        /// </summary>
        /// <value>
        /// The type of the auxiliary carrier gas.
        /// </value>
        public CarrierGasType AuxCarrierGasType6 { get; set; }

        /// <summary>
        /// Gets the number of auxiliary carriers.
        /// </summary>
        /// <value>
        /// The number of auxiliary carriers.
        /// </value>
        public int NumAuxCarriers
        {
            get
            {
                int numAux = 0;
                // Module 2 is counted only when module 1 is present, so the result is always 0, 3
                // or 6. Module 2 alone gives 0.
                if (HasAuxCarrierModule1)
                {
                    numAux += NumAuxCarriersPerModule;
                    if (HasAuxCarrierModule2)
                    {
                        numAux += NumAuxCarriersPerModule;
                    }
                }
                return numAux;
            }
        }

        /// <summary>
        /// Reads the Hermes configuration from an XML string.
        /// Calls <see cref="AdjustConfig" /> to correct any config
        /// incompatibilities.
        /// </summary>
        /// <param name="xml">The XML string.</param>
        /// <returns>Hermes config, adjusted if necessary, if implemented; otherwise, <c>null</c>.</returns>
        public static HermesConfig ReadAdjustXML(string xml)
        {
            // ReadXML may return null. The null-conditional call skips the adjustment, and null is
            // returned.
            HermesConfig settings = ReadXML(xml);
            settings?.AdjustConfig();
            return settings;
        }

        /// <summary>
        /// Perform any necessary adjustments, to fix incompatibilities, for example.
        /// </summary>
        public void AdjustConfig()
        {
            // Pads a short detector array up to NumDetectors. For example, stored XML with two
            // detectors keeps entries 0 and 1, and entries 2 and 3 get the defaults: type None,
            // the aux right and aux left channel names, and 10 Hz. Longer arrays are left as they
            // are, and Inlet and ValveTypes are never resized here.
            if (Detector.Length < NumDetectors)
            {
                // A fresh default config supplies the padding entries, so they carry the same
                // names and sample rate as the constructor gives them.
                var defaultConfig = new HermesConfig();
                DetectorConfig[] tempDetectors = defaultConfig.Detector;

                for (int i = 0; i < Detector.Length; i++)
                {
                    tempDetectors[i] = Detector[i];
                }

                Detector = tempDetectors;
            }
        }

        /// <summary>
        /// Checks if the given settings object matches this one.
        /// </summary>
        /// <param name="other">Other settings object to check.</param>
        /// <param name="full">Do a full match, comparing all properties?</param>
        /// <returns>
        ///     <c>true</c> if the settings match, <c>false</c> otherwise.
        /// </returns>
        /// <remarks>
        /// When <paramref name="full" /> is <c>false</c>, only the hardware
        /// configuration is compared, with no regard to the run-time related
        /// ones. Only items applicable for use with Xcalibur are checked.
        /// </remarks>
        public bool IsMatch(HermesConfig other, bool full)
        {
            if (other == null)
            {
                return false;
            }

            // Both configs must hold at least NumInlets inlets and NumDetectors detectors, or the
            // indexing throws. AdjustConfig pads only the detectors.
            for (int i = 0; i < NumInlets; i++)
            {
                if (!Inlet[i].IsMatch(other.Inlet[i], full))
                {
                    return false;
                }
            }

            for (int i = 0; i < NumDetectors; i++)
            {
                if (!Detector[i].IsMatch(other.Detector[i], full))
                {
                    return false;
                }
            }

            // The heater checks use the derived HasAuxHeater and HasValveOvenHeater values. So a
            // heater counts only when its module is installed, and only its presence is compared,
            // not which AuxHeaterType it is. Network settings, device name, pressure units,
            // AutoStart, line frequency, hydrogen sensor, aux carrier gas types and ValveTypes
            // never take part in the match, even when full is true.
            if (HasOvenCryogenics != other.HasOvenCryogenics ||
                HasAuxControlModule != other.HasAuxControlModule ||
                HasValveOvenModule != other.HasValveOvenModule ||
                HasExternalEvents != other.HasExternalEvents ||
                HasValveOvenEvents != other.HasValveOvenEvents ||
                HasAuxHeater1 != other.HasAuxHeater1 ||
                HasAuxHeater2 != other.HasAuxHeater2 ||
                HasValveOvenHeater1 != other.HasValveOvenHeater1 ||
                HasValveOvenHeater2 != other.HasValveOvenHeater2 ||
                HasAuxCarrierModule1 != other.HasAuxCarrierModule1 ||
                HasAuxCarrierModule2 != other.HasAuxCarrierModule2)
            {
                return false;
            }

            if (full)
            {
                if (GCReadyOut != other.GCReadyOut ||
                    InhibitReady != other.InhibitReady ||
                    PrepRunOut != other.PrepRunOut ||
                    RemoteStartIn != other.RemoteStartIn ||
                    StartRunOut != other.StartRunOut ||
                    EndRunOut != other.EndRunOut)
                {
                    return false;
                }

                // HasAuxControlModule already matched above, so testing only this side is enough.
                // CryogenicsType counts only when both configs have the auxiliary control module.
                if (HasAuxControlModule)
                {
                    if (HasOvenCryogenics != other.HasOvenCryogenics ||
                        CryogenicsType != other.CryogenicsType)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Appends the config text.
        /// </summary>
        /// <param name="list">The list.</param>
        public void AppendConfigText(IList<string> list)
        {
            AppendConfigText(list, Resources.Config_DeviceName, DeviceName);
            AppendConfigText(list, Resources.Config_IPAddress, IPAddress);
            AppendConfigText(list, Resources.Config_TCPPort, TCPPort);
            AppendConfigText(list, Resources.Config_TCPTimeout, TCPTimeout.TotalSeconds,
                Resources.Config_TCPTimeoutFormat);

            AppendConfigText(list, Resources.Config_PressureUnits, PressureUnits);
            AppendConfigText(list, Resources.Config_LockGCInput, LockGCInputDuringRun);
            AppendConfigText(list, Resources.Config_RemoteStartIn, RemoteStartIn);
            AppendConfigText(list, Resources.Config_EndRunOut, EndRunOut);
            AppendConfigText(list, Resources.Config_InhibitReady, InhibitReady);
            AppendConfigText(list, Resources.Config_GCReadyOut, GCReadyOut);
            AppendConfigText(list, Resources.Config_StartRunOut, StartRunOut);
            AppendConfigText(list, Resources.Config_PrepRunOut, PrepRunOut);

            for (int i = 0; i < NumInlets; i++)
            {
                InletConfig iconfig = Inlet[i];
                // The array index is cast to Location for the heading, so Inlet[i] must follow
                // Location's numbering. The same holds for the detector loop and the cryogenics
                // lines.
                list.Add(string.Format(Resources.Config_Inlet, ((Location)i).ToStringMsg()));
                AppendConfigText(list, Resources.Config_InletType, iconfig.InletType, true);
                AppendConfigText(list, Resources.Config_InletSubtype, iconfig.InletSubtype, true);
                // Type and subtype are always listed. Name, backflush and carrier gas are listed
                // only for an installed inlet.
                if (iconfig.InletType != InletType.None)
                {
                    AppendConfigText(list, Resources.Config_InletName, iconfig.Name, true);
                    AppendConfigText(list, Resources.Config_InletHasBackflush, iconfig.HasBackflush, true);
                    AppendConfigText(list, Resources.Config_InletCarrierGasType, iconfig.CarrierGasType, true);
                }
            }

            AppendConfigText(list, Resources.Config_HasHydrogenSensor, HasHydrogenSensor);
            for (int i = 0; i < NumDetectors; i++)
            {
                DetectorConfig dconfig = Detector[i];
                list.Add(string.Format(Resources.Config_Detector, ((Location)i).ToStringMsg()));
                AppendConfigText(list, Resources.Config_DetectorType, dconfig.DetectorType, true);
                if (dconfig.DetectorType != DetectorType.None)
                {
                    AppendConfigText(list, Resources.Config_DetectorChannelName, dconfig.ChannelName, true);
                    if ((dconfig.DetectorType != DetectorType.TCD) &&
                        (dconfig.DetectorType != DetectorType.FPD))
                    {
                        AppendConfigText(list, Resources.Config_DetectorMakeupGasType, dconfig.MakeupGasType, true);
                    }
                    AppendConfigText(list, Resources.Config_DetectorSampleRate, dconfig.SampleRate,
                        Resources.Config_DetectorSampleRateFormat, true);
                }
            }

            // Stored as a flag, shown in Hz: true gives 60, false gives 50.
            AppendConfigText(list, Resources.Config_LineFrequency, IsLineFrequency60 ? 60 : 50,
                Resources.Config_LineFrequencyFormat);

            AppendConfigText(list, Resources.Config_HasValveOvenModule, HasValveOvenModule);
            if (HasValveOvenModule)
            {
                AppendConfigText(list, Resources.Config_HasValveOvenEvents, HasValveOvenEvents);
                AppendConfigText(list, Resources.Config_ValveOvenHeater1, ValveOvenHeater1);
                AppendConfigText(list, Resources.Config_ValveOvenHeater2, ValveOvenHeater2);
            }

            AppendConfigText(list, Resources.Config_HasAuxControlModule, HasAuxControlModule);
            if (HasAuxControlModule)
            {
                AppendConfigText(list, Resources.Config_HasExternalEvents, HasExternalEvents);
                AppendConfigText(list, Resources.Config_AuxHeater1, AuxHeater1);
                AppendConfigText(list, Resources.Config_AuxHeater2, AuxHeater2);

                AppendConfigText(list, Resources.Config_HasOvenCryogenics, HasOvenCryogenics);
                // Inlet cryogenics is listed only under the auxiliary control module, and only for
                // inlets whose type is not None.
                for (int i = 0; i < NumInlets; i++)
                {
                    InletConfig iconfig = Inlet[i];
                    if (iconfig.InletType != InletType.None)
                    {
                        AppendConfigText(list,
                            string.Format(Resources.Config_HasInletCryogenics, ((Location)i).ToStringMsg()),
                            iconfig.HasCryogenics);
                    }
                }
                // HasCryogenics also counts inlet flags, so the type can be listed when only an
                // inlet has cryogenics.
                if (HasCryogenics)
                {
                    AppendConfigText(list, Resources.Config_CryogenicsType, CryogenicsType);
                }
            }

            // The order must stay 1 to 6, because the label number is the index plus one and the
            // first NumAuxCarriersPerModule entries belong to module 1.
            var carrierGasTypes = new[]
                {AuxCarrierGasType1, AuxCarrierGasType2, AuxCarrierGasType3, AuxCarrierGasType4, AuxCarrierGasType5, AuxCarrierGasType6};

            AppendConfigText(list, Resources.Config_HasAuxCarrierModule1, HasAuxCarrierModule1);
            if (HasAuxCarrierModule1)
            {
                // Module 2 is listed only when module 1 is present, matching the gas-type loop
                // below.
                AppendConfigText(list, Resources.Config_HasAuxCarrierModule2, HasAuxCarrierModule2);
            }

            for (int i = 0; i < carrierGasTypes.Length; i++)
            {
                // Carriers 1 to 3 belong to module 1 and carriers 4 to 6 to module 2. Index 4, for
                // example, is listed only when both modules are present, which matches
                // NumAuxCarriers.
                if ((i < NumAuxCarriersPerModule) ? HasAuxCarrierModule1
                        : (HasAuxCarrierModule1 && HasAuxCarrierModule2))
                {
                    AppendConfigText(list, string.Format(Resources.Config_AuxCarrierGasType, i + 1), carrierGasTypes[i]);
                }
            }
        }

        /// <summary>
        /// Gets the config text.
        /// </summary>
        /// <returns>Enumerable name/value ie. ('name = value').</returns>
        public IList<string> GetConfigText()
        {
            var list = new List<string>();
            AppendConfigText(list);
            return list;
        }

        /// <summary>
        /// Gets the config changes between this config and the specified config.
        /// </summary>
        /// <param name="configOrig">The config to compare to.</param>
        /// <returns>Collection of changes in the changed groups.</returns>
        public SettingsChangeCollection GetConfigChanges(HermesConfig configOrig)
        {
            // configOrig must not be null and must have at least NumInlets inlets and NumDetectors
            // detectors. Every AddChange call passes the original value before the current one.
            var changes = new SettingsChangeCollection();
            changes.AddChange(Resources.Config_DeviceName, configOrig.DeviceName, DeviceName);
            changes.AddChange(Resources.Config_IPAddress, configOrig.IPAddress.ToString(), IPAddress.ToString());
            changes.AddChange(Resources.Config_TCPPort, configOrig.TCPPort, TCPPort);
            changes.AddChange(Resources.Config_TCPTimeout, configOrig.TCPTimeout.TotalSeconds, TCPTimeout.TotalSeconds,
                Resources.Config_TCPTimeoutFormat);
            changes.AddChange(Resources.Config_PressureUnits, configOrig.PressureUnits, PressureUnits);
            changes.AddChange(Resources.Config_LockGCInput, configOrig.LockGCInputDuringRun, LockGCInputDuringRun);
            changes.AddChange(Resources.Config_RemoteStartIn, configOrig.RemoteStartIn, RemoteStartIn);
            changes.AddChange(Resources.Config_EndRunOut, configOrig.EndRunOut, EndRunOut);
            changes.AddChange(Resources.Config_InhibitReady, configOrig.InhibitReady, InhibitReady);
            changes.AddChange(Resources.Config_GCReadyOut, configOrig.GCReadyOut, GCReadyOut);
            changes.AddChange(Resources.Config_StartRunOut, configOrig.StartRunOut, StartRunOut);
            changes.AddChange(Resources.Config_PrepRunOut, configOrig.PrepRunOut, PrepRunOut);
            for (int i = 0; i < NumInlets; i++)
            {
                InletConfig iconfigorig = configOrig.Inlet[i];
                InletConfig iconfig = Inlet[i];
                // The labels are the same for both inlets, so the entries for inlet 0 and inlet 1
                // are told apart only by their order.
                changes.AddChange(Resources.Config_InletType, iconfigorig.InletType, iconfig.InletType);
                changes.AddChange(Resources.Config_InletSubtype, iconfigorig.InletSubtype, iconfig.InletSubtype);
                // Only provide detail if type not changed
                if ((iconfig.InletType == iconfigorig.InletType) && (iconfig.InletType != InletType.None))
                {
                    changes.AddChange(Resources.Config_InletName, iconfigorig.Name, iconfig.Name);
                    changes.AddChange(Resources.Config_InletHasBackflush, iconfigorig.HasBackflush,
                        iconfig.HasBackflush);
                    changes.AddChange(Resources.Config_InletCarrierGasType, iconfigorig.CarrierGasType,
                        iconfig.CarrierGasType);
                }
            }
            changes.AddChange(Resources.Config_HasHydrogenSensor, configOrig.HasHydrogenSensor, HasHydrogenSensor);
            for (int i = 0; i < NumDetectors; i++)
            {
                DetectorConfig dconfigorig = configOrig.Detector[i];
                DetectorConfig dconfig = Detector[i];
                changes.AddChange(Resources.Config_DetectorType, dconfigorig.DetectorType, dconfig.DetectorType);
                // Only provide detail if type not changed
                if ((dconfig.DetectorType == dconfigorig.DetectorType) && (dconfig.DetectorType != DetectorType.None))
                {
                    changes.AddChange(Resources.Config_DetectorChannelName, dconfigorig.ChannelName, dconfig.ChannelName);
                    if ((dconfig.DetectorType != DetectorType.TCD)
                        && (dconfig.DetectorType != DetectorType.FPD))
                    {
                        changes.AddChange(Resources.Config_DetectorMakeupGasType, dconfigorig.MakeupGasType,
                            dconfig.MakeupGasType);
                    }
                    changes.AddChange(Resources.Config_DetectorSampleRate, dconfigorig.SampleRate, dconfig.SampleRate,
                        Resources.Config_DetectorSampleRateFormat);
                }
            }
            // Converted to Hz so the change reads as, for example, 50 to 60 through the line
            // frequency format.
            int orig = configOrig.IsLineFrequency60 ? 60 : 50;
            int current = IsLineFrequency60 ? 60 : 50;
            changes.AddChange(Resources.Config_LineFrequency, orig, current, Resources.Config_LineFrequencyFormat);

            changes.AddChange(Resources.Config_HasValveOvenModule, configOrig.HasValveOvenModule, HasValveOvenModule);
            // Details are compared only when both sides have the module. Adding or removing the
            // module shows up only in the module line above.
            if ((HasValveOvenModule) && (configOrig.HasValveOvenModule))
            {
                changes.AddChange(Resources.Config_HasValveOvenEvents, configOrig.HasValveOvenEvents,
                    HasValveOvenEvents);
                changes.AddChange(Resources.Config_ValveOvenHeater1, configOrig.ValveOvenHeater1, ValveOvenHeater1);
                changes.AddChange(Resources.Config_ValveOvenHeater2, configOrig.ValveOvenHeater2, ValveOvenHeater2);
            }

            changes.AddChange(Resources.Config_HasAuxControlModule, configOrig.HasAuxControlModule, HasAuxControlModule);
            if ((HasAuxControlModule) && (configOrig.HasAuxControlModule))
            {
                changes.AddChange(Resources.Config_HasExternalEvents, configOrig.HasExternalEvents, HasExternalEvents);
                changes.AddChange(Resources.Config_AuxHeater1, configOrig.AuxHeater1, AuxHeater1);
                changes.AddChange(Resources.Config_AuxHeater2, configOrig.AuxHeater2, AuxHeater2);

                changes.AddChange(Resources.Config_HasOvenCryogenics, configOrig.HasOvenCryogenics, HasOvenCryogenics);
                for (int i = 0; i < NumInlets; i++)
                {
                    InletConfig iconfig = Inlet[i];
                    InletConfig iconfigorig = configOrig.Inlet[i];
                    // Inlet cryogenics is reported only for an inlet whose type is unchanged and
                    // not None, matching the rule for the other inlet details.
                    if ((iconfig.InletType == iconfigorig.InletType)
                            && (iconfig.InletType != InletType.None))
                    {
                        string inlet = ((Location)i).ToStringMsg();
                        changes.AddChange(string.Format(Resources.Config_HasInletCryogenics, inlet),
                            iconfigorig.HasCryogenics, iconfig.HasCryogenics);
                    }
                }
                // Cryogenics type is reported only when both configs have cryogenics, either on
                // the oven or on any inlet.
                if ((HasCryogenics) && (configOrig.HasCryogenics))
                {
                    changes.AddChange(Resources.Config_CryogenicsType, configOrig.CryogenicsType, CryogenicsType);
                }
            }

            // Same order as carrierGasTypesOrig below, so index i refers to the same carrier on
            // both sides.
            var carrierGasTypes = new[]
                {AuxCarrierGasType1, AuxCarrierGasType2, AuxCarrierGasType3, AuxCarrierGasType4, AuxCarrierGasType5, AuxCarrierGasType6};
            var carrierGasTypesOrig = new[]
                {configOrig.AuxCarrierGasType1, configOrig.AuxCarrierGasType2, configOrig.AuxCarrierGasType3,
                configOrig.AuxCarrierGasType4, configOrig.AuxCarrierGasType5, configOrig.AuxCarrierGasType6};

            changes.AddChange(Resources.Config_HasAuxCarrierModule1, configOrig.HasAuxCarrierModule1, HasAuxCarrierModule1);
            if ((HasAuxCarrierModule1) && (configOrig.HasAuxCarrierModule1))
            {
                changes.AddChange(Resources.Config_HasAuxCarrierModule2, configOrig.HasAuxCarrierModule2,
                    HasAuxCarrierModule2);
            }

            for (int i = 0; i < carrierGasTypes.Length; i++)
            {
                // has1 describes this config and has2 the original. A gas change is reported only
                // for a carrier that exists in both.
                bool has1 = (i < NumAuxCarriersPerModule) ? HasAuxCarrierModule1
                    : (HasAuxCarrierModule1 && HasAuxCarrierModule2);
                bool has2 = (i < NumAuxCarriersPerModule) ? configOrig.HasAuxCarrierModule1
                    : (configOrig.HasAuxCarrierModule1 && configOrig.HasAuxCarrierModule2);

                if (has1 && has2)
                {
                    changes.AddChange(string.Format(Resources.Config_AuxCarrierGasType, i + 1), carrierGasTypesOrig[i],
                        carrierGasTypes[i]);
                }
            }

            return changes;
        }

        /// <summary>
        /// Gets the Xcalibur device key name for given device instance ID.
        /// </summary>
        /// <param name="instID">Device instance ID.</param>
        /// <returns>Registry key name.</returns>
        public static string XcalDeviceKeyName(uint instID)
        {
            // instID is unsigned, so only the upper bound needs checking. The valid IDs are 0 and
            // 1.
            if (instID >= XcalDeviceKeyNames.Length)
            {
                throw new Exception("Invalid instrument instance ID.");
            }
            return XcalDeviceKeyNames[instID];
        }

        /// <summary>
        /// Gets the full Xcalibur device key name for given device instance ID.
        /// </summary>
        /// <param name="instID">The instID.</param>
        /// <returns>
        /// Registry key name.
        /// </returns>
        public static string XcalDeviceKeyFullName(uint instID)
        {
            if (instID >= XcalDeviceKeyNames.Length)
            {
                throw new Exception("Invalid instrument instance ID.");
            }
            // This is a path under LocalMachine, and the read and write methods use it through
            // XcalSettingsKeyFullName.
            return @"Software\Daltelix\Xcalibur\Devices\" + XcalDeviceKeyNames[instID];
        }

        private static string XcalSettingsKeyFullName(uint instID)
        {
            if (instID >= XcalDeviceKeyNames.Length)
            {
                throw new Exception("Invalid instrument instance ID.");
            }
            // The settings live in a Settings subkey under the device key, for example the
            // TraceII-2 key for instance 1.
            return XcalDeviceKeyFullName(instID) + @"\Settings";
        }

        /// <summary>
        /// Reads configuration settings stored in registry, settings used by Xcalibur.
        /// </summary>
        /// <param name="instID">Device instance ID; 0-based.</param>
        /// <returns>Configuration settings.</returns>
        /// <remarks>
        /// Caller should check <see cref="InstrumentConfig{T}.IsValid" />.
        /// </remarks>
        public static HermesConfig XcalReadFromRegistry(uint instID)
        {
            byte[] settingsBytes = null;
            // Any failure while opening or reading falls back to a default config instead of
            // throwing. This covers an instance ID out of range, and a missing key, where
            // OpenSubKey returns null and the GetValue call then throws.
            try
            {
                string keyName = XcalSettingsKeyFullName(instID);

                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName)) //We simply open a sub-key with read permission.
                {
                    // Reads the key's unnamed default value, the same value XcalWriteToRegistry
                    // writes. A value of any other kind than binary becomes null through the as
                    // cast, and the defaults are used.
                    settingsBytes = key.GetValue(null) as byte[];
                }
            }
            catch (Exception)
            {
                settingsBytes = null;
            }
            HermesConfig config = null;
            // Read may give null for bytes it cannot parse. That case also ends in a default
            // config.
            if (settingsBytes != null)
            {
                using (var ms = new MemoryStream(settingsBytes))
                    config = Read(ms);
            }
            if (config == null)
                config = new HermesConfig();

            // Runs on every path, so even a config saved with fewer detectors comes back with
            // NumDetectors of them.
            config.AdjustConfig();

            return config;
        }

        /// <summary>
        /// Writes configuration settings to registry, used by Xcalibur.
        /// </summary>
        /// <param name="instID">Device instance ID, 0-based.</param>
        /// <returns>
        ///   <c>true</c> if succeeded; otherwise, <c>false</c>.
        /// </returns>
        public bool XcalWriteToRegistry(uint instID)
        {
            using (var ms = new MemoryStream())
            {
                // If serialization fails, nothing is written to the registry.
                if (!Write(ms))
                    return false;
                try
                {
                    byte[] b = ms.ToArray();

                    string keyName = XcalSettingsKeyFullName(instID);
                    // CreateSubKey opens the key or creates it. Writing under LocalMachine can be
                    // refused, and every exception from here on is reported as false.
                    using (RegistryKey rkey = Registry.LocalMachine.CreateSubKey(keyName))
                    {
                        rkey.SetValue(null, b, RegistryValueKind.Binary);
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This overload is for an unformatted, unindented top-level line.
        /// </summary>
        private void AppendConfigText<T>(IList<string> list, string description, T value)
        {
            AppendConfigText(list, description, value, false);
        }

        private void AppendConfigText<T>(IList<string> list, string description, T value, string format)
        {
            AppendConfigText(list, description, value, format, false);
        }

        /// <summary>
        /// The format is applied here, so the next overload receives a string and takes its plain
        /// ToString branch. For example, a 5 s timeout passes 5 through Config_TCPTimeoutFormat.
        /// </summary>
        private void AppendConfigText<T>(IList<string> list, string description, T value, string format,
            bool indent)
        {
            string valueText = string.Format(format, value);
            AppendConfigText(list, description, valueText, indent);
        }

        private void AppendConfigText<T>(IList<string> list, string description, T value, bool indent)
        {
            string valueText;
            // Enums use ToStringMsg and booleans are shown as yes or no. Everything else uses
            // ToString, so a null value fails here.
            if (typeof(T).IsEnum)
            {
                valueText = (value as Enum).ToStringMsg();
            }
            else if (value is bool)
            {
                valueText = System.Convert.ToBoolean(value).ToYesNo();
            }
            else
            {
                valueText = value.ToString();
            }

            valueText = string.Format(Brimerel.GCMS.Properties.Resources.Settings_DescriptionValue, description,
                valueText);
            if (indent)
            {
                // The tab marks an inlet or detector detail as belonging to the heading line added
                // just before it.
                valueText = "\t" + valueText;
            }

            list.Add(valueText);
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // MemberwiseClone copies references, so the arrays below are replaced to keep the
            // clone from sharing Inlet, Detector or ValveTypes with the original. Other reference
            // members, such as IPAddress, stay shared.
            var clone = (HermesConfig)MemberwiseClone();
            // The clone always gets exactly NumInlets inlets and NumDetectors detectors, whatever
            // length the source arrays have. The source must have at least that many.
            clone.Inlet = new InletConfig[NumInlets];
            for (int i = 0; i < NumInlets; i++)
            {
                clone.Inlet[i] = (InletConfig)Inlet[i].Clone();
            }
            clone.Detector = new DetectorConfig[NumDetectors];
            for (int i = 0; i < NumDetectors; i++)
            {
                clone.Detector[i] = (DetectorConfig)Detector[i].Clone();
            }
            // ValveType is an enum, so the array's shallow Clone is a full copy of the values.
            clone.ValveTypes = (ValveType[])ValveTypes.Clone();

            return clone;
        }

        /// <summary>
        /// Hermes Inlet configuration, the default configuration has
        /// an inlet of type <see cref="InletType.None" />. Configuration
        /// for the two inlets is stored in <see cref="HermesConfig.Inlet" />.
        /// </summary>
        public struct InletConfig : ICloneable
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="InletConfig"/> struct.
            /// </summary>
            public InletConfig(string name)
            {
                // A struct constructor must assign the whole instance before it can call the
                // auto-property setters below. Assigning a default value to this does that;
                // without it the constructor fails to compile under the definite-assignment rules.
                this = new InletConfig();
                InletType = InletType.None;
                InletSubtype = InletSubtype.Standard;
                HasBackflush = false;
                CarrierGasType = CarrierGasType.Helium;
                Name = name;
                HasCryogenics = false;
            }

            /// <summary>
            /// Gets or sets the type of the inlet.
            /// </summary>
            /// <value>
            /// The type of the inlet.
            /// </value>
            public InletType InletType { get; set; }

            /// <summary>
            /// Gets or sets the inlet subtype.
            /// </summary>
            /// <value>
            /// The inlets subtype.
            /// </value>
            public InletSubtype InletSubtype { get; set; }

            /// <summary>Gets or sets a value indicating whether inlet has backflush.</summary>
            /// <value><c>true</c> if inlet has backflush; otherwise, <c>false</c>.</value>
            public bool HasBackflush { get; set; }

            /// <summary>
            /// Gets or sets the type of the inlet carrier gas.
            /// </summary>
            /// <value>
            /// The type of the inlet carrier gas.
            /// </value>
            public CarrierGasType CarrierGasType { get; set; }

            /// <summary>
            /// Gets or sets the name of the inlet.
            /// </summary>
            /// <value>
            /// The name of the inlet.
            /// </value>
            public string Name { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether the inlet has cryogenics.
            /// </summary>
            /// <value>
            ///   <c>true</c> if the inlet has cryogenics; otherwise, <c>false</c>.
            /// </value>
            public bool HasCryogenics { get; set; }

            /// <summary>
            /// Checks if the given inlets match.
            /// </summary>
            /// <param name="other">The other inlets.</param>
            /// <param name="full">if set to <c>true</c> [full].</param>
            /// <returns><c>true</c> if the inlets match, <c>false</c> otherwise.</returns>
            public bool IsMatch(InletConfig other, bool full)
            {
                if (InletType != other.InletType ||
                    InletSubtype != other.InletSubtype ||
                    HasCryogenics != other.HasCryogenics)
                {
                    return false;
                }
                // Backflush is compared unless the inlet is SSL with a non-Standard subtype. Both
                // sides already share type and subtype at this point, so testing this side only is
                // enough.
                if ((InletType != InletType.SSL) || (InletSubtype == InletSubtype.Standard))
                {
                    if (HasBackflush != other.HasBackflush)
                    {
                        return false;
                    }
                }
                if (full)
                {
                    // Carrier gas counts only in a full match. Name is never compared.
                    if (CarrierGasType != other.CarrierGasType)
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Creates a new object that is a copy of the current instance.
            /// </summary>
            /// <returns>
            /// A new object that is a copy of this instance.
            /// </returns>
            public object Clone()
            {
                // The struct is already copied by value on assignment. This builds an equal copy
                // for ICloneable callers, and Name is an immutable string, so sharing it is
                // harmless.
                return new InletConfig
                {
                    InletType = InletType,
                    InletSubtype = InletSubtype,
                    HasBackflush = HasBackflush,
                    CarrierGasType = CarrierGasType,
                    Name = Name,
                    HasCryogenics = HasCryogenics
                };
            }
        }

        /// <summary>
        /// Hermes Detector configuration, the default configuration has
        /// a detector of type <see cref="DetectorType.None" />. Configuration
        /// for the four detectors is stored in <see cref="HermesConfig.Detector" />.
        /// </summary>
        public struct DetectorConfig : ICloneable
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="DetectorConfig"/> struct.
            /// </summary>
            public DetectorConfig(string channelName)
            {
                // Assigning a default value to this first lets the auto-property setters below be
                // called from a struct constructor, as in InletConfig.
                this = new DetectorConfig();
                DetectorType = DetectorType.None;
                MakeupGasType = MakeupGasType.None;
                ChannelName = channelName;
                // New detectors default to 10 Hz.
                SampleRate = 10;
            }

            /// <summary>
            /// Gets or sets the type of the detector.
            /// </summary>
            /// <value>
            /// The type of the detector.
            /// </value>
            public DetectorType DetectorType { get; set; }

            /// <summary>
            /// Gets or sets the type of the makeup gas.
            /// </summary>
            /// <value>
            /// The type of the makeup gas.
            /// </value>
            public MakeupGasType MakeupGasType { get; set; }

            /// <summary>
            /// Gets or sets the name of the channel.
            /// </summary>
            /// <value>
            /// The name of the channel.
            /// </value>
            public string ChannelName { get; set; }

            /// <summary>
            /// Gets or sets the sample rate in hertz.
            /// </summary>
            /// <value>
            /// The sample rate.
            /// </value>
            public int SampleRate { get; set; }

            /// <summary>
            /// Checks if the given detectors match.
            /// </summary>
            /// <param name="other">The other detectors.</param>
            /// <param name="full">if set to <c>true</c> [full].</param>
            /// <returns><c>true</c> if the detectors match, <c>false</c> otherwise.</returns>
            public bool IsMatch(DetectorConfig other, bool full)
            {
                if (!full)
                {
                    // A hardware-only match compares the detector type alone. ChannelName and
                    // SampleRate are never compared.
                    return (DetectorType == other.DetectorType);
                }
                else
                {
                    if (DetectorType != other.DetectorType)
                    {
                        return false;
                    }
                    // TCD and FPD are the two types whose makeup gas is ignored. AppendConfigText
                    // and GetConfigChanges apply the same rule, so keep all three in step.
                    if ((DetectorType != DetectorType.TCD) 
                            && (DetectorType != DetectorType.FPD))
                    {
                        if (MakeupGasType != other.MakeupGasType)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }

            /// <summary>
            /// Creates a new object that is a copy of the current instance.
            /// </summary>
            /// <returns>
            /// A new object that is a copy of this instance.
            /// </returns>
            public object Clone()
            {
                return new DetectorConfig
                {
                    DetectorType = DetectorType,
                    MakeupGasType = MakeupGasType,
                    ChannelName = ChannelName,
                    SampleRate = SampleRate
                };
            }
        }
    }
}
