/*
 * Computes mixture-level viscosity, diffusivity and thermal conductivity from an IdealGasMixture,
 * each returned as one double.
 */
namespace Nature
{
    public interface IIdealGasMixtureMolecularTransportProperties
    {
        double CalcMixtureIdealGasViscosity(IdealGasMixture mixture);

        double CalcMixtureIdealGasDiffusivity(IdealGasMixture mixture);

        double CalcMixtureIdealGasThermalConductivity(IdealGasMixture mixture);
    }
}
