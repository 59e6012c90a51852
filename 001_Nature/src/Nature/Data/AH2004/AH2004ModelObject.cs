/*
 * Builds a chemistry model from mechanism resources. The constructor parses them into one list of
 * entities, and every Get override reads elements, species or reactions from that list. Species
 * and reactions are taken in ordinal order, so index k in every per-species array refers to the
 * same species. Masses are divided by 1000 on the way out. The thermo, transport, equilibrium and
 * kinetics factories wrap this object or its species data. Mixture definitions are resolved
 * against the same entities.
 */
namespace Nature.Data
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using Nature.Data.GMixMarkup;
  using Nature.Toolkit.GMix;

  /// <summary>
  /// The model of a CHEMKIN mechanism: the entities heap of its data bag with NASA-7 thermo,
  /// AH2004 molecular transport, Wilke mixture transport, equilibrium and kinetics.
  /// </summary>
  public class AH2004ModelObject : ModelObject
  {
    private readonly ModelSetupInfo m_setupInfo;
    private readonly List<object> m_entitiesHeap;
    private readonly ChemicalSpecies[] m_species;

    public AH2004ModelObject(ModelSetupInfo setupInfo, params Uri[] resourceUri)
    {
      m_setupInfo = setupInfo;
      // Materialized once into a list, so each later OfType query scans the same objects.
      m_entitiesHeap = new CkDataBag(resourceUri).ToEntitiesHeap(setupInfo).Cast<object>().ToList();
      // Ordering by Ordinal fixes the species index shared by GetSpeciesIDs,
      // GetSpeciesMolarMasses, GetSpelMatrix, the thermo potentials and GasKinParameters.
      m_species = m_entitiesHeap.OfType<ChemicalSpecies>().OrderBy(i => i.Ordinal).ToArray();
      GasKinParameters = m_species.Select(i => i.GasKinParameters).ToArray();
      // m_species and GasKinParameters are assigned before Initialize, so any override it calls
      // finds them set.
      Initialize();
      if (setupInfo.TabulateIdealGasThermodynamicPotentials)
        TabulateIdealGasThermodynamicPotentials(100.0, 10000.0, 0.001);
    }

    public ReadOnlyArray<GasKinParameters> GasKinParameters { get; private set; }

    protected override string[] GetElementIDs()
    {
      // Elements keep their order in the list. GetElementMolarMasses and the columns of
      // GetSpelMatrix follow the same order.
      return m_entitiesHeap.OfType<ChemicalElement>().Select(i => i.ElementID).ToArray();
    }

    protected override string[] GetSpeciesIDs()
    {
      return m_species.Select(i => i.SpeciesID).ToArray();
    }

    protected override string[] GetReactionIDs()
    {
      return m_entitiesHeap.OfType<ChemicalReaction>().OrderBy(i => i.Ordinal).Select(i => i.ToString()).ToArray();
    }

    protected override double[] GetElementMolarMasses()
    {
      // Division by 1000 rescales each mass, e.g. 15.999 becomes 0.015999.
      return m_entitiesHeap.OfType<ChemicalElement>().Select(i => i.ElementMolarMass / 1000.0).ToArray();
    }

    protected override double[] GetSpeciesMolarMasses()
    {
      return m_species.Select(i => i.SpeciesMolarMass / 1000.0).ToArray();
    }

    protected override double[][] GetSpelMatrix()
    {
      var elementIDs = GetElementIDs();
      // Entry [k][i] sums the atoms of element i over all entries of species k, so repeated
      // entries add up and an absent element gives 0. For example, H2O with elements H, O gives
      // {2, 1}.
      return m_species.Select(sp => elementIDs.Select(el => sp.AtomsPerMoleculeAmounts
        .Where(apm => apm.ElementID == el)
        .Sum(apm => apm.AtomsPerMolecule)).ToArray()).ToArray();
    }

    protected override IIdealGasSpeciesThermoPotentials GetIIdealGasSpeciesThermoPotentials()
    {
      return new Thermo7IdealGasSpeciesThermoPotentials(m_species.Select(i => i.Thermo7), SpeciesMolarMasses);
    }

    protected override IIdealGasSpeciesMolecularTransportProperties GetIdealGasSpeciesMolecularTransportProperties()
    {
      return new AH2004IdealGasSpeciesMolecularTransportProperties(this);
    }

    protected override IIdealGasMixtureMolecularTransportProperties GetIdealGasMixtureMolecularTransportProperties()
    {
      return new WilkeIdealGasMixtureMolecularTransportProperties();
    }

    protected override IChemicalEquilibriumCalculator GetIdealGasChemicalEquilibriumCalculator()
    {
      return new Nature.Toolkit.GEqu.IdealGasChemicalEquilibriumCalculator(this);
    }

    protected override IChemicalKinetics GetIdealGasChemicalKinetics()
    {
      // Reactions are passed in ordinal order, matching GetReactionIDs.
      IChemicalKinetics kinetics = new AH2004IdealGasChemicalKinetics(this, m_entitiesHeap.OfType<ChemicalReaction>().OrderBy(i => i.Ordinal));
      return m_setupInfo.TabulateIdealGasChemicalKineticsProperties ? new ChemicalKineticsTabulated(kinetics) : kinetics;
    }

    public override IEnumerable<IMixtureDefinition> ParseMixtureDefinition(string mixtureDefinition)
    {
      // Unspecified states default to 298.15 K and 1 atm. Only the composition objects whose
      // component is named "main", compared ignoring case, are returned.
      var expression = GMixExpression.Parse(AdaptMixtureDefinition(mixtureDefinition));
      var setupInfo = new MixSetupInfo { DefaultTemperature = new Temperature(298.15), DefaultPressure = new Pressure(1.0, PressureUnits.Atmosphere) };
      return
        from p in new MixProjectionCollection(expression, m_entitiesHeap, setupInfo)
        from c in p.CompositionObjects
        where 0 == StringComparer.InvariantCultureIgnoreCase.Compare(c.ComponentName, "main")
        select c;
    }
  }
}
