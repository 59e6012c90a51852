/*
 * Checks foundation pieces: unit conversion and parsing, tolerance comparisons,
 * culture-independent number reading and writing, linear and Newton solvers, serialization of text
 * sources, permutation and cross-join enumerators, and normalized mass-fraction updates. A culture
 * change is undone in finally, since CurrentCulture is per thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Nature;
using Nature.Numerics;
using Nature.Numerics.Basic;
using Nature.Text;
using Nature.Toolkit;
using Xunit;

namespace Nature.Tests
{
    public class FoundationTests
    {
        [Fact]
        public void UnitsConvertAndParse()
        {
            var fromText = Temperature.Parse("77 fahrenheit");
            var celsius = fromText.Convert(TemperatureUnits.Celsius);
            // 77 F is 25 C, which is 298.15 K, matching the next comparison.
            Assert.Equal(25.0, celsius.Value, 10);
            Assert.True(new Temperature(298.15).IsSame(fromText, new DoubleAbsoluteTolerance(1e-9)));
            Assert.False(new Temperature(299.15).IsSame(fromText, new DoubleAbsoluteTolerance(1e-9)));
        }

        [Fact]
        public void PerDegreeUnitsDivideByTheDegreeSize()
        {
            // A Fahrenheit degree is 1/1.8 of a kelvin, so 1 J/(kg K) reads as 1/1.8 per
            // Fahrenheit degree. The cast below gives back the base value 1.
            var cp = new SpecificHeatCapacity(1.0).Convert(TemperatureUnits.Fahrenheit);
            Assert.Equal(1 / 1.8, cp.Value, 10);
            Assert.Equal(1.0, (double)cp, 10);
            var s = new MolarEntropy(1.0).Convert(TemperatureUnits.Rankine);
            Assert.Equal(1 / 1.8, s.Value, 10);
        }

        [Fact]
        public void ToleranceRules()
        {
            Assert.True(new DoubleAbsoluteTolerance(0.1).AreSame(1.0, 1.1 - 1e-12));
            Assert.False(new DoubleAbsoluteTolerance(0.1).AreSame(1.0, 1.2));
            // One percent of 1000 is 10, so 1009 passes and 1011 fails.
            Assert.True(new DoubleRelativeTolerance(0.01).AreSame(1000, 1009));
            Assert.False(new DoubleRelativeTolerance(0.01).AreSame(1000, 1011));
            // A relative tolerance around zero allows nothing, so even 1e-300 differs from 0.
            Assert.False(new DoubleRelativeTolerance(0.01).AreSame(0, 1e-300));
            // either tolerance holds
            Assert.True(new DoubleTolerance(1e-3, 0).AreSame(0, 1e-4));
            Assert.True(new DoubleTolerance(0, 1e-3).AreSame(1e6, 1e6 + 10));
            Assert.False(new DoubleTolerance(1e-3, 1e-3).AreSame(1, 1.01));
        }

        [Fact]
        public void NumbersReadAndWrittenIndependentOfCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            // Under this culture "1.5" would read as 15, so each parse must use invariant rules.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // decimal comma, period groups
            try
            {
                Assert.Equal(1.5, Temperature.Parse("1.5 K").Value);
                Assert.Equal(1.5, (double)(Pressure)TypeDescriptor.GetConverter(typeof(Pressure)).ConvertFromString("1.5 pascal"));
                // The space after the minus sign does not split it from 2d3, and d marks an
                // exponent: -2000.
                Assert.Equal(new[] { 1.5, -2000.0 }, NumericalTypeConverter.ConvertToArray("1.5 - 2d3"));
                var vector = new Vector("1.5 - 2d3");
                Assert.Equal(new[] { 1.5, -2000.0 }, vector);
                Assert.Equal("1.50 -2000.00", vector.ToString("F2", CultureInfo.InvariantCulture));
                Assert.Equal(2000.0, new NxN("1 2d3 3 4")[0, 1]);
                // The generated code must use a period so it compiles under any culture.
                Assert.Equal("Math.Pow(x, 0.5)", DynamicCodeHelper.Pow("x", 0.5));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void LinearSolversReportSingularMatrices()
        {
            var b = new[] { 3.0, 5.0 };
            // Solves x + y = 3, x + 2y = 5 in place, leaving x = 1, y = 2 in b.
            Assert.True(AHRpGauss2004.TrySolve(new[] { new[] { 1.0, 1.0 }, new[] { 1.0, 2.0 } }, b));
            Assert.Equal(new[] { 1.0, 2.0 }, b);
            Assert.False(AHRpGauss2004.TrySolve(new[] { new[] { 1.0, 2.0 }, new[] { 1.0, 2.0 } }, new[] { 1.0, 1.0 })); // last pivot zero
            Assert.False(AHRpGauss2004.TrySolve(new[] { new[] { 0.0, 1.0 }, new[] { 0.0, 2.0 } }, new[] { 1.0, 1.0 })); // pivot column zero
            Assert.False(new AHCpGauss2004().TrySolve(new[] { new[] { 1.0, 2.0 }, new[] { 1.0, 2.0 } }, new[] { 1.0, 1.0 }));
            Assert.Throws<NxN.SimpleDecompositionFailedException>(() => new NxN("1 2 1 2").Decompose());
            Assert.Throws<NxN.SimpleDecompositionFailedException>(() => new NxN("0 1 0 2").Decompose());
        }

        private class NoRoot : ISoneFunction
        {
            public int Nva => 1;
            public void Compute(double[] x, double[] y) => y[0] = x[0] * x[0] + 1;
        }

        [Fact]
        public void NewtonSolversStartFromZeroAndEndWithoutRoot()
        {
            // Starts from 0 and converges to the root 2, to four decimals.
            Assert.Equal(2.0, Newton.Create(x => x - 2).Solve(0.0), 4);

            // x^2 + 1 has no real root. The one-minute race turns an endless solve into a failure
            // instead of a hang.
            var run = Task.Run(() => { object anchor = null; new SoneNewton(new NoRoot()).Solve(new[] { 1.0 }, ref anchor); });
            Assert.True(Task.WhenAny(run, Task.Delay(TimeSpan.FromMinutes(1))).Result == run, "the solver did not end");
            Assert.IsType<InvalidOperationException>(run.Exception.InnerException);
        }

        [Fact]
        public void TextSourceSurvivesSerialization()
        {
            var serializer = new DataContractSerializer(typeof(TextSource));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, new TextSource("a\nbc"));
            stream.Position = 0;
            var copy = (TextSource)serializer.ReadObject(stream);
            Assert.Equal(2, copy[4].Line);
        }

        [Fact]
        public void PermutationsAndCrossJoins()
        {
            // Three distinct items give 3! = 6 distinct orders.
            var permutations = ((IEnumerable<string[]>)new SequenceGroups<string>(new[] { "a", "b", "c" })).ToList();
            Assert.Equal(6, permutations.Select(p => string.Concat(p)).Distinct().Count());
            var repeated = ((IEnumerable<string[]>)new SequenceGroups<string>(new[] { "a", "b", "a" })).ToList();
            Assert.All(repeated, p => Assert.Equal(2, p.Count(i => i == "a")));

            var join = new CrossJoin<int>(new[] { new[] { 1, 2 } });
            var values = new List<int>();
            foreach (int[] a in (IEnumerable)join) // the non-generic enumerator, as data binding takes it
                values.Add(a.Single());
            Assert.Equal(new[] { 1, 2 }, values);
        }

        [Fact]
        public void MassFractionIncrementsStayNormalized()
        {
            // The fractions are normalized on construction: {1, 1} becomes {0.5, 0.5}. Two
            // increments of 0.1 give 0.7 and 0.3. The third pushes 1.2 down to 1, and dividing by
            // the sum 1.3 gives the values checked below.
            var y = new SpeciesMassFractionDecompositionObject(new[] { 1.0, 1.0 });
            Assert.Equal(new[] { 0.5, 0.5 }, y.Y);
            y.Increment(new[] { 0.1, -0.1 });
            y.Increment(new[] { 0.1, -0.1 });
            Assert.Equal(0.7, y.Y[0], 12);
            y.Increment(new[] { 0.5, 0.0 }); // 1.2 is clipped to 1
            Assert.Equal(1 / 1.3, y.Y[0], 12);
            Assert.Equal(0.3 / 1.3, y.Y[1], 12);
        }
    }
}
