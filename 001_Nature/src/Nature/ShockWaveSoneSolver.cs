/*
 * Newton solver preset for ShockWaveSoneFunction, with per-variable step radii in
 * ShockCompressionVector order and a purely relative 1e-8 stopping tolerance.
 */
using Nature.Numerics;
using Nature.Numerics.Basic;

namespace Nature
{
    class ShockWaveSoneSolver : SoneNewton<ShockWaveSoneFunction>
    {
        internal ShockWaveSoneSolver() : base(new ShockWaveSoneFunction())
        {
            // At a temperature of 300, the temperature step limit is 100 + 0.1 × 300 = 130.
            SetAbsoluteConvergenceRadius(
                ShockCompressionVector.Create(100.0, 1013250.0, 10.0, 0.5));
            SetRelativeConvergenceRadius(
                ShockCompressionVector.Create(0.1, 0.5, 5.0, 0.5));
            SetAbsoluteTolerance(0.0);
            SetRelativeTolerance(1.0e-8);
        }
    }
}
