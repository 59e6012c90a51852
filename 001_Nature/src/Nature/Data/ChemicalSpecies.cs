using System.Diagnostics;
using System.Linq;

namespace Nature.Data
{
	[DebuggerDisplay( "{SpeciesID}" )]
	public class ChemicalSpecies: IChemicalSpecies
	{

		/// <summary>
		/// Position in the species list order; ToEntitiesHeap sorts species by it, so it is never
		/// negative there.
		/// </summary>
		public int Ordinal { get; internal set; }
		public ReadOnlyArray<AtomsPerMoleculeAmount> AtomsPerMoleculeAmounts { get; internal set; }
		public ReadOnlyArray<ChemicalReaction> Reactions { get; internal set; }

		public ChemicalSpecies()
		{}

		public ChemicalSpecies( IChemicalSpecies other )
		{
			CopyFrom( other );
		}

		/// <summary>
		/// Copies only the contract values; Ordinal, atom amounts and reactions are not copied and
		/// must be set by the caller, as ToEntitiesHeap does.
		/// </summary>
		public void CopyFrom( IChemicalSpecies other )
		{
			this.SpeciesID = other.SpeciesID;
			this.SpeciesMolarMass = other.SpeciesMolarMass;
			this.Thermo7 = other.Thermo7;
			this.GasKinParameters = other.GasKinParameters;
		}

		public void CopyTo( ChemicalSpecies other )
		{
			other.SpeciesID = this.SpeciesID;
			other.SpeciesMolarMass = this.SpeciesMolarMass;
			other.Thermo7 = this.Thermo7;
			other.GasKinParameters = this.GasKinParameters;
		}

		/// <summary>
		/// Gets or sets the species unique identifier --- it can be an author abbreviation or a mechanism-independent
		/// unique id, e.g. InChi or CAS number, if available. This ID is used to identify the species for other 
		/// instances in the data bag and to resolve chemical formulae from thermodynamic data and for reaction contract.
		/// </summary>
		public string SpeciesID { get; internal set; }
		/// <summary>
		/// Summarizes the molar weights of its elemental constituents [g/mol]
		/// </summary>
		public double SpeciesMolarMass { get; internal set; }
		public Thermo7 Thermo7 { get; internal set; }
		public GasKinParameters GasKinParameters { get; internal set; }
	}
}
