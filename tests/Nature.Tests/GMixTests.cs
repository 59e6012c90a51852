/*
 * Checks that GMix mixture expressions, evaluated against species data loaded from the h2o2 input
 * files, give the expected compositions, temperatures, pressures and compression ratios. One
 * entity heap is built for the class and handed to every GMixExpressionAdapter. Evaluate takes one
 * named component and casts its points to mixture definitions, and X reads one mole fraction by
 * species ID. Expected values come from closed-form balances (oxygen, ideal gas, normal shock) or
 * from enthalpy and entropy computed with the shared model.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Nature.Data;
using Nature.Data.GMixMarkup;
using Nature.Text;
using Nature.Toolkit.GMix;
using Xunit;

namespace Nature.Tests
{
    public class GMixTests
    {
        /// <summary>
        /// Built once for the whole class; the CK file paths are made absolute from the working
        /// directory, so the Data folder must sit beside the test run.
        /// </summary>
        private static readonly IEnumerable Heap = new CkDataBag(
            new Uri(Path.GetFullPath("Data/h2o2.inp")), new Uri(Path.GetFullPath("Data/h2o2_tran.dat"))).ToEntitiesHeap(new ModelSetupInfo());

        /// <summary>
        /// The component defaults to main, the one written with a leading star; each sweep point
        /// becomes one array element, so a plain composition yields a single element.
        /// </summary>
        private static IMixtureDefinition[] Evaluate(string expression, string component = "main") =>
            new GMixExpressionAdapter(expression, Heap)[component].Cast<IMixtureDefinition>().ToArray();

        /// <summary>
        /// IDs are matched as stored, which the tests give in lower case (h2, n2) even where the
        /// expression writes H2, N2.
        /// </summary>
        private static double X(IMixtureDefinition mixture, string speciesID) =>
            mixture.X[mixture.SpeciesIDs.IndexOf(speciesID)];

        [Fact]
        public void EquivalenceRatioSweep()
        {
            // fuel and air are helper components; with both amounts in main given as ?, their
            // shares are solved from the equivalence ratio, and phi from 0.5 to 1.5 step 0.5
            // yields three mixtures.
            var mixtures = new GMixExpressionAdapter(
                "fuel{ H2 = 1 [T] = 300 [P] = 1 } air{ O2 = 0.21 N2 = ? [T] = 300 [P] = 1 } " +
                "*main{ [fuel] = ? [air] = ? [ER] = @param[phi](from 0.5 to 1.5 step 0.5) [T] = 300 [P] = 1 }", Heap)["main"].ToArray();
            // The parameter is declared as phi and read here as PHI and below as phi, so lookup
            // ignores case.
            Assert.Equal(new[] { 0.5, 1.0, 1.5 }, mixtures.Select(m => m.GetParameterValue("PHI")));
            // oxygen balance: H2 -1, air +0.42 atoms per molecule, so x(H2) = r / (1 + r) with r = 0.42 phi
            foreach (var mixture in mixtures)
            {
                // Worked case phi = 1: r = 0.42, x(H2) = 0.42 / 1.42 ≈ 0.2958 and x(O2) = 0.21 /
                // 1.42 ≈ 0.1479.
                var r = 0.42 * mixture.GetParameterValue("phi");
                Assert.Equal(r / (1 + r), X(mixture, "h2"), 10);
                Assert.Equal(0.21 / (1 + r), X(mixture, "o2"), 10);
            }
        }

        [Fact]
        public void BalanceUnitsAndErrors()
        {
            // celsius, bar and x100 set T in degrees Celsius, P in bar and fractions in percent,
            // so H2 = 40 leaves N2 = 60 % = 0.6, 25 °C becomes 298.15 K and 2 bar becomes 2e5 Pa.
            var mixture = Evaluate("*main{ H2 = 40 N2 = ? [units] = (celsius, bar, x100) [T] = 25 [P] = 2 }").Single();
            Assert.Equal(0.6, X(mixture, "n2"), 12);
            Assert.Equal(298.15, (double)mixture.Temperature, 9);
            Assert.Equal(2e5, (double)mixture.Pressure, 6);

            // The units list may come before the species and be separated by spaces instead of
            // commas; 26.85 °C gives 300 K and 101.325 kPa gives 101325 Pa.
            var kilo = Evaluate("*main{ [units] = (celsius kpascal x) O2 = 0.21 N2 = ? [T] = 26.85 [P] = 101.325 }").Single();
            Assert.Equal(300, (double)kilo.Temperature, 9);
            Assert.Equal(101325, (double)kilo.Pressure, 6);
            // An unknown unit name is a text format error, not an ignored item.
            Assert.Throws<TextFormatException>(() => Evaluate("*main{ [units] = (furlong x) N2 = 1 [T] = 300 [P] = 1 }"));

            // A bracketed component name may contain a space; pure H2 at 0.25 leaves O2 as the
            // 0.75 balance.
            var linked = Evaluate("[my fuel]{ H2 = 1 [T] = 300 [P] = 1 } *main{ [my fuel] = 0.25 O2 = ? [T] = 300 [P] = 1 }").Single();
            Assert.Equal(0.25, X(linked, "h2"), 12);
            // Parsing alone needs no heap: the component indexed by its only item's left-hand side
            // gives a right-hand value holding 1.
            var component = GMixExpression.Parse("*main{ N2 = 1 }").Components.Single();
            Assert.Equal(1.0, ((IRhsValue)((IComponent)component)[component.Items.Single().Lhs]).Value);

            // Fractions summing to 0.9 with no balance species are rejected rather than
            // normalized.
            Assert.Throws<MixBadConditionedCompositionException>(() => Evaluate("*main{ H2 = 0.5 N2 = 0.4 [T] = 300 [P] = 1 }"));
            // a needs b and b needs a; the exception carries the cycle path, which Display joins
            // with the given separator, beginning and ending at a.
            var cycle = Assert.Throws<MixCycleReferenceException>(() => Evaluate("a{ [b] = 1 H2 = ? [T] = 300 [P] = 1 } b{ [a] = 1 N2 = ? [T] = 300 [P] = 1 } *main{ [a] = 1 [T] = 300 [P] = 1 }"));
            Assert.Equal("a > b > a", cycle.Display(" > "));
            // Without the star, main cannot be requested by name.
            Assert.Throws<ArgumentException>(() => Evaluate("main{ H2 = 1 [T] = 300 [P] = 1 }"));
        }

        [Fact]
        public void SweepPointsFromRangeOrList()
        {
            // The range includes its end: 0, 0.1, ..., 1 gives 11 points, and the last N2 is
            // exactly 1.0 with no tolerance.
            var points = Evaluate("*main{ H2 = ? N2 = @param[x](from 0 to 1 step 0.1) [T] = 300 [P] = 1 }");
            Assert.Equal(11, points.Length);
            Assert.Equal(1.0, X(points.Last(), "n2"));
            // A start above the end with a positive step gives an empty sweep, not an error.
            Assert.Empty(Evaluate("*main{ H2 = ? N2 = @param[x](from 0.5 to 0.1 step 0.1) [T] = 300 [P] = 1 }"));
            // A percent step is relative to the current value; Take(3) keeps the check finite, and
            // the expected points are the start 0 and then the end 1.
            var fromZero = new GMixExpressionAdapter("*main{ H2 = ? N2 = @param[x](from 0 to 1 step 10%) [T] = 300 [P] = 1 }", Heap)["main"];
            Assert.Equal(new[] { 0.0, 1.0 }, fromZero.Cast<IMixtureDefinition>().Take(3).Select(m => X(m, "n2"))); // a step of 10 % of 0 does not advance

            // A bare value list gives one point per value, in the written order.
            var listed = Evaluate("*main{ N2 = 1 [T] = @param[t](300 450 600) [P] = 1 }");
            Assert.Equal(new[] { 300.0, 450.0, 600.0 }, listed.Select(m => (double)m.Temperature));

            // The XML holds one X element per point under Components/Component, each with one
            // child per species keyed by its ID attribute; the second point has N2 = 0.4.
            var xml = new MixProjectionCollection(GMixExpression.Parse("*main{ H2 = ? N2 = @param[x](0.2 0.4) [T] = 300 [P] = 1 }"), Heap).ToXElement();
            var projections = xml.Element("Components").Element("Component").Elements("X").ToList();
            Assert.Equal(2, projections.Count);
            Assert.Equal(0.4, (double)projections[1].Elements("X").Single(e => (string)e.Attribute("ID") == "n2"));
        }

        [Fact]
        public void AdiabaticMixingKeepsEnthalpy()
        {
            // With [T] = ?, main's temperature is solved from half of a at 300 K and half of b at
            // 600 K.
            var mixed = Evaluate("a{ H2 = 1 [T] = 300 [P] = 1 } b{ N2 = 1 [T] = 600 [P] = 1 } *main{ [a] = 0.5 [b] = 0.5 [T] = ? [P] = 1 }").Single();
            var model = ModelTests.Model;
            // Molar enthalpy of one pure species at temperature t and 101325 Pa.
            Func<string, double, double> h = (sp, t) => { var m = model.CreateIdealGasMixture(sp); m.UpdateTP(t, 101325); return m.MolarH; };
            var t2 = (double)mixed.Temperature;
            // The model's entry point reads the same GMix text; here main omits [P].
            Assert.Equal(t2, model.CreateIdealGasMixture("a{ H2 = 1 [T] = 300 [P] = 1 } b{ N2 = 1 [T] = 600 [P] = 1 } *main{ [a] = 0.5 [b] = 0.5 [T] = ? }").Temperature, 9); // default pressure
            // H2 and N2 do not react, so the mole-weighted enthalpy of the parts equals that of
            // the mixed gas at the solved temperature.
            Assert.Equal(0.5 * h("H2", 300) + 0.5 * h("N2", 600), 0.5 * h("H2", t2) + 0.5 * h("N2", t2), 1e-3);
        }

        [Fact]
        public void IsentropicCompressionByRatio()
        {
            // Two base pressures show that the solved pressure scales with the base pressure.
            foreach (var basePressure in new[] { 1.0, 10.0 })
            {
                // base T and base P give the state before compression, CR = 10 the ratio, and T
                // and P are solved; doubled braces are literal braces in the interpolated string.
                var compressed = Evaluate($"*main{{ N2 = 1 [base T] = 300 [base P] = {basePressure} [T] = ? [P] = ? [CR] = 10 }}").Single();
                double t = (double)compressed.Temperature, p = (double)compressed.Pressure;
                // Ideal gas at fixed mass: p = p0 · CR · T / T0; e.g. T ≈ 300 · 10^0.39 ≈ 736 K
                // gives p ≈ 24.5 p0.
                Assert.Equal(10 * t / 300 * basePressure * 101325, p, 1e-6 * p);
                var n2 = ModelTests.Model.CreateIdealGasMixture("N2");
                n2.UpdateTP(300, basePressure * 101325);
                var s0 = n2.MolarS;
                n2.UpdateTP(t, p);
                // Isentropic: the molar entropy of N2 at the start and end states must match.
                Assert.Equal(s0, n2.MolarS, 1e-3);
                Assert.InRange(t, 300 * Math.Pow(10, 0.38), 300 * Math.Pow(10, 0.4)); // T0 cr^(gamma-1), gamma from 1.40 down to 1.38
            }
        }

        [Fact]
        public void ShockCompressionByMachNumber()
        {
            // m2 holds the Mach number squared, so 4.0 means Mach 2.
            const double g = 1.4, m2 = 4.0; // Mach 2 in N2 at 300 K
            // The cast gives access to CompressionRatio, which the definition interface does not
            // expose.
            var shocked = (CompositionObject)Evaluate("*main{ N2 = 1 [base T] = 300 [base P] = 1 [T] = ? [P] = ? [mach] = 2 }").Single();
            // Normal shock at Mach 2 with gamma 1.4: pressure ratio (2·1.4·4 − 0.4) / 2.4 = 4.5,
            // temperature ratio 1.6875 and density ratio 2.67, each checked to 1 %.
            Assert.Equal((2 * g * m2 - (g - 1)) / (g + 1), (double)shocked.Pressure / 101325, 0.01 * 4.5);
            Assert.Equal((2 * g * m2 - (g - 1)) * ((g - 1) * m2 + 2) / ((g + 1) * (g + 1) * m2), (double)shocked.Temperature / 300, 0.01 * 1.69);
            Assert.Equal((g + 1) * m2 / ((g - 1) * m2 + 2), shocked.CompressionRatio.Value.Value, 0.01 * 2.67);

            // With [CR] = ? at Mach 3 the ratio is solved: 2.4 · 9 / (0.4 · 9 + 2) ≈ 3.86, checked
            // to 3 %, a wider band than at Mach 2.
            var byMach = (CompositionObject)Evaluate("*main{ N2 = 1 [base T] = 300 [base P] = 1 [T] = ? [P] = ? [mach] = 3 [CR] = ? }").Single();
            Assert.Equal((g + 1) * 9 / ((g - 1) * 9 + 2), byMach.CompressionRatio.Value.Value, 0.03 * 3.86);
        }
    }
}
