/*
 * Holds a molar mass as a double with a mass unit and a molar-amount unit, and rescales the number
 * whenever a unit is changed. Two private Apply methods do every conversion. Mass multiplies Value
 * by its factor and amount divides by its factor, each recording the new unit afterwards. Convert,
 * the double cast, Equals, CompareTo and IsSame all call Apply on struct copies. The cast and the
 * hash code work from the kilogram-per-mole number.
 */
using System;
using System.Diagnostics;

namespace Nature
{
    [Serializable]
    [DebuggerDisplay("{Value} {Units}")]
    public struct MolarMass
        : IEquatable<MolarMass>, IComparable<MolarMass>,
        IRoughlyEquatable<MolarMass>, IRoughlyEquatable<MolarMass, double>
    {
        /// <summary>
        /// Treats value as kilograms per mole. The ": this()" call zero-fills the fields first,
        /// which makes calling Initialize on the struct possible.
        /// </summary>
        [DebuggerHidden]
        public MolarMass(double value)
            : this()
        {
            this.Initialize(value);
        }

        /// <summary>
        /// Stores value under the given units unconverted. default(MolarMass) skips both
        /// constructors and carries the enums' zero members, not necessarily KiloGram and Mole.
        /// </summary>
        [DebuggerHidden]
        public MolarMass(double value, MassUnits massUnits, MolarAmountUnits molarAmountUnits)
            : this()
        {
            this.Value = value;
            m_massUnits = massUnits;
            m_molarAmountUnits = molarAmountUnits;
        }

        /// <summary>
        /// Writing Value changes the number only, in whatever units are current.
        /// </summary>
        public double Value { get; set; }

        [DebuggerHidden]
        public MassUnits MassUnits
        {
            get
            {
                return m_massUnits;
            }
            // Setting the mass unit converts Value: with a factor of 1000, 0.018 becomes 18.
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
                return String.Format("{0}, {1}", m_massUnits, m_molarAmountUnits);
            }
        }

        private void Initialize(double value)
        {
            this.Value = value;
            m_massUnits = MassUnits.KiloGram;
            m_molarAmountUnits = MolarAmountUnits.Mole;
        }

        /// <summary>
        /// The factor is computed from the old mass unit before m_massUnits is replaced; this order
        /// is what makes the factor correct. The power is 1 because mass is the numerator.
        /// </summary>
        private void Apply(MassUnits units)
        {
            this.Value *= Math.Pow(Nature.Units.GetConversionFactor(this.MassUnits, units), 1);
            m_massUnits = units;
        }

        /// <summary>
        /// The power of -1 divides, since amount is in the denominator: a factor of 1000 turns 18
        /// into 0.018.
        /// </summary>
        private void Apply(MolarAmountUnits units)
        {
            this.Value *= Math.Pow(Nature.Units.GetConversionFactor(this.MolarAmountUnits, units), -1);
            m_molarAmountUnits = units;
        }

        public MolarMass Convert(MassUnits units)
        {
            // The local is a copy of the struct, so the conversion is applied to the returned
            // value only.
            MolarMass convertedValue = this; // tricky part
            convertedValue.Apply(units);
            return convertedValue;
        }

        public MolarMass Convert(MolarAmountUnits units)
        {
            MolarMass convertedValue = this; // tricky part
            convertedValue.Apply(units);
            return convertedValue;
        }

        /// <summary>
        /// The two steps change different unit fields and only multiply Value, so their order
        /// changes the result by rounding at most.
        /// </summary>
        public MolarMass Convert(MassUnits massUnits, MolarAmountUnits molarAmountUnits)
        {
            MolarMass convertedValue = this; // tricky part
            convertedValue.Apply(massUnits);
            convertedValue.Apply(molarAmountUnits);
            return convertedValue;
        }

        /// <summary>
        /// physValue is a copy, converted to KiloGram and Mole before its number is returned, so
        /// the caller's units are unaffected.
        /// </summary>
        [DebuggerHidden]
        public static implicit operator double(MolarMass physValue)
        {
            physValue.Apply(MassUnits.KiloGram);
            physValue.Apply(MolarAmountUnits.Mole);
            return physValue.Value;
        }

        /// <summary>
        /// Hashes the kilogram-per-mole number from the double cast, not the raw Value.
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
        /// A boxed MolarMass is compared unit-aware; null and other types fall to ValueType.Equals,
        /// which returns false when the types differ.
        /// </summary>
        [DebuggerHidden]
        public override bool Equals(object obj)
        {
            if (obj is MolarMass) return this.Equals((MolarMass)obj);
            return base.Equals(obj);
        }

        /// <summary>
        /// Converts a copy of other into this instance's units, then compares the numbers exactly.
        /// IsSame allows a tolerance.
        /// </summary>
        public bool Equals(MolarMass other)
        {
            other.Apply(this.MassUnits);
            other.Apply(this.MolarAmountUnits);
            return this.Value == other.Value;
        }

        /// <summary>
        /// Orders the converted numbers with double.CompareTo, which places NaN before everything
        /// else.
        /// </summary>
        public int CompareTo(MolarMass other)
        {
            other.Apply(this.MassUnits);
            other.Apply(this.MolarAmountUnits);
            return this.Value.CompareTo(other.Value);
        }

        /// <summary>
        /// Taking the tolerance as a constrained generic avoids boxing when it is a struct.
        /// </summary>
        public bool IsSame<TTolerance>(MolarMass other, TTolerance tolerance)
            where TTolerance : ITolerance<double>
        {
            other.Apply(this.MassUnits);
            other.Apply(this.MolarAmountUnits);
            return tolerance.AreSame(this.Value, other.Value);
        }

        /// <summary>
        /// The operators use Equals and CompareTo, so b is always converted into a's units.
        /// </summary>
        [DebuggerHidden]
        public static bool operator ==(MolarMass a, MolarMass b)
        {
            return a.Equals(b);
        }

        [DebuggerHidden]
        public static bool operator !=(MolarMass a, MolarMass b)
        {
            return (a.Equals(b) == false);
        }

        [DebuggerHidden]
        public static bool operator >(MolarMass a, MolarMass b)
        {
            return a.CompareTo(b) > 0;
        }

        [DebuggerHidden]
        public static bool operator <(MolarMass a, MolarMass b)
        {
            return a.CompareTo(b) < 0;
        }

        /// <summary>
        /// The mass unit Value is in; only the constructors and Apply set it, keeping it in step
        /// with the number.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MassUnits m_massUnits;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MolarAmountUnits m_molarAmountUnits;
    }
}
