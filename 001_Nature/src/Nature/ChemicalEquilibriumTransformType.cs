/*
 * Names the four fixed-variable pairs, matching IChemicalEquilibriumCalculator's four methods.
 */
namespace Nature
{
    public enum ChemicalEquilibriumTransformType
    {
        TP,
        TV,
        HP,
        UV
    }
}
