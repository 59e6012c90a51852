namespace Nature.Data
{
  /// <summary>
  /// All quantities are dimensionless, divided by R or RT, and are evaluated by Thermo7Range over
  /// the raw Ranges data.
  /// </summary>
  public class Thermo7 : IThermo7 
  {
    #region IThermo7 Members

    public ChemicalSpecies Species
    {
      get;
      internal set;
    }

    #endregion

    public Thermo7()
    {
    }

    public Thermo7(IThermo7 other)
    {
      this.CopyFrom(other);
    }

    /// <summary>
    /// Ranges is shared with the source rather than cloned; the Species link is not copied.
    /// </summary>
    public void CopyFrom(IThermo7 other)
    {
      this.SpeciesID = other.SpeciesID;
      this.Ranges = other.Ranges;
    }

    public void CopyTo(Thermo7 other)
    {
      other.SpeciesID = this.SpeciesID;
      other.Ranges = this.Ranges;
    }

    #region IThermo7 Members

    public string SpeciesID
    {
      get;
      internal set;
    }

    public ReadOnlyArray<Thermo7Range> Ranges
    {
      get;
      internal set;
    }

    /// <summary>
    /// Returns the reduced Cp (Cp/R) at the given temperature
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public double Cp(double t)
    {
      // Ranges must be assigned before any of these evaluators is called.
      return Thermo7Range.Cp(Ranges.Data, t);
    }

    /// <summary>
    /// Returns the reduced Cv (Cv/R) at the given temperature
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public double Cv(double t)
    {
      // For an ideal gas the reduced forms obey Cv = Cp − 1, U = H − 1, G = H − S and F = U − S,
      // which gives a quick consistency check.
      return Thermo7Range.Cv(Ranges.Data, t);
    }

    /// <summary>
    /// Returns the reduced enthalpy (H/RT) at the given temperature
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public double H(double t)
    {
      return Thermo7Range.H(Ranges.Data, t);
    }

    /// <summary>
    /// Returns the reduced internal energy (U/RT) at the given temperature
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public double U(double t)
    {
      return Thermo7Range.U(Ranges.Data, t);
    }

    /// <summary>
    /// Returns the reduced entropy (S/R) at the given temperature
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public double S(double t)
    {
      return Thermo7Range.S(Ranges.Data, t);
    }

    /// <summary>
    /// Returns the reduced Gibbs energy (G/RT) at the given temperature
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public double G(double t)
    {
      return Thermo7Range.G(Ranges.Data, t);
    }

    /// <summary>
    /// Returns the reduced Helmholz free energy (F/RT) at the given temperature
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public double F(double t)
    {
      return Thermo7Range.F(Ranges.Data, t);
    }

    #endregion
  }
}
