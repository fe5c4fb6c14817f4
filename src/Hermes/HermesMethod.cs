/*
 * Holds one instrument's method, made of an oven method, arrays of inlet and detector methods
 * indexed by location, an aux method and an events method. Load reads it from a per-instrument
 * substorage of an OLE structured storage file. MatchesConfig reports the first difference from a
 * HermesConfig, and AdjustToConfig repairs the same differences in place. AppendMethodText builds
 * a printable listing through the static AddMethodString helpers, which the oven and other
 * sub-methods also call, so the shared static alignment flag affects all of them. Clone replaces
 * every sub-method reference with a clone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Xml;
using System.Xml.Serialization;

using Brimerel.GCMS.Data;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes;
using Brimerel.GCMS.IO;
using Brimerel.GCMS.Win32;

namespace Brimerel.GCMS.Hermes
{
    public sealed class HermesMethod : InstrumentMethod<HermesMethod>, ICloneable
    {
        /// <summary>
        /// Column at which aligned values start in method text lines; labels reaching this column
        /// get a single space before the value instead.
        /// </summary>
        private const int TabLocation = 40;

        //
        // Loads the method from the given file and instrument ID
        public static HermesMethod Load(string filename, UInt32 instID)
        {
            // This check sits outside the try block, so a bad ID throws to the caller while every
            // later failure becomes a null return.
            if (instID >= HermesConfig.XcalMaxDeviceInstances)
                throw new Exception("Invalid instrument instance ID.");

            HermesMethod method = null;

            // Any failure to open the file, the device substorage or the "Data" stream, or to read
            // the method, is swallowed, so callers must handle a null result.
            try
            {
                // The name of the device pertaining to the given instrument ID.
                string deviceName = HermesConfig.XcalDeviceKeyName(instID);

                // The nested using blocks dispose the stream, then the substorage, then the file,
                // even when reading throws.
                using (var file = new OLEStorage(filename, StgMode.Read))
                {
                    // File exists, now try to read it as an OLE Structured Storage file
                    using (var storage = file.OpenStorage(deviceName, StgMode.Read))
                    {
                        using (Stream streamRead = new OLEStream(storage, "Data", StgMode.Read))
                        {
                            method = InstrumentSettings<HermesMethod>.Read(streamRead);
                        }
                    }
                }
            }
            catch (Exception)
            {
                method = null;
            }

            return method;
        }

        /// <summary>
        /// Unrecognised units fall back to kPa, the same fallback FromUserPressure uses, so
        /// converting out and back with the same units gives the original pressure.
        /// </summary>
        public static double ToUserPressure(Pressure pressure, PressureUnits units)
        {
            switch (units)
            {
                case PressureUnits.KPA: return pressure.KPA;
                case PressureUnits.BAR: return pressure.Bar;
                case PressureUnits.PSI: return pressure.PSI;
                default: return pressure.KPA;
            }
        }

        public static Pressure FromUserPressure(double value, PressureUnits units)
        {
            switch (units)
            {
                case PressureUnits.KPA: return Pressure.FromKPA(value);
                case PressureUnits.BAR: return Pressure.FromBar(value);
                case PressureUnits.PSI: return Pressure.FromPSI(value);
                default: return Pressure.FromKPA(value);
            }
        }

        /// <summary>
        /// Inlet and Detector entries start as null; the index-based type getters report null slots
        /// as None. Every construction also sets the shared static alignment flag back to true.
        /// </summary>
        public HermesMethod()
        {
            UseOvenRunTime = true;
            CustomDataAcqTime = TimeSpan.FromMinutes(10);
            Oven = new OvenMethod();
            Inlet = new InletMethod[HermesConfig.NumInlets];
            Detector = new DetectorMethod[HermesConfig.NumDetectors];
            Aux = new AuxMethod();
            Events = new EventsMethod();
            AlignMethodTextValues = true;
        }

        /// <summary>
        /// Oven method text treats Ramps[0] as the initial temperature and hold time, so this first
        /// ramp (40 °C, held 1 minute, zero rate) must come before any real ramp. With a null
        /// config the inlet and detector slots stay null, but Aux is still built, from the null
        /// config.
        /// </summary>
        public HermesMethod(HermesConfig config) : this()
        {
            // Make a dummy ramp for now. Only gets inserted at the beginning of the queue/collection.
            Oven.Ramps.Add(new TemperatureRamp(TemperatureRate.Zero, Temperature.FromCelsius(40.0), TimeSpan.FromMinutes(1.0)));

            // Initialize inlets based on config.
            if (config != null)
            {
                for (int i = 0; i < HermesConfig.NumInlets; i++)
                {
                    Inlet[i] = InletMethod.Create(config.Inlet[i]);
                }
            }

            // Initialize detectors based on config.
            if (config != null)
            {
                for (int i = 0; i < HermesConfig.NumDetectors; i++)
                {
                    // The slot index is cast to Location, so detector array position and Location
                    // value must stay in the same order.
                    Detector[i] = DetectorMethod.Create(config.Detector[i], (Location)i);
                }
            }

            // Initialize aux
            Aux = new AuxMethod(config);
        }

        /// <summary>
        /// Method indicating if method text item values are aligned.
        /// </summary>
        [XmlIgnore]
        public static bool AlignMethodTextValues { get; set; }

        /// <summary>
        /// Stores whether to calculate acquisition time based on oven flag.
        /// </summary>
        public bool UseOvenRunTime { get; set; }

        /// <summary>
        /// Stores the custom acquisition time.
        /// </summary>
        [XmlIgnore]
        public TimeSpan CustomDataAcqTime { get; set; }

        /// <summary>
        /// Stores the custom acquisition time as an XML duration.
        /// </summary>
        [XmlElement(ElementName = "CustomDataAcqTime", DataType = "duration")]
        public string CustomDataAcqTime_Xml
        {
            get
            {
                // XmlConvert writes an ISO 8601 duration, e.g. the default 10 minutes becomes
                // "PT10M".
                return XmlConvert.ToString(CustomDataAcqTime);
            }
            set
            {
                // XmlConvert.ToTimeSpan throws on a string that is not a valid duration.
                CustomDataAcqTime = XmlConvert.ToTimeSpan(value);
            }
        }

        /// <summary>
        /// Gets the oven method.
        /// </summary>
        public OvenMethod Oven { get; set; }

        /// <summary>
        /// Gets the inlet methods.
        /// </summary>
        public InletMethod[] Inlet { get; set; }

        /// <summary>
        /// Gets the detector methods.
        /// </summary>
        public DetectorMethod[] Detector { get; set; }

        /// <summary>
        /// Gets the AUX method.
        /// </summary>
        public AuxMethod Aux { get; set; }

        /// <summary>
        /// Gets the Events method.
        /// </summary>
        public EventsMethod Events { get; set; }

        /// <summary>
        /// Calculates the data acquisition time.
        /// </summary>
        public TimeSpan DataAcqTime
        {
            get
            {
                // With the default UseOvenRunTime of true, the time is the total of the oven
                // ramps, and CustomDataAcqTime is ignored.
                if (!this.UseOvenRunTime)
                    return this.CustomDataAcqTime;

                return this.Oven.RunTime;
            }
        }

        /// <summary>
        /// Labels are added without indentation or alignment.
        /// </summary>
        internal static void AddMethodLabel(IList<string> list, string str)
        {
            list.Add(str);
        }

        internal static void AddMethodString(IList<string> list, string str)
        {
            // Indent level 1 prefixes two spaces.
            AddMethodString(list, str, 1);
        }

        internal static void AddMethodString(IList<string> list, string str, int indentLevel)
        {
            // Indentation is added before alignment, so it counts toward the label length.
            str = new String(' ', indentLevel * 2) + str;

            if (AlignMethodTextValues)
            {
                // Align method format... sloppy but works...
                int colon = str.IndexOf(':');
                // Only the first colon splits label from value; lines without one are added
                // unchanged. Example: "  Max Temp: 250" has its colon at index 10, so the label is
                // 11 characters, 29 spaces follow and "250" starts at column 40.
                if (colon >= 0)
                {
                    string label = str.Substring(0, colon + 1);
                    string value = str.Substring(colon + 1, str.Length - colon - 1).Trim();
                    // The label length equals colon + 1, so a label of 40 or more characters gets
                    // one space instead of padding.
                    string spaces = (colon + 1 < TabLocation) ? new String(' ', TabLocation - label.Length) : " ";
                    str = label + spaces + value;
                }
            }

            list.Add(str);
        }

        public InletType GetInletType(Location location)
        {
            return GetInletType((int)location);
        }

        public DetectorType GetDetectorType(Location location)
        {
            return GetDetectorType((int)location);
        }

        public bool GetAcquireData(Location location)
        {
            // A missing, null or None detector slot yields false without reading the array.
            if (GetDetectorType(location) != DetectorType.None)
                return Detector[(int)location].AcquireData;
            return false;
        }

        /// <summary>
        /// Checks run in a fixed order: oven cryogenics, inlets, detectors, aux, events. The first
        /// difference found sets mismatch and stops. Every path assigns mismatch, including the aux
        /// and events calls. Config must be non-null with NumInlets inlet and NumDetectors detector
        /// entries.
        /// </summary>
        public bool MatchesConfig(HermesConfig config, out ConfigMismatch mismatch)
        {
            // Check cryogenics first
            if (Oven.CryogenicsEnable && !config.HasOvenCryogenics)
            {
                mismatch = ConfigMismatch.OvenCryo;
                return false;
            }

            for (int i = 0; i < HermesConfig.NumInlets; i++)
            {
                // Slots past the end of a short Inlet array count as None, so they match a config
                // slot of type None.
                var methodType = GetInletType(i);
                var methodSubtype = GetInletSubtype(i);
                var configType = config.Inlet[i].InletType;
                if (methodType != configType)
                {
                    mismatch = ConfigMismatch.Inlet;
                    return false;
                }
                // Subtypes are compared only for SSL inlets; for other types GetInletSubtype
                // returns Standard regardless.
                if (methodType == InletType.SSL && methodSubtype != config.Inlet[i].InletSubtype)
                {
                    mismatch = ConfigMismatch.Inlet;
                    return false;
                }

                if (methodType == InletType.PTV)
                {
                    // The type was just checked as PTV, which is what lets the entry be cast to
                    // PTVMethod.
                    if (((PTVMethod)Inlet[i]).CryogenicsEnable && !config.Inlet[i].HasCryogenics)
                    {
                        mismatch = ConfigMismatch.InletCryo;
                        return false;
                    }
                }
            }

            for (int i = 0; i < HermesConfig.NumDetectors; i++)
            {
                var methodType = GetDetectorType(i);
                var configType = config.Detector[i].DetectorType;
                if (methodType != configType)
                {
                    mismatch = ConfigMismatch.Detector;
                    return false;
                }
            }

            // Aux and Events assign mismatch themselves, and a failure passes their value through
            // unchanged.
            if (!Aux.MatchesConfig(config, out mismatch))
                return false;

            if (!Events.MatchesConfig(config, out mismatch))
                return false;

            mismatch = ConfigMismatch.None;
            return true;
        }

        /// <summary>
        /// Repairs the differences MatchesConfig detects, in the same order. A slot whose type
        /// differs is rebuilt from the config and loses its previous settings. Disabled cryogenics
        /// raise affected temperatures to the minimum allowed without cryogenics.
        /// </summary>
        public void AdjustToConfig(HermesConfig config)
        {
            // Adjust cryogenics first
            if (Oven.CryogenicsEnable && !config.HasOvenCryogenics)
            {
                Oven.CryogenicsEnable = false;
                // All ramps, including the initial one in Ramps[0], are raised to this floor;
                // higher final temperatures are kept.
                Temperature cryoOffTemp = DeviceInfo.Oven.Temperature_MinNoCryo;
                foreach (TemperatureRamp ramp in Oven.Ramps)
                {
                    if (ramp.FinalValue < cryoOffTemp)
                        ramp.FinalValue = cryoOffTemp;
                }
            }
            for (int i = 0; i < HermesConfig.NumInlets; i++)
            {
                var methodType = GetInletType(i);
                var configType = config.Inlet[i].InletType;
                // This is the same type and SSL-subtype test that MatchesConfig uses.
                if (methodType != configType || (methodType == InletType.SSL && GetInletSubtype(i) != config.Inlet[i].InletSubtype))
                {
                    // An Inlet array read from a file can have fewer than two entries; it is grown
                    // like the Detector array below.
                    if (i >= Inlet.Length)
                    {
                        InletMethod[] resizedInlets = Inlet;
                        Array.Resize(ref resizedInlets, HermesConfig.NumInlets);
                        Inlet = resizedInlets;
                    }
                    // A fresh method built from the config slot replaces the old one, discarding
                    // its settings.
                    Inlet[i] = InletMethod.Create(config.Inlet[i]);
                }
                else if (methodType == InletType.PTV)
                {
                    PTVMethod ptv = (PTVMethod)Inlet[i];
                    if (ptv.CryogenicsEnable && !config.Inlet[i].HasCryogenics)
                    {
                        ptv.CryogenicsEnable = false;
                        // Only the main, evaporation, transfer and clean temperatures are clamped
                        // to the PTV no-cryogenics minimum.
                        Temperature cryoOffTemp = DeviceInfo.PTV.Temperature_MinNoCryo;
                        if (ptv.Temperature < cryoOffTemp)
                            ptv.Temperature = cryoOffTemp;
                        if (ptv.EvapTemperature < cryoOffTemp)
                            ptv.EvapTemperature = cryoOffTemp;
                        if (ptv.TransferTemperature < cryoOffTemp)
                            ptv.TransferTemperature = cryoOffTemp;
                        if (ptv.CleanTemperature < cryoOffTemp)
                            ptv.CleanTemperature = cryoOffTemp;
                    }
                }
            }

            for (int i = 0; i < HermesConfig.NumDetectors; i++)
            {
                var methodType = GetDetectorType(i);
                var configType = config.Detector[i].DetectorType;
                if (methodType != configType)
                {
                    // The array grows only when a slot past its end differs from the config; a
                    // missing slot whose config type is None already matches, so the array can
                    // stay short.
                    if (i >= Detector.Length)
                    {
                        DetectorMethod[] resizedDetectors = Detector;
                        Array.Resize(ref resizedDetectors, HermesConfig.NumDetectors);
                        Detector = resizedDetectors;
                    }
                    Detector[i] = DetectorMethod.Create(config.Detector[i], (Location)i);
                }
            }

            // Aux and events adjust themselves last, after the inlets and detectors are settled.
            Aux.AdjustToConfig(config);
            Events.AdjustToConfig(config);
        }

        /// <summary>
        /// Returns a set of flags, where 0 means no problems. Only TCD detectors with the filament
        /// on are checked, over the detector array's actual length.
        /// </summary>
        public ValidateError Validate()
        {
            ValidateError error = 0;

            for (int i = 0; i < Detector.Length; i++)
            {
                if (GetDetectorType(i) == DetectorType.TCD)
                {
                    // The type check just above is what lets this entry be cast to TCDMethod.
                    TCDMethod tcd = (TCDMethod)Detector[i];
                    if (tcd.FilamentPowerOn)
                    {
                        // The carrier that CarrierSource selects (front from inlet 0, rear from inlet 1) must be on.
                        // An empty inlet slot has no carrier.
                        if ((tcd.CarrierSource == TCDCarrierSource.Front && (GetInletType(0) == InletType.None || !Inlet[0].IsCarrierOn)) ||
                            (tcd.CarrierSource == TCDCarrierSource.Rear && (GetInletType(1) == InletType.None || !Inlet[1].IsCarrierOn)))
                            error |= ValidateError.TCDFilament;
                    }
                }
            }
            return error;
        }

        public static string GetValidateMessage(ValidateError error)
        {
            if (error == ValidateError.None)
                return string.Empty;

            string message;
            // TCDFilament is the only flag given its own message; any other non-None value gets
            // the generic unknown-failure text.
            if ((error & ValidateError.TCDFilament) != 0)
                message = ValidateError.TCDFilament.ToStringMsg();
            else
                message = Brimerel.GCMS.Properties.Resources.ValidateFail_Unknown;

            return message;
        }

        /// <summary>
        /// Each call builds a new list, so callers may keep or modify it.
        /// </summary>
        public IList<string> GetMethodText(PressureUnits units)
        {
            var list = new List<string>();
            AppendMethodText(list, units);
            return list;
        }

        public SettingsChangeCollection GetMethodChanges(HermesMethod methodOrig)
        {
            return new HermesMethodChangeCollection(methodOrig, this);
        }

        /// <summary>
        /// This override always lists pressures as kPa.
        /// </summary>
        public override void AppendMethodText(IList<string> list)
        {
            AppendMethodText(list, PressureUnits.KPA);
        }

        /// <summary>
        /// Out-of-range and null slots report None, so callers can loop to NumInlets without
        /// checking the array length.
        /// </summary>
        private InletType GetInletType(int index)
        {
            if (index < 0 || index >= Inlet.Length)
                return InletType.None;
            if (Inlet[index] == null)
                return InletType.None;

            return Inlet[index].InletType;
        }

        /// <summary>
        /// Standard is returned for out-of-range, null and non-SSL slots, so only SSL inlets can
        /// report another subtype.
        /// </summary>
        private InletSubtype GetInletSubtype(int index)
        {
            if (index < 0 || index >= Inlet.Length)
                return InletSubtype.Standard;
            if (Inlet[index] == null)
                return InletSubtype.Standard;

            // Subtype is only for SSL
            if (Inlet[index].InletType != InletType.SSL)
                return InletSubtype.Standard;

            return Inlet[index].InletSubtype;
        }

        private DetectorType GetDetectorType(int index)
        {
            if (index < 0 || index >= Detector.Length)
                return DetectorType.None;
            if (Detector[index] == null)
                return DetectorType.None;

            return Detector[index].DetectorType;
        }

        /// <summary>
        /// Sections appear in a fixed order: acquisition time, oven, then each present inlet,
        /// detector, aux and events, each preceded by a blank line. Null slots and sections are
        /// skipped.
        /// </summary>
        private void AppendMethodText(IList<string> list, PressureUnits units)
        {
            AddMethodLabel(list, Resources.Method_AcquisitionTime);
            AddMethodString(list, string.Format(Resources.Method_UseOvenRunTime, UseOvenRunTime.ToYesNo()));
            if (!UseOvenRunTime)
                AddMethodString(list, string.Format(Resources.Method_RunTime, DataAcqTime.TotalMinutes));

            list.Add(string.Empty);
            Oven.AppendMethodText(list);

            for (int i = 0; i < HermesConfig.NumInlets; i++)
            {
                if (Inlet[i] != null)
                {
                    list.Add(string.Empty);
                    Inlet[i].AppendMethodText(list, (Location)i);
                }
            }

            for (int i = 0; i < Detector.Length; i++)
            {
                if (Detector[i] != null)
                {
                    list.Add(string.Empty);
                    Detector[i].AppendMethodText(list, (Location)i);
                }
            }

            if (Aux != null)
            {
                list.Add(string.Empty);
                Aux.AppendMethodText(list);
            }

            if (Events != null)
            {
                list.Add(string.Empty);
                Events.AppendMethodText(list);
            }
        }

        /// <summary>
        /// MemberwiseClone copies the flags and times, then each sub-method reference is replaced
        /// with a clone so edits to the copy do not reach the original's sub-method objects. Oven,
        /// Aux, Events and both arrays must be non-null.
        /// </summary>
        public object Clone()
        {
            HermesMethod copy = (HermesMethod)MemberwiseClone();
            copy.Oven = (OvenMethod)Oven.Clone();
            // Array.Clone gives a new array holding the same element references; the loop that
            // follows replaces each non-null one, and null slots stay null.
            copy.Inlet = (InletMethod[])Inlet.Clone();
            for (int i = 0; i < Inlet.Length; i++)
            {
                if (Inlet[i] != null)
                    copy.Inlet[i] = (InletMethod)Inlet[i].Clone();
            }
            copy.Detector = (DetectorMethod[])Detector.Clone();
            for (int i = 0; i < Detector.Length; i++)
            {
                if (Detector[i] != null)
                    copy.Detector[i] = (DetectorMethod)Detector[i].Clone();
            }
            copy.Aux = (AuxMethod)Aux.Clone();
            copy.Events = (EventsMethod)Events.Clone();

            return copy;
        }
    }
}
