namespace Nature.Data
{
  using System;
  using System.Collections.Generic;
  using System.Xml.Serialization;

  /// <summary>
  /// One polynomial segment on [Tmin, Tmax] giving reduced Cp/R, H/RT and S/R. A6 enters only as
  /// A6/t in H, and A7 only as a constant in S.
  /// </summary>
  public struct Thermo7Range : IThermo7Range, IEnumerable<double>
  {

    /// <summary>
    /// No validation happens here; Thermo7Approximation checks the ranges when it is built.
    /// </summary>
    public Thermo7Range(double tmin, double tmax, double a1, double a2, double a3, double a4, double a5, double a6, double a7)
      : this()
    {
      this.Tmin = tmin;
      this.Tmax = tmax;
      this.A1 = a1;
      this.A2 = a2;
      this.A3 = a3;
      this.A4 = a4;
      this.A5 = a5;
      this.A6 = a6;
      this.A7 = a7;
    }

    public Thermo7Range(IThermo7Range other)
      : this()
    {
      this.CopyFrom(other);
    }

    public void CopyFrom(IThermo7Range other)
    {
      this.Tmin = other.Tmin;
      this.Tmax = other.Tmax;
      this.A1 = other.A1;
      this.A2 = other.A2;
      this.A3 = other.A3;
      this.A4 = other.A4;
      this.A5 = other.A5;
      this.A6 = other.A6;
      this.A7 = other.A7;
    }

    public void CopyTo(ref Thermo7Range other)
    {
      other.Tmin = this.Tmin;
      other.Tmax = this.Tmax;
      other.A1 = this.A1;
      other.A2 = this.A2;
      other.A3 = this.A3;
      other.A4 = this.A4;
      other.A5 = this.A5;
      other.A6 = this.A6;
      other.A7 = this.A7;
    }

    #region IThermoRange7 Members

    public double Tmin
    {
      get;
      internal set;
    }

    public double Tmax
    {
      get;
      internal set;
    }

    public double A1
    {
      get;
      internal set;
    }

    public double A2
    {
      get;
      internal set;
    }

    public double A3
    {
      get;
      internal set;
    }

    public double A4
    {
      get;
      internal set;
    }

    public double A5
    {
      get;
      internal set;
    }

    public double A6
    {
      get;
      internal set;
    }

    public double A7
    {
      get;
      internal set;
    }

    [XmlIgnore]
    public double Cpmin
    {
      get
      {
        return this.Cp(this.Tmin);
      }
    }

    [XmlIgnore]
    public double Cpmax
    {
      get
      {
        return this.Cp(this.Tmax);
      }
    }

    [XmlIgnore]
    public double Hmin
    {
      get
      {
        return this.H(this.Tmin);
      }
    }

    [XmlIgnore]
    public double Hmax
    {
      get
      {
        return this.H(this.Tmax);
      }
    }

    [XmlIgnore]
    public double Smin
    {
      get
      {
        return this.S(this.Tmin);
      }
    }

    [XmlIgnore]
    public double Smax
    {
      get
      {
        return this.S(this.Tmax);
      }
    }

    [XmlIgnore]
    public ThermoRef Ref
    {
      set
      {
        // Write-only. It re-anchors the polynomial so that Cp, H and S equal the reference values
        // at value.T.
        if (value.T < Tmin || value.T > Tmax)
          throw new ArgumentOutOfRangeException("The temperature of the reference point must belong to the temperature domain of this instance");
        var t = value.T;
        // A1 must change first: it also appears in H and S. Recomputing them afterwards lets A6
        // and A7 absorb the shift, and reordering would leave H and S off.
        A1 = value.ReducedCp - this.Cp(t) + A1;
        // A6 is divided by t in H, so the H gap is scaled by t. For example, H 0.5 below target at
        // t = 1000 raises A6 by 500.
        A6 = (value.ReducedH - this.H(t) + A6 / t) * t;
        A7 = value.ReducedS - this.S(t) + A7;
      }
    }

    [XmlIgnore]
    public ThermoRef RefLow
    { 
      get
      {
        // Reduced values are turned back into dimensional ones; H is multiplied by both T and R.
        return new ThermoRef() { T = Tmin, Cp = Cpmin * Numerics.ThermodynamicsConstants.UniversalGasConstant, H = Hmin * Tmin * Numerics.ThermodynamicsConstants.UniversalGasConstant, S = Smin * Numerics.ThermodynamicsConstants.UniversalGasConstant };
      }
    }

    [XmlIgnore]
    public ThermoRef RefHigh
    {
      get
      {
        return new ThermoRef() { T = Tmax, Cp = Cpmax * Numerics.ThermodynamicsConstants.UniversalGasConstant, H = Hmax * Tmax * Numerics.ThermodynamicsConstants.UniversalGasConstant, S = Smax * Numerics.ThermodynamicsConstants.UniversalGasConstant };
      }
    }

