/*
 * Checks kinetics of the shared h2o2 model: Arrhenius forward constants, mass conservation of
 * production rates, zero net rates at equilibrium, fall-off and third-body efficiencies,
 * irreversible and explicit reverse parameters, tabulated kinetics, a constant-volume ignition run
 * with observers, and a fault from an asynchronous observer. Mixture builds one fixed composition
 * at a given T and P on whichever model is passed, so the same state can be compared across
 * models. Expected constants are computed from mechanism coefficients converted from cm, mol and
 * cal to SI.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Nature.Data;
using Nature.Toolkit.GKin;
using Xunit;

namespace Nature.Tests
{
    public class KineticsTests
    {
        private static ModelObject Model => ModelTests.Model;

        /// <summary>
        /// Argon takes the balance; the composition holds radicals so that every reaction has
        /// nonzero rates.
        /// </summary>
        private static IdealGasMixture Mixture(ModelObject model, double t, double p)
        {
            var mixture = model.CreateIdealGasMixture("H2 = 0.2 O2 = 0.1 H = 0.002 O = 0.001 OH = 0.002 HO2 = 0.0001 H2O = 0.05 AR = ?");
            mixture.UpdateTP(t, p);
            return mixture;
        }

        [Fact]
        public void ReactionRates()
        {
            // Expected value: 1e-6 turns cm3/mol/s into m3/mol/s and 4.1868 turns cal into J;
            // index 1 is the second reaction of the mechanism.
            var mixture = Mixture(Model, 1200, 101325);
            // O+H2<=>H+OH  5.080E+04 2.670 6290.0 (cm3/mol/s, cal/mol)
            Assert.Equal(5.08e4 * 1e-6 * Math.Pow(1200, 2.67) * Math.Exp(-6290 * 4.1868 / ModelTests.R / 1200), mixture.ReactionForwardConstants[1], 1e-9 * mixture.ReactionForwardConstants[1]);
            var net = mixture.SpeciesChemicalNetProductionRates;
            // Reactions conserve mass, so molar production weighted by molar mass, and
            // mass-fraction production, each sum to zero.
            Assert.Equal(0.0, Enumerable.Range(0, Model.Nsp).Sum(k => net[k] * Model.SpeciesMolarMasses[k]), 1e-12);
            Assert.Equal(0.0, mixture.SpeciesMassFractionChemicalNetProductionRates.Sum(), 1e-12);
            // For each species, net production is creation minus destruction.
            for (int k = 0; k < Model.Nsp; k++)
                Assert.Equal(mixture.SpeciesChemicalCreationRates[k] - mixture.SpeciesChemicalDestructionRates[k], net[k], 1e-12);

            // reverse constants from the equilibrium constants: no net rate at chemical equilibrium
            mixture.UpdateTP(2500, 101325);
            // At equilibrium each reaction's net rate must vanish, within 1e-8 of its forward rate
            // plus an absolute floor of 1e-14 for reactions whose forward rate is itself near
            // zero.
            mixture.Update(ChemicalEquilibriumTransformType.TP);
            for (int r = 0; r < Model.Nre; r++)
                Assert.Equal(0.0, mixture.ReactionNetRates[r], 1e-8 * mixture.ReactionForwardRates[r] + 1e-14);
        }

        [Fact]
        public void FallOffAndThirdBodies()
        {
            // Reaction indices are positions in the mechanism, counted from zero.
            const int falloff = 10, dissociation = 4; // H+O2(+M)<=>HO2(+M) with TROE; H2+M<=>H+H+M
            Func<double, double[]> at = p =>
            {
                var m = Mixture(Model, 1200, p);
                var c = m.SpeciesMolarConcentrations;
                Func<string, double> ck = s => c[Model.GetSpeciesIndex(s)];
                // Effective [M]: the total concentration plus (efficiency − 1) times each enhanced
                // species, so the terms mean efficiencies 2.0 for H2, 11 for H2O, 0.78 for O2 and
                // 0.67 for AR.
                var third = c.Sum() + 1.0 * ck("h2") + 10.0 * ck("h2o") - 0.22 * ck("o2") - 0.33 * ck("ar");
                // Low-pressure limit: A in cm6/mol2/s, so 1e-12 gives m6/mol2/s; multiplied by [M]
                // in the returned array.
                var k0 = 6.366e20 * 1e-12 * Math.Pow(1200, -1.72) * Math.Exp(-524.8 * 4.1868 / ModelTests.R / 1200);
                var kinf = 1.475e12 * 1e-6 * Math.Pow(1200, 0.6);
                // The dissociation's own [M]: efficiencies 2.5 for H2, 12 for H2O and 0 for AR.
                var thirdH2 = c.Sum() + 1.5 * ck("h2") + 11 * ck("h2o") - ck("ar");
                // Returns the model's fall-off constant, k0·[M], kinf, and the dissociation
                // forward rate divided by k·[H2]·[M], which must be 1.
                return new[] { m.ReactionForwardConstants[falloff], k0 * third, kinf, m.ReactionForwardRates[dissociation] / (m.ReactionForwardConstants[dissociation] * ck("h2") * thirdH2) };
            };
            // At 10 Pa the constant must be within 2 % of k0·[M]; at 1e15 Pa within 2 % of kinf.
            var low = at(10.0);
            Assert.Equal(low[1], low[0], 0.02 * low[1]);
            var high = at(1e15);
            Assert.Equal(high[2], high[0], 0.02 * high[2]);
            var mid = at(101325);
            // TROE/0.8 1.0E-30 1.0E+30/: Fcent = 0.2 exp(-T/1e-30) + 0.8 exp(-T/1e30) = 0.8
            double pr = mid[1] / mid[2], logFcent = Math.Log10(0.8), x = Math.Log10(pr) - 0.4 - 0.67 * logFcent;
            var f1 = x / (0.75 - 1.27 * logFcent - 0.14 * x);
            // k = kinf · Pr / (1 + Pr) · F, with log F = log Fcent / (1 + f1²).
            Assert.Equal(mid[2] * pr / (1 + pr) * Math.Pow(10, logFcent / (1 + f1 * f1)), mid[0], 1e-9 * mid[0]);
            Assert.Equal(1.0, mid[3], 12);
        }

        [Fact]
        public void IrreversibleReactionAndTabulatedKinetics()
        {
            var text = File.ReadAllText("Data/h2o2.inp");
            // Keeps the species and thermo part of the file and replaces the reactions with an
            // irreversible one and one with explicit REV parameters.
            text = text.Substring(0, text.IndexOf("REACTIONS")) +
                "REACTIONS\nH+O2=>O+OH 3.547E+15 -0.406 16599.0\nH2+OH<=>H2O+H 2.160E+08 1.510 3430.0\n  REV /2.0E+09 1.0 18000.0/\nEND\n";
            // The file is written to a fixed name in the temp folder, which LoadModel then reads.
            var path = Path.Combine(Path.GetTempPath(), "nature-irreversible.inp");
            File.WriteAllText(path, text);
            var mixture = Mixture(CkUtil.LoadModel(path, "Data/h2o2_tran.dat"), 1500, 101325);
            // An irreversible reaction has zero reverse constant and zero reverse rate.
            Assert.Equal(0.0, mixture.ReactionReverseConstants[0]);
            Assert.Equal(0.0, mixture.ReactionReverseRates[0]);
            // Explicit REV parameters are used as given: 2e9 cm3 becomes 2e3 m3, and exponent 1
            // leaves T¹ = 1500.
            Assert.Equal(2.0e9 * 1e-6 * 1500 * Math.Exp(-18000 * 4.1868 / ModelTests.R / 1500), mixture.ReactionReverseConstants[1], 1e-9 * mixture.ReactionReverseConstants[1]);

            // With tabulated kinetics, constants at temperatures between grid points must stay
            // within 0.5 % of the direct values for every reaction.
            var tabulated = CkUtil.LoadModel(new ModelSetupInfo { TabulateIdealGasChemicalKineticsProperties = true }, "Data/h2o2.inp", "Data/h2o2_tran.dat");
            foreach (var t in new[] { 700.35, 1000.93 }) // between grid points
            {
                var direct = Mixture(Model, t, 101325);
                var approximated = Mixture(tabulated, t, 101325);
                for (int r = 0; r < Model.Nre; r++)
                {
                    Assert.Equal(direct.ReactionForwardConstants[r], approximated.ReactionForwardConstants[r], 5e-3 * direct.ReactionForwardConstants[r]);
                    Assert.Equal(direct.ReactionReverseConstants[r], approximated.ReactionReverseConstants[r], 5e-3 * direct.ReactionReverseConstants[r]);
                }
            }
        }

        [Fact]
        public async Task ConstantVolumeIgnition()
        {
            // No radicals at start; the specific internal energy is kept to check that the run
            // conserves it.
            var mixture = Model.CreateIdealGasMixture("H2 = 0.2 O2 = 0.1 AR = 0.7");
            mixture.UpdateTP(1200, 101325);
            var u = mixture.SpecificU;
            var controller = new AH2004CombustionSuitFactory().CreateUVAutoIgnitionController();
            // The switch marks a pair valuable when temperature has moved by more than 100 since
            // the last valuable pair; the observer asserts that no smaller change gets through.
            var observerSwitch = IdealGasMixtureTimePairObserverSwitch.Create(d => d.TemperatureAbsDiff > 100);
            int valuable = 0;
            var observer = new IdealGasMixtureTimePairAggregateObserver();
            // NaN makes the first comparison false, so the first valuable pair passes.
            double reported = double.NaN;
            observer.Add(pair =>
            {
                if (!observerSwitch.IsValuable(pair)) return;
                Assert.False(Math.Abs(pair.Mixture.Temperature - reported) <= 100, $"{pair.Time} s: a change below the threshold was reported");
                reported = pair.Mixture.Temperature;
                valuable++;
            });
            IdealGasMixtureTimePair last = default(IdealGasMixtureTimePair);
            // Running on a pool task lets the timeout below catch a run that never ends.
            var run = Task.Run(() =>
            {
                // 1e-3 is the end time; Take(50000) bounds the step count as well.
                foreach (var pair in controller.AsEnumerable(mixture, 1e-3).Take(50000)) // about 23000 steps
                {
                    observer.OnNext(last = pair);
                    Assert.Equal(1.0, pair.Mixture.SpeciesMassFractions.Sum(), 9);
                }
            });
            // WhenAny returns run only if it finished within two minutes; the await after it
            // rethrows any assertion failure raised inside the run.
            Assert.True(run == await Task.WhenAny(run, Task.Delay(TimeSpan.FromMinutes(2))), "the run did not end"); // a broken run fails, it does not hang
            await run;
            Assert.InRange(last.Time, 1e-4, 1e-3); // timeStop ends the run
            // Ignition has raised T above 2500 K while specific U stayed within 1e-6 of its start
            // value.
            Assert.True(last.Mixture.Temperature > 2500);
            Assert.Equal(u, last.Mixture.SpecificU, 1e-6 * Math.Abs(u));
            // A rise from 1200 K to above 2500 K in steps over 100 K gives at least 13 reports; 30
            // is the upper bound.
            Assert.InRange(valuable, 10, 30);
        }

        [Fact]
        public void AsyncObserverFaultReachesCompletion()
        {
            var observer = new IdealGasMixtureTimePairAggregateObserver();
            int calls = 0;
            // Only the first call throws; later calls succeed.
            observer.Add(pair => { if (calls++ == 0) throw new InvalidOperationException("first call fails"); });
            // The calls are not awaited: the fault of the first is held and surfaces at
            // OnCompleted with its type and message.
            observer.OnNextAsync(default(IdealGasMixtureTimePair));
            observer.OnNextAsync(default(IdealGasMixtureTimePair));
            Assert.Equal("first call fails", Assert.Throws<InvalidOperationException>(() => observer.OnCompleted()).Message);
        }
    }
}
