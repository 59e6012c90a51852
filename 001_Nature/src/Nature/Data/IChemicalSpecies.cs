/*
 * Read-only species record tying an identifier and molar mass to its Thermo7 data and
 * GasKinParameters.
 */
using Nature;
using System.ComponentModel.Composition;

namespace Nature.Data {
    public interface IChemicalSpecies {
        string SpeciesID { get; }
        double SpeciesMolarMass { get; }
        Thermo7 Thermo7 { get; }
        GasKinParameters GasKinParameters { get; }
    }
}