    /// <summary>
    /// Adjusts successive thermodynamic ranges so as to eliminate discontinuities in te Cp, H and S functions
    ///  at temperature fb limits between adjacent approximations. 
    /// </summary>
    /// <param name="approx"></param>
    public static void FixDiscontinuities(Thermo7Range[] approx)
    {
      for (var i = 1; i < approx.Length; i++)
      {
        // Both elements are copies, so curr must be written back. prev already holds the previous
        // iteration's fix, so corrections cascade from the first segment, which is never changed.
        var prev = approx[i - 1];
        var curr = approx[i];
        // Ensure that the approximation ranges are properly defined
        if (curr.Tmin != prev.Tmax)
          throw new ArgumentException("Inconsistent temperature boundaries");
        // The refrence point, H and S must be set
        //  at the upper boundary of the lower temperature range
        curr.Ref = prev.RefHigh;
        approx[i] = curr;
      }
    }

    /// <summary>
    /// Checks whether the successive thermodynamic ranges yield different properties
    ///  at temperature boundaries between ajacent approximations. 
    /// </summary>
    /// <param name="approx"></param>
    public static bool HasDiscontinuities(Thermo7Range[] approx, DoubleRelativeTolerance? relTol = null)
    {
      // We will ensure that the Cp, enthalpy and entropy yielded by the approximating polynomials
      //  doesn't have discontinuities at the temperature at limits between adjacent temperature ranges.
      //  There may be rounding errors in the coeffs of the msots complex thermo datafiles, so to 
      //  account for them we use a subset of the doubles heuristic cmp to make sure that differences in the
      //  approximations are not significant. The tol. is 1e-5
      var cmp = relTol ?? new DoubleRelativeTolerance(1e-5);
      // Stops at the first mismatch. An empty or single-segment array reports false.
      for (var i = 1; i < approx.Length; i++)
      {
        var prev = approx[i - 1];
        var curr = approx[i];
        // Ensure that the approximation ranges are properly defined
        if (curr.Tmin != prev.Tmax)
          throw new ArgumentException("Inconsistent temperature boundaries");
        if (!cmp.AreSame(prev.Cpmax, curr.Cpmin))
          return true;
        if (!cmp.AreSame(prev.Hmax, curr.Hmin))
          return true;
        if (!cmp.AreSame(prev.Smax, curr.Smin))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Returns the reduced Cp (Cp/R) at the given temperature computed using the 
    ///  approximating polynomial for that temperature (a range must exist that covers it)
    /// </summary>
    /// <param name="approx"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public static double Cp(Thermo7Range[] approx, double t)
    {
      // Assumes ascending order. The first segment with Tmax > t wins, so t equal to a shared
      // boundary uses the upper segment. Values outside the whole span use the end segments'
      // extrapolation, and an empty array throws.
      for (var i = 0; i < approx.Length; i++)
      {
        var thermo = approx[i];
        if (t < thermo.Tmax)
          return thermo.Cp(t);
      }
      return approx[approx.Length - 1].Cp(t);
    }

    /// <summary>
    /// Returns the reduced Cv (Cv/R) at the given temperature computed using the 
    ///  approximating polynomial for that temperature (a range must exist that covers it)
    /// </summary>
    /// <param name="approx"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public static double Cv(Thermo7Range[] approx, double t)
    {
      return Cp(approx, t) - 1;
    }

    /// <summary>
    /// Returns the reduced S (S/R) at the given temperature computed using the 
    ///  approximating polynomial for that temperature (a range must exist that covers it)
    /// </summary>
    /// <param name="approx"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public static double S(Thermo7Range[] approx, double t)
    {
      for (var i = 0; i < approx.Length; i++)
      {
        var thermo = approx[i];
        if (t < thermo.Tmax)
          return thermo.S(t);
      }
      return approx[approx.Length - 1].S(t);
    }

    /// <summary>
    /// Returns the reduced H (H/RT) at the given temperature computed using the 
    ///  approximating polynomial for that temperature (a range must exist that covers it)
    /// </summary>
    /// <param name="approx"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public static double H(Thermo7Range[] approx, double t)
    {
      for (var i = 0; i < approx.Length; i++)
      {
        var thermo = approx[i];
        if (t < thermo.Tmax)
          return thermo.H(t);
      }
      return approx[approx.Length - 1].H(t);
    }

    /// <summary>
    /// Returns the reduced U (U/RT) at the given temperature computed using the 
    ///  approximating polynomial for that temperature (a range must exist that covers it)
    /// </summary>
    /// <param name="approx"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public static double U(Thermo7Range[] approx, double t)
    {
      return H(approx, t) - 1;
    }

    /// <summary>
    /// Returns the reduced Gibbs energy (G/RT) at the given temperature computed using the 
    ///  approximating polynomial for that temperature (a range must exist that covers it)
    /// </summary>
    /// <param name="approx"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public static double G(Thermo7Range[] approx, double t)
    {
      return H(approx, t) - S(approx, t);
    }

    /// <summary>
    /// Returns the reduced Helmholz free energy (F/RT) at the given temperature computed using the 
    ///  approximating polynomial for that temperature (a range must exist that covers it)
    /// </summary>
    /// <param name="approx"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public static double F(Thermo7Range[] approx, double t)
    {
      return G(approx, t) - 1;
    }

    /// <summary>
    /// Returns the reduced Cp (Cp/R) at the given temperature computed using this approximating polynomial
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public double Cp(double t)
    {
      // Cp is held constant outside the domain.
      if (t < this.Tmin) // if t<Tmin the function yields the constant value at tmin
        return this.Cp(this.Tmin);
      if (t > this.Tmax) // if t>Tmax the function yields the constant value at tmax
        return this.Cp(this.Tmax);
      return A1 + A2 * t + A3 * t * t + A4 * t * t * t + A5 * t * t * t * t;
    }

    /// <summary>
    /// Returns the reduced specific heat cv/R (at constant volume) at the given 
    ///  temperature computed using this approximating polynomial
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public double Cv(double t)
    {
      return Cp(t) - 1;
    }

    /// <summary>
    /// Returns the reduced enthalpy (H/RT) at the given temperature computed using this approximating polynomial
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public double H(double t)
    {
      // Keeps H·T linear with slope Cp at the boundary. For example, Tmax = 1000, H = 3 and Cp = 4
      // give (3000 + 400) / 1100 ≈ 3.09 at t = 1100. A t of zero gives an infinite or NaN result.
      if (t < this.Tmin) // if t<Tmin the function yields linear extrapolation based at tmin
        return (this.H(this.Tmin) * this.Tmin + this.Cp(this.Tmin) * (t - this.Tmin)) / t;
      if (t > this.Tmax) // if t>Tmax the function yields linear extrapolation based at tmax
        return (this.H(this.Tmax) * this.Tmax + this.Cp(this.Tmax) * (t - this.Tmax)) / t;
      return A1 + A2 / 2 * t + A3 / 3 * t * t + A4 / 4 * t * t * t + A5 / 5 * t * t * t * t + A6 / t;
    }

    /// <summary>
    /// Returns the reduced internal energy (U/RT) at the given temperature computed using this approximating polynomial
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public double U(double t)
    {
      return this.H(t) - 1;
    }

    /// <summary>
    /// Returns the reduced entropy (S/R) at the given temperature computed using this approximating polynomial
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public double S(double t)
    {
      // Integrating a constant Cp over dT/T gives Cp·ln(t/Tmin). Non-positive t yields NaN or
      // negative infinity.
      if (t < Tmin) // if t<Tmin the function yields extrapolation with the constant Cp at tmin
        return S(Tmin) + Cp(Tmin) * Math.Log(t / Tmin);
      if (t > Tmax) // if t>Tmax the function yields extrapolation with the constant Cp at tmax
        return S(Tmax) + Cp(Tmax) * Math.Log(t / Tmax);
      // ln t requires t > 0.
      return A1 * Math.Log(t) + A2 * t + A3 / 2 * t * t + A4 / 3 * t * t * t + A5 / 4 * t * t * t * t + A7;
    }

    /// <summary>
    /// Returns the reduced Gibbs energy (G/RT) at the given temperature computed using this approximating polynomial
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public double G(double t)
    {
      return this.H(t) - this.S(t);
    }

    /// <summary>
    /// Returns the reduced Helmholz free energy (F/RT) at the given temperature computed using this approximating polynomial
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public double F(double t)
    {
      return this.U(t) - this.S(t);
    }

    /// <summary>
    /// Indicates of this dentropy range applies to the given temperature
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public bool CoversTemperature(double t)
    {
      // Both ends are inclusive, so adjacent segments both cover their shared boundary.
      return t >= this.Tmin && t <= this.Tmax;
    }

    #endregion

    #region IEnumerable<double> Members

    /// <summary>
    /// Order A1 to A7 is what the CK output formats write.
    /// </summary>
    IEnumerator<double> System.Collections.Generic.IEnumerable<double>.GetEnumerator()
    {
      yield return this.A1;
      yield return this.A2;
      yield return this.A3;
      yield return this.A4;
      yield return this.A5;
      yield return this.A6;
      yield return this.A7;
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      yield return this.A1;
      yield return this.A2;
      yield return this.A3;
      yield return this.A4;
      yield return this.A5;
      yield return this.A6;
      yield return this.A7;
    }

    #endregion

  }
}
