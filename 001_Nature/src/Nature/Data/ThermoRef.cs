/*
 * Holds a reference thermodynamic state at one temperature: heat capacity, enthalpy and entropy
 * stored in absolute units, plus reduced views that divide by the gas constant, and also by T for
 * enthalpy. Each value stays null until set, and Undefined reports whether any of them is missing.
 * Equality, hashing and printing all treat an undefined instance as a special case.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Nature.Numerics;

namespace Nature.Data
{
	[Serializable, DataContract]
	public class ThermoRef : IEquatable<ThermoRef>, IRoughlyEquatable<ThermoRef>, IRoughlyEquatable<ThermoRef, double>
	{
		/// <summary>
		/// Backing values remain null until assigned, and the plain getters read them through
		/// Nullable.Value, which throws while they are null.
		/// </summary>
		private double? m_t;
		private double? m_cp;
		private double? m_h;
		private double? m_s;

		public ThermoRef()
		{ }

		public ThermoRef(double t, double cp, double h, double s)
		{
			T = t;
			Cp = cp;
			H = h;
			S = s;
		}

		public ThermoRef(Thermo7Range thermo7)
		{
			T = thermo7.Tmin;
			// The reduced setters scale by the gas constant, and ReducedH also multiplies by T, so
			// T must be assigned before it, as it is here.
			ReducedCp = thermo7.Cpmin;
			ReducedH = thermo7.Hmin;
			ReducedS = thermo7.Smin;
		}

		public bool Undefined
		{
			get
			{
				return !m_t.HasValue || !m_cp.HasValue || !m_h.HasValue || !m_s.HasValue;
			}
		}

		[DataMember]
		public double T 
		{
			get { return m_t.Value; }
			set { m_t = value; }
		}

		[DataMember]
		public double Cp
		{
			get { return m_cp.Value; }
			set { m_cp = value; }
		}
			
		[DataMember]
		public double H
		{
			get { return m_h.Value; }
			set { m_h = value; }
		}

		[DataMember]
		public double S
		{
			get { return m_s.Value; }
			set { m_s = value; }
		}
		    
		[XmlIgnore]
		public double Cv
		{
			// Cv and U follow ideal-gas relations: Cv is Cp minus R, and U is H minus R·T.
			get { return Cp - ThermodynamicsConstants.UniversalGasConstant; }
			set { Cp = value + ThermodynamicsConstants.UniversalGasConstant; }
		}
		
		[XmlIgnore]
		public double U
		{
			get { return H - T * ThermodynamicsConstants.UniversalGasConstant; }
			set { H = value + T * ThermodynamicsConstants.UniversalGasConstant; }
		}

		[XmlIgnore]
		public double ReducedCp
		{
			get { return m_cp.Value / ThermodynamicsConstants.UniversalGasConstant; }
			set { m_cp = value * ThermodynamicsConstants.UniversalGasConstant; }
		}

		[XmlIgnore]
		public double ReducedH
		{
			// Reduced enthalpy is H/(R·T); for example, H equal to 2·R·T reads back as 2.
			get { return m_h.Value / ThermodynamicsConstants.UniversalGasConstant / m_t.Value; }
			set { m_h = value * ThermodynamicsConstants.UniversalGasConstant * m_t.Value; }
		} 
		
		[XmlIgnore]
		public double ReducedS
		{
			get { return m_s.Value / ThermodynamicsConstants.UniversalGasConstant; }
			set { m_s = value * ThermodynamicsConstants.UniversalGasConstant; }
		}

		public override string ToString()
		{
			if (Undefined)
				return "Undefined";

			var sep = ",   ";//Жирный пробел для ясности текста. (Читаемость текста очень важна!!)
			var sb = new StringBuilder();

			// Temperature is printed as stored, while Cp, H and S are printed in reduced form.
			sb.AppendFormat("T: {0}[{1}]", m_t, TemperatureUnits.Kelvin);
			sb.Append(sep);
			sb.AppendFormat("Cp: {0} [~]", ReducedCp);
			sb.Append(sep);
			sb.AppendFormat("H: {0}[~]", ReducedH);
			sb.Append(sep);
			sb.AppendFormat("S: {0}[~]", ReducedS);

			return sb.ToString();
		}

		public override bool Equals(object obj)
		{
			ThermoRef tobj = obj as ThermoRef;

			// Any argument that is not a ThermoRef, including null, falls back to the base object
			// comparison.
			if (!ReferenceEquals(tobj, null))
				return Equals(tobj);

			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			// All undefined instances share one hash; otherwise each component's hash is quartered
			// before the four are summed.
			if (Undefined)
				return 0.GetHashCode();
			else
				return T.GetHashCode() / 4 + Cp.GetHashCode() / 4 + H.GetHashCode() / 4 + S.GetHashCode() / 4;
		}

		public bool Equals(ThermoRef other)
		{
			if (ReferenceEquals(other, null))//Это очевидно для тех, кто хоть немного знаком с техникой C#
				return false;

			// An undefined instance never compares equal through this method, so even x == x is
			// false when x is undefined.
			if (Undefined || other.Undefined)
				return false;

			return T == other.T && Cp == other.Cp && H == other.H && S == other.S;
		}

		public static bool operator ==(ThermoRef ref1, ThermoRef ref2)
		{
			// Two null references compare equal, and a null left side never equals a non-null
			// right side.
			if (ReferenceEquals(ref1, null))
				return ReferenceEquals(ref2, null);

			return ref1.Equals(ref2);
		}

		public static bool operator !=(ThermoRef ref1, ThermoRef ref2)
		{
			return !(ref1 == ref2);
		}

		/// <summary>
		/// Compares T, Cp, H and S one by one with the given tolerance; other must be non-null and
		/// defined, or reading its properties throws.
		/// </summary>
		public bool IsSame<TTolerance>(ThermoRef other, TTolerance tolerance) where TTolerance : ITolerance<double>
		{
			return tolerance.AreSame(T, other.T) &&	tolerance.AreSame(Cp, other.Cp) && tolerance.AreSame(H, other.H) &&	tolerance.AreSame(S, other.S);
		}
	}
}
