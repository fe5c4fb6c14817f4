/*
 * Enumerations for the GC: positions, inlet and detector kinds and modes, gases, pressure units,
 * signals, cryogenics, valves, statuses, maintenance and commands. A member with a [Description]
 * attribute carries display text that differs from its name; a member without one displays by its
 * name. AlarmCode is a flags enum whose only member is None.
 */
using System;
using System.ComponentModel;

namespace Brimerel.GCMS.GC
{
    /// <summary>
    /// Positions on the GC. The first four are the detector slots in order.
    /// </summary>
    public enum Location
    {
        /// <summary>
        /// The explicit values 0 to 3 keep the detector slots in order, so a slot index can be cast
        /// to a Location.
        /// </summary>
        Front = 0,
        Back = 1,
        [Description("Aux Right")]
        AuxRight = 2,
        [Description("Aux Left")]
        AuxLeft = 3,
        /// <summary>
        /// None takes the value 4, the one after the last slot, so it never matches a slot index.
        /// </summary>
        None
    }

    public enum InletLocation
    {
        Front,
        Back
    }

    public enum InletType
    {
        /// <summary>
        /// None is 0, so an unset InletType means no inlet.
        /// </summary>
        None,
        SSL,
        PTV,
        /// <summary>
        /// The description spells the member's display text as Undefined.
        /// </summary>
        [Description("Undefined")]
        UnDefined
    }

    public enum InletSubtype
    {
        Standard,
        [Description("Gas Sampling Valve")]
        GasSamplingValve,
        [Description("Helium Conserving")]
        HeliumConserving
    }

    public enum DetectorType
    {
        /// <summary>
        /// None is 0, so an unset DetectorType means no detector.
        /// </summary>
        None,
        FID,
        ECD,
        TCD,
        NPD,
        FPD
    }

    public enum CarrierGasType
    {
        Helium,
        Nitrogen
    }

    public enum MakeupGasType
    {
        None,
        Nitrogen,
        [Description("Argon/Methane")]
        ArgonMethane
    }

    /// <summary>
    /// Pressure.Bar and Pressure.PSI convert a stored kPa value into the other two units.
    /// </summary>
    public enum PressureUnits
    {
        [Description("kPa")]
        KPA,
        [Description("bar")]
        BAR,
        [Description("psi")]
        PSI
    }

    public enum LevelSignal
    {
        None,
        High,
        Low
    }

    public enum EdgeSignal
    {
        [Description("High to Low")]
        HighToLow,
        [Description("Low to High")]
        LowToHigh
    }

    public enum AuxHeaterType
    {
        None,
        Standard
    }

    public enum CryogenicsType
    {
        [Description("Liquid Nitrogen")]
        LiquidNitrogen,
        [Description("Carbon Dioxide")]
        CarbonDioxide
    }

    public enum ValveType
    {
        Switching,
        Sampling
    }

    public enum CarrierMode
    {
        [Description("Constant Flow")]
        ConstantFlow,
        [Description("Constant Pressure")]
        ConstantPressure,
        [Description("Programmed Flow")]
        ProgrammedFlow,
        [Description("Programmed Pressure")]
        ProgrammedPressure
    }

    public enum SSLMode
    {
        Split,
        Splitless,
        [Description("Splitless with Surge")]
        SplitlessWithSurge
    }

    /// <summary>
    /// The descriptions show each mode with spaces in place of underscores and capital-letter word
    /// breaks.
    /// </summary>
    public enum PTVMode
    {
        [Description("PTV Split")]
        PTV_Split,
        [Description("PTV Splitless")]
        PTV_Splitless,
        [Description("PTV Solvent Split")]
        PTV_SolventSplit,
        [Description("PTV Large Volume")]
        PTV_LargeVolume,
        [Description("CT Split")]
        CT_Split,
        [Description("CT Splitless")]
        CT_Splitless,
        [Description("CT Splitless with Surge")]
        CT_SplitlessWithSurge,
        [Description("On Column")]
        OnColumn
    }

    public enum PTVCryoCoolStage
    {
        [Description("Post Run")]
        PostRun
    }

    public enum PTVPostCycleTempMode
    {
        Off
    }

    public enum TCDCarrierSource
    {
        Front,
        Rear
    }

    public enum ColumnLocation
    {
        Front,
        Back
    }

    public enum ColumnEvalStatus
    {
        Unknown,
        Running,
        Stopped
    }

    public enum MaintenanceCool
    {
        None,
        Oven,
        All
    }

    /// <summary>
    /// Unknown is 0; the other items each name a replaced part.
    /// </summary>
    public enum MaintenanceItem
    {
        Unknown,
        [Description("Septum Replaced")]
        Septum,
        [Description("Liner Replaced")]
        Liner,
        [Description("Column Replaced")]
        Column
    }

    public enum GCCommand
    {
        StartKeyPress,
        StopKeyPress
    }

    public enum InletCommand
    {
        StartLeakCheck,
        StopLeakCheck,
        StartColumnEval,
        StopColumnEval
    }

    public enum DetectorCommand
    {
        ZeroTCD
    }

    /// <summary>
    /// Unknown is 0, so an unset status reads as Unknown.
    /// </summary>
    public enum GCMainStatus
    {
        Unknown,
        [Description("Not Ready")]
        NotReady,
        Ready,
        Running
    }

    public enum WaitStatus
    {
        None
    }

    public enum CarrierModeStatus
    {
        Off
    }

    public enum DetectorState
    {
        Off
    }

    /// <summary>
    /// As flags, the values combine bitwise; None is 0, meaning no alarm bit is set.
    /// </summary>
    [Flags]
    public enum AlarmCode
    {
        None = 0
    }
}
