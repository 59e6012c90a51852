using System;
using System.Diagnostics;

namespace Nature
{
    /// <summary>
    /// Represents a modified Arrhenius rate expression prefactor: A T ^ B.
    /// </summary>
    [DebuggerDisplay("{Value} {Units}")]
    [Serializable]
    public struct ArrheniusPrefactor : IEquatable<ArrheniusPrefactor>, IComparable<ArrheniusPrefactor>, IRoughlyEquatable<ArrheniusPrefactor>, IRoughlyEquatable<ArrheniusPrefactor, double>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        LengthUnits m_lengthUnits;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        MolarAmountUnits m_molarAmountUnits;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        TimeUnits m_timeUnits;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double m_reactionOrder;

        /// <summary>
        /// Called before CompareTo and IsSame, so prefactors of different reaction orders throw
        /// InvalidOperationException instead of comparing.
        /// </summary>
        void OnProcessingOtherObject(ArrheniusPrefactor other)
        {
            if (ReactionOrder != other.ReactionOrder)
            {
                throw new InvalidOperationException(string.Format("Different chemical reaction orders"));
            }
        }

        /// <summary>
        /// Runs only when the order actually changes. An order still at its default 0.0 may take
        /// any value. Once it is non-zero, setting it back to 0.0 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        void OnReactionOrderChanging(double value)
        {
            if (m_reactionOrder == 0.0)
            {
                return;
            }

            if (value == 0.0)
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        bool IsCompatible(ArrheniusPrefactor other)
        {
            return ReactionOrder == other.ReactionOrder;
        }

        /// <summary>
        /// Initializes a new instance using the specified real value and default physical units: m3/(mole * sec).
        /// </summary>
        /// <remarks>
        /// The instance is initialized with a default reaction order of 0.0.
        /// </remarks>
        [DebuggerHidden]
        public ArrheniusPrefactor(double value)
        {
            // Assigning the default struct first makes every field definitely assigned, which C#
            // requires before the Value setter in Initialize may be called.
            this = new ArrheniusPrefactor();

            Initialize(value);
        }
        /// <summary>
        /// Initializes a new instance with the specified real value and physical units.
        /// </summary>
        [DebuggerHidden]
        public ArrheniusPrefactor(double value,double reactionOrder,LengthUnits lengthUnits,MolarAmountUnits molarAmountUnits,TimeUnits timeUnits)
        {
            // Same reason as above: all fields must be assigned before the Value setter runs.
            this = new ArrheniusPrefactor();

            Value = value;
            // The order and units are stored directly, without OnReactionOrderChanging or any
            // conversion, so value is taken as already in these units.
            m_reactionOrder = reactionOrder;
            m_lengthUnits = lengthUnits;
            m_molarAmountUnits = molarAmountUnits;
            m_timeUnits = timeUnits;
        }

        void Initialize(double value)
        {            
            Value = value;
            m_lengthUnits = LengthUnits.Meter;
            m_molarAmountUnits = MolarAmountUnits.Mole;
            m_timeUnits = TimeUnits.Second;
        }
        /// <summary>
        /// The prefactor's units are (length^3/amount)^(order-1) per time, so the length factor is
        /// raised to 3(order-1). For order 2 a length factor f scales Value by f^3; for order 1
        /// length and amount drop out.
        /// </summary>
        void Apply(LengthUnits units)
        {
            Value *= Math.Pow(Nature.Units.GetConversionFactor(LengthUnits, units),3.0 * (ReactionOrder-1.0));

            m_lengthUnits = units;
        }
        void Apply(MolarAmountUnits units)
        {
            // Amount has exponent -(order-1), so for order 2 an amount factor f scales Value by
            // 1/f.
            Value *= Math.Pow(Nature.Units.GetConversionFactor(MolarAmountUnits, units),-(ReactionOrder - 1.0));

            m_molarAmountUnits = units;
        }
        void Apply(TimeUnits units)
        {
            // Time appears once in the denominator whatever the order.
            Value *= Math.Pow(Nature.Units.GetConversionFactor(TimeUnits, units),-1.0);

            m_timeUnits = units;
        }

        /// <summary>
        /// Returns the value in the current physical units.
        /// </summary>
        /// <remarks>
        /// No automatic unit conversion is performed.
        /// Therefore, you must manually take care of unit conversion yourself.
        /// </remarks>
        public double Value { get; set; }

        /// <summary>
        /// Gets or sets the length quantity of the current physical units.
        /// </summary>
        [DebuggerHidden]
        public LengthUnits LengthUnits
        {
            get { return m_lengthUnits; }
            // Setting a unit rescales Value to keep the same quantity. Only the constructor
            // relabels without converting.
            set { Apply(value); }
        }
        /// <summary>
        /// Gets or sets the amount of substance quantity of the current physical units.
        /// </summary>
        [DebuggerHidden]
        public MolarAmountUnits MolarAmountUnits
        {
            get { return m_molarAmountUnits; }
            set { Apply(value); }
        }
        /// <summary>
        /// Gets or sets the time quantity of the current physical units.
        /// </summary>
        [DebuggerHidden]
        public TimeUnits TimeUnits
        {
            get { return m_timeUnits; }
            set { Apply(value); }
        }
        /// <summary>
        /// Gets or sets the chemical reaction order.
        /// </summary>
        public double ReactionOrder
        {
            get { return m_reactionOrder; }
            set
            {
                if (m_reactionOrder != value)
                {
                    OnReactionOrderChanging(value);
                }
                m_reactionOrder = value;
            }
        }        

        /// <summary>
        /// Gets the physical units.
        /// </summary>
        public string Units
        {
            get { return string.Format("{0}, {1}, {2}", m_lengthUnits, m_molarAmountUnits, m_timeUnits); }
        }

        /// <summary>
        /// Converts the value of the current object to the specified length units.
        /// </summary>
        public ArrheniusPrefactor Convert(LengthUnits units)
        {
            var clone = this;

            clone.Apply(units);

            return clone;
        }
        /// <summary>
        /// Converts the value of the current object to the specified amount of substance units.
        /// </summary>
        public ArrheniusPrefactor Convert(MolarAmountUnits units)
        {
            var clone = this;

            clone.Apply(units);

            return clone;
        }
        /// <summary>
        /// Converts the value of the current object to the specified time units.
        /// </summary>
        public ArrheniusPrefactor Convert(TimeUnits units)
        {
            var clone = this;

            clone.Apply(units);

            return clone;
        }        
        /// <summary>
        /// Converts the value of the current object to the specified physical units.
        /// </summary>
        public ArrheniusPrefactor Convert(LengthUnits lengthUnits,MolarAmountUnits molarAmountUnits,TimeUnits timeUnits)
        {
            var clone = this;

            clone.Apply(lengthUnits);

            clone.Apply(molarAmountUnits);

            clone.Apply(timeUnits);

            return clone;
        }

        /// <summary>
        /// Converts the specified instance to the real value in default physical units: m3/(mole * sec).
        /// </summary>
        [DebuggerHidden]
        public static implicit operator double(ArrheniusPrefactor physValue)
        {
            // physValue is a copy, so the caller's instance keeps its units.
            physValue.Apply(LengthUnits.Meter);
            physValue.Apply(MolarAmountUnits.Mole);
            physValue.Apply(TimeUnits.Second);

            return physValue.Value;
        }
        
        // System.Object
        /// <summary>
        /// Returns the hash code of the value in default physical units.
        /// </summary>
        [DebuggerHidden]
        public override int GetHashCode()
        {
            // Hashing the value in meter, mole and second lets equal quantities held in different
            // units hash alike, up to conversion rounding.
            return ((double)this).GetHashCode();
        }
        /// <summary>
        /// Returns the value in the current units as a string.
        /// </summary>
        [DebuggerHidden]
        public override string ToString()
        {
            return string.Format("{0} {1}",Value,Units);
        }
        /// <summary>
        /// Determines whether the specified System.Object is equal to the current object.
        /// </summary>
        [DebuggerHidden]
        public override bool Equals(object obj)
        {
            if (obj is ArrheniusPrefactor)
            {
                return Equals((ArrheniusPrefactor)obj);
            }
            // For any other type, ValueType.Equals returns false.
            return base.Equals(obj);
        }

        // System.IEquatable
        /// <summary>
        /// Determines whether the current object is equal to the specified object.
        /// </summary>
        public bool Equals(ArrheniusPrefactor other)
        {
            // Unequal orders return false here before OnProcessingOtherObject is reached, so
            // Equals, == and != never throw, whereas CompareTo, < and > do.
            if (ReactionOrder != other.ReactionOrder) return false;
            OnProcessingOtherObject(other);

            // other is a copy converted into this instance's units. The comparison is exact, so
            // conversion rounding can make equal quantities differ.
            other.Apply(LengthUnits);
            other.Apply(MolarAmountUnits);
            other.Apply(TimeUnits);

            return Value == other.Value;
        }        
        
        // System.IComparable
        /// <summary>
        /// Compares the value of this object to the specified object and indicates whether the value is less than, equal to, or greater than the value of the specified object.
        /// </summary>
        public int CompareTo(ArrheniusPrefactor other)
        {
            OnProcessingOtherObject(other);

            other.Apply(LengthUnits);
            other.Apply(MolarAmountUnits);
            other.Apply(TimeUnits);

            return Value.CompareTo(other.Value);
        }

        // Nature.IRoughlyEquatable
        /// <summary>
        /// Indicates whether the value of the current object is the same as the specified value with the specified equivalence.
        /// </summary>
        public bool IsSame<TTolerance>(ArrheniusPrefactor other, TTolerance tolerance)
            where TTolerance : ITolerance<double>
        {
            OnProcessingOtherObject(other);

            other.Apply(LengthUnits);
            other.Apply(MolarAmountUnits);
            other.Apply(TimeUnits);            

            return tolerance.AreSame(Value, other.Value);
        }        

        // Operators

        /// <summary>
        /// Determines whether two specified instances of the structure are equal.
        /// </summary>
        [DebuggerHidden]
        public static bool operator ==(ArrheniusPrefactor a, ArrheniusPrefactor b)
        {
            return a.Equals(b);
        }
        /// <summary>
        /// Determines whether two specified instances of the structure are not equal.
        /// </summary>
        [DebuggerHidden]
        public static bool operator !=(ArrheniusPrefactor a, ArrheniusPrefactor b)
        {
            return !(a.Equals(b));
        }
        /// <summary>
        /// Determines whether the first specified instance of the structure is greater than the second one.
        /// </summary>
        [DebuggerHidden]
        public static bool operator >(ArrheniusPrefactor a, ArrheniusPrefactor b)
        {
            return a.CompareTo(b) > 0;
        }
        /// <summary>
        /// Determines whether the first specified instance of the structure is less than the second one.
        /// </summary>
        [DebuggerHidden]
        public static bool operator <(ArrheniusPrefactor a, ArrheniusPrefactor b)
        {
            return a.CompareTo(b) < 0;
        }
    }    
}
