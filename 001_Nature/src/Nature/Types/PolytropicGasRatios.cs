/*
 * Holds the pressure, temperature and density ratios across a gas process and derives them for a
 * polytropic gas with index gamma. The shock methods turn a known density, temperature or pressure
 * ratio into a Mach number and pass it to CalcShockWaveRatios(MachNumber, double). The isentropic
 * methods use the power laws p ~ rho^gamma and T ~ rho^(gamma - 1). Equality is tested either
 * exactly or within a relative tolerance.
 */
using System;
using System.Diagnostics;
using Nature.Numerics;
using Nature.Numerics.Basic;

namespace Nature
{
    [DebuggerDisplay("compression: {DensityRatio}, T-ratio: {TemperatureRatio}, P-ratio: {PressureRatio}")]
    public partial struct PolytropicGasRatios : IEquatable<PolytropicGasRatios>
    {
        public double PressureRatio { get; set; }
        public double TemperatureRatio { get; set; }
        public double DensityRatio { get; set; }

        public bool Equals(PolytropicGasRatios other, DoubleRelativeTolerance reltol)
        {
            return reltol.AreSame(PressureRatio, other.PressureRatio)
                && reltol.AreSame(TemperatureRatio, other.TemperatureRatio)
                && reltol.AreSame(DensityRatio, other.DensityRatio);
        }
    }

    /// <summary>
    /// This part presents methods of calcultion relations between density, temperature and pressure.
    /// </summary>
    public partial struct PolytropicGasRatios : IEquatable<PolytropicGasRatios>
    {
        /// <summary> Method calculates shock wave's Mach number. </summary>
        /// <param name="cr">compression ratio.</param>
        /// <param name="gamma">polytropic index.</param> 
        public static MachNumber CalcMachNumber(CompressionRatio cr, double gamma)
        {
            // Inverts the density ratio r = (gamma + 1) M^2 / ((gamma - 1) M^2 + 2) to get M^2;
            // gamma 1.4 and r 2 give 4 / 1.6 = 2.5, so M is about 1.58. The denominator reaches
            // zero at r = (gamma + 1) / (gamma - 1), which is 6 for gamma 1.4, so only smaller
            // ratios give a finite real result.
            var v = 2 * (double)cr / (gamma + 1 - (double)cr * (gamma - 1));
            return new MachNumber(System.Math.Sqrt(v));
        }

        public static MachNumber CalcMachNumber(Temperature t0, Temperature t1, double gamma)
        {
            // Dividing the larger by the smaller makes argument order irrelevant and keeps the
            // ratio at or above 1.
            var rat = System.Math.Max(t0.ToDouble(), t1.ToDouble()) / System.Math.Min(t0.ToDouble(), t1.ToDouble());
            // The residual is the given ratio minus the shock temperature-ratio formula used in
            // CalcShockWaveRatios. It is solved for m from a start value of 2, with both
            // tolerances at 1e-12.
            var n = Newton.Create(m =>
            {
                var val = 2 * gamma * m * m - (gamma - 1);
                val *= (gamma - 1) * m * m + 2;
                val /= (gamma + 1) * (gamma + 1) * m * m;
                return rat - val;
            });
            n.RelTol = 1e-12;
            n.AbsTol = 1e-12;
            var mach = n.Solve(2);
            return new MachNumber(mach);
        }

        public static MachNumber CalcMachNumber(Pressure p0, Pressure p1, double gamma)
        {
            var rat = System.Math.Max(p0.ToDouble(), p1.ToDouble()) / System.Math.Min(p0.ToDouble(), p1.ToDouble());
            // Inverts the pressure-ratio formula of CalcShockWaveRatios; gamma 1.4 and ratio 4.5
            // give (4.5 + 1/6) * 2.4 / 2.8 = 4, so M = 2.
            double val = (rat + (gamma - 1) / (gamma + 1)) * (gamma + 1) / 2 / gamma;
            val = System.Math.Sqrt(val);
            return new MachNumber(val);
        }

        public static PolytropicGasRatios CalcShockWaveRatios(MachNumber m, double gamma)
        {
            var dayton = new PolytropicGasRatios();
            var m2 = (double)m * (double)m;

            // For gamma 1.4 and M 2, these give pressure 4.5, density 9.6 / 3.6 ≈ 2.667 and
            // temperature 38.88 / 23.04 = 1.6875.
            dayton.PressureRatio = 2 * gamma / (gamma + 1) * m2 - (gamma - 1) / (gamma + 1);
            dayton.TemperatureRatio = ((2 * gamma * m2 - (gamma - 1)) * ((gamma - 1) * m2 + 2)) / ((gamma + 1) * (gamma + 1) * m2);
            dayton.DensityRatio = (gamma + 1) * m2 / ((gamma - 1) * m2 + 2);
            return dayton;
        }

        public static PolytropicGasRatios CalcShockWaveRatios(CompressionRatio cr, double gamma)
        {
            return CalcShockWaveRatios(CalcMachNumber(cr, gamma), gamma);
        }

        public static PolytropicGasRatios CalcShockWaveRatios(Temperature t0, Temperature t1, double gamma)
        {
            return CalcShockWaveRatios(CalcMachNumber(t0, t1, gamma), gamma);
        }

        public static PolytropicGasRatios CalcShockWaveRatios(Pressure p0, Pressure p1, double gamma)
        {
            return CalcShockWaveRatios(CalcMachNumber(p0, p1, gamma), gamma);
        }

        public static PolytropicGasRatios CalcIsentropicRatios(CompressionRatio cr, double gamma)
        {
            var s = new PolytropicGasRatios
            {
                PressureRatio = System.Math.Pow((double)cr, gamma),
                TemperatureRatio = System.Math.Pow((double)cr, gamma - 1),
                DensityRatio = (double)cr,
            };
            return s;
        }

        public static PolytropicGasRatios CalcIsentropicRatios(Temperature t0, Temperature t1, double gamma)
        {
            var s = new PolytropicGasRatios();
            // Unlike the shock methods, this keeps direction: the ratio is t1 / t0. Density
            // follows as its 1 / (gamma - 1) power, so gamma 1.4 and ratio 2 give 2^2.5 ≈ 5.66.
            s.TemperatureRatio = t1.ToDouble() / t0.ToDouble();
            s.DensityRatio = System.Math.Pow(s.TemperatureRatio, 1 / (gamma - 1));
            s.PressureRatio = s.TemperatureRatio * s.DensityRatio;
            return s;
        }

        public static PolytropicGasRatios CalcIsentropicRatios(Pressure p0, Pressure p1, double gamma)
        {
            var s = new PolytropicGasRatios();
            s.PressureRatio = p1.ToDouble() / p0.ToDouble();
            // Density is p1 / p0 raised to the power 1 / gamma. Temperature is what remains, since
            // the pressure ratio equals the density ratio times the temperature ratio.
            s.DensityRatio = System.Math.Pow(s.PressureRatio, 1 / gamma);
            s.TemperatureRatio = s.PressureRatio / s.DensityRatio;
            return s;
        }

        public bool Equals(PolytropicGasRatios other)
        {
            return this.PressureRatio == other.PressureRatio &&
                    this.DensityRatio == other.DensityRatio &&
                    this.TemperatureRatio == other.TemperatureRatio;
        }
    }
}
