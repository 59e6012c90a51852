using System.ComponentModel.Composition;

namespace Nature.Data {
    /// <summary>
    /// One species and its factor; a reaction lists these through its Enhanced property.
    /// </summary>
    public interface IEnhanced {
        /// <summary>
        /// Имя вещества.
        /// </summary>
        string SpeciesID { get; }
        /// <summary>
        /// Коэффициент увеличения константы скорости для вещества.
        /// </summary>
        double Coefficient { get; }
    }
}
