namespace Nature.Data
{
	/// <summary>
	/// A representation of thermodynamic data in the NASA polynomial format.
	/// </summary>
	public class GenericThermo7: IThermo7
	{
		public string SpeciesID { get; set; }
		public ReadOnlyArray<Thermo7Range> Ranges { get; set; }
	}

}
