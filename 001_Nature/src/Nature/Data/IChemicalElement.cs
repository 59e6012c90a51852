/*
 * Read-only chemical element record giving its identifier, name and molar mass as a double.
 */
namespace Nature.Data {
    public interface IChemicalElement {
        string ElementID { get; }
        string ElementName { get; }
        double ElementMolarMass { get; }
    }
}
