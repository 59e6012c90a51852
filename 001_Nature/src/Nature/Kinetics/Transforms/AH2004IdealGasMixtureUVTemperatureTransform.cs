using System;

namespace Nature
{
    public class AH2004IdealGasMixtureUVTemperatureTransform : IdealGasMixtureUVTemperatureTransform
    {
        /// <summary>
        /// Work array
        /// </summary>
        private double[] m_yk;

        /// <summary>
        /// Work array
        /// </summary>
        private double[] m_uk;

        /// <summary>
        /// Holds a reference to object of type <see cref="IIdealGasSpeciesThermoPotentials"/> to speedup property access
        /// </summary>
        private IIdealGasSpeciesThermoPotentials m_thermo;

        /// <summary>
        /// Controls for transformantion of <see cref="Mixture"/>, an implementation must
        /// enforce some simple rules on inner transformentions
        /// </summary>
        public override void Transform(IdealGasMixture mixture)
        {
            try
            {
                // initialize temporal objects
                m_thermo = mixture.Model.IdealGasSpeciesThermoPotentials;

                // Work arrays are reused across calls and reallocated only when the species count
                // rises.
                m_yk = Realloc(m_yk, mixture.Nsp);
                m_uk = Realloc(m_uk, mixture.Nsp);

                // initialize species data
                mixture.SpeciesMassFractions.CopyTo(m_yk);

                // apply the nested transformation
                base.Transform(mixture);
            }
            finally
            {
                // Only the thermo reference is cleared; the work arrays stay for reuse.
                m_thermo = null;
            }
        }

        /// <summary>
        /// Mass fractions are copied once per Transform, so the residual sums y_k·u_k(T) over a
        /// fixed composition without updating the mixture, e.g. 0.4·u1 + 0.6·u2 minus
        /// FixedSpecificU.
        /// </summary>
        protected override double IntegralConservationFunction(double value)
        {
            var nsp = this.Mixture.Nsp;
            var sum = 0.0;
            
            // compute specific u for each thermo
            m_thermo.SpecificU(value, m_uk);

            for (int i = 0; i < nsp; i++)
            {
                sum += m_yk[i] * m_uk[i];
            }

            return sum - this.FixedSpecificU;
        }
    }
}
