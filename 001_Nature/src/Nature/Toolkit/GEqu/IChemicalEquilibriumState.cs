/*
 * Equilibrium state of pressure P, temperature T and composition X, all settable, plus DropState.
 */
using System;
using System.Runtime.CompilerServices;

namespace Nature.Toolkit.GEqu {
    public interface IChemicalEquilibriumState {
        Double P { get; set; }
        Double T { get; set; }
        ReadOnlyArray<Double> X { get; set; }

        void DropState();
    }
}
