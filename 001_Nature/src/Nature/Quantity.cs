/*
 * Defines value-type physical quantities (specific energy, specific enthalpy, specific entropy,
 * specific heat capacity, surface and thermal conductivity), each holding a double plus one unit
 * enum for each dimension it is built from. Every unit change goes through a private Apply
 * overload. Apply multiplies Value by a factor from Nature.Units, raised to the exponent that
 * dimension has in the quantity, and then records the new unit. Convert, the implicit double
 * operator, equality, ordering and tolerance checks all work on struct copies: they bring the copy
 * into the wanted units with Apply, then return or compare the raw number, so the caller's value
 * is left as it was.
 */
using System;
using System.Diagnostics;

namespace Nature
{
    #region Derived_physical_quantities

    #region Thermodynamic_properties

    /// <summary>
    /// Specific energy is stored as a number in energy units per mass unit; the two unit fields say
    /// how to read Value and are changed only together with a matching rescale of Value.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Value} {Units}")]
    public struct SpecificEnergy : IEquatable<SpecificEnergy>, IComparable<SpecificEnergy>, IRoughlyEquatable<SpecificEnergy>, IRoughlyEquatable<SpecificEnergy, double>
    {
        /// <summary>
        /// Raw unit fields are hidden from the debugger because DebuggerDisplay already shows them
        /// through Units; Apply reads the old unit through the public getter before it overwrites
        /// the field.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EnergyUnits m_energyUnits;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MassUnits m_massUnits;

        /// <summary>
        /// The this() call zero-initialises the struct, including the auto-property backing field,
        /// so that the instance method Initialize may be called; without it the compiler rejects
        /// use of this before every field is assigned.
        /// </summary>
        [DebuggerHidden]
        public SpecificEnergy(double value)
            : this()
        {
            Initialize(value);
        }

        /// <summary>
        /// The number is taken as already expressed in the given units and is stored without any
        /// conversion, so new SpecificEnergy(5, e, m) means 5 of e per m.
        /// </summary>
        [DebuggerHidden]
        public SpecificEnergy(double value, EnergyUnits energyUnits, MassUnits massUnits)
            : this()
        {
            Value = value;
            m_energyUnits = energyUnits;
            m_massUnits = massUnits;
        }

        /// <summary>
        /// Sets the base units that the implicit double conversion also targets, so a value built
        /// from a bare double round-trips through (double) unchanged.
        /// </summary>
        private void Initialize(double value)
        {
            Value = value;
            m_energyUnits = EnergyUnits.Joule;
            m_massUnits = MassUnits.KiloGram;
        }
        /// <summary>
        /// Energy sits in the numerator with exponent 1, so Value is multiplied by the plain
        /// conversion factor. For example, if the factor from the current to the new energy unit is
        /// 0.001, then 2000 becomes 2 in the new unit. Math.Pow(x, 1) returns x, so this line
        /// behaves as a plain multiplication.
        /// </summary>
        private void Apply(EnergyUnits units)
        {
            Value *= Math.Pow(Nature.Units.GetConversionFactor(EnergyUnits, units), 1);
            m_energyUnits = units;
        }
        /// <summary>
        /// Mass is in the denominator, so the factor is raised to -1. If the factor from the
        /// current to the new mass unit is 1000, then 5 per old unit becomes 0.005 per new unit.
        /// Value changes before the field, because the getter must still report the old unit when
        /// the factor is looked up.
        /// </summary>
        private void Apply(MassUnits units)
        {
            Value *= Math.Pow(Nature.Units.GetConversionFactor(MassUnits, units), -1);
            m_massUnits = units;
        }

        /// <summary>
        /// The setter replaces the number as-is in the current units. Unlike the unit setters, it
        /// performs no conversion.
        /// </summary>
        public double Value { get; set; }
        /// <summary>
        /// Assigning a unit rescales Value so the physical quantity stays the same. It does not
        /// relabel the number; to relabel, construct a new instance with the three-argument
        /// constructor.
        /// </summary>
        [DebuggerHidden]
        public EnergyUnits EnergyUnits { get { return m_energyUnits; } set { Apply(value); } }
        [DebuggerHidden]
        public MassUnits MassUnits { get { return m_massUnits; } set { Apply(value); } }
        /// <summary>
        /// Lists only the unit names, separated by a comma, with no exponents; ToString and
        /// DebuggerDisplay put this after the number.
        /// </summary>
        public string Units { get { return String.Format("{0}, {1}", m_energyUnits, m_massUnits); } }

