using Nature.Numerics;
using Nature.Numerics.Basic;

namespace Nature.Toolkit.GMix
{
    class ShockWaveSoneSolver: SoneNewton<ShockWaveSoneFunction>
    {
        internal ShockWaveSoneSolver()
            : base(new ShockWaveSoneFunction())
        {
            //This increases the robusticy of sone solution a lot. Pressure column has to be exactly as it is.
            SetAbsoluteConvergenceRadius((ShockCompressionVector.Create(100, 101325 * 10 ,10,0.5)));
            // Components follow the ShockCompressionVector order. For example, the absolute
            // pressure radius above is 101325 * 10 = 1013250.
            SetRelativeConvergenceRadius((ShockCompressionVector.Create(0.1, 0.5, 5, 0.5)));
            SetAbsoluteTolerance(0);
            SetRelativeTolerance(0.00000001);
            
        }
    }
}
