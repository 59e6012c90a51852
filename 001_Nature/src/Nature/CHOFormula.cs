namespace Nature
{
    /// <summary>
    /// Carbon, hydrogen and oxygen atoms per molecule of a species or a mixture.
    /// </summary>
    public struct CHOFormula
    {
        public CHOFormula(double c, double h, double o)
        {
            Carbon = c;
            Hydrogen = h;
            Oxygen = o;
        }

        /// <summary>
        /// Sums each element's atoms over species, weighted by mole fraction. An element the model
        /// does not define has an index below zero and contributes 0. So a mixture of pure O2 gives
        /// Carbon 0, Hydrogen 0 and Oxygen 2.
        /// </summary>
        public CHOFormula(IdealGasMixture mixture)
        {
            var model = mixture.Model;
            int ic = model.GetElementIndex("c"), ih = model.GetElementIndex("h"), io = model.GetElementIndex("o");
            double c = 0, h = 0, o = 0;
            for (int k = 0; k < model.Nsp; k++)
            {
                var x = mixture.SpeciesMoleFractions[k];
                var spel = model.SpelMatrix[k];
                if (ic >= 0) c += x * spel[ic];
                if (ih >= 0) h += x * spel[ih];
                if (io >= 0) o += x * spel[io];
            }
            Carbon = c;
            Hydrogen = h;
            Oxygen = o;
        }

        public double Carbon { get; private set; }
        public double Hydrogen { get; private set; }
        public double Oxygen { get; private set; }

        /// <summary>Oxygen atoms left after burning all carbon to CO2 and all hydrogen to H2O: O - 2C - H/2.</summary>
        public double OxygenBalance { get { return Oxygen - 2 * Carbon - Hydrogen / 2; } }

        public bool IsFuel { get { return OxygenBalance < 0; } }

        public bool IsOxidizer { get { return OxygenBalance > 0; } }

        /// <summary>Fuel mole fraction of a fuel-oxidizer pair at the equivalence ratio phi.</summary>
        public static double CalcFuelMoleFraction(double obFuel, double obOxidizer, EquivalenceRatio phi)
        {
            // Moles of fuel per mole of oxidizer. For CH4 (balance -4) with O2 (balance 2) at phi
            // 1, the ratio is 0.5 and the fuel mole fraction is 0.5 / 1.5 = 1/3.
            var ratio = phi.Value * (-obOxidizer / obFuel);
            return ratio / (1 + ratio);
        }

        /// <summary>Equivalence ratio of a fuel-oxidizer pair with the fuel mole fraction xFuel.</summary>
        public static double CalcEquivalenceRatio(CHOFormula fuel, CHOFormula oxidizer, double xFuel)
        {
            // Inverse of CalcFuelMoleFraction. xFuel 1/3 for CH4 with O2 gives 0.5 * 2 = 1. xFuel
            // = 1 divides by zero.
            return xFuel / (1 - xFuel) * (-fuel.OxygenBalance / oxidizer.OxygenBalance);
        }
    }
}
