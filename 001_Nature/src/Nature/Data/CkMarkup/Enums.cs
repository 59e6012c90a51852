/*
 * Option lists for chemical-kinetics markup: units for activation energy, reaction energy and
 * molar amount, phase kinds, and flags for reaction and thermo sets.
 */
namespace Nature.Data.CkMarkup {
    public enum ActivationEnergyUnits {
        CalMole,
        KiloCalMole,
        JouleMole,
        Kelvin,
    }

    public enum PhaseType {
        Gas,
        Liquid,
        Solid,
    }

    public enum ReactionEnergyUnits {
        Calorie,
        KiloCalorie,
        Joule,
    }

    public enum ReactionMolAmountUnits {
        Mole,
        KiloMole,
        Molecule,
    }

    public enum ReactionSetOptions {
        NonCon,
        MwOn,
        MwOff,
    }
    
    public enum ThermoSetOptions {
        All,
    }
}
