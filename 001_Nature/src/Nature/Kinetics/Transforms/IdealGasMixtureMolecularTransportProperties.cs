 /*
  * Declares the calculations of mixture viscosity, diffusivity and thermal conductivity, and
  * supplies the Wilke-style mixing sums that implementations can share: each species property is
  * weighted by its mole fraction and divided by a sum of mole fractions times that species' row of
  * the mixture's Wilke matrix.
  */
 namespace Nature
{
    public abstract class IdealGasMixtureMolecularTransportProperties : IIdealGasMixtureMolecularTransportProperties
    {
        public abstract double CalcMixtureIdealGasViscosity(IdealGasMixture mixture);

        public abstract double CalcMixtureIdealGasDiffusivity(IdealGasMixture mixture);

        public abstract double CalcMixtureIdealGasThermalConductivity(IdealGasMixture mixture);

        public static double WilkeMixtureIdealGasViscosity(IdealGasMixture mixture)
        {
            var nsp = mixture.Nsp;
            var viscosity = 0.0;
            var vi = mixture.SpeciesViscosities.Data;
            var vMW = mixture.Model.SpeciesMolarMasses.Data;
            var X = mixture.SpeciesMoleFractions;
            var wijmt = mixture.SpeciesWilkeMatrix;

            for (int i = 0; i < nsp; i++)
            {
                // compute mixing coefficient
                double phi = 0.0;
                var wij = wijmt[i];
                // phi is the Wilke denominator for species i; when it sums to zero the division
                // yields infinity or NaN.
                for (int j = 0; j < nsp; j++)
                {
                    phi += X[j] * wij[j];
                }

                // Example: two species with X = 0.5 each, viscosities 2 and 4, and every matrix
                // entry 1 give phi = 1 for both and a mixture viscosity of 0.5·2 + 0.5·4 = 3.
                viscosity += X[i] * vi[i] / phi;
            }

            return viscosity;
        }

        public static double WilkeMixtureIdealGasThermalConductivity(IdealGasMixture mixture)
        {
            var nsp = mixture.Nsp;
            var viscosity = 0.0;
            var vi = mixture.SpeciesThermalConductivities;
            var vMW = mixture.Model.SpeciesMolarMasses;
            var X = mixture.SpeciesMoleFractions;
            var wijmt = mixture.SpeciesWilkeMatrix;

            for (int i = 0; i < nsp; i++)
            {
                // compute mixing coefficient
                double phi = 0.0;
                var wij = wijmt[i];
                for (int j = 0; j < nsp; j++)
                {
                    phi += X[j] * wij[j];
                }

                // Same mixing sum as the viscosity rule, applied to species thermal conductivities
                // with the same Wilke matrix.
                viscosity += X[i] * vi[i] / phi;
            }

            return viscosity;
        }
    }
}
