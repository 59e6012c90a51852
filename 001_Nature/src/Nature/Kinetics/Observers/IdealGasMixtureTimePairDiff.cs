using System;

namespace Nature
{
    /// <summary>
    /// Represents a diff pair for two <see cref="IdealGasMixtureTimePair"/> instances
    /// </summary>
    public struct IdealGasMixtureTimePairDiff
    {
        /// <summary>
        /// Constructs an object of type <see cref="IdealGasMixtureTimePairDiff"/>
        /// </summary>
        /// <param name="pair1"></param>
        /// <param name="pair2"></param>
        public IdealGasMixtureTimePairDiff(IdealGasMixtureTimePair pair1, IdealGasMixtureTimePair pair2)
            : this()
        {
            // Pair order does not matter: all differences are absolute, and relative ones divide
            // by the mean, e.g. 1000 K and 1100 K give 100 / 1050 ≈ 0.095.
            Pair1 = pair1;
            // Relative differences become NaN or infinite when both temperatures or pressures sum
            // to zero.
            Pair2 = pair2;
        }

        /// <summary>
        /// Absolute time increment between two pairs
        /// </summary>
        public double TimeAbsDiff { get { var p1 = Pair1; return Math.Abs(p1.Time - Pair2.Time); } }

        /// <summary>
        /// Absolute temperature increment between two pairs
        /// </summary>
        public double TemperatureAbsDiff { get { var m1 = Pair1.Mixture; return Math.Abs(m1.Temperature - Pair2.Mixture.Temperature); } }

        /// <summary>
        /// Relative temperature increment between two pairs
        /// </summary>
        public double TemperatureRelDiff { get { return 2 * TemperatureAbsDiff / (Pair1.Mixture.Temperature + Pair2.Mixture.Temperature); } }

        /// <summary>
        /// Absolute pressure increment between two pairs
        /// </summary>
        public double PressureAbsDiff { get { var m1 = Pair1.Mixture; return Math.Abs(m1.Pressure - Pair2.Mixture.Pressure); } }

        /// <summary>
        /// Relative pressure increment between two pairs
        /// </summary>
        public double PressureRelDiff { get { return 2 * PressureAbsDiff / (Pair1.Mixture.Pressure + Pair2.Mixture.Pressure); } }

        /// <summary>
        /// Gets the first comparison pair
        /// </summary>
        public IdealGasMixtureTimePair Pair1 { get; private set; }

        /// <summary>
        /// Gets the second comparison pair
        /// </summary>
        public IdealGasMixtureTimePair Pair2 { get; private set; }
    }
}
