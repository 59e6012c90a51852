/*
 * Records how many atoms of one element a molecule of one species holds. DataBag.ToEntitiesHeap
 * builds one from each contract through the copy constructor and later sets Element and Species
 * after grouping.
 */
using System.Diagnostics;

namespace Nature.Data
{
	[DebuggerDisplay( "{AtomsPerMolecule} atoms of {ElementID} in {SpeciesID}" )]
	public class AtomsPerMoleculeAmount: IAtomsPerMoleculeAmount
	{
		public ChemicalElement Element { get; internal set; }
		public ChemicalSpecies Species { get; internal set; }

		public AtomsPerMoleculeAmount()
		{}

		public AtomsPerMoleculeAmount( IAtomsPerMoleculeAmount other )
		{
			CopyFrom( other );
		}

		/// <summary>
		/// Copies only the two IDs and the count. Element and Species links are not copied, so a
		/// copy starts unlinked.
		/// </summary>
		public void CopyFrom( IAtomsPerMoleculeAmount other )
		{
			this.SpeciesID = other.SpeciesID;
			this.ElementID = other.ElementID;
			this.AtomsPerMolecule = other.AtomsPerMolecule;
		}

		public void CopyTo( AtomsPerMoleculeAmount other )
		{
			other.SpeciesID = this.SpeciesID;
			other.ElementID = this.ElementID;
			other.AtomsPerMolecule = this.AtomsPerMolecule;
		}

		public string SpeciesID { get; internal set; }

		public string ElementID { get; internal set; }

		public double AtomsPerMolecule { get; internal set; }
	}

}
