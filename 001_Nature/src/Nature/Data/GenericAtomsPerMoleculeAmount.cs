/*
 * Settable IAtomsPerMoleculeAmount contract; DataBag copies it into AtomsPerMoleculeAmount.
 */
namespace Nature.Data
{
	public class GenericAtomsPerMoleculeAmount: IAtomsPerMoleculeAmount
	{
		public string SpeciesID { get; set; }
		public string ElementID { get; set; }
		public double AtomsPerMolecule { get; set; }
	}
}
