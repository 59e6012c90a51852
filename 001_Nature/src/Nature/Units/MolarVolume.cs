/*
 * Holds a molar volume as a double with a length unit and a molar-amount unit. Volume is expressed
 * through its length unit, so a change of length unit scales Value by the cube of the factor. The
 * two private Apply methods perform every conversion, and all unit setters, Convert, the cast to
 * double and the comparisons call them. Comparisons first convert a copy of the other operand into
 * this instance's units. The cast and the hash use the number in Meter (cubed) per Mole.
 */
using System;
using System.Diagnostics;

namespace Nature
{
    [Serializable]
    [DebuggerDisplay("{Value} {Units}")]
    public struct MolarVolume
        : IEquatable<MolarVolume>, IComparable<MolarVolume>,
        IRoughlyEquatable<MolarVolume>, IRoughlyEquatable<MolarVolume, double>
    {
        /// <summary>
        /// Takes value as cubic metres per mole. The ": this()" call zero-fills the struct so
        /// Initialize can be called.
        /// </summary>
        [DebuggerHidden]
        public MolarVolume(double value)
            : this()
        {
            this.Initialize(value);
        }

        /// <summary>
        /// Stores value as given in these units, without conversion. default(MolarVolume) runs no
        /// constructor, so its units are the enums' zero members.
        /// </summary>
        [DebuggerHidden]
        public MolarVolume(double value, LengthUnits lengthUnits, MolarAmountUnits molarAmountUnits)
            : this()
        {
            this.Value = value;
            m_lengthUnits = lengthUnits;
            m_molarAmountUnits = molarAmountUnits;
        }

        /// <summary>
        /// Assigning Value sets the number in the current units and does not convert it.
        /// </summary>
        public double Value { get; set; }

        [DebuggerHidden]
        public LengthUnits LengthUnits
        {
            get
            {
                return m_lengthUnits;
            }
            // Changing the length unit rescales Value by the cube of the conversion factor.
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
                return String.Format("{0}, {1}", m_lengthUnits, m_molarAmountUnits);
            }
        }

        private void Initialize(double value)
        {
            this.Value = value;
            m_lengthUnits = LengthUnits.Meter;
            m_molarAmountUnits = MolarAmountUnits.Mole;
        }

        /// <summary>
        /// Cubing the length factor turns a length conversion into a volume conversion: a factor of
        /// 10 multiplies Value by 1000. The old unit is read for the factor before the field is
        /// overwritten.
        /// </summary>
        private void Apply(LengthUnits units)
        {
            this.Value *= Math.Pow(Nature.Units.GetConversionFactor(this.LengthUnits, units), 3);
            m_lengthUnits = units;
        }

        /// <summary>
        /// The power of -1 divides by the amount factor, since amount is in the denominator: a
        /// factor of 1000 turns 22 into 0.022.
        /// </summary>
        private void Apply(MolarAmountUnits units)
        {
            this.Value *= Math.Pow(Nature.Units.GetConversionFactor(this.MolarAmountUnits, units), -1);
            m_molarAmountUnits = units;
        }

        public MolarVolume Convert(LengthUnits units)
        {
            // The struct is copied into the local, so only the copy is converted and returned.
            MolarVolume convertedValue = this; // tricky part
            convertedValue.Apply(units);
            return convertedValue;
        }

        public MolarVolume Convert(MolarAmountUnits units)
        {
            MolarVolume convertedValue = this; // tricky part
            convertedValue.Apply(units);
            return convertedValue;
        }

        /// <summary>
        /// The length and amount steps change separate fields and only multiply Value, so their
        /// order affects the result by rounding at most.
        /// </summary>
        public MolarVolume Convert(LengthUnits lengthUnits, MolarAmountUnits molarAmountUnits)
        {
            MolarVolume convertedValue = this; // tricky part
            convertedValue.Apply(lengthUnits);
            convertedValue.Apply(molarAmountUnits);
            return convertedValue;
        }

        /// <summary>
        /// The operand is a copy; it is converted to Meter and Mole before its number is returned,
        /// leaving the caller's units alone.
        /// </summary>
        [DebuggerHidden]
        public static implicit operator double(MolarVolume physValue)
        {
            physValue.Apply(LengthUnits.Meter);
            physValue.Apply(MolarAmountUnits.Mole);
            return physValue.Value;
        }

        /// <summary>
        /// Hashes the base-unit number from the double cast instead of the raw Value.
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
        /// A boxed MolarVolume uses the unit-aware overload; null and other types fall to
        /// ValueType.Equals, which returns false when the types differ.
        /// </summary>
        [DebuggerHidden]
        public override bool Equals(object obj)
        {
            if (obj is MolarVolume) return this.Equals((MolarVolume)obj);
            return base.Equals(obj);
        }

        /// <summary>
        /// The copy of other is put into this instance's units, and the numbers must then be
        /// exactly equal; IsSame takes a tolerance.
        /// </summary>
        public bool Equals(MolarVolume other)
        {
            other.Apply(this.LengthUnits);
            other.Apply(this.MolarAmountUnits);
            return this.Value == other.Value;
        }

        /// <summary>
        /// Compares the converted numbers with double.CompareTo, where NaN sorts first.
        /// </summary>
        public int CompareTo(MolarVolume other)
        {
            other.Apply(this.LengthUnits);
            other.Apply(this.MolarAmountUnits);
            return this.Value.CompareTo(other.Value);
        }

        /// <summary>
        /// The constrained generic avoids boxing a struct tolerance; the conversion steps match
        /// Equals.
        /// </summary>
        public bool IsSame<TTolerance>(MolarVolume other, TTolerance tolerance)
            where TTolerance : ITolerance<double>
        {
            other.Apply(this.LengthUnits);
            other.Apply(this.MolarAmountUnits);
            return tolerance.AreSame(this.Value, other.Value);
        }

        /// <summary>
        /// == and != call Equals, and &gt; and &lt; call CompareTo, converting b into a's units in
        /// each case.
        /// </summary>
        [DebuggerHidden]
        public static bool operator ==(MolarVolume a, MolarVolume b)
        {
            return a.Equals(b);
        }

        [DebuggerHidden]
        public static bool operator !=(MolarVolume a, MolarVolume b)
        {
            return (a.Equals(b) == false);
        }

        [DebuggerHidden]
        public static bool operator >(MolarVolume a, MolarVolume b)
        {
            return a.CompareTo(b) > 0;
        }

        [DebuggerHidden]
        public static bool operator <(MolarVolume a, MolarVolume b)
        {
            return a.CompareTo(b) < 0;
        }

        /// <summary>
        /// The length unit whose cube gives Value's volume unit; only the constructors and Apply
        /// change it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LengthUnits m_lengthUnits;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MolarAmountUnits m_molarAmountUnits;
    }
}
