using System.ComponentModel;

namespace Brimerel.GCMS.Common
{
    /// <summary>
    /// What a run log entry records.
    /// </summary>
    public enum RunLogCode
    {
        Unknown,
        [Description("Run Start")]
        RunStart,
        [Description("Run Stop")]
        RunStop,
        [Description("TCD Zero")]
        ZeroTCD,
        [Description("Oven Temperature")]
        OvenTemperature
    }
}
