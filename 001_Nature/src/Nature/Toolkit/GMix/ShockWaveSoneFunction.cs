/*
 * Supplies the four residuals that the Newton solver drives to zero to find the shocked state of a
 * mixture, with unknowns temperature, pressure, compression ratio and Mach number laid out as a
 * ShockCompressionVector. Configure must run before Compute: it records the unshocked base state
 * with its density, enthalpy and sound velocity, then picks one formulation, and Compute just
 * forwards to it. A compression ratio set on the composition takes precedence, then a Mach number,
 * and only otherwise one of the temperature or pressure arguments. Each formulation writes three
 * relations between the states plus one equation pinning the given quantity.
 */
using Nature.Numerics;
using System;

namespace Nature.Toolkit.GMix
{
    /// <summary>
    /// Numeric function used to solve properties of a shock-wave.
    /// </summary>
    class ShockWaveSoneFunction: ISoneFunction
    {
        /// <summary>
        /// An object representing the unshocked chemical mixture.
        /// </summary>
        CompositionObject m_composition;

        /// <summary>
        /// Unshocked media.
        /// </summary>
        /// <remarks>
        /// Because an unshocked media is a still media this is also 
        /// the stagnation conditions of the medium. 
        /// </remarks>
        //Unshocked media.
        double m_h0, m_t0, m_ro0, m_p0, m_c0;

        /// <summary>
        /// A fixed compression ratio.
        /// </summary>
        double m_fixedCompressionRatio;

        /// <summary>
        /// A fixed mach number.
        /// </summary>
        double m_fixedMachNumber;

        /// <summary>
        /// A fixed temperature.
        /// </summary>
        double m_fixedTemperature;

        /// <summary>
        /// A fixed pressure
        /// </summary>
        double m_fixedPressure;

        /// <summary>
        /// A fixed enthalpy.
        /// </summary>
        double m_fixedEnthalpy;

        /// <summary>
        /// Selected formulation.
        /// </summary>
        Action<double[], double[]> m_selectedFormulation;

        /// <summary>
        /// Configures the soneFunction to solve one of the four cases:
        /// * Compression ratio is fixed
        /// * Mach number is fixed
        /// * Temperature is fixed
        /// * Pressure is fixed.
        /// </summary>
        /// <param name="composition"></param>
        /// <param name="temperature"></param>
        /// <param name="pressure"></param>
        internal void Configure(CompositionObject composition, Temperature? temperature, Pressure? pressure)
        {
            m_composition = composition;

            //Setup all fixed parameters, depending of knowns.
            m_t0 = composition.BaseTemperature.Value;
            m_p0 = composition.BasePressure.Value;
            // Base-state properties are computed once here and reused by every Compute call, so
            // Configure has to run again if the composition's base state changes.
            m_ro0 = composition.CalcDensity(m_t0, m_p0);
            m_h0 = composition.CalcEnthalpy(m_t0);
            m_c0 = composition.CalcSoundVelocity(m_t0);


            if (composition.CompressionRatio.HasValue)
            {
                m_fixedCompressionRatio = composition.CompressionRatio.Value;
                m_selectedFormulation = CompressionRatioFormulation;
            }
            else if (composition.MachNumber.HasValue)
            {
                //Setup all fixed parameters, depending of knowns.
                m_fixedMachNumber = composition.MachNumber.Value;
                m_selectedFormulation = MachNumberFormulation;
            }
            else
            {
                // Reached only when the composition has neither a compression ratio nor a Mach
                // number; exactly one of the two arguments must then have a value.
                if (pressure.HasValue && temperature.HasValue == false)
                {
                    m_fixedPressure = pressure.Value;
                    m_selectedFormulation = FixedPressureFormulation;
                }
                else if (temperature.HasValue && pressure.HasValue == false)
                {

                    m_fixedTemperature = temperature.Value;
                    // The target temperature stays the same during the solve, so its enthalpy is
                    // computed once here rather than on every residual evaluation.
                    m_fixedEnthalpy = composition.CalcEnthalpy(m_fixedTemperature);
                    m_selectedFormulation = FixedTemperatureFormulation;
                }
                else
                {
                    // Both or neither given: ArgumentException. By this point the composition and
                    // base-state fields are already overwritten, while m_selectedFormulation still
                    // holds whatever an earlier call set.
                    throw new ArgumentException();
                }
            }
        }


        /// <summary>
        /// Number of unknowns and residuals; it matches the four slots of ShockCompressionVector
        /// and the four y entries each formulation writes.
        /// </summary>
        public int Nva
        {
            get
            {
                return 4;
            }
        }

        /// <summary>
        /// Before Configure the delegate is null and this throws NullReferenceException; x must
        /// have exactly four entries or the cast inside the formulation throws.
        /// </summary>
        public void Compute(double[] x, double[] y)
        {
            m_selectedFormulation(x, y);
        }

