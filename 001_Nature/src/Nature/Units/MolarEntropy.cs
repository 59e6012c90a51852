/*
 * Holds a molar entropy as a double with three units: energy, molar amount and temperature.
 * Changing any unit rescales Value through one of three private Apply methods. Energy is
 * multiplied by its factor, amount is divided by its factor, and temperature is divided by a ratio
 * from GetDerivativesRatio. Convert, the double cast, Equals, CompareTo and IsSame all call these
 * Apply methods on copies, so comparisons happen in this instance's units. The cast and the hash
 * use the joule-per-mole-per-kelvin number.
 */
using System;
using System.Diagnostics;

namespace Nature
{
    [Serializable]
    [DebuggerDisplay("{Value} {Units}")]
    public struct MolarEntropy
        : IEquatable<MolarEntropy>, IComparable<MolarEntropy>,
        IRoughlyEquatable<MolarEntropy>, IRoughlyEquatable<MolarEntropy, double>
    {
        /// <summary>
        /// Reads value as joules per mole per kelvin. The ": this()" call zero-fills all fields so
        /// that Initialize may be called.
        /// </summary>
        [DebuggerHidden]
        public MolarEntropy(double value)
            : this()
        {
            this.Initialize(value);
        }

        /// <summary>
        /// Stores value in the three given units without converting. default(MolarEntropy) runs no
        /// constructor and has the enums' zero members as units.
        /// </summary>
        [DebuggerHidden]
        public MolarEntropy(double value, EnergyUnits energyUnits, MolarAmountUnits molarAmountUnits, TemperatureUnits temperatureUnits)
            : this()
        {
            this.Value = value;
            m_energyUnits = energyUnits;
            m_molarAmountUnits = molarAmountUnits;
            m_temperatureUnits = temperatureUnits;
        }

        /// <summary>
        /// Assigning Value sets the raw number in the current units; nothing is rescaled.
        /// </summary>
        public double Value { get; set; }

        [DebuggerHidden]
        public EnergyUnits EnergyUnits
        {
            get
            {
                return m_energyUnits;
            }
            set
            {
                Apply(value);
            }
        }

        [DebuggerHidden]
        public MolarAmountUnits MolarAmountUnits
        {
            get
            {
                return m_molarAmountUnits;
            }
            set
            {
                Apply(value);
            }
        }

        [DebuggerHidden]
        public TemperatureUnits TemperatureUnits
        {
            get
            {
                return m_temperatureUnits;
            }
            // Unlike the energy and amount setters, this one rescales by a temperature ratio, not
            // a conversion factor.
            set
            {
                Apply(value);
            }
        }

        public string Units
        {
            get
            {
                return String.Format("{0}, {1}, {2}", m_energyUnits, m_molarAmountUnits, m_temperatureUnits);
            }
        }

        private void Initialize(double value)
        {
            this.Value = value;
            m_energyUnits = EnergyUnits.Joule;
            m_molarAmountUnits = MolarAmountUnits.Mole;
            m_temperatureUnits = TemperatureUnits.Kelvin;
        }

        /// <summary>
        /// Uses power 1 for the numerator unit. The factor is read from the old unit before the
        /// field is overwritten, which is why the assignment comes second.
        /// </summary>
        private void Apply(EnergyUnits units)
        {
            this.Value *= Math.Pow(Nature.Units.GetConversionFactor(this.EnergyUnits, units), 1);
            m_energyUnits = units;
        }

        /// <summary>
        /// Uses power -1 because amount is in the denominator: a factor of 1000 turns 8 into 0.008.
        /// </summary>
        private void Apply(MolarAmountUnits units)
        {
            this.Value *= Math.Pow(Nature.Units.GetConversionFactor(this.MolarAmountUnits, units), -1);
            m_molarAmountUnits = units;
        }

        /// <summary>
        /// Divides by the ratio from GetDerivativesRatio, since temperature is in the denominator:
        /// a ratio of 2 turns 8 into 4. Only a multiplication happens here, with no offset added.
        /// </summary>
        private void Apply(TemperatureUnits units)
        {
            this.Value *= Math.Pow(Nature.Units.GetDerivativesRatio(this.TemperatureUnits, units), -1);
            m_temperatureUnits = units;
        }

        public MolarEntropy Convert(EnergyUnits units)
        {
            // The local is a copy of the struct, so Apply changes only the returned value.
            MolarEntropy convertedValue = this; // tricky part
            convertedValue.Apply(units);
            return convertedValue;
        }

        public MolarEntropy Convert(MolarAmountUnits units)
        {
            MolarEntropy convertedValue = this; // tricky part
            convertedValue.Apply(units);
            return convertedValue;
        }

        public MolarEntropy Convert(TemperatureUnits units)
        {
            MolarEntropy convertedValue = this; // tricky part
            convertedValue.Apply(units);
            return convertedValue;
        }

        /// <summary>
        /// The three Apply steps each change a separate unit field and only multiply Value, so
        /// their order affects the result by rounding at most.
        /// </summary>
        public MolarEntropy Convert(EnergyUnits energyUnits, MolarAmountUnits molarAmountUnits, TemperatureUnits temperatureUnits)
        {
            MolarEntropy convertedValue = this; // tricky part
            convertedValue.Apply(energyUnits);
            convertedValue.Apply(molarAmountUnits);
            convertedValue.Apply(temperatureUnits);
            return convertedValue;
        }

        /// <summary>
        /// The parameter is a copy; it is brought to Joule, Mole and Kelvin before its number is
        /// returned, whatever units the caller holds.
        /// </summary>
        [DebuggerHidden]
        public static implicit operator double(MolarEntropy physValue)
        {
            physValue.Apply(EnergyUnits.Joule);
            physValue.Apply(MolarAmountUnits.Mole);
            physValue.Apply(TemperatureUnits.Kelvin);
            return physValue.Value;
        }

        /// <summary>
        /// Hashes the base-unit number from the double cast rather than the raw Value.
        /// </summary>
        [DebuggerHidden]
        public override int GetHashCode()
        {
            return ((double)this).GetHashCode();
        }

        [DebuggerHidden]
        public override string ToString()
        {
            return String.Format("{0} {1}", this.Value, this.Units);
        }

        /// <summary>
        /// A boxed MolarEntropy goes to the unit-aware overload; null and other types fall to
        /// ValueType.Equals, which returns false when the types differ.
        /// </summary>
        [DebuggerHidden]
        public override bool Equals(object obj)
        {
            if (obj is MolarEntropy) return this.Equals((MolarEntropy)obj);
            return base.Equals(obj);
        }

        /// <summary>
        /// All three units of the copied other are brought to this instance's units before an exact
        /// == on the numbers. IsSame offers a tolerance instead.
        /// </summary>
        public bool Equals(MolarEntropy other)
        {
            other.Apply(this.EnergyUnits);
            other.Apply(this.MolarAmountUnits);
            other.Apply(this.TemperatureUnits);
            return this.Value == other.Value;
        }

        /// <summary>
        /// Compares the converted numbers with double.CompareTo, where NaN sorts below every other
        /// value.
        /// </summary>
        public int CompareTo(MolarEntropy other)
        {
            other.Apply(this.EnergyUnits);
            other.Apply(this.MolarAmountUnits);
            other.Apply(this.TemperatureUnits);
            return this.Value.CompareTo(other.Value);
        }

        /// <summary>
        /// The generic constraint avoids boxing a struct tolerance; the three conversions mirror
        /// Equals.
        /// </summary>
        public bool IsSame<TTolerance>(MolarEntropy other, TTolerance tolerance)
            where TTolerance : ITolerance<double>
        {
            other.Apply(this.EnergyUnits);
            other.Apply(this.MolarAmountUnits);
            other.Apply(this.TemperatureUnits);
            return tolerance.AreSame(this.Value, other.Value);
        }

        /// <summary>
        /// The equality operators defer to Equals, and &gt; and &lt; defer to CompareTo; in each, b
        /// is converted into a's units.
        /// </summary>
        [DebuggerHidden]
        public static bool operator ==(MolarEntropy a, MolarEntropy b)
        {
            return a.Equals(b);
        }

        [DebuggerHidden]
        public static bool operator !=(MolarEntropy a, MolarEntropy b)
        {
            return (a.Equals(b) == false);
        }

        [DebuggerHidden]
        public static bool operator >(MolarEntropy a, MolarEntropy b)
        {
            return a.CompareTo(b) > 0;
        }

        [DebuggerHidden]
        public static bool operator <(MolarEntropy a, MolarEntropy b)
        {
            return a.CompareTo(b) < 0;
        }

        /// <summary>
        /// The unit Value is expressed in for energy; it is changed only by the constructors and
        /// Apply.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EnergyUnits m_energyUnits;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MolarAmountUnits m_molarAmountUnits;

        /// <summary>
        /// The temperature unit in the denominator, changed only by the constructors and
        /// Apply(TemperatureUnits).
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TemperatureUnits m_temperatureUnits;
    }
}