        /// <summary>
        /// The struct copy r is converted and returned, so the receiver keeps its units; this
        /// differs from assigning the EnergyUnits property, which converts in place.
        /// </summary>
        public SpecificEnergy Convert(EnergyUnits units)
        {
            SpecificEnergy r = this;
            r.Apply(units);
            return r;
        }
        public SpecificEnergy Convert(MassUnits units)
        {
            SpecificEnergy r = this;
            r.Apply(units);
            return r;
        }
        /// <summary>
        /// The two Apply calls touch independent factors, so their order changes the result only
        /// through floating-point rounding.
        /// </summary>
        public SpecificEnergy Convert(EnergyUnits energyUnits, MassUnits massUnits)
        {
            SpecificEnergy r = this;
            r.Apply(energyUnits);
            r.Apply(massUnits);
            return r;
        }

        /// <summary>
        /// physValue is a by-value copy, so converting it to Joule per KiloGram does not alter the
        /// caller's variable. The result is always in these base units, whatever units the instance
        /// holds.
        /// </summary>
        [DebuggerHidden]
        public static implicit operator double(SpecificEnergy physValue)
        {
            physValue.Apply(EnergyUnits.Joule);
            physValue.Apply(MassUnits.KiloGram);
            return physValue.Value;
        }

        /// <summary>
        /// Hashes the base-unit number, so two instances in different units that convert to the
        /// same double share a hash, in line with Equals.
        /// </summary>
        [DebuggerHidden]
        public override int GetHashCode()
        {
            return ((double)this).GetHashCode();
        }
        [DebuggerHidden]
        public override string ToString()
        {
            return String.Format("{0} {1}", Value, Units);
        }
        /// <summary>
        /// For null or any other type, the call falls through to ValueType.Equals, which returns
        /// false because the runtime types differ.
        /// </summary>
        [DebuggerHidden]
        public override bool Equals(object obj)
        {
            if (obj is SpecificEnergy)
            {
                return Equals((SpecificEnergy)obj);
            }
            return base.Equals(obj);
        }
        /// <summary>
        /// Converts the copied other into this instance's units, then uses exact double equality.
        /// Values that went through rounding in conversion may therefore differ in the last bits;
        /// IsSame accepts a tolerance instead. NaN never equals NaN here.
        /// </summary>
        public bool Equals(SpecificEnergy other)
        {
            other.Apply(EnergyUnits);
            other.Apply(MassUnits);
            return Value == other.Value;
        }
        /// <summary>
        /// Compares in this instance's units using double.CompareTo, which orders NaN below every
        /// other value and treats it as equal to itself, unlike Equals.
        /// </summary>
        public int CompareTo(SpecificEnergy other)
        {
            other.Apply(EnergyUnits);
            other.Apply(MassUnits);
            return Value.CompareTo(other.Value);
        }
        /// <summary>
        /// Brings other into this instance's units and leaves the closeness decision to the
        /// tolerance object, which receives two plain doubles in the same units.
        /// </summary>
        public bool IsSame<TTolerance>(SpecificEnergy other, TTolerance tolerance)
            where TTolerance : ITolerance<double>
        {
            other.Apply(EnergyUnits);
            other.Apply(MassUnits);
            return tolerance.AreSame(Value, other.Value);
        }

        [DebuggerHidden]
        public static bool operator ==(SpecificEnergy a, SpecificEnergy b)
        {
            return a.Equals(b);
        }
        [DebuggerHidden]
        public static bool operator !=(SpecificEnergy a, SpecificEnergy b)
        {
            return !a.Equals(b);
        }
        /// <summary>
        /// Only &gt; and &lt; are defined; callers needing &gt;= or &lt;= can combine CompareTo
        /// with its sign.
        /// </summary>
        [DebuggerHidden]
        public static bool operator >(SpecificEnergy a, SpecificEnergy b)
        {
            return a.CompareTo(b) > 0;
        }
        [DebuggerHidden]
        public static bool operator <(SpecificEnergy a, SpecificEnergy b)
        {
            return a.CompareTo(b) < 0;
        }
    } // struct SpecificEnergy
    
    /// <summary>
    /// Same layout and conversion rules as SpecificEnergy: energy per mass, stored as a number in
    /// the chosen energy and mass units.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Value} {Units}")]
    public struct SpecificEnthalpy : IEquatable<SpecificEnthalpy>, IComparable<SpecificEnthalpy>, IRoughlyEquatable<SpecificEnthalpy>, IRoughlyEquatable<SpecificEnthalpy, double>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EnergyUnits m_energyUnits;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MassUnits m_massUnits;

