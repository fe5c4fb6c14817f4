using Brimerel.GCMS.Data;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes
{
    /// <summary>
    /// A carrier gas channel with its constant and programmed settings.
    /// </summary>
    public interface ICarrierProgram
    {
        CarrierMode CarrierMode { get; set; }

        bool FlowEnable { get; set; }

        bool PressureEnable { get; set; }

        VolumeFlow ConstantFlow { get; set; }

        Pressure ConstantPressure { get; set; }

        VolumeFlowRampCollection FlowRamps { get; set; }

        PressureRampCollection PressureRamps { get; set; }
    }
}
