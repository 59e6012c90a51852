/*
 * Checks the equilibrium and compression updates of an ideal-gas mixture built from the model
 * shared through ModelTests. Update changes a mixture in place, so each check starts from a fresh
 * mixture from one of two builders: stoichiometric hydrogen-air with nitrogen as balance, or pure
 * nitrogen. The conserved quantity of each transform is compared within a tolerance scaled to that
 * quantity. These are enthalpy at constant pressure, energy and density at constant volume,
 * entropy for isentropic steps, and element fractions. Shock results are checked against the
 * ideal-gas formulas for gamma 1.4.
 */
using System;
using System.Linq;
using Nature.Toolkit.GEqu;
using Xunit;

namespace Nature.Tests
{
    public class EquilibriumTests
    {
        private static IdealGasMixture StoichiometricHydrogenAir(double t, double p)
        {
            // "N2 = ?" takes the rest, 1 - 0.2958 - 0.1479 = 0.5563. H2 to O2 is 2 to 1, the
            // stoichiometric ratio.
            var mixture = ModelTests.Model.CreateIdealGasMixture("H2 = 0.2958 O2 = 0.1479 N2 = ?");
            mixture.UpdateTP(t, p);
            return mixture;
        }

        private static IdealGasMixture Nitrogen(double t, double p)
        {
            var mixture = ModelTests.Model.CreateIdealGasMixture("N2");
            mixture.UpdateTP(t, p);
            return mixture;
        }

        [Fact]
        public void AdiabaticFlameTemperature()
        {
            var mixture = StoichiometricHydrogenAir(300, 101325);
            var h = mixture.MolarH;
            mixture.Update(ChemicalEquilibriumTransformType.HP);
            Assert.InRange(mixture.Temperature, 2360, 2420);
            // The enthalpy tolerance scales with cp T, a relative error of 1e-4 in temperature
            // terms.
            Assert.Equal(h, mixture.MolarH, 1e-4 * mixture.MolarCp * mixture.Temperature);
            var x = mixture.SpeciesMoleFractions;
            var h2o = ModelTests.Model.GetSpeciesIndex("h2o");
            // Apart from nitrogen, water must be the most abundant species.
            Assert.True(Enumerable.Range(0, x.Length).Where(k => k != ModelTests.Model.GetSpeciesIndex("n2")).All(k => x[h2o] >= x[k]));

            var t = new Temperature(26.85, TemperatureUnits.Celsius);
            // 26.85 C is 300 K. The extension must write its result back in the units it was
            // given, Celsius, matching the mixture result minus 273.15.
            Nature.Toolkit.GEqu.Extensions.HP(ModelTests.Model.IdealGasChemicalEquilibriumCalculator, ref t,
                new Pressure(1, PressureUnits.Atmosphere), StoichiometricHydrogenAir(300, 101325).SpeciesMoleFractions.ToArray());
            Assert.Equal(TemperatureUnits.Celsius, t.Units);
            Assert.Equal(mixture.Temperature - 273.15, t.Value, 1e-6);
        }

        [Fact]
        public void EquilibriumConservationRules()
        {
            var tp = StoichiometricHydrogenAir(2500, 101325);
            // Copied, so the comparison uses the element fractions from before the update.
            var elements = tp.ElementMoleFractions.ToArray();
            tp.Update(ChemicalEquilibriumTransformType.TP);
            Assert.Equal(2500, tp.Temperature);
            for (int i = 0; i < elements.Length; i++)
                Assert.Equal(elements[i], tp.ElementMoleFractions[i], 1e-9);
            // At 2500 K dissociation must leave OH above 1e-3.
            Assert.True(tp.SpeciesMoleFractions[ModelTests.Model.GetSpeciesIndex("oh")] > 1e-3);

            var tv = StoichiometricHydrogenAir(2500, 101325);
            var rho = tv.MassDensity;
            tv.Update(ChemicalEquilibriumTransformType.TV);
            Assert.Equal(rho, tv.MassDensity, 1e-6 * rho);
            // With T and V held, forming water lowers the mole count, so pressure falls below the
            // start.
            Assert.True(tv.Pressure < 101325);
            IChemicalEquilibriumState state = new TVIdealGasChemicalEquilibriumState(ModelTests.Model);
            var x0 = StoichiometricHydrogenAir(2500, 101325).SpeciesMoleFractions.ToArray();
            // Setting the same T, P and X twice, with DropState between, must give the same
            // pressure both times.
            for (int k = 0; k < 2; k++) // the same state again after DropState
            {
                state.T = 2500; state.P = 101325; state.X = x0;
                Assert.Equal(tv.Pressure, state.P, 1e-6 * tv.Pressure);
                state.DropState();
            }

            var uv = StoichiometricHydrogenAir(1000, 101325);
            var u = uv.SpecificU;
            rho = uv.MassDensity;
            uv.Update(ChemicalEquilibriumTransformType.UV);
            Assert.Equal(u, uv.SpecificU, 1e-5 * Math.Abs(u));
            Assert.Equal(rho, uv.MassDensity, 1e-6 * rho);
            // Burning at constant energy and volume from 1000 K must end above 2500 K.
            Assert.True(uv.Temperature > 2500);
        }

