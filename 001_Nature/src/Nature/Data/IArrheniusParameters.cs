/*
 * Read-only contract exposing three doubles, A, B and C, for Arrhenius rate parameters.
 */
using System.ComponentModel.Composition;

namespace Nature.Data {
    public interface IArrheniusParameters {
        double A { get; }
        double B { get; }
        double C { get; }
    }
}
