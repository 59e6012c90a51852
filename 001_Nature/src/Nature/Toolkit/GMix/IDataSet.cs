/*
 * Species and element data for a mixture: identifiers, species count Nsp, masses and the Spel
 * matrix, plus three methods, for enthalpy, entropy and heat capacity, that each take a caller
 * array and a temperature.
 */
using Nature.Numerics;

namespace Nature.Toolkit.GMix {
    public interface IDataSet {
        ReadOnlyArray<string> ElementIds { get; }
        int Nsp { get; }
        ReadOnlyArray<double> SpeciesMasses { get; }
        ReadOnlyArray<string> SpeciesIds { get; }
        ReadOnlyMatrix<double> Spel { get; }

        void CalcEnthalpies(double[] h, double temperature);
        void CalcEntropies(double[] s, double temperature);
        void CalcCpHeatCapacities(double[] cp, double temperature);
    }
}
