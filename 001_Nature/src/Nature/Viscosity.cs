namespace Nature
{
	using System;
	using System.Diagnostics;
	using Nature.Toolkit;

	/// <remarks>
	/// All members will return values that are consistent with this object's current units.
	/// </remarks>
	[Serializable]
	[DebuggerDisplay("{Value} {Units}")]
	public struct Viscosity : IEquatable<Viscosity>, IComparable<Viscosity>
		, IRoughlyEquatable<Viscosity>
		, IRoughlyEquatable<Viscosity, double>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PressureUnits m_pressureUnits;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TimeUnits m_timeUnits;

		/// <summary>
		/// Initializes an instance of <see cref="Viscosity"/> based
		/// on the specified value using the default units.
		/// </summary>
		/// <param name="value">The value to be used in initializing this <see cref="Viscosity"/>.</param>
		[DebuggerHidden]
		public Viscosity(double value)
			: this()
		{
			// Default units are pascals and seconds.
			Initialize(value);
		}

		/// <summary>
		/// Initializes an instance of <see cref="Viscosity"/> based
		/// on the specified value using the specified units.
		/// </summary>
		/// <param name="value">The value to be used in initializing this <see cref="Viscosity"/>.</param>
		/// <param name="pressureUnits">
		/// The <see cref="PressureUnits"/> users will use when interecting with current value.
		/// </param>
		/// <param name="timeUnits">
		/// The <see cref="TimeUnits"/> users will use when interacting with current value.
		/// </param>
		[DebuggerHidden]
		public Viscosity(double value, PressureUnits pressureUnits, TimeUnits timeUnits)
			: this()
		{
			// The value is taken as already expressed in the given units; no conversion is done.
			Value = value;
			m_pressureUnits = pressureUnits;
			m_timeUnits = timeUnits;
		}

		private void Initialize(double value)
		{
			Value = value;
			m_pressureUnits = PressureUnits.Pascal;
			m_timeUnits = TimeUnits.Second;
		}

		private void Apply(PressureUnits units)
		{
			// Viscosity is pressure times time, so both factors enter with power 1. For example,
			// if the factor from second to millisecond is 1000, then 1 Pa s becomes 1000 Pa ms.
			Value *= Math.Pow(Nature.Units.GetConversionFactor(PressureUnits, units), 1);
			m_pressureUnits = units;
		}

		private void Apply(TimeUnits units)
		{
			Value *= Math.Pow(Nature.Units.GetConversionFactor(TimeUnits, units), 1);
			m_timeUnits = units;
		}

		public double Value { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="PressureUnits"/> that users will
		/// use when interacting with <see cref="Value"/>.
		/// </summary>
		[DebuggerHidden]
		public PressureUnits PressureUnits
		{
			get { return m_pressureUnits; }
			set
			{
				// Setting units converts Value to them; it does not relabel the number. To
				// relabel, use the constructor.
				Apply(value);
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="TimeUnits"/> that users will
		/// use when interacting with <see cref="Value"/>.
		/// </summary>
		[DebuggerHidden]
		public TimeUnits TimeUnits
		{
			get { return m_timeUnits; }
			set
			{
				Apply(value);
			}
		}

		public string Units
		{
			get
			{
				return string.Format(
					"{0}, {1}",
					m_pressureUnits, m_timeUnits
				);
			}
		}

		#region convenience functions

		public Viscosity Convert(PressureUnits units)
		{
			// Works on a copy of the struct, so this instance keeps its units and value.
			var the_copy = this;
			the_copy.Apply(units);
			return the_copy;
		}

		public Viscosity Convert(TimeUnits units)
		{
			var the_copy = this;
			the_copy.Apply(units);
			return the_copy;
		}

		public Viscosity Convert(PressureUnits pressureUnits, TimeUnits timeUnits)
		{
			var the_copy = this;
			the_copy.Apply(pressureUnits);
			the_copy.Apply(timeUnits);
			return the_copy;
		}
		#endregion convenience functions

		[DebuggerHidden]
		public static implicit operator double(Viscosity physValue)
		{
			// Always yields pascal-seconds, whatever the current units; physValue is a by-value
			// copy.
			physValue.Apply(PressureUnits.Pascal);
			physValue.Apply(TimeUnits.Second);
			return physValue.Value;
		}

		[DebuggerHidden]
		public override int GetHashCode()
		{
			// Hashes the pascal-second value, so the hash does not depend on the current units.
			return ((double)this).GetHashCode();
		}

		[DebuggerHidden]
		public override string ToString()
		{
			return string.Format(
				"{0} {1}",
				Value,
				Units
			);
		}

		[DebuggerHidden]
		public override bool Equals(object obj)
		{
			if (obj is Viscosity)
				return Equals((Viscosity)obj);
			// Any other object type compares unequal through ValueType.Equals.
			return base.Equals(obj);
		}

		/// <remarks>
		/// Accounts for <see cref="PressureUnits"/> and <see cref="TimeUnits"/> when compareing.
		/// </remarks>
		public bool Equals(Viscosity other)
		{
			// other is a by-value copy, so converting it to this instance's units leaves the
			// caller's value untouched. The comparison is exact on the converted doubles.
			other.Apply(PressureUnits);
			other.Apply(TimeUnits);

			var result = (Value == other.Value);
			return result;
		}

		public int CompareTo(Viscosity other)
		{
			// Compares in this instance's units, converting a copy of other.
			other.Apply(PressureUnits);
			other.Apply(TimeUnits);

			return Value.CompareTo(other.Value);
		}

		/// <remarks>
		/// Accounts for units when comparing.
		/// </remarks>
		public bool IsSame<TTolerance>(Viscosity other, TTolerance tolerance)
			where TTolerance : ITolerance<double>
		{
			other.Apply(PressureUnits);
			other.Apply(TimeUnits);
			return tolerance.AreSame(this.Value, other.Value);
		}

		[DebuggerHidden]
		public static bool operator ==(Viscosity a, Viscosity b)
		{
			return a.Equals(b);
		}

		[DebuggerHidden]
		public static bool operator !=(Viscosity a, Viscosity b)
		{
			return !a.Equals(b);
		}

		[DebuggerHidden]
		public static bool operator >(Viscosity a, Viscosity b)
		{
			return a.CompareTo(b) > 0;
		}

		[DebuggerHidden]
		public static bool operator <(Viscosity a, Viscosity b)
		{
			return a.CompareTo(b) < 0;
		}
	}
}
