/*
 * Describes a chemical element by ID, name and molar mass, plus links to molecule amounts and
 * reactions that only code inside the same assembly can set.
 */
namespace Nature.Data
{
  using System.Diagnostics;

  [DebuggerDisplay("{ElementID}")]
  public class ChemicalElement : IChemicalElement
  {

    public ReadOnlyArray<AtomsPerMoleculeAmount> AtomsPerMoleculeAmounts
    {
      get;
      internal set;
    }

    public ReadOnlyArray<ChemicalReaction> Reactions
    {
      get;
      internal set;
    }

    public ChemicalElement()
    {
    }

    public ChemicalElement(IChemicalElement other)
    {
      CopyFrom(other);
    }

    /// <summary>
    /// Copies only the three scalar values; AtomsPerMoleculeAmounts and Reactions are left
    /// untouched, so a copy made through the constructor starts with no links.
    /// </summary>
    public void CopyFrom(IChemicalElement other)
    {
      this.ElementID = other.ElementID;
      this.ElementName = other.ElementName;
      this.ElementMolarMass = other.ElementMolarMass;
    }

    public void CopyTo(ChemicalElement other)
    {
      other.ElementID = this.ElementID;
      other.ElementName = this.ElementName;
      other.ElementMolarMass = this.ElementMolarMass;
    }

    #region IChemicalElement Members

    public string ElementID
    {
      get;
      internal set;
    }

    public string ElementName
    {
      get;
      internal set;
    }

    public double ElementMolarMass
    {
      get;
      internal set;
    }

    #endregion

  }
}
