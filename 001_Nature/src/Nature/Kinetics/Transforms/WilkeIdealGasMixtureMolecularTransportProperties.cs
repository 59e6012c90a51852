/*
 * Implements the transport properties with the Wilke mixing rules for viscosity and thermal
 * conductivity, and derives diffusivity from the mixture's own properties.
 */
namespace Nature
{
    public class WilkeIdealGasMixtureMolecularTransportProperties : IdealGasMixtureMolecularTransportProperties
    {
        public override double CalcMixtureIdealGasViscosity(IdealGasMixture mixture)
        {
            return WilkeMixtureIdealGasViscosity(mixture);
        }

        public override double CalcMixtureIdealGasDiffusivity(IdealGasMixture mixture)
        {
            var k = mixture.ThermalConductivity;
            var cp = mixture.MolarCp;
            var rho = mixture.MolarDensity;
            // Conductivity over molar density times molar heat capacity; for example, k = 0.03,
            // rho = 40 and cp = 30 give 0.03 / 40 / 30 = 2.5e-5.
            return k / rho / cp;
        }

        public override double CalcMixtureIdealGasThermalConductivity(IdealGasMixture mixture)
        {
            return WilkeMixtureIdealGasThermalConductivity(mixture);
        }
    }
}
