/*
 * Read-only record of how many atoms of one element a species molecule holds.
 */
namespace Nature.Data {
    public interface IAtomsPerMoleculeAmount {
        string SpeciesID { get; }
        string ElementID { get; }
        double AtomsPerMolecule { get; }
    }
}
