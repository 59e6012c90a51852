/*
 * Adds per-species fallback queues for Thermo7 and GasKinParameters data to the filter settings.
 */
namespace Nature.Data
{
    public class ModelSetupInfo : ModelFilters
    {
        public readonly SpeciesDataFallBackQueue<Thermo7> Thermo7FallBackQueue = new SpeciesDataFallBackQueue<Thermo7>();
        public readonly SpeciesDataFallBackQueue<GasKinParameters> GasKinParametersFallBackQueue = new SpeciesDataFallBackQueue<GasKinParameters>();
    }
}
