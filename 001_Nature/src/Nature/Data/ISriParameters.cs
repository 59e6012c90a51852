/*
 * SRI parameters: A, B and C are always present, while D and E are nullable so they may be absent.
 */
using System.ComponentModel.Composition;

namespace Nature.Data {
    public interface ISriParameters {
        double A { get; }
        double B { get; }
        double C { get; }
        double? D { get; }
        double? E { get; }
    }
}
