/*
 * Records one species' part in a reaction: its ID, forward and reverse stoichiometric coefficients
 * and orders, plus a species link that only code inside the assembly can set.
 */
namespace Nature.Data
{
  using System.Diagnostics;

  [DebuggerDisplay("{SpeciesID}")]
  public class ChemicalReagent : IChemicalReagent
  {
    #region IChemicalReaction Members

    public ChemicalSpecies Species
    {
      get;
      internal set;
    }

    #endregion

    public ChemicalReagent()
    {
    }

    public ChemicalReagent(IChemicalReagent other)
    {
      this.CopyFrom(other);
    }

    /// <summary>
    /// Copies the ID, coefficients and orders but leaves Species untouched, so a copy made through
    /// the constructor has no species link.
    /// </summary>
    public void CopyFrom(IChemicalReagent other)
    {
      this.SpeciesID = other.SpeciesID;
      this.FwdCoefficient = other.FwdCoefficient;
      this.RevCoefficient = other.RevCoefficient;
      this.FwdOrder = other.FwdOrder;
      this.RevOrder = other.RevOrder;
    }

    public void CopyTo(ChemicalReagent other)
    {
      other.SpeciesID = this.SpeciesID;
      other.FwdCoefficient = this.FwdCoefficient;
      other.RevCoefficient = this.RevCoefficient;
      other.FwdOrder = this.FwdOrder;
      other.RevOrder = this.RevOrder;
    }

    #region IChemicalReagent Members

    public string SpeciesID
    {
      get;
      set;
    }

    /// <summary>
    /// A zero coefficient keeps the reagent off that side of ChemicalReaction's equation string,
    /// and RevCoefficient minus FwdCoefficient is its net production per act.
    /// </summary>
    public double FwdCoefficient
    {
      get;
      set;
    }

    public double RevCoefficient
    {
      get;
      set;
    }

    public double FwdOrder
    {
      get;
      set;
    }

    public double RevOrder
    {
      get;
      set;
    }

    #endregion

  }
}
