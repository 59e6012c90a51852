/*
 * Fills caller-supplied per-species transport arrays at a temperature, adding pressure for the
 * diffusivity calls. Pairwise results use jagged double[][] arrays, which the caller must
 * allocate.
 */
namespace Nature
{
    public interface IIdealGasSpeciesMolecularTransportProperties
    {
        int Nsp { get; }

        void CalcSpeciesIdealGasViscosities(double temperature, double[] viscosities);

        void CalcSpeciesIdealGasThermalConductivities(double temperature, double[] conductivities);

        void CalcSpeciesIdealGasSelfDiffusivities(double temperature, double pressure, double[] selfDiffusivities);

        void CalcSpeciesIdealGasDiffusivities(double temperature, double pressure, double[][] diffusivities);

        void CalcSpeciesIdealGasThermoDiffusivities(double temperature, double[][] thermDiffusivities);
    }
}
