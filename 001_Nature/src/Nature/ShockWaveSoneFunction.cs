/*
 * Supplies the four residual equations that the Newton solver drives to zero when finding the
 * post-shock state of an ideal gas mixture, with the unknowns laid out as a
 * ShockCompressionVector. Configure records the pre-shock state from the mixture and picks one
 * formulation according to which quantity is held fixed; Compute then just forwards to that
 * choice. Each formulation moves the mixture to the trial temperature and pressure with UpdateTP
 * before reading its properties, so the mixture is left at the last evaluated point. Configure
 * must run before Compute, because the delegate is null until then.
 */
using System;
using Nature.Numerics;
using static System.Math;

namespace Nature
{
    class ShockWaveSoneFunction : ISoneFunction
    {
        // ideal gas mixture reference
        IdealGasMixture m_idealGasMixture;

        // pre-shocked specific properties
        double m_h0;

        double m_t0;
        double m_ro0;
        double m_p0;

        double m_c0; // speed of sound;

        // shock wave fixed parameter
        double m_fixedCompressionRatio;
        double m_fixedMachNumber;
        double m_fixedTemperature;
        double m_fixedPressure;
        double m_fixedEnthalpy;

        // formulations. Constants are selected depending on the object configuration
        Action<double[], double[]> m_selectedFormulation;

        /// <summary>
        /// Pre-shock values are read first, before any branch changes the mixture; if they were
        /// read after the temperature branch's UpdateTemperature, the shocked state would be
        /// captured as the pre-shock state.
        /// </summary>
        internal void Configure(IdealGasMixture idealGasMixture, double? temperature, double? pressure, double? compressionRatio, double? machNumber)
        {
            m_idealGasMixture = idealGasMixture;

            // calculate pre-shocked specific properties
            m_t0 = idealGasMixture.Temperature;
            m_p0 = idealGasMixture.Pressure;
            m_ro0 = idealGasMixture.MassDensity;
            m_h0 = idealGasMixture.MolarH;
            m_c0 = idealGasMixture.SpeedOfSound;

            // The branches are tried in this order: compression ratio, then Mach number, then
            // pressure alone, then temperature alone. Passing both pressure and temperature
            // without either of the first two, or passing nothing, reaches the ArgumentException.
            if (compressionRatio != null)
            {
                m_fixedCompressionRatio = compressionRatio.Value;
                m_selectedFormulation = CompressionRatioFormulation;
            }
            else if (machNumber != null)
            {
                m_fixedMachNumber = machNumber.Value;
                m_selectedFormulation = MachNumberFormulation;
            }
            else if (pressure != null && temperature == null)
            {
                m_fixedPressure = pressure.Value;
                m_selectedFormulation = FixedPressureFormulation;
            }
            else if (temperature != null && pressure == null)
            {
                // Moves the mixture to the fixed temperature only to read its MolarH into
                // m_fixedEnthalpy, which the temperature formulation then uses in place of the
                // trial state's enthalpy.
                m_idealGasMixture.UpdateTemperature(temperature.Value, TemperatureChangeType.AtConstantVolume);

                m_fixedTemperature = temperature.Value;
                m_fixedEnthalpy = idealGasMixture.MolarH;
                m_selectedFormulation = FixedTemperatureFormulation;
            }
            else
            {
                throw new ArgumentException();
            }
        }

        public int Nva { get { return 4; } }


        public void Compute(double[] x, double[] y)
        {
            m_selectedFormulation(x, y);
        }

        void MachNumberFormulation(double[] x, double[] y)
        {
            // Wraps x without copying; the cast throws unless x has exactly four elements.
            ShockCompressionVector v = (ShockCompressionVector)x;
            m_idealGasMixture.UpdateTP(v.Temperature, v.Pressure);

            // state variable
            double p1 = v.Temperature;
            double p2 = v.Pressure;
            double ma = v.MachNumber;
            double cr = v.CompressionRatio;

            // gas properties
            double h1 = m_idealGasMixture.MolarH;
            double ro1 = m_idealGasMixture.MassDensity;

            // CST
            double up0 = ma * m_ro0 * m_c0;

            y[0] = m_h0 - h1 + 4.15723105 * (p1 / p2 + m_t0 / m_p0) * (p2 - m_p0);
            // If ro1 equals m_ro0 the denominator is zero, and the double division gives infinity
            // or NaN rather than throwing.
            y[1] = up0 * up0 - (p2 - m_p0) / (1.0 / m_ro0 - 1.0 / ro1);
            y[2] = cr - ro1 / m_ro0;

            // This residual pins the Mach component to the configured value; each other
            // formulation pins its own fixed quantity in one slot the same way.
            y[3] = ma - m_fixedMachNumber;
        }

