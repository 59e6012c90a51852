using System.Collections.Generic;
using System.Linq;

namespace Nature
{
    /// <summary>
    /// UnimixMixtureDefinition specifies the state and composition for the uniform mixture.
    /// </summary>
    /// <remarks>
    /// Defines uniform mixture at the particular state. For uniform mixture at the specified temperature and pressure mole fractions are equal.
    /// </remarks>
    public class UnimixMixtureDefinition : IMixtureDefinition
    {
        #region Fields

        readonly string[] m_speciesIDs;
        readonly double[] m_speciesX;

        #endregion //Fields

        /// <summary>
        /// Initializes a new instance of the <see cref="UnimixMixtureDefinition"/> class.
        /// </summary>
        /// <param name="speciesIDs">Identifiers of species for which to specify mole fractions.</param>
        /// <param name="temperature">The temperature.</param>
        /// <param name="pressure">The pressure.</param>
        public UnimixMixtureDefinition(IEnumerable<string> speciesIDs, Temperature temperature, Pressure pressure)
        {
            // ToArray takes a snapshot, so later changes to the source sequence do not alter the
            // IDs.
            m_speciesIDs = speciesIDs.ToArray();
            // This must follow the assignment above, because SpeciesIDs reads m_speciesIDs.
            // Example: 4 IDs give 0.25 each. An empty list gives no fractions, so the division
            // never runs. Duplicate IDs are not merged, and each one gets its own share.
            m_speciesX = m_speciesIDs.Select(id => (double)1.0 / SpeciesIDs.Length).ToArray();

            // Temperature and pressure are stored as given. They play no part in the fractions.
            this.Temperature = temperature;
            this.Pressure = pressure;
        } // UnimixMixtureDefinition()

        #region PROPERTIES

        /// <summary>
        /// Gets the composition as a collection of mole fractions for each species.
        /// </summary>
        public ReadOnlyArray<double> X { get { return m_speciesX; } }

        /// <summary>
        /// Gets the the collection of species identifiers that the defined composition applies to. 
        /// <remarks>
        /// The defined composition represent mole fractions for SpeciesIDs defined.
        /// </remarks>
        /// </summary>
        public ReadOnlyArray<string> SpeciesIDs { get { return m_speciesIDs; } }

        /// <summary>
        /// Gets the temperature.
        /// </summary>
        /// <value>The temperature of the mixture.</value>
        public Temperature Temperature { get; private set; }

        /// <summary>
        /// Gets the pressure.
        /// </summary>
        /// <value>
        /// The pressure of the mixture.
        /// </value>
        public Pressure Pressure { get; private set; }
        #endregion //PROPERTIES

    } // UnimixMixtureDefinition
}
