/*
 * Builds a three-equation nonlinear system in temperature, pressure and compression ratio for
 * isentropic compression from the composition's base state, with one of the three quantities held
 * fixed. It solves the system with a Newton solver. A Configure overload must run before Compute.
 * Configure records the base state and base entropy, selects the residual function for the fixed
 * quantity, and returns starting ratios from gamma at the base temperature. The solver subclass
 * only sets convergence radii and tolerances.
 */
using Nature.Data;
using Nature.Numerics;
using Nature.Numerics.Basic;
using System;

namespace Nature.Toolkit.GMix
{
    internal class IsentropicCompressionSoneFunction : ISoneFunction
    {
        private const double GasConstant = ThermodynamicsConstants.UniversalGasConstant;

        /// <summary>
        /// Set only by Configure. Compute invokes it, so calling Compute before any Configure
        /// throws NullReferenceException.
        /// </summary>
        Action<double[], double[]> m_selectedFunction;
        double m_t0;
        double m_p0;
        double m_fixedPressure;
        double m_fixedTemperature;
        double m_fixedCompressionRatio;
        double m_s0;
        /// <summary>
        /// Holds exp((s(T_fixed) - s0)/R). It is computed once in the fixed-temperature Configure
        /// because the target entropy does not change while T is fixed.
        /// </summary>
        double m_expDeltaS;
        CompositionObject m_composition;

        internal PolytropicGasRatios Configure(CompositionObject composition, Pressure pressure)
        {
            Initialize(composition);
            m_fixedPressure = pressure;
            m_selectedFunction = FixedPressureFunction;
            // Gamma evaluated at the base temperature feeds the starting estimate returned to the
            // caller.
            var gammaMax = composition.CalcGamma(composition.BaseTemperature.Value);
            var ratios = PolytropicGasRatios.CalcIsentropicRatios(composition.BasePressure.Value, pressure, gammaMax);
            return ratios;
        }

        internal PolytropicGasRatios Configure(CompositionObject composition, CompressionRatio compressionRatio)
        {
            Initialize(composition);
            m_fixedCompressionRatio = compressionRatio;
            m_selectedFunction = FixedCompressionRatioFunction;
            var gammaMax = composition.CalcGamma(composition.BaseTemperature.Value);
            var ratios = PolytropicGasRatios.CalcIsentropicRatios(compressionRatio, gammaMax);
            return ratios;
        }

        internal PolytropicGasRatios Configure(CompositionObject composition, Temperature temperature)
        {
            Initialize(composition);
            m_fixedTemperature = temperature;
            m_expDeltaS = Math.Exp((composition.CalcEntropy(m_fixedTemperature) - m_s0) / GasConstant);
            m_selectedFunction = FixedTemperatureFunction;
            var gammaMax = composition.CalcGamma(composition.BaseTemperature.Value);
            var ratios = PolytropicGasRatios.CalcIsentropicRatios(composition.BaseTemperature.Value, temperature, gammaMax);
            return ratios;
        }

        /// <summary>
        /// Stores the composition and base temperature and pressure, and evaluates the base entropy
        /// s0 that every residual compares against.
        /// </summary>
        private void Initialize(CompositionObject composition)
        {
            m_composition = composition;
            m_t0 = composition.BaseTemperature.Value;
            m_p0 = composition.BasePressure.Value;
            m_s0 = composition.CalcEntropy(m_t0);

        }

        public int Nva
        {
            // The number of unknowns is taken from the size of the variable index.
            get { return (int)IsentropicCompressionVector.VariableIndex.Count; }
        }

        public void Compute(double[] x, double[] y)
        {
            m_selectedFunction(x, y);
        }

        /// <summary>
        /// Residuals when P is fixed: the entropy rise must equal R*ln(P/p0), CR must equal
        /// (P/p0)*(T0/T), and P must equal the fixed value.
        /// </summary>
        private void FixedPressureFunction(double[] xarray, double[] y)
        {

            var x = (IsentropicCompressionVector)xarray;

            var fP = m_fixedPressure;

            var T = x.Temperature;
            var P = x.Pressure;
            var CR = x.CompressionRatio;

            var s = m_composition.CalcEntropy(T);
            y[0] = s - m_s0 - GasConstant * Math.Log(fP / m_p0);
            y[1] = CR - fP / m_p0 * (m_t0 / T);
            y[2] = P - fP;
        }

        private void FixedCompressionRatioFunction(double[] xarray, double[] y)
        {
            var x = (IsentropicCompressionVector)xarray;

            var CR = m_fixedCompressionRatio;

            var T = x.Temperature;
            var P = x.Pressure;
            var CRx = x.CompressionRatio;

            var s = m_composition.CalcEntropy(T);
            // Substitutes P/p0 = (T/T0)*CR into the entropy condition. For example, CR = 10 and T
            // = 2*T0 give P = 20*p0.
            y[0] = s - m_s0 - GasConstant * Math.Log(T / m_t0 * CR);
            y[1] = P - m_p0 * T / m_t0 * CR;
            y[2] = CRx - CR;
        }

        private void FixedTemperatureFunction(double[] xarray, double[] y)
        {
            var x = (IsentropicCompressionVector)xarray;

            var fT = m_fixedTemperature;

            var T = x.Temperature;
            var P = x.Pressure;
            var CR = x.CompressionRatio;
            // With T fixed, the entropy condition solves directly to P = p0*exp(ΔS/R), so no
            // entropy evaluation is needed per iteration.
            y[0] = P - m_p0 * m_expDeltaS;
            y[1] = CR - P / m_p0 * m_t0 / T;
            y[2] = T - fT;
        }


    }

    internal class IsentropicCompressionSoneSolver : SoneNewton<IsentropicCompressionSoneFunction>
    {
        internal IsentropicCompressionSoneSolver()
            :
            base(new IsentropicCompressionSoneFunction())
        {
            // Radii and tolerances are given per variable in IsentropicCompressionVector order.
            // The absolute tolerance is zero and the relative tolerance is 1e-8.
            SetAbsoluteConvergenceRadius(IsentropicCompressionVector.Create(50, 0, 3));
            SetRelativeConvergenceRadius(IsentropicCompressionVector.Create(0.1, 0.1, 0.5));
            SetAbsoluteTolerance(0);
            SetRelativeTolerance(1e-8);
        }

    }

}
