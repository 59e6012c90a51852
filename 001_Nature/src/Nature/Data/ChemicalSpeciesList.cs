namespace Nature.Data
{
  using System.Linq;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;

  /// <summary>
  /// Holds species IDs as a list snapshot taken at construction, so later changes to the source
  /// sequence do not show here.
  /// </summary>
  public class SpeciesListDefinition : ISpeciesListDefinition
  {
    private readonly List<string> m_speciesIDs;

    public SpeciesListDefinition(IEnumerable<string> speciesIDs)
    {
      m_speciesIDs = speciesIDs.ToList();
    }

    #region IChemicalList Members

    public IEnumerable<string> SpeciesIDs
    {
      get 
      {
        // Each read wraps the list in a new read-only view, so callers cannot add or remove IDs.
        return new ReadOnlyCollection<string>(m_speciesIDs);
      }
    }

    #endregion


  }
}
