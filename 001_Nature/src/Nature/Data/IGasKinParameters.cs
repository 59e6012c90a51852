/*
 * Read-only per-species gas kinetic data: five doubles plus an integer geometry index, keyed by
 * species identifier.
 */
using System.ComponentModel.Composition;

namespace Nature.Data {
    public interface IGasKinParameters {
        string SpeciesID { get; }
        double Alpha { get; }
        double Epsilon { get; }
        int GeometryIndex { get; }
        double Mu { get; }
        double Sigma { get; }
        double Zrot { get; }
    }
}