        private void MachNumberFormulation(double[] x, double[] y)
        {
            var xx = (ShockCompressionVector)x;

            double t = xx.Temperature;
            double p = xx.Pressure;
            double m = xx.MachNumber;
            double r =  xx.CompressionRatio; 
            


            double h = m_composition.CalcEnthalpy(xx.Temperature);
            double ro = m_composition.CalcDensity(t, p);
            var mach = xx.MachNumber;

            // ui is m times the base sound speed times the base density, i.e. the mass flux of the
            // incoming flow.
            var ui = m*m_ro0 * m_c0;
            
            y[0] = (m_h0 - h) + 4.15723105 * (t / p + m_t0 / m_p0) * (p - m_p0);
            // Balances ui squared against the pressure jump divided by the specific-volume jump
            // 1/ro0 - 1/ro; when ro equals the base density that divisor is zero.
            y[1] = ui * ui - (p - m_p0) / (1d  / m_ro0 - 1d / ro);
            // Ties the compression-ratio unknown to the density ratio at the current temperature
            // and pressure.
            y[2] = r - ro / m_ro0;
            // The pinning equation: this residual is zero only at the configured Mach number.
            y[3] = m -m_fixedMachNumber;
        }

        private void CompressionRatioFormulation(double[] x, double[] y)
        {
            var xx = (ShockCompressionVector)x;

            double t = xx.Temperature;
            double p = xx.Pressure;
            double m = xx.MachNumber;
            double r = xx.CompressionRatio;


            double h = m_composition.CalcEnthalpy(xx.Temperature);
            var mach = xx.MachNumber;
            var M = m_composition.MolarMass;

            // With r fixed, pressure and Mach number follow from temperature through the relations
            // below.
            var rc = m_fixedCompressionRatio;
            

            y[0] = (m_h0 - h)/M +
                                0.5d * ((m_p0 / m_ro0) * ((rc * t / m_t0) - 1d) * (rc + 1d) / rc);

            // Mach number from the square-root expression; rc equal to 1 divides by zero, and
            // rc*t/t0 below 1 makes the root argument negative and yields NaN.
            y[1] = m - (1d / m_ro0 / m_c0 * Math.Sqrt(rc * m_p0 * m_ro0 * ((rc * t / m_t0) - 1) / (rc - 1d)));

            // Pressure scales with the density and temperature ratios, e.g. rc 2, p0 101325, t0
            // 300 and t 600 give p 405300.
            y[2] = p - (rc * m_p0 * t / m_t0);
            y[3] = r -  rc;
            return;
        }

        private void FixedTemperatureFormulation(double[] x, double[] y)
        {
            var xx = (ShockCompressionVector)x;
            double t = m_fixedTemperature;
            double tt = xx.Temperature;
            double p = xx.Pressure;
            double m = xx.MachNumber;
            double r = xx.CompressionRatio;

            double h = m_fixedEnthalpy;
            // Density and enthalpy use the fixed temperature t, not the temperature unknown.
            double ro = m_composition.CalcDensity(t, p);
            var mach = xx.MachNumber;

            var M = m_composition.MolarMass;

            // Same energy relation as the compression-ratio case, but with the unknown r in place
            // of the fixed ratio.
            y[0] = ((m_h0 - h) / M + 0.5 * (m_p0 / m_ro0) * (((r * t / m_t0) - 1) * (r + 1) / r));
            y[1] = (m - 1d / m_ro0 / m_c0 * Math.Sqrt(r * m_p0 * m_ro0 * ((r * t / m_t0) - 1) / (r - 1)));
            y[2] = (p - ((r * m_p0 * t / m_t0)));
            // xx.Temperature enters only here, pinned to the fixed value; the other three
            // residuals use t directly and solve for r, p and m.
            y[3] = (tt - t);
        }

        private void FixedPressureFormulation(double[] x, double[] y)
        {
            var xx = (ShockCompressionVector)x;

            double t = xx.Temperature;
            double pp = m_fixedPressure;
            double p = xx.Pressure;
            double m = xx.MachNumber;
            double r = xx.CompressionRatio;

            double h = m_composition.CalcEnthalpy(xx.Temperature);
            // Density is taken at the fixed pressure pp, so the pressure unknown p appears only in
            // the last residual.
            double ro = m_composition.CalcDensity(t, pp);
            var mach = xx.MachNumber;

            var M = m_composition.MolarMass;

            
            y[0] = (m_h0 - h) + 0.5 * (pp - m_p0) * ThermodynamicsConstants.UniversalGasConstant * (t / pp + m_t0 / m_p0);
            // The root divides by 1/ro0 - 1/ro, which is zero when the density equals the base
            // density.
            y[1] = (m - 1d / m_ro0 / m_c0 * Math.Sqrt((pp - m_p0) / (1d/m_ro0 - 1/ro)));
            y[2] = (r - ro / m_ro0);
            y[3] = (p - pp);
        }
    }
}
