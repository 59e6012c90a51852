/*
 * TROE parameters: A, B and C are required, while D is nullable so it may be left out.
 */
using System.ComponentModel.Composition;

namespace Nature.Data {
    public interface ITroeParameters {
        double A { get; }
        double B { get; }
        double C { get; }
        double? D { get; }
    }
}
