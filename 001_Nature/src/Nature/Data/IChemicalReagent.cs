using System.ComponentModel.Composition;

namespace Nature.Data {
    /// <summary>
    /// Coefficients and orders are kept apart for each direction, so a species' order may differ
    /// from its stoichiometric coefficient.
    /// </summary>
    public interface IChemicalReagent {
        /// <summary>
        /// Имя вещества.
        /// </summary>
        string SpeciesID { get; }
        /// <summary>
        /// Стехиометрический коэффициент в прямом направлении.
        /// </summary>
        double FwdCoefficient { get; }
        /// <summary>
        /// Стехиометрический коэффициент в обратном направлении.
        /// </summary>
        double RevCoefficient { get; }
        /// <summary>
        /// Порядок по веществу в прямом направлении.
        /// </summary>
        double FwdOrder { get; }
        /// <summary>
        /// Порядок по веществу в обратном направлении.
        /// </summary>
        double RevOrder { get; }
    }
}
