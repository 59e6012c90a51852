/*
 * Loads the h2o2 mechanism and its transport data once into a model that the other test classes
 * reuse through Model and R, then checks it: element, species and reaction counts, thermodynamic
 * and transport properties, composition updates at conserved energy, mixture collections and entry
 * points, NASA-7 fitting from Cp, species filters, transport fallbacks and tabulated potentials.
 * Expected values come from the N2Cp polynomial, ideal-gas relations, or known values for air and
 * N2 at 300 K and 1 atm.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Nature.Data;
using Xunit;

// the tests share one model, and a model's equilibrium calculator serves one caller at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Nature.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// Gas constant in J/(mol K), used to turn cal-based activation energies and dimensionless
        /// Cp into SI values.
        /// </summary>
        internal const double R = 8.3144621;
        /// <summary>
        /// Loaded once when the class is first used; GMixTests and KineticsTests read this same
        /// instance.
        /// </summary>
        internal static readonly ModelObject Model = CkUtil.LoadModel("Data/h2o2.inp", "Data/h2o2_tran.dat");

        // N2 NASA-7, 300-1000 K (Data/h2o2.inp)
        private static double N2Cp(double t) =>
            3.298677 + t * (1.4082404e-3 + t * (-3.963222e-6 + t * (5.641515e-9 + t * -2.444854e-12)));

        [Fact]
        public void LoadsModelAndAirProperties()
        {
            // Element IDs are stored in lower case, in the file's order.
            Assert.Equal(new[] { "h", "o", "n", "ar" }, Model.ElementIDs);
            Assert.Equal(10, Model.Nsp);
            Assert.Equal(23, Model.Nre);
            Assert.Equal(0.028014, Model.SpeciesMolarMasses[Model.GetSpeciesIndex("N2")], 6);

            // x100 reads percent; N2 takes the balance, 100 − 20.946 − 0.934 = 78.12.
            var air = Model.CreateIdealGasMixture("N2 = ? O2 = 20.946 AR = 0.934 [units] = (x100)");
            air.UpdateTP(300, 101325);
            // Density follows p·M / (R·T) = 101325 · 0.02897 / (8.3145 · 300) ≈ 1.177 kg/m3.
            Assert.Equal(0.02897, air.MolarMass, 4);
            Assert.Equal(1.177, air.MassDensity, 2);
            Assert.Equal(347.2, air.SpeedOfSound, 0);
            Assert.Equal(1.0, air.ElementMassFractions.Sum(), 10);

            // A bare species name gives that pure species at 298.15 K and 101325 Pa.
            var n2 = Model.CreateIdealGasMixture("N2");
            Assert.Equal(298.15, n2.Temperature);
            Assert.Equal(101325, n2.Pressure);
            n2.UpdateTP(500, 101325);
            // Cp is Cp/R, about 3.564 at 500 K; MolarCp ≈ 29.64 J/(mol K) and SpecificCp ≈ 1058
            // J/(kg K) after dividing by 0.028014 kg/mol.
            Assert.Equal(N2Cp(500), n2.Cp, 8);
            Assert.Equal(N2Cp(500) * R, n2.MolarCp, 6);
            Assert.Equal(N2Cp(500) * R / 0.028014, n2.SpecificCp, 3);
            // Ideal gas: Cv = Cp − R and U = H − R·T.
            Assert.Equal(n2.MolarCp - R, n2.MolarCv, 8);
            Assert.Equal(n2.MolarH - R * 500, n2.MolarU, 6);

            // A clone wrapped read-only keeps the same state and so the same entropy.
            var copy = new ReadOnlyIdealGasMixture(n2.Clone());
            Assert.Equal(n2.MolarS, copy.MolarS, 10);
        }

        [Fact]
        public void TransportProperties()
        {
            var n2 = Model.CreateIdealGasMixture("N2");
            n2.UpdateTP(300, 101325);
            Assert.Equal(1.79e-5, n2.Viscosity, 6);
            Assert.Equal(0.0259, n2.ThermalConductivity, 3);
            int i = Model.GetSpeciesIndex("n2");
            Assert.Equal(2.0e-5, n2.SpeciesSelfDiffusivities[i], 5);
            Assert.Equal(2.2e-5, n2.Diffusivity, 6); // thermal diffusivity k / (rho cp): 0.0259 / (1.138 * 1040)
            n2.UpdateTP(1000, 101325);
            Assert.Equal(4.0e-5, n2.Viscosity, 5);

            var air = Model.CreateIdealGasMixture("N2 = 0.79 O2 = 0.21");
            air.UpdateTP(1000, 101325);
            var hot = air.Viscosity;
            air.UpdateTP(300, 101325);
            // Returning to 300 K must give the viscosity of a freshly built mixture, so nothing
            // from the 1000 K state remains.
            Assert.Equal(Model.CreateIdealGasMixture("N2 = 0.79 O2 = 0.21 [T] = 300 [P] = 101325").Viscosity, air.Viscosity, 12);
            Assert.True(hot > 2 * air.Viscosity);
            // SpeciesDiffusivities is indexed by a pair of species, here N2 and O2.
            Assert.True(air.SpeciesDiffusivities[i][Model.GetSpeciesIndex("o2")] > 1e-5);
        }

        [Fact]
        public void CompositionChangesAtConservedEnergy()
        {
            var mixture = Model.CreateIdealGasMixture("H2 = 0.5 N2 = 0.5");
            mixture.UpdateTP(500, 101325);
            var y = new double[Model.Nsp];
            y[Model.GetSpeciesIndex("n2")] = 1.0;
            var u = mixture.SpecificU;
            var rho = mixture.MassDensity;
            // UV keeps specific U and density while the mass fractions become pure N2, so T and P
            // change instead.
            mixture.UpdateY(y, MixtureCompositionUpdateType.UV);
            Assert.Equal(1.0, mixture.SpeciesMassFractions[Model.GetSpeciesIndex("n2")], 12);
            Assert.Equal(u, mixture.SpecificU, 1e-6 * Math.Abs(u));
            Assert.Equal(rho, mixture.MassDensity, 9);

            var x = new double[Model.Nsp];
            x[Model.GetSpeciesIndex("ar")] = 1.0;
            var h = mixture.MolarH;
            var p = mixture.Pressure;
            // HP keeps molar H and pressure while the mole fractions become pure argon.
            mixture.UpdateX(x, MixtureCompositionUpdateType.HP);
            Assert.Equal(1.0, mixture.SpeciesMoleFractions[Model.GetSpeciesIndex("ar")], 12);
            Assert.Equal(h, mixture.MolarH, 1e-6 * Math.Abs(h));
            Assert.Equal(p, mixture.Pressure, 6);

            // The density is set to 2 kg/m3 with T held, so the pressure changes.
            mixture.Update(new MassConcentration(2.0), DensityChangeType.AtConstantTemperature);
            Assert.Equal(2.0, mixture.MassDensity, 9);
        }

        [Fact]
        public void CollectionsAndEntryPoints()
        {
            // Steps of 0.1 from 0.1 to 0.5 give five points, the third at 0.3; without [T] and [P]
            // the defaults apply.
            var sweep = Model.CreateIdealGasMixtureCollection("*main{ H2 = ? N2 = @param[x](from 0.1 to 0.5 step 0.1) }").ToList();
            Assert.Equal(5, sweep.Count);
            Assert.Equal(0.3, sweep[2].SpeciesMoleFractions[Model.GetSpeciesIndex("n2")], 12);

            // Loads the model from the files and builds the mixture in one call.
            var mixture = CkUtil.CreateIdealGasMixture("O2", "Data/h2o2.inp", "Data/h2o2_tran.dat");
            Assert.Equal(0.031998, mixture.MolarMass, 6);
            // With no composition, every species of the model gets a positive fraction.
            Assert.Equal(Model.Nsp, Model.CreateIdealGasMixture().SpeciesMoleFractions.Count(v => v > 0));
            Assert.Throws<Nature.Text.TextFormatException>(() => Model.CreateIdealGasMixture("CH4")); // no species of the model: read as GMix, a bare word
        }

        [Fact]
        public void BuildsThermo7FromCp()
        {
            var temperatures = Enumerable.Range(0, 81).Select(k => 200.0 + 10 * k);
            // 81 samples from 200 to 1000 K in steps of 10 K are fitted; the fit must match N2Cp
            // to 3 decimals.
            var thermo = CkUtil.BuildThermo7FromCp("n2", new ThermoRef(298.15, N2Cp(298.15) * R, 0.0, 191.6), temperatures, N2Cp);
            foreach (var t in new[] { 350.0, 600.0, 950.0 })
                Assert.Equal(N2Cp(t), thermo.Cp(t), 3);
            // H at the reference temperature comes out 0, the value passed in the reference.
            Assert.Equal(0.0, thermo.H(298.15), 6);
            var copy = new Thermo7Range();
            thermo.Ranges[0].CopyTo(ref copy);
            Assert.Equal(thermo.Ranges[0].A3, copy.A3);

            var culture = CultureInfo.CurrentCulture;
            // German culture uses a comma as decimal separator; the CK text must not pick it up.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var ck = Thermo7Approximation.FromCpValues(new ThermoRef(298.15, N2Cp(298.15) * R, 0.0, 191.6), temperatures, N2Cp).ToString("CK", null);
                Assert.DoesNotContain(",", ck);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            // a single sample above 1000 K: its range is built, the build ends
            var sparse = Task.Run(() => CkUtil.BuildThermo7FromCp("n2", new ThermoRef(298.15, N2Cp(298.15) * R, 0.0, 191.6), temperatures.Where(t => t < 1000).Concat(new[] { 1500.0 }), N2Cp));
            Assert.True(sparse.Wait(TimeSpan.FromMinutes(1)), "the build did not end");
            Assert.Equal(new[] { 1000.0, 1500.0 }, new[] { sparse.Result.Ranges.Last().Tmin, sparse.Result.Ranges.Last().Tmax });
        }

        [Fact]
        public void FiltersFallbacksAndTabulation()
        {
            // Dropping argon also drops the reactions that name it, so fewer reactions load.
            var noArgon = new ModelSetupInfo { ChemicalSpeciesFilter = sp => sp.SpeciesID != "ar" };
            var filtered = CkUtil.LoadModel(noArgon, "Data/h2o2.inp", "Data/h2o2_tran.dat");
            Assert.Equal(9, filtered.Nsp);
            Assert.True(filtered.Nre < Model.Nre);

            // The partial transport file lacks h2o2; the error names it, in the exception or its
            // inner one.
            var missing = Assert.ThrowsAny<Exception>(() => CkUtil.LoadModel("Data/h2o2.inp", "Data/partial_tran.dat"));
            Assert.Contains("h2o2", (missing.InnerException ?? missing).Message);
            var fallback = new ModelSetupInfo();
            // The fallback gives species without transport data the N2 parameters; equal collision
            // parameters make viscosity scale with √(M), √(0.034014 / 0.028014).
            fallback.GasKinParametersFallBackQueue.Enqueue(new AssignNitrogenGasKinParametersDataFallBack());
            var withFallback = CkUtil.LoadModel(fallback, "Data/h2o2.inp", "Data/partial_tran.dat");
            var h2o2 = withFallback.CreateIdealGasMixture("H2O2");
            var n2 = withFallback.CreateIdealGasMixture("N2");
            Assert.Equal(n2.Viscosity * Math.Sqrt(0.034014 / 0.028014), h2o2.Viscosity, 12); // same collision parameters as N2

            // Tabulated potentials must match direct values between grid points: molar H to the
            // nearest unit, Cp to 4 decimals.
            var tabulated = CkUtil.LoadModel(new ModelSetupInfo { TabulateIdealGasThermodynamicPotentials = true }, "Data/h2o2.inp", "Data/h2o2_tran.dat");
            Assert.IsType<IdealGasSpeciesThermoPotentialsTabulated>(tabulated.IdealGasSpeciesThermoPotentials);
            var a = tabulated.CreateIdealGasMixture("H2O"); a.UpdateTP(1234.5, 101325);
            var b = Model.CreateIdealGasMixture("H2O"); b.UpdateTP(1234.5, 101325);
            Assert.Equal(b.MolarH, a.MolarH, 0);
            Assert.Equal(b.Cp, a.Cp, 4);
        }
    }
}
