/*
 * Thermo7 data for one species as a read-only array of Thermo7Range entries.
 */
using System.ComponentModel.Composition;

namespace Nature.Data {
    public interface IThermo7 {
        string SpeciesID { get; }
        ReadOnlyArray<Thermo7Range> Ranges { get; }
    }
}
