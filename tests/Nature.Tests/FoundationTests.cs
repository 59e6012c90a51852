using System;
using Nature;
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
            Assert.Equal(25.0, celsius.Value, 10);
            Assert.True(new Temperature(298.15).IsSame(fromText, new DoubleAbsoluteTolerance(1e-9)));
            Assert.False(new Temperature(299.15).IsSame(fromText, new DoubleAbsoluteTolerance(1e-9)));
        }

        [Fact]
        public void PerDegreeUnitsDivideByTheDegreeSize()
        {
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
            Assert.True(new DoubleRelativeTolerance(0.01).AreSame(1000, 1009));
            Assert.False(new DoubleRelativeTolerance(0.01).AreSame(1000, 1011));
            Assert.False(new DoubleRelativeTolerance(0.01).AreSame(0, 1e-300));
            // either tolerance holds
            Assert.True(new DoubleTolerance(1e-3, 0).AreSame(0, 1e-4));
            Assert.True(new DoubleTolerance(0, 1e-3).AreSame(1e6, 1e6 + 10));
            Assert.False(new DoubleTolerance(1e-3, 1e-3).AreSame(1, 1.01));
        }
    }
}
