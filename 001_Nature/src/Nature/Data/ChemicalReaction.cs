/*
 * Models one reaction as a sequence of reagents with forward and reverse coefficients plus rate
 * parameter sets, and derives net production and an equation string from those reagents. Copying
 * assigns references, so copies share the same reagent sequence and parameter objects. Ordinal,
 * Elements, Species and SpeciesDependencies can only be set inside the assembly and are not
 * copied.
 */
namespace Nature.Data
{
  using System.Linq;
  using System.Text;
  using System.Collections.Generic;


  public class ChemicalReaction : IChemicalReaction
  {

    public int Ordinal
    {
      get;
      internal set;
    }

    public ReadOnlyArray<ChemicalElement> Elements
    {
      get;
      internal set;
    }

    public ReadOnlyArray<ChemicalSpecies> Species
    {
      get;
      internal set;
    }

    public ReadOnlyArray<ChemicalSpecies> SpeciesDependencies
    {
      get;
      internal set;
    }

    public double MolesPerActProduction
    {
      get
      {
        // Sums reverse minus forward coefficient over every reagent: for H2 + 0.5 O2 => H2O the
        // terms are -1, -0.5 and +1, giving -0.5. Reagents must not be null.
        return this.Reagents.Sum(r => r.RevCoefficient - r.FwdCoefficient);
      }
    }

    /// <summary>
    /// Gets the net amount of a species produced (or consumed, 
    ///  it the amount is negative) by this chemical reaction per reaction act
    /// </summary>
    /// <param name="speciesID"></param>
    /// <returns></returns>
    public double SpeciesProductionPerAct(string speciesID)
    {
      // A species listed more than once is summed across its entries, and an ID not in the
      // reaction yields zero.
      return this.Reagents.Where(i => i.SpeciesID == speciesID).Sum(i => i.RevCoefficient - i.FwdCoefficient);
    }

    /// <summary>
    /// Gets a string representing the equation of the reaction
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      var result = new StringBuilder();

      var count = 0;
      // Left side: reagents with a positive forward coefficient, joined by '+' after the first,
      // with a coefficient of 1 left out, e.g. "2H2+O2".
      foreach (var reagent in this.Reagents.Where(i => i.FwdCoefficient > 0))
      {
        result.AppendFormat("{0}{1}{2}", // +nO2  
            count++ > 0 ? "+" : string.Empty,
            reagent.FwdCoefficient != 1 ? reagent.FwdCoefficient.ToString() : string.Empty,
            reagent.SpeciesID);
      }

      // The third body is appended to both sides, giving for example "A+B(+M)<=>AB(+M)".
      if (this.ThirdBodyID != null)
        result.AppendFormat("(+{0})", ThirdBodyID);

      result.Append(this.IsReversible ? "<=>" : "=>");

      count = 0;
      // Right side uses reverse coefficients the same way; a reagent with both coefficients
      // positive appears on both sides.
      foreach (var reagent in this.Reagents.Where(i => i.RevCoefficient > 0))
      {
        result.AppendFormat("{0}{1}{2}",
            count++ > 0 ? "+" : string.Empty,
            reagent.RevCoefficient != 1 ? reagent.RevCoefficient.ToString() : string.Empty,
            reagent.SpeciesID);
      }

      if (this.ThirdBodyID != null)
        result.AppendFormat("(+{0})", ThirdBodyID);

      return result.ToString();
    }

    public ChemicalReaction()
    {
    }

	public ChemicalReaction(IChemicalReaction other)
    {
      this.CopyFrom(other);
    }

    public void CopyFrom(IChemicalReaction other)
    {
      this.IsReversible = other.IsReversible;
      this.ThirdBodyID = other.ThirdBodyID;
      // Reagents, Enhanced and the parameter objects are shared by reference, not duplicated, so a
      // change made through one reaction shows in the other.
      this.Reagents = other.Reagents;
      this.Enhanced = other.Enhanced;
      this.Fwd = other.Fwd;
      this.Rev = other.Rev;
      this.Low = other.Low;
      this.Troe = other.Troe;
      this.Sri = other.Sri;
    }

    public void CopyTo(ChemicalReaction other)
    {
      other.IsReversible = this.IsReversible;
      other.ThirdBodyID = this.ThirdBodyID;
      other.Reagents = this.Reagents;
      other.Enhanced = this.Enhanced;
      other.Fwd = this.Fwd;
      other.Rev = this.Rev;
      other.Low = this.Low;
      other.Troe = this.Troe;
      other.Sri = this.Sri;
    }

    public bool IsReversible
    {
      get;
      set;
    }

    public string ThirdBodyID
    {
      get;
      set;
    }

    public IEnumerable<ChemicalReagent> Reagents
    {
      get;
      set;
    }

    public IEnumerable<Enhanced> Enhanced
    {
      get;
      set;
    }

    public ArrheniusParameters Fwd
    {
      get;
      set;
    }

    public ArrheniusParameters Rev
    {
      get;
      set;
    }

    public ArrheniusParameters Low
    {
      get;
      set;
    }

    public TroeParameters Troe
    {
      get;
      set;
    }

    public SriParameters Sri
    {
      get;
      set;
    }
  }
}
