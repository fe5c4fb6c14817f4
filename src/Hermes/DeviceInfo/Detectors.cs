/*
 * Maps each detector type to the unit strings and integer scale factor for its signal, and holds
 * the setpoint bounds and defaults for each detector. The three Detector methods are switch
 * dispatchers that read fields from the per-detector classes FID, ECD, TCD, NPD and FPD, so adding
 * a detector type means adding a class and a case in every switch. DataUnits names the unit of the
 * floating-point value, and DataUnits1000 names a unit a thousand times smaller.
 * DataIntegerScaleFactor is the factor used to carry that value in integer form. Setpoint limits
 * use typed quantities, except ECD pulse width, which is a plain double.
 */
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.Properties;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes.DeviceInfo
{
    using Resources = Brimerel.GCMS.Properties.Resources;

    /// <summary>
    /// Abstracts some information common and necessary to communicate with the Hermes device.
    /// </summary>
    public static class Detector
    {
        /// <summary>
        /// Gets the appropriate string value for the detector's data units.
        /// </summary>
        /// <param name="detType">The type of detector.</param>
        /// <returns>The proper string value for the data units.</returns>
        public static string GetDataUnits(DetectorType detType)
        {
            // Unlisted values, including DetectorType.None and any integer cast to the enum that
            // has no case, fall to default and get an empty string, so callers receive no units
            // rather than an exception.
            switch (detType)
            {
                case DetectorType.FID:
                    return FID.DataUnits;
                case DetectorType.ECD:
                    return ECD.DataUnits;
                case DetectorType.TCD:
                    return TCD.DataUnits;
                case DetectorType.NPD:
                    return NPD.DataUnits;
                case DetectorType.FPD:
                    return FPD.DataUnits;                
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the appropriate string value for the detector's data units without any decimal places.
        /// </summary>
        /// <param name="detType">The type of detector.</param>
        /// <returns>The proper string value for data units without the decimal point.</returns>
        public static string GetDataUnits1000(DetectorType detType)
        {
            // Mirrors GetDataUnits case for case; a new detector type needs a case here too, or it
            // returns an empty string.
            switch (detType)
            {
                case DetectorType.FID:
                    return FID.DataUnits1000;
                case DetectorType.ECD:
                    return ECD.DataUnits1000;
                case DetectorType.TCD:
                    return TCD.DataUnits1000;
                case DetectorType.NPD:
                    return NPD.DataUnits1000;
                case DetectorType.FPD:
                    return FPD.DataUnits1000;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the scale factor used to send float point data in integer format
        /// </summary>
        /// <param name="detType">The type of detector.</param>
        /// <returns>The scale factor for the detector's data.</returns>
        public static double GetDataIntegerScaleFactor(DetectorType detType)
        {
            // Unlike the unit methods, None has its own case and returns 0, while any other
            // unlisted value returns 1, so an unknown type leaves values unscaled but None reduces
            // any product to zero.
            switch (detType)
            {
                case DetectorType.None:
                    return 0;
                case DetectorType.FID:
                    return FID.DataIntegerScaleFactor;
                case DetectorType.ECD:
                    return ECD.DataIntegerScaleFactor;
                case DetectorType.TCD:
                    return TCD.DataIntegerScaleFactor;
                case DetectorType.NPD:
                    return NPD.DataIntegerScaleFactor;
                case DetectorType.FPD:
                    return FPD.DataIntegerScaleFactor;
                default:
                    return 1;
            }
        }
    }

    /// <summary>
    /// Detector abstractions for FID
    /// </summary>
    public static class FID
    {
        /// <summary>
        /// Display strings are read from the project's resources when the class is first used;
        /// femtoamps is the thousandth-size unit that pairs with the 1000 factor, so 2.5 pA appears
        /// as 2500 fA.
        /// </summary>
        public static readonly string DataUnits = Resources.Units_Picoamps;
        public static readonly string DataUnits1000 = Resources.Units_Femtoamps;
        public const double DataIntegerScaleFactor = 1000;

        public static readonly Temperature Temperature_Min = Temperature.ZeroCelsius;
        public static readonly Temperature Temperature_Max = Temperature.FromCelsius(450);
        public static readonly Temperature Temperature_Default = Temperature.FromCelsius(150);
        /// <summary>
        /// The ignition threshold is in picoamps, from 0 to 10 pA, with a default of 0.5 pA.
        /// </summary>
        public static readonly Current IgnitionThreshold_Min = Current.Zero;
        public static readonly Current IgnitionThreshold_Max = Current.FromPicoAmps(10);
        public static readonly Current IgnitionThreshold_Default = Current.FromPicoAmps(0.5);
        /// <summary>
        /// The flow defaults of 350 mL/min air and 35 mL/min hydrogen give a 10:1 air-to-hydrogen
        /// ratio; makeup gas defaults to 40 mL/min within its 1 to 50 range.
        /// </summary>
        public static readonly VolumeFlow AirFlow_Min = VolumeFlow.FromMilPerMinute(5);
        public static readonly VolumeFlow AirFlow_Max = VolumeFlow.FromMilPerMinute(500);
        public static readonly VolumeFlow AirFlow_Default = VolumeFlow.FromMilPerMinute(350);
        public static readonly VolumeFlow HydrogenFlow_Min = VolumeFlow.FromMilPerMinute(1);
        public static readonly VolumeFlow HydrogenFlow_Max = VolumeFlow.FromMilPerMinute(100);
        public static readonly VolumeFlow HydrogenFlow_Default = VolumeFlow.FromMilPerMinute(35);
        public static readonly VolumeFlow MakeupGasFlow_Min = VolumeFlow.FromMilPerMinute(1);
        public static readonly VolumeFlow MakeupGasFlow_Max = VolumeFlow.FromMilPerMinute(50);
        public static readonly VolumeFlow MakeupGasFlow_Default = VolumeFlow.FromMilPerMinute(40);
    }

    /// <summary>
    /// Detector abstractions for ECD
    /// </summary>
    public static class ECD
    {
        public static readonly string DataUnits = Resources.Units_Kilohertz;
        public static readonly string DataUnits1000 = Resources.Units_Hertz;
        /// <summary>
        /// A factor of 100000 turns a 1.5 kHz reading into 150000, which keeps two more decimal
        /// places than a factor of 1000 would.
        /// </summary>
        public const double DataIntegerScaleFactor = 100000;

        public static readonly Temperature Temperature_Min = Temperature.FromCelsius(0);
        public static readonly Temperature Temperature_Max = Temperature.FromCelsius(400);
        public static readonly Temperature Temperature_Default = Temperature.FromCelsius(250);
        /// <summary>
        /// Reference current is in nanoamps, from 0.1 to 1.5 nA, with a default of 0.5 nA.
        /// </summary>
        public static readonly Current ReferenceCurrent_Min = Current.FromNanoAmps(0.1);
        public static readonly Current ReferenceCurrent_Max = Current.FromNanoAmps(1.5);
        public static readonly Current ReferenceCurrent_Default = Current.FromNanoAmps(0.5);
        /// <summary>
        /// The pulse amplitude default equals its 50 V maximum.
        /// </summary>
        public static readonly Voltage PulseAmplitude_Min = Voltage.FromVolts(5);
        public static readonly Voltage PulseAmplitude_Max = Voltage.FromVolts(50);
        public static readonly Voltage PulseAmplitude_Default = Voltage.FromVolts(50);
        /// <summary>
        /// Pulse width is a bare double rather than a typed quantity, so the microsecond unit lives
        /// only in the name; it runs from 0.1 to 2 µs, with a default of 1 µs.
        /// </summary>
        public const double PulseWidthMicroseconds_Min = 0.1;
        public const double PulseWidthMicroseconds_Max = 2;
        public const double PulseWidthMicroseconds_Default = 1;
        /// <summary>
        /// ECD makeup gas allows 5 to 500 mL/min, ten times the FID upper limit, with a default of
        /// 15 mL/min.
        /// </summary>
        public static readonly VolumeFlow MakeupGasFlow_Min = VolumeFlow.FromMilPerMinute(5);
        public static readonly VolumeFlow MakeupGasFlow_Max = VolumeFlow.FromMilPerMinute(500);
        public static readonly VolumeFlow MakeupGasFlow_Default = VolumeFlow.FromMilPerMinute(15);
    }

    /// <summary>
    /// Detector properties for TCD.
    /// </summary>
    public static class TCD
    {
        /// <summary>
        /// Millivolts are used for the value and microvolts for its integer form.
        /// </summary>
        public static readonly string DataUnits = Resources.Units_Millivolts;
        public static readonly string DataUnits1000 = Resources.Units_Microvolts;
        /// <summary>
        /// 1.5 mV × 1000 = 1500, which is the value in microvolts, matching DataUnits1000.
        /// </summary>
        public const double DataIntegerScaleFactor = 1000;

        /// <summary>
        /// TCD defines defaults only, with no min or max bounds: a 200 °C block temperature and a 1
        /// mL/min reference gas flow.
        /// </summary>
        public static readonly Temperature Temperature_Default = Temperature.FromCelsius(200);
        public static readonly VolumeFlow ReferenceGasFlow_Default = VolumeFlow.FromMilPerMinute(1);
        /// <summary>
        /// The filament runs this much hotter than the detector block with hydrogen or helium
        /// carrier.
        /// </summary>
        public static readonly TemperatureDifference FilamentTemperatureOffset_Default_H2He = TemperatureDifference.FromCelsius(100);
    }

    /// <summary>
    /// Detector properties for FPD.
    /// </summary>
    public static class FPD
    {
        /// <summary>
        /// FPD uses nanoamps, with picoamps as its thousandth-size unit, a thousand times larger
        /// than the picoamp and femtoamp pair used by FID and NPD.
        /// </summary>
        public static readonly string DataUnits = Resources.Units_Nanoamps;
        public static readonly string DataUnits1000 = Resources.Units_Picoamps;
        public const double DataIntegerScaleFactor = 1000;

        /// <summary>
        /// Base temperature spans 0 to 450 °C with a default of 300 °C; the cell below is held to a
        /// narrower 0 to 200 °C, with a default of 150 °C.
        /// </summary>
        public static readonly Temperature BaseTemperature_Min = Temperature.FromCelsius(0);
        public static readonly Temperature BaseTemperature_Max = Temperature.FromCelsius(450);
        public static readonly Temperature BaseTemperature_Default = Temperature.FromCelsius(300);

        public static readonly Temperature CellTemperature_Min = Temperature.FromCelsius(0);
        public static readonly Temperature CellTemperature_Max = Temperature.FromCelsius(200);
        public static readonly Temperature CellTemperature_Default = Temperature.FromCelsius(150);

        /// <summary>
        /// This threshold is in nanoamps, so the 10 nA maximum is a thousand times the FID's 10 pA;
        /// the default of 0 sits at the minimum.
        /// </summary>
        public static readonly Current IgnitionThreshold_Min = Current.FromNanoAmps(0);
        public static readonly Current IgnitionThreshold_Max = Current.FromNanoAmps(10);
        public static readonly Current IgnitionThreshold_Default = Current.FromNanoAmps(0);

        /// <summary>
        /// Photomultiplier voltage spans 800 to 1200 V, and the default sits at the 800 V minimum.
        /// </summary>
        public static readonly Voltage PhotomultiplerVoltage_Min = Voltage.FromVolts(800);
        public static readonly Voltage PhotomultiplerVoltage_Max = Voltage.FromVolts(1200);
        public static readonly Voltage PhotomultiplierVoltage_Default = Voltage.FromVolts(800);

        /// <summary>
        /// The air default of 115 mL/min and the hydrogen default of 90 mL/min each lie inside
        /// their 5–500 and 1–100 mL/min ranges.
        /// </summary>
        public static readonly VolumeFlow AirFlow_Min = VolumeFlow.FromMilPerMinute(5);
        public static readonly VolumeFlow AirFlow_Max = VolumeFlow.FromMilPerMinute(500);
        public static readonly VolumeFlow AirFlow_Default = VolumeFlow.FromMilPerMinute(115);

        public static readonly VolumeFlow HydrogenFlow_Min = VolumeFlow.FromMilPerMinute(1);
        public static readonly VolumeFlow HydrogenFlow_Max = VolumeFlow.FromMilPerMinute(100);
        public static readonly VolumeFlow HydrogenFlow_Default = VolumeFlow.FromMilPerMinute(90);
    }

    /// <summary>
    /// Detector properties for NPD.
    /// </summary>
    public static class NPD
    {
        /// <summary>
        /// NPD uses the same picoamp and femtoamp units and the same 1000 factor as FID.
        /// </summary>
        public static readonly string DataUnits = Resources.Units_Picoamps;
        public static readonly string DataUnits1000 = Resources.Units_Femtoamps;
        public const double DataIntegerScaleFactor = 1000;

        /// <summary>
        /// Source current is in whole amps, from 1 to 5 A with a default of 2.5 A, unlike the pA
        /// and nA currents of the other detectors.
        /// </summary>
        public static readonly Current SourceCurrent_Min = Current.FromAmps(1);
        public static readonly Current SourceCurrent_Max = Current.FromAmps(5);
        public static readonly Current SourceCurrent_Default = Current.FromAmps(2.5);

        /// <summary>
        /// Temperature runs from 0 to 450 °C, with a default of 300 °C.
        /// </summary>
        public static readonly Temperature Temperature_Min = Temperature.FromCelsius(0);
        public static readonly Temperature Temperature_Max = Temperature.FromCelsius(450);
        public static readonly Temperature Temperature_Default = Temperature.FromCelsius(300);

        /// <summary>
        /// Polarization voltage runs from 1 to 100 V, with a default of 4 V.
        /// </summary>
        public static readonly Voltage PolarizationVoltage_Min = Voltage.FromVolts(1);
        public static readonly Voltage PolarizationVoltage_Max = Voltage.FromVolts(100);
        public static readonly Voltage PolarizationVoltage_Default = Voltage.FromVolts(4);

        public static readonly VolumeFlow AirFlow_Min = VolumeFlow.FromMilPerMinute(5);
        public static readonly VolumeFlow AirFlow_Max = VolumeFlow.FromMilPerMinute(500);
        public static readonly VolumeFlow AirFlow_Default = VolumeFlow.FromMilPerMinute(60);

        /// <summary>
        /// The hydrogen range of 0.1 to 10 mL/min is a tenth of the FID and FPD range of 1 to 100
        /// mL/min; the default is 2.3 mL/min.
        /// </summary>
        public static readonly VolumeFlow HydrogenFlow_Min = VolumeFlow.FromMilPerMinute(0.1);
        public static readonly VolumeFlow HydrogenFlow_Max = VolumeFlow.FromMilPerMinute(10);
        public static readonly VolumeFlow HydrogenFlow_Default = VolumeFlow.FromMilPerMinute(2.3);

        /// <summary>
        /// Makeup gas runs from 1 to 50 mL/min, with a default of 15 mL/min.
        /// </summary>
        public static readonly VolumeFlow MakeupGasFlow_Min = VolumeFlow.FromMilPerMinute(1);
        public static readonly VolumeFlow MakeupGasFlow_Max = VolumeFlow.FromMilPerMinute(50);
        public static readonly VolumeFlow MakeupGasFlow_Default = VolumeFlow.FromMilPerMinute(15);
    }
}
