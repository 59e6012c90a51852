/*
 * A read-only description of a mixture: composition X, species IDs, temperature and pressure.
 */
namespace Nature
{
    public interface IMixtureDefinition
    {
        ReadOnlyArray<double> X { get; }
        ReadOnlyArray<string> SpeciesIDs { get; }
        Temperature Temperature { get; }
        Pressure Pressure { get; }

    }
}
