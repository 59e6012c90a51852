/*
 * Wraps an IdealGasMixture and exposes only getters for its scalar, array and matrix quantities,
 * so code handed this struct can read the mixture but has no member through which to change it.
 * Every property forwards straight to the wrapped mixture each time it is read and holds no cached
 * values of its own. Nothing here computes a quantity: all arithmetic, and any order in which the
 * mixture must be updated, belong to IdealGasMixture.
 */
namespace Nature
{
    /// <summary>
    /// A default(ReadOnlyIdealGasMixture) skips the constructor, so m_mixture keeps its type's
    /// default value.
    /// </summary>
    public struct ReadOnlyIdealGasMixture
    {
        /// <summary>
        /// This field is the only state; the constructor sets it and no member here reassigns it,
        /// so the view stays bound to the mixture it was built with.
        /// </summary>
        IdealGasMixture m_mixture;

        /// <summary>
        /// Model is forwarded as the mixture reports it; this wrapper puts no limit on what the
        /// returned ModelObject itself allows.
        /// </summary>
        public ModelObject Model { get { return m_mixture.Model; } }

        /// <summary>
        /// Stores the given mixture without any check; this is the only place the wrapped mixture
        /// is chosen.
        /// </summary>
        public ReadOnlyIdealGasMixture(IdealGasMixture mixture)
        {
            m_mixture = mixture;
        }

        /// <summary>
        /// The four int counts, like Model, carry no DebuggerStepThrough attribute, unlike every
        /// getter from Cp onward, so a debugger can still stop inside them.
        /// </summary>
        public int Nel { get { return m_mixture.Nel; } }

        public int Nsp { get { return m_mixture.Nsp; } }

        public int Nre { get { return m_mixture.Nre; } }

        public int NCRTDC { get { return m_mixture.NCRTDC; } }

        /// <summary>
        /// Scalar doubles are returned exactly as the mixture computes them; DebuggerStepThrough
        /// makes the debugger step over these one-line getters instead of stopping inside them.
        /// </summary>
        public double Cp { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.Cp; } }

        public double Cv { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.Cv; } }

        public double Diffusivity { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.Diffusivity; } }

        public double F { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.F; } }

        public double G { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.G; } }

        public double H { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.H; } }

        public double MassDensity { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.MassDensity; } }

        public double MolarCp { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.MolarCp; } }

        public double MolarCv { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.MolarCv; } }

        public double MolarDensity { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.MolarDensity; } }

        public double MolarF { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.MolarF; } }

        public double MolarG { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.MolarG; } }

        public double MolarH { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.MolarH; } }

        public double MolarMass { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.MolarMass; } }

        public double MolarS { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.MolarS; } }

        public double MolarU { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.MolarU; } }

        public double Pressure { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.Pressure; } }

        public double PressureAtmLog { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.PressureAtmLog; } }

        public double S { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.S; } }

        public double SpecificCp { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpecificCp; } }

        public double SpecificCv { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpecificCv; } }

        public double SpecificF { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpecificF; } }

        public double SpecificG { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpecificG; } }

        public double SpecificH { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpecificH; } }

        public double SpecificS { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpecificS; } }

        public double SpecificU { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpecificU; } }

        public double SpeedOfSound { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeedOfSound; } }

        public double Temperature { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.Temperature; } }

        public double TemperatureLog { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.TemperatureLog; } }

        public double ThermalConductivity { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.ThermalConductivity; } }

        public double U { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.U; } }

        public double Viscosity { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.Viscosity; } }

        /// <summary>
        /// From here to the end, each getter returns the mixture's ReadOnlyArray or ReadOnlyMatrix
        /// unchanged and carries MixtureProperty; none of the scalar getters above carry that
        /// attribute.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> ElementMassFractions { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.ElementMassFractions; } }

        [MixtureProperty]
        public ReadOnlyArray<double> ElementMoleFractions { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.ElementMoleFractions; } }

        [MixtureProperty]
        public ReadOnlyArray<double> ReactionForwardConstants { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.ReactionForwardConstants; } }

        [MixtureProperty]
        public ReadOnlyArray<double> ReactionForwardRates { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.ReactionForwardRates; } }

        [MixtureProperty]
        public ReadOnlyArray<double> ReactionNetRates { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.ReactionNetRates; } }

        [MixtureProperty]
        public ReadOnlyArray<double> ReactionReverseConstants { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.ReactionReverseConstants; } }

        [MixtureProperty]
        public ReadOnlyArray<double> ReactionReverseRates { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.ReactionReverseRates; } }

        [MixtureProperty]
        public ReadOnlyArray<double> ReactionTemperatureDependentCoefficients { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.ReactionTemperatureDependentCoefficients; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesChemicalCreationRates { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesChemicalCreationRates; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesChemicalDestructionRates { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesChemicalDestructionRates; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesChemicalNetProductionRates { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesChemicalNetProductionRates; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesCp { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesCp; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesCv { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesCv; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesF { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesF; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesG { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesG; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesH { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesH; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMassFractionChemicalNetProductionRates { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesMassFractionChemicalNetProductionRates; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMassFractions { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesMassFractions; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMolarConcentrations { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesMolarConcentrations; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMolarCp { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesMolarCp; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMolarCv { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesMolarCv; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMolarF { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesMolarF; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMolarG { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesMolarG; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMolarH { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesMolarH; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMolarS { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesMolarS; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMolarU { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesMolarU; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMoleFractions { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesMoleFractions; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMoleFractionsLog { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesMoleFractionsLog; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesS { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesS; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesSelfDiffusivities { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesSelfDiffusivities; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesSelfDiffusivitiesAtP0 { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesSelfDiffusivitiesAtP0; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesSpecificCp { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesSpecificCp; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesSpecificCv { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesSpecificCv; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesSpecificF { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesSpecificF; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesSpecificG { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesSpecificG; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesSpecificH { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesSpecificH; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesSpecificS { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesSpecificS; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesSpecificU { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesSpecificU; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesThermalConductivities { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesThermalConductivities; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesU { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesU; } }

        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesViscosities { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesViscosities; } }

        /// <summary>
        /// The last four getters return ReadOnlyMatrix rather than ReadOnlyArray, passed through as
        /// the mixture provides them.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyMatrix<double> SpeciesDiffusivities { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesDiffusivities; } }

        [MixtureProperty]
        public ReadOnlyMatrix<double> SpeciesDiffusivitiesAtP0 { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesDiffusivitiesAtP0; } }

        [MixtureProperty]
        public ReadOnlyMatrix<double> SpeciesThermalDiffusionRatios { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesThermalDiffusionRatios; } }

        /// <summary>
        /// This is the last forwarded member; the struct adds no methods or operators of its own.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyMatrix<double> SpeciesWilkeMatrix { [System.Diagnostics.DebuggerStepThrough] get { return m_mixture.SpeciesWilkeMatrix; } }

    }
}
