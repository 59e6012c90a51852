/*
 * Holds a molar enthalpy as a double plus an energy unit and a molar-amount unit. The number is
 * rescaled whenever a unit changes, so the pair always describes the same quantity. The two
 * private Apply methods carry every conversion: unit setters, Convert, the double cast and all
 * comparisons call them, multiplying Value by a factor from Nature.Units and then storing the new
 * unit. Equality and ordering convert a copy of the other operand into this instance's units.
 * Hashing uses the joule-per-mole number.
 */
using System;
using System.Diagnostics;

namespace Nature
{
    [Serializable]
    [DebuggerDisplay("{Value} {Units}")]
    public struct MolarEnthalpy
        : IEquatable<MolarEnthalpy>, IComparable<MolarEnthalpy>,
        IRoughlyEquatable<MolarEnthalpy>, IRoughlyEquatable<MolarEnthalpy, double>
    {
        /// <summary>
        /// Interprets value as joules per mole. The ": this()" call zero-fills all fields first so
        /// Initialize can be called on the struct.
        /// </summary>
        [DebuggerHidden]
        public MolarEnthalpy(double value)
            : this()
        {
            this.Initialize(value);
        }

        /// <summary>
        /// Takes value to be in the given units and stores it unconverted. A default(MolarEnthalpy)
        /// skips both constructors and carries the enums' zero members as units.
        /// </summary>
        [DebuggerHidden]
        public MolarEnthalpy(double value, EnergyUnits energyUnits, MolarAmountUnits molarAmountUnits)
            : this()
        {
            this.Value = value;
            m_energyUnits = energyUnits;
            m_molarAmountUnits = molarAmountUnits;
        }

        /// <summary>
        /// Writing Value replaces the number in the current units without any conversion.
        /// </summary>
        public double Value { get; set; }

        [DebuggerHidden]
        public EnergyUnits EnergyUnits
        {
            get
            {
                return m_energyUnits;
            }
            // Setting a unit rescales Value through Apply rather than just renaming the unit.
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

        public string Units
        {
            get
            {
                return String.Format("{0}, {1}", m_energyUnits, m_molarAmountUnits);
            }
        }

        private void Initialize(double value)
        {
            this.Value = value;
            m_energyUnits = EnergyUnits.Joule;
            m_molarAmountUnits = MolarAmountUnits.Mole;
        }

        /// <summary>
        /// Reads the old unit for the factor before overwriting m_energyUnits; reversing the two
        /// lines would change which factor is used. The power of 1 reflects energy in the
        /// numerator: a factor of 1000 turns 3 into 3000.
        /// </summary>
        private void Apply(EnergyUnits units)
        {
            this.Value *= Math.Pow(Nature.Units.GetConversionFactor(this.EnergyUnits, units), 1);
            m_energyUnits = units;
        }

        /// <summary>
        /// The power of -1 divides, because amount is the denominator: with a factor of 1000, 3
        /// becomes 0.003.
        /// </summary>
        private void Apply(MolarAmountUnits units)
        {
            this.Value *= Math.Pow(Nature.Units.GetConversionFactor(this.MolarAmountUnits, units), -1);
            m_molarAmountUnits = units;
        }

        public MolarEnthalpy Convert(EnergyUnits units)
        {
            // The struct is copied on assignment, so the conversion happens on the copy and this
            // instance keeps its value and units.
            MolarEnthalpy convertedValue = this; // tricky part
            convertedValue.Apply(units);
            return convertedValue;
        }

        public MolarEnthalpy Convert(MolarAmountUnits units)
        {
            MolarEnthalpy convertedValue = this; // tricky part
            convertedValue.Apply(units);
            return convertedValue;
        }

        /// <summary>
        /// Both Apply calls only multiply Value and touch different unit fields, so their order
        /// affects the result by rounding at most.
        /// </summary>
        public MolarEnthalpy Convert(EnergyUnits energyUnits, MolarAmountUnits molarAmountUnits)
        {
            MolarEnthalpy convertedValue = this; // tricky part
            convertedValue.Apply(energyUnits);
            convertedValue.Apply(molarAmountUnits);
            return convertedValue;
        }

        /// <summary>
        /// The parameter is a copy; it is brought to Joule and Mole, and that number is returned,
        /// whatever units the caller's instance holds.
        /// </summary>
        [DebuggerHidden]
        public static implicit operator double(MolarEnthalpy physValue)
        {
            physValue.Apply(EnergyUnits.Joule);
            physValue.Apply(MolarAmountUnits.Mole);
            return physValue.Value;
        }

        /// <summary>
        /// Hashes the joule-per-mole form via the double cast, so the result does not depend on the
        /// stored units.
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
        /// Only a boxed MolarEnthalpy reaches the unit-aware overload. Other objects and null fall
        /// to ValueType.Equals, which returns false when the types differ.
        /// </summary>
        [DebuggerHidden]
        public override bool Equals(object obj)
        {
            if (obj is MolarEnthalpy) return this.Equals((MolarEnthalpy)obj);
            return base.Equals(obj);
        }

        /// <summary>
        /// Converts a copy of other into this instance's units, then requires exact double
        /// equality. IsSame exists for comparison within a tolerance.
        /// </summary>
        public bool Equals(MolarEnthalpy other)
        {
            other.Apply(this.EnergyUnits);
            other.Apply(this.MolarAmountUnits);
            return this.Value == other.Value;
        }

        /// <summary>
        /// Uses double.CompareTo on the converted numbers, which sorts NaN below every other value.
        /// </summary>
        public int CompareTo(MolarEnthalpy other)
        {
            other.Apply(this.EnergyUnits);
            other.Apply(this.MolarAmountUnits);
            return this.Value.CompareTo(other.Value);
        }

        /// <summary>
        /// Generic over the tolerance so a struct implementation is not boxed. The unit handling
        /// matches Equals.
        /// </summary>
        public bool IsSame<TTolerance>(MolarEnthalpy other, TTolerance tolerance)
            where TTolerance : ITolerance<double>
        {
            other.Apply(this.EnergyUnits);
            other.Apply(this.MolarAmountUnits);
            return tolerance.AreSame(this.Value, other.Value);
        }

        /// <summary>
        /// These operators route to Equals, and the ordering operators to CompareTo, so the right
        /// operand is always converted into the left operand's units.
        /// </summary>
        [DebuggerHidden]
        public static bool operator ==(MolarEnthalpy a, MolarEnthalpy b)
        {
            return a.Equals(b);
        }

        [DebuggerHidden]
        public static bool operator !=(MolarEnthalpy a, MolarEnthalpy b)
        {
            return (a.Equals(b) == false);
        }

        [DebuggerHidden]
        public static bool operator >(MolarEnthalpy a, MolarEnthalpy b)
        {
            return a.CompareTo(b) > 0;
        }

        [DebuggerHidden]
        public static bool operator <(MolarEnthalpy a, MolarEnthalpy b)
        {
            return a.CompareTo(b) < 0;
        }

        /// <summary>
        /// The current unit of Value. Only the constructors and Apply set it, so it never drifts
        /// from the number.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EnergyUnits m_energyUnits;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MolarAmountUnits m_molarAmountUnits;
    }
}
