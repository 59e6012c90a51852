/*
 * Finds the temperature at which the mixture, held at the mass density captured by SetBaseState,
 * has the specific internal energy captured there. SetBaseState must run before Transform, since
 * both targets start as NaN.
 */
using Nature;

namespace Nature
{
    public class IdealGasMixtureUVTemperatureTransform : IdealGasMixtureIntegralConservationTemperatureTransform
    {
        private double m_fixedMassDensity = double.NaN;

        private double m_fixedSpecificU = double.NaN;

        protected override double IntegralConservationFunction(double value)
        {
            // Each residual evaluation moves the mixture itself to the trial temperature.
            Mixture.UpdateTRO(value, m_fixedMassDensity);
            return Mixture.SpecificU - m_fixedSpecificU;
        }

        public override void SetBaseState(IdealGasMixture mixture)
        {
            m_fixedMassDensity = mixture.MassDensity;
            m_fixedSpecificU = mixture.SpecificU;
        }

        protected override void Transform(double temperature)
        {
            // Applies the solved temperature at the fixed density as the final state.
            Mixture.UpdateTRO(temperature, m_fixedMassDensity);
        }

        protected double FixedSpecificU { get { return m_fixedSpecificU; } }
    }
}