        [Fact]
        public void NormalShock()
        {
            const double g = 1.4, m2 = 4.0;
            var mixture = Nitrogen(300, 101325);
            mixture.Update(new MachNumber(2));
            // For M = 2, the pressure ratio is (11.2 - 0.4) / 2.4 = 4.5 and the temperature ratio
            // is 10.8 * 3.6 / 23.04 = 1.6875. Both are checked within 1%.
            Assert.Equal((2 * g * m2 - (g - 1)) / (g + 1), mixture.Pressure / 101325, 0.01 * 4.5);
            Assert.Equal((2 * g * m2 - (g - 1)) * ((g - 1) * m2 + 2) / ((g + 1) * (g + 1) * m2), mixture.Temperature / 300, 0.01 * 1.69);

            var byRatio = Nitrogen(300, 101325);
            var rho0 = byRatio.MassDensity;
            // The shock density ratio for M = 2 is 9.6 / 3.6, about 2.67. Driving by this ratio
            // must reach the same temperature.
            byRatio.Update(new CompressionRatio((g + 1) * m2 / ((g - 1) * m2 + 2)), CompressionType.Shock);
            Assert.Equal(mixture.Temperature, byRatio.Temperature, 0.01 * mixture.Temperature);
            var byPressure = Nitrogen(300, 101325);
            byPressure.UpdatePressure(mixture.Pressure, PressureChangeType.ShockCompression);
            Assert.Equal(mixture.Temperature, byPressure.Temperature, 1e-3 * mixture.Temperature);
            var byTemperature = Nitrogen(300, 101325);
            byTemperature.UpdateTemperature(mixture.Temperature, TemperatureChangeType.ShockCompression);
            Assert.Equal(mixture.Pressure, byTemperature.Pressure, 1e-3 * mixture.Pressure);
            var byDensity = Nitrogen(300, 101325);
            // Scales molar density by the same ratio, since the composition stays nitrogen.
            byDensity.UpdateMolarDensity(byDensity.MolarDensity * byRatio.MassDensity / rho0, DensityChangeType.ShockCompression);
            Assert.Equal(byRatio.Temperature, byDensity.Temperature, 1e-6 * byRatio.Temperature);

            // above (g+1)/(g-1) = 6 for the cold gas, below the limit of the hot gas
            var strong = Nitrogen(300, 101325);
            strong.Update(new CompressionRatio(7), CompressionType.Shock);
            Assert.Equal(7.0, strong.MassDensity / rho0, 1e-6);
            var refused = Nitrogen(300, 101325);
            // A ratio of 9 must be refused, and the mixture must be left at its starting 300 K and
            // 101325 Pa.
            Assert.Throws<ArgumentOutOfRangeException>(() => refused.Update(new CompressionRatio(9), CompressionType.Shock));
            Assert.Equal(300, refused.Temperature, 9);
            Assert.Equal(101325, refused.Pressure, 6);
        }

        [Fact]
        public void IsentropicCompression()
        {
            // Two starting pressures show that the result does not depend on pressure level.
            foreach (var p0 in new[] { 101325.0, 10 * 101325.0 })
            {
                var mixture = Nitrogen(300, p0);
                var s = mixture.MolarS;
                var rho = mixture.MassDensity;
                mixture.Update(new CompressionRatio(10), CompressionType.Isentropic);
                Assert.Equal(s, mixture.MolarS, 1e-6);
                Assert.Equal(10 * rho, mixture.MassDensity, 1e-6 * rho);
                // The bounds bracket gamma between 1.38 and 1.4: 10^0.4 is about 2.51, giving
                // roughly 754 K.
                Assert.InRange(mixture.Temperature, 300 * Math.Pow(10, 0.38), 300 * Math.Pow(10, 0.4)); // T0 cr^(gamma-1)
            }

            var toPressure = Nitrogen(300, 101325);
            var s0 = toPressure.MolarS;
            toPressure.UpdatePressure(10 * 101325, PressureChangeType.IsentropicCompression);
            Assert.Equal(s0, toPressure.MolarS, 1e-6);
            // Here the temperature ratio is the pressure ratio to the power (gamma - 1) / gamma.
            Assert.InRange(toPressure.Temperature, 300 * Math.Pow(10, 0.38 / 1.38), 300 * Math.Pow(10, 0.4 / 1.4));
            var toTemperature = Nitrogen(300, 101325);
            toTemperature.UpdateTemperature(toPressure.Temperature, TemperatureChangeType.IsentropicCompression);
            // Going back to the reached temperature must reproduce ten atmospheres within 1e-3 Pa.
            Assert.Equal(10 * 101325, toTemperature.Pressure, 1e-3);
        }
    }
}
