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
            var cv = mixture.MolarCv;
            var rho = mixture.MolarDensity;
            return k / rho / cv;
        }

        public override double CalcMixtureIdealGasThermalConductivity(IdealGasMixture mixture)
        {
            return WilkeMixtureIdealGasThermalConductivity(mixture);
        }
    }
}
