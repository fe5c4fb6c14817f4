using System;
using System.ComponentModel;

namespace Brimerel.GCMS.Hermes
{
    /// <summary>
    /// The first part of a method that does not match the instrument configuration.
    /// </summary>
    public enum ConfigMismatch
    {
        None,
        OvenCryo,
        Inlet,
        InletCryo,
        Detector,
        AuxTemperature,
        ValveOven,
        AuxCarrier,
        RunTimeEvents
    }

    [Flags]
    public enum ValidateError
    {
        None = 0,
        [Description("A TCD filament is on while its carrier gas is off.")]
        TCDFilament = 1
    }

    public enum LeakCheckStatus
    {
        Idle,
        Running,
        Stopped
    }
}
