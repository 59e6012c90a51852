/*
 * Pairs a species ID with a coefficient, the item type of ChemicalReaction.Enhanced, plus a
 * species link only code inside the assembly can set; copying moves the ID and coefficient but not
 * the link.
 */
namespace Nature.Data
{
  using System.Diagnostics;

  [DebuggerDisplay("{SpeciesID} {Coefficient}")]
  public class Enhanced : IEnhanced
  {

    public ChemicalSpecies Species
    {
      get;
      internal set;
    }

    public Enhanced()
    {
    }

    public Enhanced(IEnhanced other)
    {
      CopyFrom(other);
    }

    public void CopyFrom(IEnhanced other)
    {
      this.SpeciesID = other.SpeciesID;
      this.Coefficient = other.Coefficient;
    }

    public void CopyTo(Enhanced other)
    {
      other.SpeciesID = this.SpeciesID;
      other.Coefficient = this.Coefficient;
    }

    public string SpeciesID
    {
      get;
      set;
    }

    public double Coefficient
    {
      get;
      set;
    }
  }
}