        [DebuggerHidden]
        public SpecificEnthalpy(double value)
            : this()
        {
            Initialize(value);
        }

        [DebuggerHidden]
        public SpecificEnthalpy(double value, EnergyUnits energyUnits, MassUnits massUnits)
            : this()
        {
            Value = value;
            m_energyUnits = energyUnits;
            m_massUnits = massUnits;
        }

        private void Initialize(double value)
        {
            Value = value;
            m_energyUnits = EnergyUnits.Joule;
            m_massUnits = MassUnits.KiloGram;
        }
        /// <summary>
        /// Energy exponent 1, as in SpecificEnergy; the factor is looked up from the unit currently
        /// held to the requested one.
        /// </summary>
        private void Apply(EnergyUnits units)
        {
            Value *= Math.Pow(Nature.Units.GetConversionFactor(EnergyUnits, units), 1);
            m_energyUnits = units;
        }
        private void Apply(MassUnits units)
        {
            Value *= Math.Pow(Nature.Units.GetConversionFactor(MassUnits, units), -1);
            m_massUnits = units;
        }

        public double Value { get; set; }
        [DebuggerHidden]
        public EnergyUnits EnergyUnits { get { return m_energyUnits; } set { Apply(value); } }
        [DebuggerHidden]
        public MassUnits MassUnits { get { return m_massUnits; } set { Apply(value); } }
        public string Units { get { return String.Format("{0}, {1}", m_energyUnits, m_massUnits); } }

        public SpecificEnthalpy Convert(EnergyUnits units)
        {
            SpecificEnthalpy r = this;
            r.Apply(units);
            return r;
        }
        public SpecificEnthalpy Convert(MassUnits units)
        {
            SpecificEnthalpy r = this;
            r.Apply(units);
            return r;
        }
        public SpecificEnthalpy Convert(EnergyUnits energyUnits, MassUnits massUnits)
        {
            SpecificEnthalpy r = this;
            r.Apply(energyUnits);
            r.Apply(massUnits);
            return r;
        }

        /// <summary>
        /// Returns joules per kilogram from a local copy, so equality, hashing and plain arithmetic
        /// on doubles all see base units.
        /// </summary>
        [DebuggerHidden]
        public static implicit operator double(SpecificEnthalpy physValue)
        {
            physValue.Apply(EnergyUnits.Joule);
            physValue.Apply(MassUnits.KiloGram);
            return physValue.Value;
        }

        [DebuggerHidden]
        public override int GetHashCode()
        {
            return ((double)this).GetHashCode();
        }
        [DebuggerHidden]
        public override string ToString()
        {
            return String.Format("{0} {1}", Value, Units);
        }
        [DebuggerHidden]
        public override bool Equals(object obj)
        {
            if (obj is SpecificEnthalpy)
            {
                return Equals((SpecificEnthalpy)obj);
            }
            return base.Equals(obj);
        }
        /// <summary>
        /// Exact comparison after bringing other into this instance's energy and mass units; both
        /// Apply calls act on the parameter copy only.
        /// </summary>
        public bool Equals(SpecificEnthalpy other)
        {
            other.Apply(EnergyUnits);
            other.Apply(MassUnits);
            return Value == other.Value;
        }
        public int CompareTo(SpecificEnthalpy other)
        {
            other.Apply(EnergyUnits);
            other.Apply(MassUnits);
            return Value.CompareTo(other.Value);
        }
        public bool IsSame<TTolerance>(SpecificEnthalpy other, TTolerance tolerance)
            where TTolerance : ITolerance<double>
        {
            other.Apply(EnergyUnits);
            other.Apply(MassUnits);
            return tolerance.AreSame(Value, other.Value);
        }