        void CompressionRatioFormulation(double[] x, double[] y)
        {
            ShockCompressionVector v = (ShockCompressionVector)x;
            m_idealGasMixture.UpdateTP(v[0], v[1]);

            // state variable
            double p1 = v.Temperature;
            double p2 = v.Pressure;
            double ma = v.MachNumber;
            double cr = v.CompressionRatio;

            // gas properties
            double h1 = m_idealGasMixture.MolarH;
            double mm1 = m_idealGasMixture.MolarMass;

            // CST
            var mach = m_fixedCompressionRatio;

            y[0] = (m_h0 - h1) / mm1 + 0.5 * m_p0 / m_ro0 * (mach * p1 / m_t0 - 1) * (mach + 1) / mach;

            // Here mach holds the fixed compression ratio; at mach = 1 the division by zero, or a
            // negative Sqrt argument, puts infinity or NaN into y[1].
            y[1] = ma - 1.0 / m_ro0 / m_c0 * Sqrt(mach * m_p0 * m_ro0 * (mach * p1 / m_t0 - 1) / (mach - 1));

            y[2] = p2 - m_p0 * mach * p1 / m_t0;
            y[3] = cr - mach;
        }


        void FixedTemperatureFormulation(double[] x, double[] y)
        {
            ShockCompressionVector v = (ShockCompressionVector)x;

            m_idealGasMixture.UpdateTP(v[0], v[1]);

            // state variable
            double t = m_fixedTemperature;
            double p1 = v.Temperature;
            double p2 = v.Pressure;
            double ma = v.MachNumber;
            double cr = v.CompressionRatio;

            // gas properties
            double h = m_fixedEnthalpy;
            double ro1 = m_idealGasMixture.MassDensity;
            double mm1 = m_idealGasMixture.MolarMass;

            // CST
            var mach = cr;

            y[0] = (m_h0 - h) / mm1 + 0.5 * m_p0 / m_ro0 * (mach * t / m_t0 - 1) * (mach + 1) / mach;

            y[1] = ma - 1.0 / m_ro0 / m_c0 * Sqrt(mach * m_p0 * m_ro0 * (mach * t / m_t0 - 1) / (mach - 1));

            y[2] = p2 - m_p0 * mach * t / m_t0;
            // Pins the temperature component to the fixed value; the equations above use t in
            // place of the trial temperature.
            y[3] = p1 - t;
        }

        void FixedPressureFormulation(double[] x, double[] y)
        {
            ShockCompressionVector v = (ShockCompressionVector)x;

            m_idealGasMixture.UpdateTP(v[0], v[1]);

            // state variable
            double pr = m_fixedPressure;
            double p1 = v.Temperature;
            double p2 = v.Pressure;
            double ma = v.MachNumber;
            double cr = v.CompressionRatio;

            // gas properties
            double h1 = m_idealGasMixture.MolarH;
            double ro1 = m_idealGasMixture.MassDensity;
            double mm1 = m_idealGasMixture.MolarMass;

            // CST

            y[0] = m_h0 - h1 + 0.5 * (pr - m_p0) * ThermodynamicsConstants.UniversalGasConstant * (p1 / pr + m_t0 / m_p0);


            y[1] = ma - 1.0 / m_ro0 / m_c0 * Sqrt((pr - m_p0) / (1 / m_ro0 - 1 / ro1));

            y[2] = cr - ro1 / m_ro0;
            // Pins the pressure component to the fixed value; the equations above use pr in place
            // of the trial pressure.
            y[3] = p2 - pr;
        }
    }
}