        [DebuggerHidden]
        public static bool operator ==(SpecificEnthalpy a, SpecificEnthalpy b)
        {
            return a.Equals(b);
        }
        [DebuggerHidden]
        public static bool operator !=(SpecificEnthalpy a, SpecificEnthalpy b)
        {
            return !a.Equals(b);
        }
        [DebuggerHidden]
        public static bool operator >(SpecificEnthalpy a, SpecificEnthalpy b)
        {
            return a.CompareTo(b) > 0;
        }
        [DebuggerHidden]
        public static bool operator <(SpecificEnthalpy a, SpecificEnthalpy b)
        {
            return a.CompareTo(b) < 0;
        }
    } // struct SpecificEnthalpy
    
    /// <summary>
    /// Specific entropy adds a temperature unit to energy per mass; all three units must be
    /// converted together before two instances can be compared.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Value} {Units}")]
    public struct SpecificEntropy : IEquatable<SpecificEntropy>, IComparable<SpecificEntropy>, IRoughlyEquatable<SpecificEntropy>, IRoughlyEquatable<SpecificEntropy, double>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EnergyUnits m_energyUnits;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MassUnits m_massUnits;
        /// <summary>
        /// The temperature unit, like mass, appears in the denominator.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TemperatureUnits m_temperatureUnits;

        [DebuggerHidden]
        public SpecificEntropy(double value)
            : this()
        {
            Initialize(value);
        }

        [DebuggerHidden]
        public SpecificEntropy(double value, EnergyUnits energyUnits, MassUnits massUnits, TemperatureUnits temperatureUnits)
            : this()
        {
            Value = value;
            m_energyUnits = energyUnits;
            m_massUnits = massUnits;
            m_temperatureUnits = temperatureUnits;
        }

        private void Initialize(double value)
        {
            Value = value;
            m_energyUnits = EnergyUnits.Joule;
            m_massUnits = MassUnits.KiloGram;
            m_temperatureUnits = TemperatureUnits.Kelvin;
        }
        private void Apply(EnergyUnits units)
        {
            Value *= Math.Pow(Nature.Units.GetConversionFactor(EnergyUnits, units), 1);
            m_energyUnits = units;
        }
        private void Apply(MassUnits units)
        {
            Value *= Math.Pow(Nature.Units.GetConversionFactor(MassUnits, units), -1);
            m_massUnits = units;
        }
        /// <summary>
        /// Temperature uses GetDerivativesRatio rather than GetConversionFactor, raised to -1 for
        /// the denominator. Only a multiplicative factor is applied here, and no offset is added to
        /// Value.
        /// </summary>
        private void Apply(TemperatureUnits units)
        {
            Value *= Math.Pow(Nature.Units.GetDerivativesRatio(TemperatureUnits, units), -1);
            m_temperatureUnits = units;
        }

        public double Value { get; set; }
        [DebuggerHidden]
        public EnergyUnits EnergyUnits { get { return m_energyUnits; } set { Apply(value); } }
        [DebuggerHidden]
        public MassUnits MassUnits { get { return m_massUnits; } set { Apply(value); } }
        [DebuggerHidden]
        public TemperatureUnits TemperatureUnits { get { return m_temperatureUnits; } set { Apply(value); } }
        public string Units { get { return String.Format("{0}, {1}, {2}", m_energyUnits, m_massUnits, m_temperatureUnits); } }

        public SpecificEntropy Convert(EnergyUnits units)
        {
            SpecificEntropy r = this;
            r.Apply(units);
            return r;
        }
        public SpecificEntropy Convert(MassUnits units)
        {
            SpecificEntropy r = this;
            r.Apply(units);
            return r;
        }
        public SpecificEntropy Convert(TemperatureUnits units)
        {
            SpecificEntropy r = this;
            r.Apply(units);
            return r;
        }
        /// <summary>
        /// Applies energy, mass and temperature in turn to the copy. Each step multiplies by an
        /// independent factor, so the final number does not depend on the order apart from
        /// rounding.
        /// </summary>
        public SpecificEntropy Convert(EnergyUnits energyUnits, MassUnits massUnits, TemperatureUnits temperatureUnits)
        {
            SpecificEntropy r = this;
            r.Apply(energyUnits);
            r.Apply(massUnits);
            r.Apply(temperatureUnits);
            return r;
        }

        /// <summary>
        /// Yields joules per kilogram per kelvin, the units Initialize assigns, so a value made
        /// from a bare double converts back to the same number.
        /// </summary>
        [DebuggerHidden]
        public static implicit operator double(SpecificEntropy physValue)
        {
            physValue.Apply(EnergyUnits.Joule);
            physValue.Apply(MassUnits.KiloGram);
            physValue.Apply(TemperatureUnits.Kelvin);
            return physValue.Value;
        }

        [DebuggerHidden]
        public override int GetHashCode()
        {
            return ((double)this).GetHashCode();
        }
        [DebuggerHidden]
        public override string ToString()
        {
            return String.Format("{0} {1}", Value, Units);
        }
        [DebuggerHidden]
        public override bool Equals(object obj)
        {
            if (obj is SpecificEntropy)
            {
                return Equals((SpecificEntropy)obj);
            }
            return base.Equals(obj);
        }
        /// <summary>
        /// All three units of other are brought to this instance's units before the exact == test;
        /// leaving out any one Apply would compare numbers expressed in different units.
        /// </summary>
        public bool Equals(SpecificEntropy other)
        {
            other.Apply(EnergyUnits);
            other.Apply(MassUnits);
            other.Apply(TemperatureUnits);
            return Value == other.Value;
        }
        public int CompareTo(SpecificEntropy other)
        {
            other.Apply(EnergyUnits);
            other.Apply(MassUnits);
            other.Apply(TemperatureUnits);
            return Value.CompareTo(other.Value);
        }
        public bool IsSame<TTolerance>(SpecificEntropy other, TTolerance tolerance)
            where TTolerance : ITolerance<double>
        {
            other.Apply(EnergyUnits);
            other.Apply(MassUnits);
            other.Apply(TemperatureUnits);
            return tolerance.AreSame(Value, other.Value);
        }

        [DebuggerHidden]
        public static bool operator ==(SpecificEntropy a, SpecificEntropy b)
        {
            return a.Equals(b);
        }
        [DebuggerHidden]
        public static bool operator !=(SpecificEntropy a, SpecificEntropy b)
        {
            return !a.Equals(b);
        }
        [DebuggerHidden]
        public static bool operator >(SpecificEntropy a, SpecificEntropy b)
        {
            return a.CompareTo(b) > 0;
        }
        [DebuggerHidden]
        public static bool operator <(SpecificEntropy a, SpecificEntropy b)
        {
            return a.CompareTo(b) < 0;
        }
    } // struct SpecificEntropy
    
    /// <summary>
    /// Specific heat capacity carries the same three units and the same exponents as
    /// SpecificEntropy, so their numbers convert identically even though the types cannot be mixed.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Value} {Units}")]
    public struct SpecificHeatCapacity : IEquatable<SpecificHeatCapacity>, IComparable<SpecificHeatCapacity>, IRoughlyEquatable<SpecificHeatCapacity>, IRoughlyEquatable<SpecificHeatCapacity, double>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EnergyUnits m_energyUnits;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MassUnits m_massUnits;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TemperatureUnits m_temperatureUnits;

        [DebuggerHidden]
        public SpecificHeatCapacity(double value)
            : this()
        {
            Initialize(value);
        }

        [DebuggerHidden]
        public SpecificHeatCapacity(double value, EnergyUnits energyUnits, MassUnits massUnits, TemperatureUnits temperatureUnits)
            : this()
        {
            Value = value;
            m_energyUnits = energyUnits;
            m_massUnits = massUnits;
            m_temperatureUnits = temperatureUnits;
        }

        private void Initialize(double value)
        {
            Value = value;
            m_energyUnits = EnergyUnits.Joule;
            m_massUnits = MassUnits.KiloGram;
            m_temperatureUnits = TemperatureUnits.Kelvin;
        }
        private void Apply(EnergyUnits units)
        {
            Value *= Math.Pow(Nature.Units.GetConversionFactor(EnergyUnits, units), 1);
            m_energyUnits = units;
        }
        private void Apply(MassUnits units)
        {
            Value *= Math.Pow(Nature.Units.GetConversionFactor(MassUnits, units), -1);
            m_massUnits = units;
        }
        /// <summary>
        /// Temperature in the denominator: Value is multiplied by the GetDerivativesRatio result
        /// raised to -1, and then the new unit is stored.
        /// </summary>
        private void Apply(TemperatureUnits units)
        {
            Value *= Math.Pow(Nature.Units.GetDerivativesRatio(TemperatureUnits, units), -1);
            m_temperatureUnits = units;
        }

        public double Value { get; set; }
        [DebuggerHidden]
        public EnergyUnits EnergyUnits { get { return m_energyUnits; } set { Apply(value); } }
        [DebuggerHidden]
        public MassUnits MassUnits { get { return m_massUnits; } set { Apply(value); } }
        [DebuggerHidden]
        public TemperatureUnits TemperatureUnits { get { return m_temperatureUnits; } set { Apply(value); } }
        public string Units { get { return String.Format("{0}, {1}, {2}", m_energyUnits, m_massUnits, m_temperatureUnits); } }

        public SpecificHeatCapacity Convert(EnergyUnits units)
        {
            SpecificHeatCapacity r = this;
            r.Apply(units);
            return r;
        }
        public SpecificHeatCapacity Convert(MassUnits units)
        {
            SpecificHeatCapacity r = this;
            r.Apply(units);
            return r;
        }
        public SpecificHeatCapacity Convert(TemperatureUnits units)
        {
            SpecificHeatCapacity r = this;
            r.Apply(units);
            return r;
        }
        public SpecificHeatCapacity Convert(EnergyUnits energyUnits, MassUnits massUnits, TemperatureUnits temperatureUnits)
        {
            SpecificHeatCapacity r = this;
            r.Apply(energyUnits);
            r.Apply(massUnits);
            r.Apply(temperatureUnits);
            return r;
        }

        [DebuggerHidden]
        public static implicit operator double(SpecificHeatCapacity physValue)
        {
            physValue.Apply(EnergyUnits.Joule);
            physValue.Apply(MassUnits.KiloGram);
            physValue.Apply(TemperatureUnits.Kelvin);
            return physValue.Value;
        }

        [DebuggerHidden]
        public override int GetHashCode()
        {
            return ((double)this).GetHashCode();
        }
        [DebuggerHidden]
        public override string ToString()
        {
            return String.Format("{0} {1}", Value, Units);
        }
        [DebuggerHidden]
        public override bool Equals(object obj)
        {
            if (obj is SpecificHeatCapacity)
            {
                return Equals((SpecificHeatCapacity)obj);
            }
            return base.Equals(obj);
        }
        public bool Equals(SpecificHeatCapacity other)
        {
            other.Apply(EnergyUnits);
            other.Apply(MassUnits);
            other.Apply(TemperatureUnits);
            return Value == other.Value;
        }
        /// <summary>
        /// Orders by the number in this instance's units after converting the copy of other. A &gt;
        /// b and b &lt; a therefore use different unit bases and can differ slightly through
        /// rounding.
        /// </summary>
        public int CompareTo(SpecificHeatCapacity other)
        {
            other.Apply(EnergyUnits);
            other.Apply(MassUnits);
            other.Apply(TemperatureUnits);
            return Value.CompareTo(other.Value);
        }
        public bool IsSame<TTolerance>(SpecificHeatCapacity other, TTolerance tolerance)
            where TTolerance : ITolerance<double>
        {
            other.Apply(EnergyUnits);
            other.Apply(MassUnits);
            other.Apply(TemperatureUnits);
            return tolerance.AreSame(Value, other.Value);
        }

        [DebuggerHidden]
        public static bool operator ==(SpecificHeatCapacity a, SpecificHeatCapacity b)
        {
            return a.Equals(b);
        }
        [DebuggerHidden]
        public static bool operator !=(SpecificHeatCapacity a, SpecificHeatCapacity b)
        {
            return !a.Equals(b);
        }
        [DebuggerHidden]
        public static bool operator >(SpecificHeatCapacity a, SpecificHeatCapacity b)
        {
            return a.CompareTo(b) > 0;
        }
        [DebuggerHidden]
        public static bool operator <(SpecificHeatCapacity a, SpecificHeatCapacity b)
        {
            return a.CompareTo(b) < 0;
        }
    } // struct SpecificHeatCapacity
    #endregion // #region Thermodynamic_properties

    #region Geometrical_properties

    /// <summary>
    /// Surface holds only a length unit; the squared dimension is expressed through the exponent in
    /// Apply, not through a separate area unit.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Value} {Units}")]
    public struct Surface : IEquatable<Surface>, IComparable<Surface>, IRoughlyEquatable<Surface>, IRoughlyEquatable<Surface, double>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LengthUnits m_lengthUnits;

        [DebuggerHidden]
        public Surface(double value)
            : this()
        {
            Initialize(value);
        }

        [DebuggerHidden]
        public Surface(double value, LengthUnits lengthUnits)
            : this()
        {
            Value = value;
            m_lengthUnits = lengthUnits;
        }

        private void Initialize(double value)
        {
            Value = value;
            m_lengthUnits = LengthUnits.Meter;
        }
        /// <summary>
        /// Length is squared, so the factor enters as its square. If the factor from the current to
        /// the new length unit is 100, then 2 in the old units becomes 2 × 100² = 20000 in the new
        /// ones.
        /// </summary>
        private void Apply(LengthUnits units)
        {
            Value *= Math.Pow(Nature.Units.GetConversionFactor(LengthUnits, units), 2);
            m_lengthUnits = units;
        }

        public double Value { get; set; }
        [DebuggerHidden]
        public LengthUnits LengthUnits { get { return m_lengthUnits; } set { Apply(value); } }
        public string Units { get { return String.Format("{0}", m_lengthUnits); } }

        public Surface Convert(LengthUnits lengthUnits)
        {
            Surface r = this;
            r.Apply(lengthUnits);
            return r;
        }

        /// <summary>
        /// Returns the value in square meters, computed from a local copy.
        /// </summary>
        [DebuggerHidden]
        public static implicit operator double(Surface physValue)
        {
            physValue.Apply(LengthUnits.Meter);
            return physValue.Value;
        }

        [DebuggerHidden]
        public override int GetHashCode()
        {
            return ((double)this).GetHashCode();
        }
        [DebuggerHidden]
        public override string ToString()
        {
            return String.Format("{0} {1}", Value, Units);
        }
        [DebuggerHidden]
        public override bool Equals(object obj)
        {
            if (obj is Surface)
            {
                return Equals((Surface)obj);
            }
            return base.Equals(obj);
        }
        /// <summary>
        /// Converts the copy of other into this instance's length unit, which scales its number by
        /// the squared factor, and then tests exact equality.
        /// </summary>
        public bool Equals(Surface other)
        {
            other.Apply(LengthUnits);
            return Value == other.Value;
        }
        public int CompareTo(Surface other)
        {
            other.Apply(LengthUnits);
            return Value.CompareTo(other.Value);
        }
        public bool IsSame<TTolerance>(Surface other, TTolerance tolerance)
            where TTolerance : ITolerance<double>
        {
            other.Apply(LengthUnits);
            return tolerance.AreSame(Value, other.Value);
        }

        [DebuggerHidden]
        public static bool operator ==(Surface a, Surface b)
        {
            return a.Equals(b);
        }
        [DebuggerHidden]
        public static bool operator !=(Surface a, Surface b)
        {
            return !a.Equals(b);
        }
        [DebuggerHidden]
        public static bool operator >(Surface a, Surface b)
        {
            return a.CompareTo(b) > 0;
        }
        [DebuggerHidden]
        public static bool operator <(Surface a, Surface b)
        {
            return a.CompareTo(b) < 0;
        }
    } // struct Surface
    #endregion // #region Geometrical_properties

    #region Transport_properties

    /// <summary>
    /// Thermal conductivity combines energy in the numerator with length, temperature and time in
    /// the denominator, so it carries four units, and each needs its own Apply overload and
    /// exponent.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Value} {Units}")]
    public struct ThermalConductivity : IEquatable<ThermalConductivity>, IComparable<ThermalConductivity>, IRoughlyEquatable<ThermalConductivity>, IRoughlyEquatable<ThermalConductivity, double>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EnergyUnits m_energyUnits;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LengthUnits m_lengthUnits;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TemperatureUnits m_temperatureUnits;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TimeUnits m_timeUnits;

        [DebuggerHidden]
        public ThermalConductivity(double value)
            : this()
        {
            Initialize(value);
        }

        [DebuggerHidden]
        public ThermalConductivity(double value, EnergyUnits energyUnits, LengthUnits lengthUnits, TemperatureUnits temperatureUnits, TimeUnits timeUnits)
            : this()
        {
            Value = value;
            m_energyUnits = energyUnits;
            m_lengthUnits = lengthUnits;
            m_temperatureUnits = temperatureUnits;
            m_timeUnits = timeUnits;
        }

        private void Initialize(double value)
        {
            Value = value;
            m_energyUnits = EnergyUnits.Joule;
            m_lengthUnits = LengthUnits.Meter;
            m_temperatureUnits = TemperatureUnits.Kelvin;
            m_timeUnits = TimeUnits.Second;
        }
        private void Apply(EnergyUnits units)
        {
            Value *= Math.Pow(Nature.Units.GetConversionFactor(EnergyUnits, units), 1);
            m_energyUnits = units;
        }
        /// <summary>
        /// Length appears with exponent -1 here, unlike Surface where it is 2. If the factor is
        /// 100, then 50 becomes 0.5.
        /// </summary>
        private void Apply(LengthUnits units)
        {
            Value *= Math.Pow(Nature.Units.GetConversionFactor(LengthUnits, units), -1);
            m_lengthUnits = units;
        }
        private void Apply(TemperatureUnits units)
        {
            Value *= Math.Pow(Nature.Units.GetDerivativesRatio(TemperatureUnits, units), -1);
            m_temperatureUnits = units;
        }
        /// <summary>
        /// Time is in the denominator, so its conversion factor is raised to -1, the same as length
        /// and mass elsewhere in this file.
        /// </summary>
        private void Apply(TimeUnits units)
        {
            Value *= Math.Pow(Nature.Units.GetConversionFactor(TimeUnits, units), -1);
            m_timeUnits = units;
        }

        public double Value { get; set; }
        [DebuggerHidden]
        public EnergyUnits EnergyUnits { get { return m_energyUnits; } set { Apply(value); } }
        [DebuggerHidden]
        public LengthUnits LengthUnits { get { return m_lengthUnits; } set { Apply(value); } }
        [DebuggerHidden]
        public TemperatureUnits TemperatureUnits { get { return m_temperatureUnits; } set { Apply(value); } }
        [DebuggerHidden]
        public TimeUnits TimeUnits { get { return m_timeUnits; } set { Apply(value); } }
        public string Units { get { return String.Format("{0}, {1}, {2}, {3}", m_energyUnits, m_lengthUnits, m_temperatureUnits, m_timeUnits); } }

        public ThermalConductivity Convert(EnergyUnits units)
        {
            ThermalConductivity r = this;
            r.Apply(units);
            return r;
        }
        public ThermalConductivity Convert(LengthUnits units)
        {
            ThermalConductivity r = this;
            r.Apply(units);
            return r;
        }
        public ThermalConductivity Convert(TemperatureUnits units)
        {
            ThermalConductivity r = this;
            r.Apply(units);
            return r;
        }
        public ThermalConductivity Convert(TimeUnits units)
        {
            ThermalConductivity r = this;
            r.Apply(units);
            return r;
        }
        /// <summary>
        /// All four Apply calls act on the copy only. Because each multiplies by a separate factor,
        /// their order matters only through rounding.
        /// </summary>
        public ThermalConductivity Convert(EnergyUnits energyUnits, LengthUnits lengthUnits, TemperatureUnits temperatureUnits, TimeUnits timeUnits)
        {
            ThermalConductivity r = this;
            r.Apply(energyUnits);
            r.Apply(lengthUnits);
            r.Apply(temperatureUnits);
            r.Apply(timeUnits);
            return r;
        }

        /// <summary>
        /// Produces joules per meter per kelvin per second by converting a copy through all four
        /// base units before reading Value.
        /// </summary>
        [DebuggerHidden]
        public static implicit operator double(ThermalConductivity physValue)
        {
            physValue.Apply(EnergyUnits.Joule);
            physValue.Apply(LengthUnits.Meter);
            physValue.Apply(TemperatureUnits.Kelvin);
            physValue.Apply(TimeUnits.Second);
            return physValue.Value;
        }

        [DebuggerHidden]
        public override int GetHashCode()
        {
            return ((double)this).GetHashCode();
        }
        [DebuggerHidden]
        public override string ToString()
        {
            return String.Format("{0} {1}", Value, Units);
        }
        [DebuggerHidden]
        public override bool Equals(object obj)
        {
            if (obj is ThermalConductivity)
            {
                return Equals((ThermalConductivity)obj);
            }
            return base.Equals(obj);
        }
        /// <summary>
        /// Each of the four units of other must be brought to this instance's units; the exact ==
        /// test is meaningful only once every dimension matches.
        /// </summary>
        public bool Equals(ThermalConductivity other)
        {
            other.Apply(EnergyUnits);
            other.Apply(LengthUnits);
            other.Apply(TemperatureUnits);
            other.Apply(TimeUnits);
            return Value == other.Value;
        }
        public int CompareTo(ThermalConductivity other)
        {
            other.Apply(EnergyUnits);
            other.Apply(LengthUnits);
            other.Apply(TemperatureUnits);
            other.Apply(TimeUnits);
            return Value.CompareTo(other.Value);
        }
        public bool IsSame<TTolerance>(ThermalConductivity other, TTolerance tolerance)
            where TTolerance : ITolerance<double>
        {
            other.Apply(EnergyUnits);
            other.Apply(LengthUnits);
            other.Apply(TemperatureUnits);
            other.Apply(TimeUnits);
            return tolerance.AreSame(Value, other.Value);
        }

        [DebuggerHidden]
        public static bool operator ==(ThermalConductivity a, ThermalConductivity b)
        {
            return a.Equals(b);
        }
        [DebuggerHidden]
        public static bool operator !=(ThermalConductivity a, ThermalConductivity b)
        {
            return !a.Equals(b);
        }
        [DebuggerHidden]
        public static bool operator >(ThermalConductivity a, ThermalConductivity b)
        {
            return a.CompareTo(b) > 0;
        }
        /// <summary>
        /// The mirror of operator &gt;, this takes its result from CompareTo in a's units.
        /// </summary>
        [DebuggerHidden]
        public static bool operator <(ThermalConductivity a, ThermalConductivity b)
        {
            return a.CompareTo(b) < 0;
        }
    } // struct ThermalConductivity
    #endregion // #region Transport_properties
    #endregion // #region Derived_physical_quantities
} // namespace Nature
