/*
 * Holds the state of an ideal-gas mixture (temperature, pressure, molar density and species
 * composition) and derives every other property from it on demand. Each derived value sits in a
 * holder with an UpToDate flag. Its public getter runs the matching calc_ method only when that
 * flag is clear, and those methods read other getters, so one request can pull in a chain of
 * dependent values. The Update, UpdateTP/TPX/TPY and Increment methods change the base state and
 * call DropState, which clears exactly the flags that depend on what changed; the new base values
 * are written after that call. Species thermodynamics, transport, kinetics and equilibrium come
 * from objects reached through Model, and the temperature solvers for energy, entropy and shock
 * constraints are built when first needed and then reused.
 */
using Nature.Toolkit;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Nature {
    /// <summary>
    ///     Represents a mixture of multiple ideal gas species.
    /// </summary>
    /// <seealso cref="ModelObject.CreateIdealGasMixture(IMixtureDefinition)"/>.
    public class IdealGasMixture
        : IMixtureDefinition,
            ICloneable,
            IIdealGasMixture {

        #region Fields
        /// <summary>
        ///     Holds a reference to the <see cref="ModelObject"/> instance associated with this state.
        /// </summary>
        public readonly ModelObject Model;

        /// <summary>
        ///     Universal gas constant.
        /// </summary>
        private const double R_u = Numerics.ThermodynamicsConstants.UniversalGasConstant;
        /// <summary>
        ///     One standard atmosphere in Pa.
        /// </summary>
        private const double OneAtmosphere = 101325d;

        /// <summary>
        /// Caches NCRTDC. It stays null until the first read of that property fills it from the
        /// kinetics object; after that the value is returned without taking the lock.
        /// </summary>
        private int? m_ncrtdc;

        #region Backing Fields
        /// <summary>
        /// Each array holder pairs a buffer with an UpToDate flag. The buffer is allocated once in
        /// the constructor, so its length stays tied to the Nel, Nsp or Nre read at that point. The
        /// getters further down fill the buffer in place through a calc_ method when the flag is
        /// clear, and DropState clears the flags when the base state changes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_elementMassFractions;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_elementMoleFractions;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesMassFractions;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesMoleFractions;
        /// <summary>
        /// Natural logs of the species mole fractions, offset by a tiny floor so that an absent
        /// species still gives a finite value. The entropy, Gibbs and Helmholtz sums read this
        /// array.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesMoleFractionsLog;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesMolarConcentrations;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesCp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesSpecificCp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesMolarCp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesCv;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesSpecificCv;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesMolarCv;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesH;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesSpecificH;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesMolarH;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesU;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesSpecificU;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesMolarU;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesSpecificS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesMolarS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesG;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesSpecificG;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesMolarG;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesSpecificF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesMolarF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesViscosities;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesThermalConductivities;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesSelfDiffusivities;
        /// <summary>
        /// Same as the field above, but evaluated at one standard atmosphere instead of the current
        /// pressure. For that reason DropState's pressure group leaves it cached, while the
        /// temperature group clears it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesSelfDiffusivitiesAtP0;
        /// <summary>
        /// Sized by NCRTDC rather than Nre, because the kinetics object decides how many
        /// temperature-dependent coefficients it needs.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_reactionTemperatureDependentCoefficients;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_reactionForwardConstants;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_reactionReverseConstants;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_reactionForwardRates;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_reactionReverseRates;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_reactionNetRates;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesChemicalCreationRates;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesChemicalDestructionRates;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesChemicalNetProductionRates;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleArrayHolder m_speciesMassFractionChemicalNetProductionRates;
        /// <summary>
        /// Matrix holders follow the same flag-and-buffer pattern as the array holders. The length
        /// of each row is set by the lambda passed in the constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleMatrixHolder m_speciesDiffusivities;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleMatrixHolder m_speciesDiffusivitiesAtP0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleMatrixHolder m_speciesThermalDiffusionRatios;
        /// <summary>
        /// Full Nsp by Nsp matrix of Wilke binary coefficients. It is rebuilt from the species
        /// viscosities and the model's two precomputed Wilke tables.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DoubleMatrixHolder m_speciesWilkeMatrix;

        // Solvers
        [NonSerialized] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IdealGasPotentialConservationLawSolver m_yuTemperatureSolver;
        /// <summary>
        /// Each solver in this group is created on first use by the update method that needs it,
        /// and is kept for later calls. NonSerialized leaves them out of serialized state, so after
        /// deserialization they are null and get rebuilt the same way.
        /// </summary>
        [NonSerialized] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IdealGasPotentialConservationLawSolver m_yhTemperatureSolver;
        [NonSerialized] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IdealGasPotentialConservationLawSolver m_xuTemperatureSolver;
        [NonSerialized] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IdealGasPotentialConservationLawSolver m_xhTemperatureSolver;
        [NonSerialized] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IdealGasMolarEntropyConservationLawTemperatureSolver m_molarEntropyConservationLawTemperatureSolver;
        [NonSerialized] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IdealGasMolarEntropyConservationLawPressureCalculator m_molarEntropyConservationLawPressureCalculator;
        [NonSerialized] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IdealGasIsentropicCompressionTemperatureSolver m_isentropicCompressionTemperatureSolver;
        /// <summary>
        /// A single shock solver is shared by every shock path: compression ratio, Mach number,
        /// target temperature and target pressure. Each path reconfigures it with its own target
        /// before solving.
        /// </summary>
        [NonSerialized] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ShockWaveSoneSolver m_shockWaveSoneSolver;
        #endregion
        #region Event Handlers
        /// <summary>
        /// Called only from the NCRTDC getter while its lock is held. It stores the kinetics
        /// object's Ntd so that later reads skip this call.
        /// </summary>
        private void OnNCRTDCRequested() => m_ncrtdc = Model.IdealGasChemicalKinetics.Ntd;
        /// <summary>
        /// Forward and reverse rates of progress come from the kinetics object, which is given this
        /// mixture and the holder's own buffer to fill.
        /// </summary>
        private void calc_reactionForwardRates(double[] fwd) => Model.IdealGasChemicalKinetics.CalcReactionForwardRates(this, fwd);
        private void calc_reactionReverseRates(double[] rev) => Model.IdealGasChemicalKinetics.CalcReactionReverseRates(this, rev);
        /// <summary>
        /// The net rate of progress of each reaction is forward minus reverse. Both arrays are read
        /// through their public getters, so a stale forward or reverse array is refreshed first.
        /// Example: forward 3.0 and reverse 1.2 give 1.8, and equal rates give 0.
        /// </summary>
        private void calc_reactionNetRates(double[] rrates)
        {
            double[] fwd = ReactionForwardRates.Data, rev = ReactionReverseRates.Data;
            for (int r = 0; r < this.Nre; r++)
                rrates[r] = fwd[r] - rev[r];
        }
        /// <summary>
        /// Net production of each species is creation minus destruction, each taken from its lazily
        /// refreshed getter. A species that is only consumed ends up with a negative value.
        /// </summary>
        private void calc_speciesChemicalNetProductionRates(double[] spNetProductionRates)
        {
            double[] creation = SpeciesChemicalCreationRates.Data, destruction = SpeciesChemicalDestructionRates.Data;
            for (int i = 0; i < this.Nsp; i++)
                spNetProductionRates[i] = creation[i] - destruction[i];
        }
        /// <summary>
        /// Temperature-dependent coefficients, forward and reverse constants, and species creation
        /// and destruction rates are all delegated to the kinetics object. It receives this mixture
        /// and the target buffer.
        /// </summary>
        private void calc_reactionTemperatureDependentCoefficients(double[] tdep) => Model.IdealGasChemicalKinetics.CalcReactionExplicitTemperatureDependencies(this, tdep);
        private void calc_reactionForwardConstants(double[] forwardReactionConstants) => Model.IdealGasChemicalKinetics.CalcReactionForwardConstants(this, forwardReactionConstants);
        private void calc_reactionReverseConstants(double[] reverseReactionConstants) => Model.IdealGasChemicalKinetics.CalcReactionReverseConstants(this, reverseReactionConstants);
        private void calc_speciesChemicalCreationRates(double[] speciesCreationRates) => Model.IdealGasChemicalKinetics.CalcSpeciesCreationRates(this, speciesCreationRates);
        private void calc_speciesChemicalDestructionRates(double[] speciesDestructionRates) => Model.IdealGasChemicalKinetics.CalcSpeciesDestructionRates(this, speciesDestructionRates);
        /// <summary>
        /// Converts molar net production into a mass-fraction rate: omega_k times the species molar
        /// mass, divided by mass density. Example: omega 0.1, molar mass 18 and density 1.2 give
        /// 0.1 * 18 / 1.2 = 1.5. MassDensity is read once before the loop; a zero density would
        /// turn every entry into an infinity or NaN.
        /// </summary>
        private void calc_speciesMassFractionChemicalNetProductionRates(double[] yw)
        {
            var spNetProductionRates = SpeciesChemicalNetProductionRates.Data;
            var molarMasses = this.Model.SpeciesMolarMasses;
            var rho = MassDensity;
            for (int sp = 0; sp < Nsp; sp++)
                yw[sp] = (spNetProductionRates[sp] * molarMasses[sp]) / rho;
        }
        /// <summary>
        /// The species transport arrays read the raw temperature field and bypass the Temperature
        /// getter, so they rely on an update method having written the temperature. Viscosities and
        /// conductivities take temperature alone.
        /// </summary>
        private void calc_speciesViscosities(double[] vk) => Model.IdealGasSpeciesMolecularTransportProperties.CalcSpeciesIdealGasViscosities(m_temperature.Value, vk);
        private void calc_speciesThermalConductivities(double[] lk) => Model.IdealGasSpeciesMolecularTransportProperties.CalcSpeciesIdealGasThermalConductivities(m_temperature.Value, lk);
        /// <summary>
        /// The one-atmosphere variant passes the fixed OneAtmosphere constant instead of the
        /// current pressure, so its result changes only with temperature.
        /// </summary>
        private void calc_speciesSelfDiffusivitiesAtOneAtmosphere(double[] dkk) => Model.IdealGasSpeciesMolecularTransportProperties.CalcSpeciesIdealGasSelfDiffusivities(m_temperature.Value, OneAtmosphere, dkk);
        /// <summary>
        /// Self-diffusivities at the current state pass both raw fields, which is why the pressure
        /// group in DropState clears this array.
        /// </summary>
        private void calc_speciesSelfDiffusivities(double[] dkk) => Model.IdealGasSpeciesMolecularTransportProperties.CalcSpeciesIdealGasSelfDiffusivities(m_temperature.Value, m_pressure.Value, dkk);
        /// <summary>
        /// Fills every cell of the square Wilke matrix. The diagonal is 1. Each off-diagonal cell
        /// is (1 + sqrt(mu_i / mu_j) * W1[i][j])^2 / W2[i][j], with viscosities from
        /// SpeciesViscosities and W1 and W2 from the model. Example: mu_i = 2, mu_j = 0.5 and W1 =
        /// 0.5 give sqrt(4) = 2 and num = 1 + 2 * 0.5 = 2, so the cell is 4 / W2. The formula is
        /// not symmetric, so cell (i, j) generally differs from cell (j, i).
        /// </summary>
        private void calc_wilkeBinaryCoefficients(double[][] wilke)
        {
            var x = SpeciesMoleFractions.Data;
            var m = SpeciesViscosities.Data;
            var W1 = Model.WilkeGroup1.Data;
            var W2 = Model.WilkeGroup2.Data;
            for (int i = 0; i < Nsp; i++)
            {
                // Row references for the output and both model tables are fetched once per row, so
                // the inner loop indexes a single jagged level.
                var wi = wilke[i];
                var w1i = W1[i];
                var w2i = W2[i];
                for (int j = 0; j < Nsp; j++)
                {
                    // Self-interaction is set to exactly 1 rather than evaluated, so the W1 and W2
                    // diagonal entries are never read.
                    if (i == j)
                    {
                        wi[j] = 1;
                    }
                    else
                    {
                        double num = 1 + Math.Sqrt(m[i] / m[j]) * w1i[j];
                        wi[j] = num * num / w2i[j];
                    }
                }
            }
        }
        /// <summary>
        /// Binary diffusivities at the current temperature and pressure, binary diffusivities at
        /// one atmosphere, and thermal diffusion ratios that take temperature only. Each is written
        /// into the matrix rows sized in the constructor.
        /// </summary>
        private void calc_speciesDiffusivities(double[][] djk) => Model.IdealGasSpeciesMolecularTransportProperties.CalcSpeciesIdealGasDiffusivities(m_temperature.Value, m_pressure.Value, djk);
        private void calc_speciesDiffusivitiesAtOneAtmosphere(double[][] djk) => Model.IdealGasSpeciesMolecularTransportProperties.CalcSpeciesIdealGasDiffusivities(m_temperature.Value, OneAtmosphere, djk);
        private void calc_speciesThermalDiffusionRatios(double[][] taujk) => Model.IdealGasSpeciesMolecularTransportProperties.CalcSpeciesIdealGasThermoDiffusivities(m_temperature.Value, taujk);
        /// <summary>
        /// Mixture viscosity, conductivity and averaged diffusivity are computed by the mixture
        /// transport object from this whole mixture, so a request can cascade into any of the
        /// species transport arrays.
        /// </summary>
        private double calc_mixtureViscosity() => Model.IdealGasMixtureMolecularTransportProperties.CalcMixtureIdealGasViscosity(this);
        private double calc_mixtureThermalConductivity() => Model.IdealGasMixtureMolecularTransportProperties.CalcMixtureIdealGasThermalConductivity(this);
        private double calc_mixtureSelfDiffusivity() => Model.IdealGasMixtureMolecularTransportProperties.CalcMixtureIdealGasDiffusivity(this);
        #endregion
        #endregion
        #region Backing Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_temperature;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_temperatureLog;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_pressure;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_pressureAtmLog;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_molarDensity;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_massDensity;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_molarMass;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_cp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_specificCp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_molarCp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_cv;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_specificCv;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_molarCv;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_h;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_specificH;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_molarH;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_u;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_specificU;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_molarU;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_s;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_specificS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_molarS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_g;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_specificG;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_molarG;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_f;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_specificF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_molarF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_speedOfSound;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_viscosity;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_thermalConductivity;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueHolder m_diffusivity;
        #endregion

        #region Constructor
        /// <summary>
        /// Copies the element, species and reaction counts from the model before any buffer is
        /// sized. Model must be assigned first, because NCRTDC (which sizes the
        /// temperature-coefficient buffer) calls into Model's kinetics object. Only temperature,
        /// pressure and mole fractions are written here, so molar density and every other quantity
        /// are left to be derived on their first read.
        /// </summary>
        internal IdealGasMixture(ModelObject model, IMixtureDefinition mixtureDefinition)
        {
            this.Model = model;
            // Nel, Nsp and Nre are fixed for the life of the object; every loop in this class runs
            // to these counts.
            this.Nel = model.Nel;
            this.Nsp = model.Nsp;
            this.Nre = model.Nre;
            this.m_elementMassFractions = new DoubleArrayHolder(this.Nel);
            this.m_elementMoleFractions = new DoubleArrayHolder(this.Nel);
            this.m_reactionForwardConstants = new DoubleArrayHolder(this.Nre);
            this.m_reactionForwardRates = new DoubleArrayHolder(this.Nre);
            this.m_reactionNetRates = new DoubleArrayHolder(this.Nre);
            this.m_reactionReverseConstants = new DoubleArrayHolder(this.Nre);
            this.m_reactionReverseRates = new DoubleArrayHolder(this.Nre);
            // This is the first read of NCRTDC, so m_ncrtdc gets filled here.
            this.m_reactionTemperatureDependentCoefficients = new DoubleArrayHolder(this.NCRTDC);
            this.m_speciesChemicalCreationRates = new DoubleArrayHolder(this.Nsp);
            this.m_speciesChemicalDestructionRates = new DoubleArrayHolder(this.Nsp);
            this.m_speciesChemicalNetProductionRates = new DoubleArrayHolder(this.Nsp);
            this.m_speciesCp = new DoubleArrayHolder(this.Nsp);
            this.m_speciesCv = new DoubleArrayHolder(this.Nsp);
            this.m_speciesF = new DoubleArrayHolder(this.Nsp);
            this.m_speciesG = new DoubleArrayHolder(this.Nsp);
            this.m_speciesH = new DoubleArrayHolder(this.Nsp);
            this.m_speciesMassFractionChemicalNetProductionRates = new DoubleArrayHolder(this.Nsp);
            this.m_speciesMassFractions = new DoubleArrayHolder(this.Nsp);
            this.m_speciesMolarConcentrations = new DoubleArrayHolder(this.Nsp);
            this.m_speciesMolarCp = new DoubleArrayHolder(this.Nsp);
            this.m_speciesMolarCv = new DoubleArrayHolder(this.Nsp);
            this.m_speciesMolarF = new DoubleArrayHolder(this.Nsp);
            this.m_speciesMolarG = new DoubleArrayHolder(this.Nsp);
            this.m_speciesMolarH = new DoubleArrayHolder(this.Nsp);
            this.m_speciesMolarS = new DoubleArrayHolder(this.Nsp);
            this.m_speciesMolarU = new DoubleArrayHolder(this.Nsp);
            this.m_speciesMoleFractions = new DoubleArrayHolder(this.Nsp);
            this.m_speciesMoleFractionsLog = new DoubleArrayHolder(this.Nsp);
            this.m_speciesS = new DoubleArrayHolder(this.Nsp);
            this.m_speciesSelfDiffusivities = new DoubleArrayHolder(this.Nsp);
            this.m_speciesSelfDiffusivitiesAtP0 = new DoubleArrayHolder(this.Nsp);
            this.m_speciesSpecificCp = new DoubleArrayHolder(this.Nsp);
            this.m_speciesSpecificCv = new DoubleArrayHolder(this.Nsp);
            this.m_speciesSpecificF = new DoubleArrayHolder(this.Nsp);
            this.m_speciesSpecificG = new DoubleArrayHolder(this.Nsp);
            this.m_speciesSpecificH = new DoubleArrayHolder(this.Nsp);
            this.m_speciesSpecificS = new DoubleArrayHolder(this.Nsp);
            this.m_speciesSpecificU = new DoubleArrayHolder(this.Nsp);
            this.m_speciesThermalConductivities = new DoubleArrayHolder(this.Nsp);
            this.m_speciesU = new DoubleArrayHolder(this.Nsp);
            this.m_speciesViscosities = new DoubleArrayHolder(this.Nsp);
            // For the three diffusion matrices the lambda gives row i a length of i + 1, so row 0
            // holds 1 entry and the last row holds Nsp. The Wilke matrix gets Nsp entries in every
            // row, because its fill loop writes all Nsp columns.
            this.m_speciesDiffusivities = new DoubleMatrixHolder(this.Nsp, (i) => (i + 1));
            this.m_speciesDiffusivitiesAtP0 = new DoubleMatrixHolder(this.Nsp, (i) => (i + 1));
            this.m_speciesThermalDiffusionRatios = new DoubleMatrixHolder(this.Nsp, (i) => (i + 1));
            this.m_speciesWilkeMatrix = new DoubleMatrixHolder(this.Nsp, (i) => this.Nsp);
            // Defaults
            this.m_temperature.Value = mixtureDefinition.Temperature.ToDouble();
            // The definition's temperature and pressure become the base state. Their unit types
            // are reduced to doubles.
            this.m_pressure.Value = mixtureDefinition.Pressure.ToDouble();
            // Mole fractions are mapped from the definition's species order to the model's order
            // through GetSpeciesIndex, which returns -1 for an ID the model does not know.
            this.m_speciesMoleFractions.Assign(mixtureDefinition.X.Data, (i) => model.GetSpeciesIndex(mixtureDefinition.SpeciesIDs[i], -1), 0);
        }
        #endregion
        #region Utilities
        /// <summary>
        /// Flag set naming which part of the base state changed. Values are combined with bitwise
        /// or, as in the pressure and full-definition updates, and DropState tests them with
        /// HasFlag.
        /// </summary>
        [Flags]
        private enum StateChangeCategory
        {
            None = 0,
            Temperature = 0x01 << 0,
            Pressure = 0x01 << 1,
            Density = 0x01 << 2,
            Composition = 0x01 << 3
        }
        
        /// <summary>
        /// Marks cached values stale according to what changed. The five base quantities
        /// (temperature, pressure, both densities and the log of pressure) are always cleared, so
        /// every caller must write its new base values after this call, never before it. Each flag
        /// then clears its own group; a value listed in several groups is cleared once any of those
        /// flags is set.
        /// </summary>
        private void DropState(StateChangeCategory category)
        {
            this.m_massDensity.UpToDate = false;
            this.m_molarDensity.UpToDate = false;
            this.m_pressure.UpToDate = false;
            this.m_pressureAtmLog.UpToDate = false;
            this.m_temperature.UpToDate = false;
            // Temperature change: per-species thermodynamic, transport and kinetic arrays all take
            // temperature, so they go stale along with every mixture average. Molar mass and the
            // element and species fractions are kept.
            if (category.HasFlag(StateChangeCategory.Temperature))
            {
                this.m_cp.UpToDate = false;
                this.m_cv.UpToDate = false;
                this.m_diffusivity.UpToDate = false;
                this.m_f.UpToDate = false;
                this.m_g.UpToDate = false;
                this.m_h.UpToDate = false;
                this.m_molarCp.UpToDate = false;
                this.m_molarCv.UpToDate = false;
                this.m_molarF.UpToDate = false;
                this.m_molarG.UpToDate = false;
                this.m_molarH.UpToDate = false;
                this.m_molarS.UpToDate = false;
                this.m_molarU.UpToDate = false;
                this.m_reactionForwardConstants.UpToDate = false;
                this.m_reactionForwardRates.UpToDate = false;
                this.m_reactionNetRates.UpToDate = false;
                this.m_reactionReverseConstants.UpToDate = false;
                this.m_reactionReverseRates.UpToDate = false;
                this.m_reactionTemperatureDependentCoefficients.UpToDate = false;
                this.m_s.UpToDate = false;
                this.m_speciesChemicalCreationRates.UpToDate = false;
                this.m_speciesChemicalDestructionRates.UpToDate = false;
                this.m_speciesChemicalNetProductionRates.UpToDate = false;
                this.m_speciesCp.UpToDate = false;
                this.m_speciesCv.UpToDate = false;
                this.m_speciesDiffusivities.UpToDate = false;
                this.m_speciesDiffusivitiesAtP0.UpToDate = false;
                this.m_speciesF.UpToDate = false;
                this.m_speciesG.UpToDate = false;
                this.m_speciesH.UpToDate = false;
                this.m_speciesMassFractionChemicalNetProductionRates.UpToDate = false;
                this.m_speciesMolarConcentrations.UpToDate = false;
                this.m_speciesMolarCp.UpToDate = false;
                this.m_speciesMolarCv.UpToDate = false;
                this.m_speciesMolarF.UpToDate = false;
                this.m_speciesMolarG.UpToDate = false;
                this.m_speciesMolarH.UpToDate = false;
                this.m_speciesMolarS.UpToDate = false;
                this.m_speciesMolarU.UpToDate = false;
                this.m_speciesS.UpToDate = false;
                this.m_speciesSelfDiffusivities.UpToDate = false;
                this.m_speciesSelfDiffusivitiesAtP0.UpToDate = false;
                this.m_speciesSpecificCp.UpToDate = false;
                this.m_speciesSpecificCv.UpToDate = false;
                this.m_speciesSpecificF.UpToDate = false;
                this.m_speciesSpecificG.UpToDate = false;
                this.m_speciesSpecificH.UpToDate = false;
                this.m_speciesSpecificS.UpToDate = false;
                this.m_speciesSpecificU.UpToDate = false;
                this.m_speciesThermalConductivities.UpToDate = false;
                this.m_speciesThermalDiffusionRatios.UpToDate = false;
                this.m_speciesU.UpToDate = false;
                this.m_speciesViscosities.UpToDate = false;
                this.m_speciesWilkeMatrix.UpToDate = false;
                this.m_specificCp.UpToDate = false;
                this.m_specificCv.UpToDate = false;
                this.m_specificF.UpToDate = false;
                this.m_specificG.UpToDate = false;
                this.m_specificH.UpToDate = false;
                this.m_specificS.UpToDate = false;
                this.m_specificU.UpToDate = false;
                this.m_speedOfSound.UpToDate = false;
                this.m_temperatureLog.UpToDate = false;
                this.m_thermalConductivity.UpToDate = false;
                this.m_u.UpToDate = false;
                this.m_viscosity.UpToDate = false;
            }
            // Pressure change: enthalpy, internal energy, heat capacities and viscosity stay
            // cached, because their ideal-gas sums have no pressure term. Entropy-like values
            // carry ln(P/P0), concentrations scale with P, and pressure-dependent diffusivities
            // and rates must be rebuilt.
            if (category.HasFlag(StateChangeCategory.Pressure))
            {
                this.m_diffusivity.UpToDate = false;
                this.m_f.UpToDate = false;
                this.m_g.UpToDate = false;
                this.m_molarF.UpToDate = false;
                this.m_molarG.UpToDate = false;
                this.m_molarS.UpToDate = false;
                this.m_reactionForwardConstants.UpToDate = false;
                this.m_reactionForwardRates.UpToDate = false;
                this.m_reactionNetRates.UpToDate = false;
                this.m_reactionReverseConstants.UpToDate = false;
                this.m_reactionReverseRates.UpToDate = false;
                this.m_s.UpToDate = false;
                this.m_speciesChemicalCreationRates.UpToDate = false;
                this.m_speciesChemicalDestructionRates.UpToDate = false;
                this.m_speciesChemicalNetProductionRates.UpToDate = false;
                this.m_speciesDiffusivities.UpToDate = false;
                this.m_speciesMassFractionChemicalNetProductionRates.UpToDate = false;
                this.m_speciesMolarConcentrations.UpToDate = false;
                this.m_speciesSelfDiffusivities.UpToDate = false;
                this.m_specificF.UpToDate = false;
                this.m_specificG.UpToDate = false;
                this.m_specificS.UpToDate = false;
            }
            // Composition change: per-species thermodynamic and transport arrays survive, because
            // they take only temperature. Every mole-weighted average, molar mass, both fraction
            // arrays, the element fractions and the Wilke matrix must be rebuilt.
            if (category.HasFlag(StateChangeCategory.Composition))
            {
                this.m_cp.UpToDate = false;
                this.m_cv.UpToDate = false;
                this.m_diffusivity.UpToDate = false;
                this.m_elementMassFractions.UpToDate = false;
                this.m_elementMoleFractions.UpToDate = false;
                this.m_f.UpToDate = false;
                this.m_g.UpToDate = false;
                this.m_h.UpToDate = false;
                this.m_molarCp.UpToDate = false;
                this.m_molarCv.UpToDate = false;
                this.m_molarF.UpToDate = false;
                this.m_molarG.UpToDate = false;
                this.m_molarH.UpToDate = false;
                this.m_molarMass.UpToDate = false;
                this.m_molarS.UpToDate = false;
                this.m_molarU.UpToDate = false;
                this.m_reactionForwardConstants.UpToDate = false;
                this.m_reactionForwardRates.UpToDate = false;
                this.m_reactionNetRates.UpToDate = false;
                this.m_reactionReverseConstants.UpToDate = false;
                this.m_reactionReverseRates.UpToDate = false;
                this.m_s.UpToDate = false;
                this.m_speciesChemicalCreationRates.UpToDate = false;
                this.m_speciesChemicalDestructionRates.UpToDate = false;
                this.m_speciesChemicalNetProductionRates.UpToDate = false;
                this.m_speciesMassFractionChemicalNetProductionRates.UpToDate = false;
                this.m_speciesMassFractions.UpToDate = false;
                this.m_speciesMolarConcentrations.UpToDate = false;
                this.m_speciesMoleFractions.UpToDate = false;
                this.m_speciesMoleFractionsLog.UpToDate = false;
                this.m_speciesWilkeMatrix.UpToDate = false;
                this.m_specificCp.UpToDate = false;
                this.m_specificCv.UpToDate = false;
                this.m_specificF.UpToDate = false;
                this.m_specificG.UpToDate = false;
                this.m_specificH.UpToDate = false;
                this.m_specificS.UpToDate = false;
                this.m_specificU.UpToDate = false;
                this.m_speedOfSound.UpToDate = false;
                this.m_thermalConductivity.UpToDate = false;
                this.m_u.UpToDate = false;
                this.m_viscosity.UpToDate = false;
            }
        }
        /// <summary>
        /// Weights each species mole fraction by its element counts from the model's
        /// species-element matrix, then normalises so the element fractions sum to 1. Example: pure
        /// water (x = 1, two H and one O) gives raw values 2 and 1, a total of 3, so H = 2/3 and O
        /// = 1/3. An all-zero composition gives a zero total and 0/0 = NaN entries.
        /// </summary>
        private void calc_elementMoleFractions(double[] elxk)
        {
            double total = 0;
            double f;
            var xk = SpeciesMoleFractions.Data;
            var spelMatrix = Model.SpelMatrix;
            for (int l = 0; l < Nel; l++)
            {
                f = 0;
                for (int sp = 0; sp < Nsp; sp++)
                {
                    //fraction contributions = (moleFraction of sp) * (amount of f in sp)
                    f += xk[sp] * spelMatrix[sp][l];
                }
                elxk[l] = f;
                total += f;
            }
            for (int l = 0; l < Nel; l++)
                elxk[l] /= total;
        }
        /// <summary>
        /// Converts element mole fractions to mass fractions by weighting with element molar masses
        /// and renormalising. Example: continuing pure water, H = 2/3 * 1.008 = 0.672 and O = 1/3 *
        /// 16 = 5.333, for a total of 6.005, so Y_H is about 0.112 and Y_O about 0.888.
        /// </summary>
        private void calc_elementMassFractions(double[] elyk)
        {
            var moleFractions = this.ElementMoleFractions.Data;
            var molecularMasses = this.Model.ElementMolarMasses;
            double total = 0;
            double molefraction;
            for (int el = 0; el < Nel; el++)
            {
                molefraction = moleFractions[el] * molecularMasses[el];
                elyk[el] = moleFractions[el] * molecularMasses[el];
                total += molefraction;
            }
            for (int el = 0; el < Nel; el++)
                elyk[el] /= total;
        }
        /// <summary>
        /// The 1e-30 floor keeps the logarithm finite when a species is absent. x = 0 gives
        /// ln(1e-30), about -69.08, and in the x ln x mixing terms that species then contributes 0
        /// * -69.08 = 0. For any noticeable fraction the floor has no visible effect.
        /// </summary>
        private void calc_speciesMoleFractionsLog(double[] xklog)
        {
            var xk = SpeciesMoleFractions.Data;
            const double val = 1e-30;
            for (int sp = 0; sp < Nsp; sp++)
                xklog[sp] = Math.Log(val + xk[sp]);
        }
        /// <summary>
        /// Each species concentration is its mole fraction times the mixture molar density.
        /// Example: x = 0.21 with n = 0.04 gives 0.0084 in the same concentration units.
        /// </summary>
        private void calc_speciesMolarConcentrations(double[] ck)
        {
            var rho = this.MolarDensity;
            var molefractions = this.SpeciesMoleFractions.Data;
            for (int sp = 0; sp < Nsp; sp++)
                ck[sp] = molefractions[sp] * rho;
        }
        /// <summary>
        /// Derives mass fractions from mole fractions as y_k = x_k M_k / M, so the mole fractions
        /// must be current. Otherwise the else branch throws. Example: x = (0.5, 0.5) with molar
        /// masses 2 and 32 gives M = 17 and y = (1/17, 16/17), about (0.059, 0.941).
        /// </summary>
        private void calc_speciesMassFractions(double[] y)
        {
            if (m_speciesMoleFractions.UpToDate)
            {
                var mw = this.MolarMass;
                var spmw = Model.SpeciesMolarMasses;
                // Reads the holder's raw array rather than the SpeciesMoleFractions getter, since
                // its flag was just checked.
                var xk = m_speciesMoleFractions.Array;
                for (int sp = 0; sp < this.Nsp; sp++)
                    y[sp] = xk[sp] * spmw[sp] / mw;
            }
            else
                throw new NotImplementedException();
        }
        /// <summary>
        /// Inverse of the method above: x_k = M y_k / M_k. MolarMass is read first; with the mole
        /// fractions stale, calc_molarmass takes its mass-fraction branch, so the two methods do
        /// not call each other in a loop. Example: y = (1/17, 16/17) with molar masses 2 and 32
        /// gives M = 17 and x = (0.5, 0.5).
        /// </summary>
        private void calc_speciesMoleFractions(double[] x)
        {
            if (m_speciesMassFractions.UpToDate)
            {
                var mw = this.MolarMass;
                var spmw = Model.SpeciesMolarMasses;
                var xk = m_speciesMassFractions.Array;
                for (int sp = 0; sp < this.Nsp; sp++)
                    x[sp] = mw * xk[sp] / spmw[sp];
            }
            else
                throw new NotImplementedException();
        }
        /// <summary>
        /// Mixture molar mass from whichever fraction set is current. Mole fractions are tried
        /// first, giving sum x_k M_k; otherwise mass fractions give the harmonic form 1 / sum(y_k /
        /// M_k). Any other state throws. Example: y = (1/17, 16/17) with molar masses 2 and 32
        /// gives 1/34 + 1/34 = 2/34, so M = 17.
        /// </summary>
        private double calc_molarmass()
        {
            if (m_speciesMoleFractions.UpToDate)
            {
                var xk = m_speciesMoleFractions.Array;
                var spmw = Model.SpeciesMolarMasses;
                double mw = 0;
                for (int sp = 0; sp < this.Nsp; sp++)
                    mw += xk[sp] * spmw[sp];
                return mw;
            }
            else if (m_speciesMassFractions.UpToDate)
            {
                var yk = m_speciesMassFractions.Array;
                var spmw = Model.SpeciesMolarMasses;
                double invmw = 0;
                for (int sp = 0; sp < this.Nsp; sp++)
                    invmw += yk[sp] / spmw[sp];
                // An all-zero mass-fraction array makes invmw zero, and 1 / 0 then gives positive
                // infinity.
                return 1 / invmw;
            }
            else if (m_speciesMolarConcentrations.UpToDate)
            {
                throw new NotImplementedException();
            }
            else
                throw new NotImplementedException();
        }
        /// <summary>
        /// Uses the ideal-gas law P = n R_u T, but only when molar density and temperature are both
        /// current. The entropy-based branches throw NotImplementedException, and any other state
        /// throws InvalidOperationException. Example: doubling n at fixed T doubles P.
        /// </summary>
        private double calc_pressure()
        {
            if (m_molarDensity.UpToDate && m_temperature.UpToDate)
                return m_molarDensity.Value * R_u * m_temperature.Value;
            else if (m_s.UpToDate || m_molarS.UpToDate || m_specificS.UpToDate)
            {
                if (m_temperature.UpToDate)
                    throw new NotImplementedException();
                else if (m_molarDensity.UpToDate)
                    throw new NotImplementedException();
            }
            throw new InvalidOperationException();
        }
        /// <summary>
        /// Inverts the ideal-gas law as T = P / (n R_u) when pressure and molar density are
        /// current. With either one stale, the enthalpy and entropy branches throw
        /// NotImplementedException and the remaining cases throw InvalidOperationException.
        /// </summary>
        private double calc_temperature()
        {
            if (m_molarDensity.UpToDate && m_pressure.UpToDate)
                return m_pressure.Value / m_molarDensity.Value / R_u;
            else if (m_h.UpToDate || m_molarH.UpToDate || m_specificH.UpToDate)
                throw new NotImplementedException();
            else if (m_s.UpToDate || m_molarS.UpToDate || m_specificS.UpToDate)
            {
                if (m_pressure.UpToDate)
                    throw new NotImplementedException();
                else if (m_molarDensity.UpToDate)
                    throw new NotImplementedException();
            }
            throw new InvalidOperationException();
            
        }
        /// <summary>
        /// Molar density is n = P / (R_u T) when both are current. Otherwise, provided no entropy
        /// value is cached, it falls back to mass density divided by molar mass. Example: halving T
        /// at constant P doubles n.
        /// </summary>
        private double calc_mixtureMolarDensity()
        {
            if (m_temperature.UpToDate && m_pressure.UpToDate)
                return m_pressure.Value / m_temperature.Value / R_u;
            else if (m_s.UpToDate || m_molarS.UpToDate || m_specificS.UpToDate)
            {
                if (m_pressure.UpToDate)
                    throw new NotImplementedException();
                else if (m_temperature.UpToDate)
                    throw new NotImplementedException();
            }
            else if (m_massDensity.UpToDate)
                return m_massDensity.Value / MolarMass;
            throw new InvalidOperationException();
        }
        /// <summary>
        /// rho = n M. Both factors come through their getters, so this read can trigger the
        /// molar-density and molar-mass calculations.
        /// </summary>
        private double calc_massDensity() => MolarDensity * MolarMass;
        /// <summary>
        /// Cp here is dimensionless (divided by R_u) and the class uses Cv = Cp - 1, so cp / (cp -
        /// 1) is the heat-capacity ratio. Example: Cp = 3.5 gives g = 3.5 / 2.5 = 1.4, and c =
        /// sqrt(1.4 R_u T / M).
        /// </summary>
        private double calc_mixtureSpeedOfSound()
        {
            var cp = this.Cp;
            var g = cp / (cp - 1);
            var T = this.Temperature;
            var mw = this.MolarMass;
            return Math.Sqrt(g * R_u * T / mw);
        }
        /// <summary>
        /// The logs are cached separately so entropy and kinetics code can reuse them.
        /// TemperatureLog is cleared only by a temperature change.
        /// </summary>
        private double calc_temperatureLog() => Math.Log(this.Temperature);
        /// <summary>
        /// ln(P / 101325): 1 atm gives 0, 2 atm about 0.693, and half an atmosphere about -0.693.
        /// </summary>
        private double calc_pressureAtmLog() => Math.Log(this.Pressure / OneAtmosphere);
        /// <summary>
        /// Reuses any cached heat capacity before summing over species: dimensionless Cp times R_u,
        /// specific Cp times M, or a Cv form plus R_u, since molar Cp - Cv = R_u for an ideal gas.
        /// Only when none is cached does it sum x_k Cp_k and scale by R_u. Example: a cached Cp of
        /// 3.5 returns 3.5 R_u without touching the species arrays.
        /// </summary>
        private double calc_mixtureMolarCp()
        {
            if (m_cp.UpToDate)
                return m_cp.Value * R_u;
            if (m_specificCp.UpToDate)
                return m_specificCp.Value * this.MolarMass;
            if (m_cv.UpToDate)
                return (m_cv.Value + 1) * R_u;
            if (m_molarCv.UpToDate)
                return m_molarCv.Value + R_u;
            if (m_specificCv.UpToDate)
                return (m_specificCv.Value * this.MolarMass + R_u);
            double sum = 0;
            var spcp = SpeciesCp.Data;
            var xk = SpeciesMoleFractions.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += spcp[sp] * xk[sp];
            return sum * R_u;
        }
        /// <summary>
        /// Mirror of the method above. Starting from a Cp form it subtracts 1 in dimensionless
        /// units or R_u in molar units; otherwise it sums x_k Cv_k times R_u.
        /// </summary>
        private double calc_mixtureMolarCv()
        {
            if (m_cv.UpToDate)
                return m_cv.Value * R_u;
            if (m_specificCv.UpToDate)
                return m_specificCv.Value * this.MolarMass;
            if (m_cp.UpToDate)
                return (m_cp.Value - 1) * R_u;
            if (m_molarCp.UpToDate)
                return m_molarCp.Value - R_u;
            if (m_specificCp.UpToDate)
                return (m_specificCp.Value * this.MolarMass - R_u);
            double sum = 0;
            var spcv = SpeciesCv.Data;
            var xk = SpeciesMoleFractions.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += spcv[sp] * xk[sp];
            return sum * R_u;
        }
        /// <summary>
        /// Entropy has no partner quantity to convert from, so only S or specific S are reused.
        /// Otherwise it sums x_k (s_k - ln x_k), subtracts ln(P / P0) and scales by R_u. Example:
        /// two species at x = 0.5 with s_k = 20 at 1 atm give 2 * 0.5 * (20 + 0.693) = 20.693,
        /// times R_u.
        /// </summary>
        private double calc_mixtureMolarS()
        {
            if (m_s.UpToDate)
                return m_s.Value * R_u;
            if (m_specificS.UpToDate)
                return m_specificS.Value * this.MolarMass;
            double sum = 0;
            var sps = SpeciesS.Data;
            var xk = SpeciesMoleFractions.Data;
            var logxk = SpeciesMoleFractionsLog.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += xk[sp] * (sps[sp] - logxk[sp]);
            return (sum - this.PressureAtmLog) * R_u;
        }
        /// <summary>
        /// Dimensionless H is per R_u T, so a cached H is scaled by both. Cached U forms are
        /// shifted by 1, or by R_u T in molar units, since H = U + R_u T per mole for an ideal gas.
        /// The species fallback has no mixing or pressure term, because ideal mixing adds no
        /// enthalpy. Example: H = 4 at 300 K gives 1200 R_u.
        /// </summary>
        private double calc_mixtureMolarH()
        {
            if (m_h.UpToDate)
                return m_h.Value * this.Temperature * R_u;
            if (m_specificH.UpToDate)
                return m_specificH.Value * this.MolarMass;
            if (m_u.UpToDate)
                return (m_u.Value + 1) * this.Temperature * R_u;
            if (m_molarU.UpToDate)
                return m_molarU.Value + this.Temperature * R_u;
            if (m_specificU.UpToDate)
                return (m_specificU.Value * this.MolarMass + this.Temperature * R_u);
            double sum = 0;
            var sph = SpeciesH.Data;
            var xk = SpeciesMoleFractions.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += sph[sp] * xk[sp];
            return sum * R_u * this.Temperature;
        }
        /// <summary>
        /// Same conversions as MolarH in reverse, subtracting 1 or R_u T when starting from an
        /// enthalpy form. The fallback sums the dimensionless species U values.
        /// </summary>
        private double calc_mixtureMolarU()
        {
            if (m_u.UpToDate)
                return m_u.Value * this.Temperature * R_u;
            if (m_specificU.UpToDate)
                return m_specificU.Value * this.MolarMass;
            if (m_h.UpToDate)
                return (m_h.Value - 1) * this.Temperature * R_u;
            if (m_molarH.UpToDate)
                return m_molarH.Value - this.Temperature * R_u;
            if (m_specificH.UpToDate)
                return m_specificH.Value * this.MolarMass - this.Temperature * R_u;
            double sum = 0;
            var sph = SpeciesU.Data;
            var xk = SpeciesMoleFractions.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += sph[sp] * xk[sp];
            return sum * R_u * this.Temperature;
        }
        /// <summary>
        /// Unlike H and U, the Gibbs function includes the mixing term ln x_k and the pressure term
        /// ln(P / P0). G = F + 1 in dimensionless units, so cached F forms are shifted by one.
        /// Example: one pure species at 1 atm gives g_k + ln(1 + 1e-30) + 0, which is effectively
        /// g_k, times R_u T.
        /// </summary>
        private double calc_mixtureMolarG()
        {
            if (m_g.UpToDate)
                return m_g.Value * this.Temperature * R_u;
            if (m_specificG.UpToDate)
                return m_specificG.Value * this.MolarMass;
            if (m_f.UpToDate)
                return (m_f.Value + 1) * this.Temperature * R_u;
            if (m_molarF.UpToDate)
                return m_molarF.Value + this.Temperature * R_u;
            if (m_specificF.UpToDate)
                return (m_specificF.Value * this.MolarMass + this.Temperature * R_u);
            double sum = 0;
            var spg = SpeciesG.Data;
            var xk = SpeciesMoleFractions.Data;
            var logxk = SpeciesMoleFractionsLog.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += xk[sp] * (spg[sp] + logxk[sp]);
            return (sum + this.PressureAtmLog) * R_u * this.Temperature;
        }
        /// <summary>
        /// Helmholtz counterpart, using F = G - 1 in dimensionless units. Its species fallback adds
        /// the same mixing and pressure terms to the species F values.
        /// </summary>
        private double calc_mixtureMolarF()
        {
            if (m_f.UpToDate)
                return m_f.Value * this.Temperature * R_u;
            if (m_specificF.UpToDate)
                return m_specificF.Value * this.MolarMass;
            if (m_g.UpToDate)
                return (m_g.Value - 1) * this.Temperature * R_u;
            if (m_molarG.UpToDate)
                return m_molarG.Value - this.Temperature * R_u;
            if (m_specificG.UpToDate)
                return m_specificG.Value * this.MolarMass - this.Temperature * R_u;
            double sum = 0;
            var spf = SpeciesF.Data;
            var xk = SpeciesMoleFractions.Data;
            var logxk = SpeciesMoleFractionsLog.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += xk[sp] * (spf[sp] + logxk[sp]);
            return (sum + this.PressureAtmLog) * R_u * this.Temperature;
        }
        /// <summary>
        /// Per-mass heat capacity: molar forms are divided by M, and a specific Cv gets R_u / M
        /// added, which is the gas constant per unit mass. The fallback sum is scaled by R_u / M.
        /// </summary>
        private double calc_mixtureSpecificCp()
        {
            if (m_cp.UpToDate)
                return (m_cp.Value * R_u) / this.MolarMass;
            if (m_molarCp.UpToDate)
                return m_molarCp.Value / this.MolarMass;
            if (m_cv.UpToDate)
                return ((m_cv.Value + 1) * R_u) / this.MolarMass;
            if (m_molarCv.UpToDate)
                return (m_molarCv.Value + R_u) / this.MolarMass;
            if (m_specificCv.UpToDate)
                return m_specificCv.Value + R_u / this.MolarMass;
            double sum = 0;
            var xk = SpeciesMoleFractions.Data;
            var spcp = SpeciesCp.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += xk[sp] * spcp[sp];
            return sum * R_u / this.MolarMass;
        }
        /// <summary>
        /// Mirror of SpecificCp. Starting from a Cp form it subtracts 1, R_u or R_u / M to match
        /// the units of that form.
        /// </summary>
        private double calc_mixtureSpecificCv()
        {
            if (m_cv.UpToDate)
                return (m_cv.Value * R_u) / this.MolarMass;
            if (m_molarCv.UpToDate)
                return m_molarCv.Value / this.MolarMass;
            if (m_cp.UpToDate)
                return ((m_cp.Value - 1) * R_u) / this.MolarMass;
            if (m_molarCp.UpToDate)
                return (m_molarCp.Value - R_u) / this.MolarMass;
            if (m_specificCp.UpToDate)
                return m_specificCp.Value - R_u / this.MolarMass;
            double sum = 0;
            var xk = SpeciesMoleFractions.Data;
            var spcv = SpeciesCv.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += xk[sp] * spcv[sp];
            return sum * R_u / this.MolarMass;
        }
        /// <summary>
        /// Converts from any cached H or U form, adding R_u T / M when starting from a specific
        /// internal energy. Otherwise it sums x_k h_k and scales by R_u T / M.
        /// </summary>
        private double calc_mixtureSpecificH()
        {
            if (m_h.UpToDate)
                return (m_h.Value * R_u * this.Temperature) / this.MolarMass;
            if (m_molarH.UpToDate)
                return m_molarH.Value / this.MolarMass;
            if (m_u.UpToDate)
                return ((m_u.Value + 1) * R_u * this.Temperature) / this.MolarMass;
            if (m_molarU.UpToDate)
                return (m_molarU.Value + R_u * this.Temperature) / this.MolarMass;
            if (m_specificU.UpToDate)
                return m_specificU.Value + ((R_u * this.Temperature) / this.MolarMass);
            double sum = 0;
            var xk = SpeciesMoleFractions.Data;
            var sph = SpeciesH.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += xk[sp] * sph[sp];
            m_h.Value = sum;
            return sum * R_u * this.Temperature / this.MolarMass;
        }
        /// <summary>
        /// Mirror of SpecificH, subtracting R_u T / M or its dimensionless equivalent when starting
        /// from an enthalpy form.
        /// </summary>
        private double calc_mixtureSpecificU()
        {
            if (m_u.UpToDate)
                return (m_u.Value * R_u * this.Temperature) / this.MolarMass;
            if (m_molarU.UpToDate)
                return m_molarU.Value / this.MolarMass;
            if (m_h.UpToDate)
                return ((m_h.Value - 1) * R_u * this.Temperature) / this.MolarMass;
            if (m_molarH.UpToDate)
                return (m_molarH.Value - R_u * this.Temperature) / this.MolarMass;
            if (m_specificH.UpToDate)
                return m_specificH.Value - ((R_u * this.Temperature) / this.MolarMass);
            double sum = 0;
            var xk = SpeciesMoleFractions.Data;
            var spu = SpeciesU.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += xk[sp] * spu[sp];
            m_u.Value = sum;
            return sum * R_u * this.Temperature / this.MolarMass;
        }
        /// <summary>
        /// Per-mass Gibbs function. A specific F gets R_u T / M added, and the species fallback
        /// includes the mixing and ln(P/P0) terms before scaling by R_u T / M.
        /// </summary>
        private double calc_mixtureSpecificG()
        {
            if (m_g.UpToDate)
                return (m_g.Value * R_u * this.Temperature) / this.MolarMass;
            if (m_molarG.UpToDate)
                return m_molarG.Value / this.MolarMass;
            if (m_f.UpToDate)
                return ((m_f.Value + 1) * R_u * this.Temperature) / this.MolarMass;
            if (m_molarF.UpToDate)
                return (m_molarF.Value + R_u * this.Temperature) / this.MolarMass;
            if (m_specificF.UpToDate)
                return m_specificF.Value + R_u * this.Temperature / this.MolarMass;
            double sum = 0;
            var xk = SpeciesMoleFractions.Data;
            var logxk = SpeciesMoleFractionsLog.Data;
            var spg = SpeciesG.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += xk[sp] * (spg[sp] + logxk[sp]);
            sum += PressureAtmLog;
            m_g.Value = sum;
            return sum * R_u * this.Temperature / this.MolarMass;
        }
        /// <summary>
        /// Per-mass Helmholtz function, mirroring SpecificG with F = G - 1 in dimensionless units.
        /// </summary>
        private double calc_mixtureSpecificF()
        {
            if (m_f.UpToDate)
                return (m_f.Value * R_u * this.Temperature) / this.MolarMass;
            if (m_molarF.UpToDate)
                return m_molarF.Value / this.MolarMass;
            if (m_g.UpToDate)
                return ((m_g.Value - 1) * R_u * this.Temperature) / this.MolarMass;
            if (m_molarG.UpToDate)
                return (m_molarG.Value - R_u * this.Temperature) / this.MolarMass;
            if (m_specificG.UpToDate)
                return m_specificG.Value - R_u * this.Temperature / this.MolarMass;
            double sum = 0;
            var xk = SpeciesMoleFractions.Data;
            var logxk = SpeciesMoleFractionsLog.Data;
            var spf = SpeciesF.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += xk[sp] * (spf[sp] + logxk[sp]);
            sum += PressureAtmLog;
            m_f.Value = sum;
            return sum * R_u * this.Temperature / this.MolarMass;
        }
        /// <summary>
        /// Per-mass entropy, R_u S / M. As in MolarS, only other entropy forms can be reused; the
        /// fallback keeps the mixing term and subtracts ln(P/P0).
        /// </summary>
        private double calc_mixtureSpecificS()
        {
            if (m_s.UpToDate)
                return (m_s.Value * R_u) / this.MolarMass;
            if (m_molarS.UpToDate)
                return m_molarS.Value / this.MolarMass;
            double sum = 0;
            var xk = SpeciesMoleFractions.Data;
            var logxk = SpeciesMoleFractionsLog.Data;
            var sps = SpeciesS.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += xk[sp] * (sps[sp] - logxk[sp]);
            sum -= PressureAtmLog;
            m_s.Value = sum;
            return sum * R_u / this.MolarMass;
        }
        /// <summary>
        /// Dimensionless Cp, that is molar Cp over R_u. Any Cv form is converted and then has
        /// exactly 1 added. Example: a cached Cv of 2.5 gives Cp = 3.5. The fallback mole-weighted
        /// sum reads SpeciesCp, which may itself be derived from SpeciesCv.
        /// </summary>
        private double calc_mixtureCp()
        {
            if (m_molarCp.UpToDate)
                return m_molarCp.Value / R_u;
            if (m_specificCp.UpToDate)
                return m_specificCp.Value * this.MolarMass / R_u;
            if (m_cv.UpToDate)
                return m_cv.Value + 1;
            if (m_molarCv.UpToDate)
                return m_molarCv.Value / R_u + 1;
            if (m_specificCv.UpToDate)
                return 1 + m_specificCv.Value * this.MolarMass / R_u;
            double sum = 0;
            var spcp = SpeciesCp.Data;
            var xk = SpeciesMoleFractions.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += xk[sp] * spcp[sp];
            return sum;
        }
        /// <summary>
        /// Dimensionless Cv, mirroring Cp with 1 subtracted when starting from a Cp form.
        /// </summary>
        private double calc_mixtureCv()
        {
            if (m_molarCv.UpToDate)
                return m_molarCv.Value / R_u;
            if (m_specificCv.UpToDate)
                return m_specificCv.Value * this.MolarMass / R_u;
            if (m_cp.UpToDate)
                return m_cp.Value - 1;
            if (m_molarCp.UpToDate)
                return m_molarCp.Value / R_u - 1;
            if (m_specificCp.UpToDate)
                return m_specificCp.Value * this.MolarMass / R_u - 1;
            double sum = 0;
            var spcv = SpeciesCv.Data;
            var xk = SpeciesMoleFractions.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += xk[sp] * spcv[sp];
            return sum;
        }
        /// <summary>
        /// Dimensionless H = molar H / (R_u T), and cached U forms give U + 1. The fallback
        /// mole-weighted sum reads SpeciesH, which may itself be derived from SpeciesU.
        /// </summary>
        private double calc_mixtureH()
        {
            if (m_molarH.UpToDate)
                return m_molarH.Value / R_u / this.Temperature;
            if (m_specificH.UpToDate)
                return m_specificH.Value * this.MolarMass / R_u / this.Temperature;
            if (m_u.UpToDate)
                return m_u.Value + 1;
            if (m_molarU.UpToDate)
                return m_molarU.Value / R_u / this.Temperature + 1;
            if (m_specificU.UpToDate)
                return 1 + m_specificU.Value * this.MolarMass / R_u / this.Temperature;
            double sum = 0;
            var sph = SpeciesH.Data;
            var xk = SpeciesMoleFractions.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += xk[sp] * sph[sp];
            return sum;
        }
        /// <summary>
        /// Dimensionless U, mirroring H with 1 subtracted when starting from an enthalpy form.
        /// </summary>
        private double calc_mixtureU()
        {
            if (m_molarU.UpToDate)
                return m_molarU.Value / R_u / this.Temperature;
            if (m_specificU.UpToDate)
                return m_specificU.Value * this.MolarMass / R_u / this.Temperature;
            if (m_h.UpToDate)
                return m_h.Value - 1;
            if (m_molarH.UpToDate)
                return m_molarH.Value / R_u / this.Temperature - 1;
            if (m_specificH.UpToDate)
                return m_specificH.Value * this.MolarMass / R_u / this.Temperature - 1;
            double sum = 0;
            var spu = SpeciesU.Data;
            var xk = SpeciesMoleFractions.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += xk[sp] * spu[sp];
            return sum;
        }
        /// <summary>
        /// Dimensionless G with mixing and pressure terms; cached F forms give F + 1. Example: x =
        /// (0.5, 0.5) with g_k = -30 at 1 atm gives -30 + 2 * 0.5 * (-0.693) = -30.693.
        /// </summary>
        private double calc_mixtureG()
        {
            if (m_molarG.UpToDate)
                return m_molarG.Value / R_u / this.Temperature;
            if (m_specificG.UpToDate)
                return m_specificG.Value * this.MolarMass / R_u / this.Temperature;
            if (m_f.UpToDate)
                return m_f.Value + 1;
            if (m_molarF.UpToDate)
                return m_molarF.Value / R_u / this.Temperature + 1;
            if (m_specificF.UpToDate)
                return m_specificF.Value * this.MolarMass / R_u / this.Temperature + 1;
            double sum = 0;
            var spg = SpeciesG.Data;
            var xk = SpeciesMoleFractions.Data;
            var logxk = SpeciesMoleFractionsLog.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += xk[sp] * (spg[sp] + logxk[sp]);
            return sum + this.PressureAtmLog;
        }
        /// <summary>
        /// Dimensionless F, mirroring G with 1 subtracted when starting from a Gibbs form.
        /// </summary>
        private double calc_mixtureF()
        {
            if (m_molarF.UpToDate)
                return m_molarF.Value / R_u / this.Temperature;
            if (m_specificF.UpToDate)
                return m_specificF.Value * this.MolarMass / R_u / this.Temperature;
            if (m_g.UpToDate)
                return m_g.Value - 1;
            if (m_molarG.UpToDate)
                return m_molarG.Value / R_u / this.Temperature - 1;
            if (m_specificG.UpToDate)
                return m_specificG.Value * this.MolarMass / R_u / this.Temperature - 1;
            double sum = 0;
            var spf = SpeciesF.Data;
            var xk = SpeciesMoleFractions.Data;
            var logxk = SpeciesMoleFractionsLog.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += xk[sp] * (spf[sp] + logxk[sp]);
            return sum + this.PressureAtmLog;
        }
        /// <summary>
        /// Dimensionless entropy: sum x_k (s_k - ln x_k) - ln(P / P0). Raising the pressure lowers
        /// it; for example, going from 1 to 2 atm subtracts about 0.693.
        /// </summary>
        private double calc_mixtureS()
        {
            if (m_molarS.UpToDate)
                return m_molarS.Value / R_u;
            if (m_specificS.UpToDate)
                return m_specificS.Value * this.MolarMass / R_u;
            double sum = 0;
            var sps = SpeciesS.Data;
            var xk = SpeciesMoleFractions.Data;
            var logxk = SpeciesMoleFractionsLog.Data;
            for (int sp = 0; sp < this.Nsp; sp++)
                sum += xk[sp] * (sps[sp] - logxk[sp]);
            return sum - this.PressureAtmLog;
        }
        /// <summary>
        /// Uses Cp_k = Cv_k + 1 when species Cv is cached, which saves a call to the species thermo
        /// object. Otherwise it asks that object for every species at the current temperature.
        /// </summary>
        private void calc_speciesCp(double[] cpk)
        {
            if (m_speciesCv.UpToDate)
            {
                var spcv = m_speciesCv.Array;
                for (int sp = 0; sp < Nsp; sp++)
                    cpk[sp] = spcv[sp] + 1;
            }
            else
            {
                var therm = Model.IdealGasSpeciesThermoPotentials;
                therm.Cp(this.Temperature, cpk);
            }
        }
        /// <summary>
        /// Uses Cv_k = Cp_k - 1 when species Cp is cached; otherwise it asks the thermo object.
        /// </summary>
        private void calc_speciesCv(double[] cvk)
        {
            if (m_speciesCp.UpToDate)
            {
                var spcp = m_speciesCp.Array;
                for (int sp = 0; sp < Nsp; sp++)
                    cvk[sp] = spcp[sp] - 1;
            }
            else
            {
                var therm = Model.IdealGasSpeciesThermoPotentials;
                therm.Cv(this.Temperature, cvk);
            }
        }
        /// <summary>
        /// Uses H_k = U_k + 1 when species U is cached, since the dimensionless values differ by
        /// R_u T / (R_u T); otherwise it asks the thermo object.
        /// </summary>
        private void calc_speciesH(double[] hk)
        {
            if (m_speciesU.UpToDate)
            {
                var spu = m_speciesU.Array;
                for (int sp = 0; sp < Nsp; sp++)
                    hk[sp] = spu[sp] + 1;
            }
            else
            {
                var therm = Model.IdealGasSpeciesThermoPotentials;
                therm.H(this.Temperature, hk);
            }
        }
        /// <summary>
        /// Uses U_k = H_k - 1 when species H is cached. The thermo fallback reads the raw
        /// temperature field.
        /// </summary>
        private void calc_speciesU(double[] uk)
        {
            if (m_speciesH.UpToDate)
            {
                var sph = m_speciesH.Array;
                for (int sp = 0; sp < Nsp; sp++)
                    uk[sp] = sph[sp] - 1;
            }
            else
            {
                var therm = Model.IdealGasSpeciesThermoPotentials;
                therm.U(m_temperature.Value, uk);
            }
        }
        /// <summary>
        /// S_k = H_k - G_k in dimensionless form, because G = (H - T S) / (R_u T). It tries H and G
        /// first, then U and F, then the thermo object. Example: H_k = 10 and G_k = -15 give S_k =
        /// 25.
        /// </summary>
        private void calc_speciesS(double[] sk)
        {
            if (m_speciesH.UpToDate && m_speciesG.UpToDate)
            {
                var sph = m_speciesH.Array;
                var spg = m_speciesG.Array;
                for (int sp = 0; sp < Nsp; sp++)
                    sk[sp] = sph[sp] - spg[sp]; //sp.S = sp.H - sp.G
                return;
            }
            if (m_speciesU.UpToDate && m_speciesF.UpToDate)
            {
                var spu = m_speciesU.Array;
                var spf = m_speciesF.Array;
                for (int sp = 0; sp < Nsp; sp++)
                    sk[sp] = spu[sp] - spf[sp];  //sp.S = sp.U - sp.F
                return;
            }
            else
            {
                var therm = Model.IdealGasSpeciesThermoPotentials;
                therm.S(m_temperature.Value, sk);
            }
        }
        /// <summary>
        /// Uses G_k = F_k + 1 when species F is cached; otherwise it asks the thermo object.
        /// </summary>
        private void calc_speciesG(double[] gk)
        {
            if (m_speciesF.UpToDate)
            {
                var spf = m_speciesF.Array;
                for (int sp = 0; sp < Nsp; sp++)
                    gk[sp] = spf[sp] + 1;
            }
            else
            {
                var therm = Model.IdealGasSpeciesThermoPotentials;
                therm.G(m_temperature.Value, gk);
            }
        }
        /// <summary>
        /// Uses F_k = G_k - 1 when species G is cached; otherwise it asks the thermo object.
        /// </summary>
        private void calc_speciesF(double[] fk)
        {
            if (m_speciesG.UpToDate)
            {
                var spg = m_speciesG.Array;
                for (int sp = 0; sp < Nsp; sp++)
                    fk[sp] = spg[sp] - 1;
            }
            else
            {
                var therm = Model.IdealGasSpeciesThermoPotentials;
                therm.F(m_temperature.Value, fk);
            }
        }
        /// <summary>
        /// Dimensional molar species values come straight from the thermo object, with no shortcut
        /// through related quantities. These methods read the raw temperature field rather than the
        /// getter.
        /// </summary>
        private void calc_speciesMolarCp(double[] cpk)
        {
            var therm = Model.IdealGasSpeciesThermoPotentials;
            therm.MolarCp(m_temperature.Value, cpk);
        }
        private void calc_speciesMolarCv(double[] cvk)
        {
            var therm = Model.IdealGasSpeciesThermoPotentials;
            therm.MolarCv(m_temperature.Value, cvk);
        }
        private void calc_speciesMolarH(double[] hk)
        {
            var therm = Model.IdealGasSpeciesThermoPotentials;
            therm.MolarH(m_temperature.Value, hk);
        }
        private void calc_speciesMolarU(double[] uk)
        {
            var therm = Model.IdealGasSpeciesThermoPotentials;
            therm.MolarU(m_temperature.Value, uk);
        }
        private void calc_speciesMolarS(double[] sk)
        {
            var therm = Model.IdealGasSpeciesThermoPotentials;
            therm.MolarS(m_temperature.Value, sk);
        }
        private void calc_speciesMolarG(double[] gk)
        {
            var therm = Model.IdealGasSpeciesThermoPotentials;
            therm.MolarG(m_temperature.Value, gk);
        }
        private void calc_speciesMolarF(double[] fk)
        {
            var therm = Model.IdealGasSpeciesThermoPotentials;
            therm.MolarF(m_temperature.Value, fk);
        }
        /// <summary>
        /// Per-mass species values are likewise taken directly from the thermo object at the raw
        /// temperature, so the per-mole and per-mass arrays never derive from each other.
        /// </summary>
        private void calc_speciesSpecificCp(double[] cpk)
        {
            var therm = Model.IdealGasSpeciesThermoPotentials;
            therm.SpecificCp(m_temperature.Value, cpk);
        }
        private void calc_speciesSpecificCv(double[] cvk)
        {
            var therm = Model.IdealGasSpeciesThermoPotentials;
            therm.SpecificCv(m_temperature.Value, cvk);
        }
        private void calc_speciesSpecificH(double[] hk)
        {
            var therm = Model.IdealGasSpeciesThermoPotentials;
            therm.SpecificH(m_temperature.Value, hk);
        }
        private void calc_speciesSpecificU(double[] uk)
        {
            var therm = Model.IdealGasSpeciesThermoPotentials;
            therm.SpecificU(m_temperature.Value, uk);
        }
        private void calc_speciesSpecificS(double[] sk)
        {
            var therm = Model.IdealGasSpeciesThermoPotentials;
            therm.SpecificS(m_temperature.Value, sk);
        }
        private void calc_speciesSpecificG(double[] gk)
        {
            var therm = Model.IdealGasSpeciesThermoPotentials;
            therm.SpecificG(m_temperature.Value, gk);
        }
        private void calc_speciesSpecificF(double[] fk)
        {
            var therm = Model.IdealGasSpeciesThermoPotentials;
            therm.SpecificF(m_temperature.Value, fk);
        }
        #endregion
        #region IIdealGasMixture[.Update]

        /// <summary>
        /// The explicit interface members wrap the raw double properties in unit types. Each read
        /// goes through the lazy getter, so it may trigger computation.
        /// </summary>
        Temperature IIdealGasMixture.Temperature => new Temperature(this.Temperature);
        Pressure IIdealGasMixture.Pressure => new Pressure(this.Pressure);
        Viscosity IIdealGasMixture.Viscosity => new Viscosity(this.Viscosity);
        Diffusivity IIdealGasMixture.Diffusivity => new Diffusivity(this.Diffusivity);
        ThermalConductivity IIdealGasMixture.ThermalConductivity => new ThermalConductivity(this.ThermalConductivity);
        /// <summary>
        /// MassDensity is cast to double explicitly before it is wrapped as a mass concentration.
        /// </summary>
        MassConcentration IIdealGasMixture.MassConcentration => new MassConcentration((double)this.MassDensity);
        Velocity IIdealGasMixture.SpeedOfSound => new Velocity(this.SpeedOfSound);
        /// <summary>
        /// Flags only what actually changes: a stale or different temperature sets Temperature, and
        /// the same test on pressure sets Pressure. Example: T stays 300 while P goes from 101325
        /// to 202650, so only Pressure is set and heat capacities and enthalpies stay cached. The
        /// comparison is exact, so any floating-point difference counts as a change.
        /// </summary>
        private StateChangeCategory EvaluateTPChangeCategory(double t, double p)
        {
            StateChangeCategory category = StateChangeCategory.None;
            if (!this.m_temperature.UpToDate || m_temperature.Value != t)
                category |= StateChangeCategory.Temperature;
            if (!this.m_pressure.UpToDate || m_pressure.Value != p)
                category |= StateChangeCategory.Pressure;
            return category;
        }
        /// <summary>
        /// Unwraps the unit type and forwards to UpdateTemperature with the same change type.
        /// </summary>
        public void Update(Temperature temperature, TemperatureChangeType changeType)
            => UpdateTemperature((double)temperature, changeType);
        [DebuggerStepThrough]
        public void Update(Pressure pressure, PressureChangeType changeType)
            => UpdatePressure(pressure.ToDouble(), changeType);
        /// <summary>
        /// Converts mass density to molar density using the current MolarMass before forwarding, so
        /// the composition must already be set.
        /// </summary>
        public void Update(MassConcentration massDensity, DensityChangeType changeType) => 
            UpdateMolarDensity((double)massDensity / MolarMass, changeType);
        /// <summary>
        /// Isentropic compression solves for the temperature at which entropy is conserved at the
        /// new density. Shock compression goes through the polytropic shock relations and then the
        /// shock solver. Other compression types throw NotSupportedException.
        /// </summary>
        public void Update(CompressionRatio compressionRatio, CompressionType compressionType)
        {
            // A ratio of exactly 1 changes nothing, so the method returns before any solver is
            // built.
            if (compressionRatio.Value == 1)
                return;
            switch (compressionType)
            {
                case CompressionType.Isentropic:
                    {
                        var solver = m_isentropicCompressionTemperatureSolver ?? 
                            (m_isentropicCompressionTemperatureSolver 
                                = new IdealGasIsentropicCompressionTemperatureSolver(this.Model));
                        // MolarS + R_u ln(P/P0) strips the pressure term from the mixture entropy,
                        // leaving R_u sum x_k (s_k - ln x_k). The solver gets this pressure-free
                        // entropy plus the starting temperature, the density ratio and the
                        // composition.
                        solver.Function.Configure(MolarS + R_u * PressureAtmLog, this.Temperature, compressionRatio.Value, SpeciesMoleFractions);
                        // The current temperature is used as the solver's starting guess.
                        double temp = solver.Solve(this.Temperature);
                        // With n scaled by the ratio, P2/P1 = (n2/n1)(T2/T1). Example: ratio 2
                        // with T rising from 300 to 396 gives P2 = 2 * 1.32 * P1 = 2.64 P1. The
                        // pressure is computed before UpdateTP, while Temperature still holds the
                        // old value.
                        var press = compressionRatio.Value * this.Pressure * temp / this.Temperature;
                        this.UpdateTP(temp, press);
                    }
                    break;
                case CompressionType.Shock:
                    // A shock only compresses, so ratios below 1 are rejected.
                    if (compressionRatio.Value < 1)
                        throw new ArgumentOutOfRangeException("compressionRatio");
                    {
                        // For a polytropic gas the strongest possible shock compresses by (g +
                        // 1)/(g - 1); g = 1.4 gives 6.
                        var g = Cp / Cv;
                        var maxCompressionRatio = (g + 1) / (g - 1);
                        // Ratios above the limit, or within 5 percent of it, go through the probe
                        // below instead of straight to the polytropic formulas. Example: with a
                        // limit of 6, a ratio of 5.8 (about 3.3 percent away) takes this branch.
                        var tol = new DoubleRelativeTolerance(0.05); //5% relative
                        if (compressionRatio.Value > maxCompressionRatio || tol.AreSame(compressionRatio.Value, maxCompressionRatio))
                        {
                            //From the caloric equation of state and polytropic relationship (assumes ideal gas)
                            //the maximum compression occurs when the upstream temperature is equal
                            //to the downstream temperature.  First calculate the downstream gas density at a very
                            //high temperature, then compare the compression ratios:
                            double orgT = this.Temperature, orgP = this.Pressure, orgRho = MassDensity;
                            // Applies a shock to 1E4 K from the saved state and takes the
                            // resulting density ratio as the limit actually reached. UpdateTP then
                            // restores the saved temperature and pressure; composition is not
                            // changed by either call.
                            UpdateTemperature(1E4, TemperatureChangeType.ShockCompression);
                            maxCompressionRatio = MassDensity / orgRho;
                            this.UpdateTP(orgT, orgP); //putting self back
                            // If the request still exceeds the measured limit, the exception
                            // reports that limit, and the state has already been restored.
                            if (compressionRatio.Value > maxCompressionRatio) //input too large, we've reached it's limit
                                throw new ArgumentOutOfRangeException("compressionRatio", 
                                    $"The compression ratio must not be higher than {maxCompressionRatio}");
                            // Inverting r = (g + 1)/(g - 1) gives g = (r + 1)/(r - 1). Example: a
                            // measured limit of 8 gives g = 9/7, about 1.286, so the polytropic
                            // formulas accept the requested ratio.
                            g = (maxCompressionRatio + 1) / (maxCompressionRatio - 1); // a polytropic index that admits this ratio
                        }
                        //Else, solve non-linear equation
                        var r = PolytropicGasRatios.CalcShockWaveRatios(new CompressionRatio((double)compressionRatio), g);
                        // The four entries are seeded from the polytropic ratios as the starting
                        // point for the shock solver, which receives compressionVec. The final
                        // state is read back through result after Solve. The Mach entry starts as
                        // the square root of the temperature ratio.
                        double[] compressionVec = new double[4];
                        var result = (ShockCompressionVector)compressionVec;
                        result.Temperature = this.Temperature * r.TemperatureRatio;
                        result.Pressure = this.Pressure * r.PressureRatio;
                        result.CompressionRatio = r.DensityRatio;
                        result.MachNumber = Math.Sqrt(r.TemperatureRatio);
                        var shockSoneSolver = m_shockWaveSoneSolver ?? (m_shockWaveSoneSolver = new ShockWaveSoneSolver());
                        // Configure takes the mixture and exactly one target, here the compression
                        // ratio. The null slots are the temperature, pressure and Mach targets
                        // used by the other shock paths.
                        shockSoneSolver.Function.Configure(this, null, null, compressionRatio.Value, null);
                        object syncOutputs = null;
                        shockSoneSolver.Solve(compressionVec, ref syncOutputs);
                        // Only temperature and pressure are applied; UpdateTP recomputes molar
                        // density from them, and the composition stays as it was.
                        UpdateTP(result.Temperature, result.Pressure);
                    }
                    break;
                default:
                    throw new NotSupportedException(compressionType.ToString());
            }
        }
        /// <summary>
        /// Subsonic Mach numbers are rejected, and exactly 1 leaves the state unchanged. Otherwise
        /// the same seed-then-solve sequence as shock compression runs, with the Mach number as the
        /// solver target.
        /// </summary>
        public void Update(MachNumber machNumber)
        {
            if (machNumber.Value < 1)
                throw new ArgumentOutOfRangeException("machNumber");
            if (machNumber.Value == 1)
                return;
            // g comes from the current Cp and Cv, so it reflects the state before the shock.
            double g = Cp / Cv;
            //Else, solve non-linear equation
            var r = PolytropicGasRatios.CalcShockWaveRatios(machNumber, g);
            double[] compressionVec = new double[4];
            var result = (ShockCompressionVector)compressionVec;
            result.Temperature = this.Temperature * r.TemperatureRatio;
            result.Pressure = this.Pressure * r.PressureRatio;
            result.CompressionRatio = r.DensityRatio;
            result.MachNumber = Math.Sqrt(r.TemperatureRatio);
            var shockSoneSolver = m_shockWaveSoneSolver ?? (m_shockWaveSoneSolver = new ShockWaveSoneSolver());
            shockSoneSolver.Function.Configure(this, null, null, null, machNumber.Value);
            object syncOutputs = null;
            shockSoneSolver.Solve(compressionVec, ref syncOutputs);
            UpdateTP(result.Temperature, result.Pressure);
        }
        /// <summary>
        /// Converts the decimal fractions into a pooled double buffer of the model's species length
        /// and forwards it; y must have at least Nsp entries. The using block disposes the pooled
        /// item once the update returns.
        /// </summary>
        public void UpdateY(decimal[] y, MixtureCompositionUpdateType updateType)
        {
            using (var yPoolItem = Model.SpeciesArraysPool.Acquire())
            {
                var yI = yPoolItem.Unwrap();
                for (int i = 0; i < Nsp; i++) yI[i] = (double)y[i];
                UpdateY(yI, updateType);
            }
        }
        /// <summary>
        /// Mole-fraction counterpart of the decimal overload above, with the same length
        /// requirement and pooling.
        /// </summary>
        public void UpdateX(decimal[] x, MixtureCompositionUpdateType updateType)
        {
            using (var xPoolItem = Model.SpeciesArraysPool.Acquire())
            {
                var xI = xPoolItem.Unwrap();
                for (int i = 0; i < Nsp; i++) xI[i] = (double)x[i];
                UpdateX(xI, updateType);
            }
        }
        /// <summary>
        /// Replaces the mass fractions while holding an energy fixed. UV keeps specific internal
        /// energy and mass density; HP keeps specific enthalpy and pressure. The solver is
        /// configured with the current state's energy and the new fractions, and it starts from the
        /// current temperature.
        /// </summary>
        public void UpdateY(double[] y, MixtureCompositionUpdateType updateType)
        {
            switch (updateType)
            {
                case MixtureCompositionUpdateType.UV:
                    {
                        var solver = m_yuTemperatureSolver ?? (m_yuTemperatureSolver = IdealGasPotentialConservationLawSolver.CreateSpecificInternalEnergyConservationLawTemperatureSolver(Model));
                        // SpecificU is read before any state change, so it is the energy of the
                        // old composition that the new state must match.
                        solver.Function.Configure(SpecificU, y);
                        double t = solver.Solve(this.Temperature);
                        // Density is captured before UpdateTPY, which would otherwise rederive it
                        // from the new composition at the old pressure. UpdateTRO then restores it
                        // by recomputing pressure as R_u T rho / M.
                        var ro = MassDensity;
                        this.UpdateTPY(t, this.Pressure, y);
                        this.UpdateTRO(t, ro);
                    }
                    break;
                case MixtureCompositionUpdateType.HP:
                    {
                        var solver = m_yhTemperatureSolver ?? (m_yhTemperatureSolver = IdealGasPotentialConservationLawSolver.CreateSpecificEnthalpyConservationLawTemperatureSolver(Model));
                        solver.Function.Configure(SpecificH, y);
                        var t = solver.Solve(this.Temperature);
                        // HP keeps the current pressure, so only temperature and composition
                        // change.
                        UpdateTPY(t, this.Pressure, y);
                    }
                    break;
                default:
                    throw new NotSupportedException(updateType.ToString());
            }
        }
        /// <summary>
        /// Mole-fraction counterpart of UpdateY. It holds molar rather than specific internal
        /// energy or enthalpy, and uses its own pair of lazily built solvers.
        /// </summary>
        public void UpdateX(double[] x, MixtureCompositionUpdateType updateType)
        {
            switch (updateType)
            {
                case MixtureCompositionUpdateType.UV:
                    {
                        var solver = m_xuTemperatureSolver ?? (m_xuTemperatureSolver = IdealGasPotentialConservationLawSolver.CreateMolarInternalEnergyConservationLawTemperatureSolver(Model));
                        solver.Function.Configure(MolarU, x);
                        var t = solver.Solve(this.Temperature);
                        // As in UpdateY, mass density is captured before the composition changes
                        // and is restored through UpdateTRO.
                        var ro = MassDensity;
                        this.UpdateTPX(t, this.Pressure, x);
                        this.UpdateTRO(t, ro);
                    }
                    break;
                case MixtureCompositionUpdateType.HP:
                    {
                        var solver = m_xhTemperatureSolver ?? (m_xhTemperatureSolver = IdealGasPotentialConservationLawSolver.CreateMolarEnthalpyConservationLawTemperatureSolver(Model));
                        solver.Function.Configure(MolarH, x);
                        var t = solver.Solve(this.Temperature);
                        this.UpdateTPX(t, this.Pressure, x);
                    }
                    break;
                default:
                    throw new NotSupportedException(updateType.ToString());
            }
        }
        /// <summary>
        /// Does nothing when the temperature already equals t exactly. In the two constant-state
        /// cases the held quantity is read from its raw field before DropState marks it stale; it
        /// is then written back and the third quantity is derived from the ideal-gas law.
        /// </summary>
        public void UpdateTemperature(double t, TemperatureChangeType changeType)
        {
            if (t == this.Temperature)
                return;
            switch (changeType)
            {
                case TemperatureChangeType.AtConstantPressure:
                    {
                        double p = this.m_pressure.Value;
                        DropState(StateChangeCategory.Temperature);
                        m_temperature.Value = t;
                        m_pressure.Value = p;
                        // Example: raising T from 300 to 600 at constant pressure halves the molar
                        // density.
                        m_molarDensity.Value = p / t / R_u;
                    }
                    break;
                case TemperatureChangeType.AtConstantVolume:
                    {
                        double rho = this.m_molarDensity.Value;
                        DropState(StateChangeCategory.Temperature);
                        m_temperature.Value = t;
                        m_molarDensity.Value = rho;
                        // Example: the same doubling of T at constant volume doubles the pressure.
                        m_pressure.Value = rho * R_u * t;
                    }
                    break;
                case TemperatureChangeType.IsentropicCompression:
                    {
                        var solver = m_molarEntropyConservationLawPressureCalculator
                            ?? (m_molarEntropyConservationLawPressureCalculator = new IdealGasMolarEntropyConservationLawPressureCalculator(this.Model));
                        // The pressure calculator receives the target temperature, the current
                        // pressure, MolarS and the composition with its logs. It returns the
                        // pressure that keeps entropy at the current MolarS, and UpdateTP applies
                        // both values.
                        var p = solver.CalcPressure(t, this.Pressure, MolarS, SpeciesMoleFractions, SpeciesMoleFractionsLog);
                        this.UpdateTP(t, p);
                    }
                    break;
                case TemperatureChangeType.ShockCompression:
                    {
                        // Shock to a target temperature: ratios come from the polytropic relations
                        // with the current heat-capacity ratio, and the shock solver then refines
                        // them with t as its target. Shock compression also uses this path for its
                        // 1E4 K probe.
                        var g = Cp / Cv;
                        var r = PolytropicGasRatios.CalcShockWaveRatios(new Temperature(this.Temperature), new Temperature(t), g);
                        double[] compressionVec = new double[4];
                        var result = (ShockCompressionVector)compressionVec;
                        result.Temperature = this.Temperature * r.TemperatureRatio;
                        result.Pressure = this.Pressure * r.PressureRatio;
                        result.CompressionRatio = r.DensityRatio;
                        result.MachNumber = Math.Sqrt(r.TemperatureRatio);
                        var shockSoneSolver = m_shockWaveSoneSolver ?? (m_shockWaveSoneSolver = new ShockWaveSoneSolver());
                        shockSoneSolver.Function.Configure(this, t, null, null, null);
                        object syncOutputs = new object();
                        shockSoneSolver.Solve(compressionVec, ref syncOutputs);
                        UpdateTP(result.Temperature, result.Pressure);
                    }
                    break;
                default:
                    throw new NotSupportedException(changeType.ToString());
            }
        }
        /// <summary>
        /// Does nothing when p equals the current pressure exactly; otherwise each case mirrors
        /// UpdateTemperature with the roles of temperature and pressure swapped.
        /// </summary>
        public void UpdatePressure(double p, PressureChangeType changeType)
        {
            if (p == this.Pressure)
                return;
            switch (changeType)
            {
                case PressureChangeType.AtConstantTemperature:
                    {
                        // Temperature is saved from the raw field first, because DropState always
                        // marks it stale.
                        var t = this.m_temperature.Value;
                        DropState(StateChangeCategory.Pressure | StateChangeCategory.Density);
                        m_temperature.Value = t;
                        m_pressure.Value = p;
                        m_molarDensity.Value = p / t / R_u;
                    }
                    break;
                case PressureChangeType.AtConstantVolume:
                    {
                        var rho = this.m_molarDensity.Value;
                        // At constant volume the temperature changes too, so the temperature group
                        // is dropped along with the pressure group.
                        DropState(StateChangeCategory.Temperature | StateChangeCategory.Pressure);
                        m_molarDensity.Value = rho;
                        m_pressure.Value = p;
                        // Example: doubling the pressure at constant volume from 300 K gives 600
                        // K.
                        m_temperature.Value = p / rho / R_u;
                    }
                    break;
                case PressureChangeType.IsentropicCompression:
                    {
                        var solver = m_molarEntropyConservationLawTemperatureSolver
                            ?? (m_molarEntropyConservationLawTemperatureSolver = new IdealGasMolarEntropyConservationLawTemperatureSolver(Model));
                        // The solver gets the current MolarS, the target pressure and the
                        // composition, and starts from the current temperature. Its answer and p
                        // are applied together.
                        solver.Function.Configure(MolarS, p, SpeciesMoleFractions);
                        this.UpdateTP(solver.Solve(this.Temperature), p);
                    }
                    break;
                case PressureChangeType.ShockCompression:
                    {
                        var g = Cp / Cv;
                        // Shock to a target pressure: seeded from the polytropic pressure ratio,
                        // then refined by the shock solver with p as its target.
                        var r = PolytropicGasRatios.CalcShockWaveRatios(new Pressure(this.Pressure), new Pressure(p), g);
                        double[] compressionVec = new double[4];
                        var result = (ShockCompressionVector)compressionVec;
                        result.Temperature = this.Temperature * r.TemperatureRatio;
                        result.Pressure = this.Pressure * r.PressureRatio;
                        result.CompressionRatio = r.DensityRatio;
                        result.MachNumber = Math.Sqrt(r.TemperatureRatio);
                        var shockSoneSolver = m_shockWaveSoneSolver ?? (m_shockWaveSoneSolver = new ShockWaveSoneSolver());
                        shockSoneSolver.Function.Configure(this, null, p, null, null);
                        object syncOutputs = new object();
                        shockSoneSolver.Solve(compressionVec, ref syncOutputs);
                        UpdateTP(result.Temperature, result.Pressure);
                    }
                    break;
                default:
                    throw new NotSupportedException(changeType.ToString());
            }
        }
        /// <summary>
        /// Unlike the temperature and pressure updates, this method has no equality short-circuit.
        /// The isentropic and shock cases turn the target into a ratio over the current molar
        /// density and go through Update(CompressionRatio), where a ratio of exactly 1 returns
        /// early.
        /// </summary>
        public void UpdateMolarDensity(double molarDensity, DensityChangeType changeType)
        {
            switch (changeType)
            {
                case DensityChangeType.AtConstantPressure:
                    {
                        // Example: doubling the molar density at constant pressure halves the
                        // temperature.
                        double t = this.Pressure / molarDensity / R_u;
                        UpdateTP(t, this.Pressure);
                    }
                    break;
                case DensityChangeType.AtConstantTemperature:
                    {
                        // At constant temperature the pressure scales with molar density: twice n
                        // gives twice P.
                        double p = this.Temperature * R_u * molarDensity;
                        UpdateTP(this.Temperature, p);
                    }
                    break;
                case DensityChangeType.IsentropicCompression:
                    Update(new CompressionRatio(molarDensity / MolarDensity), CompressionType.Isentropic);
                    break;
                case DensityChangeType.ShockCompression:
                    Update(new CompressionRatio(molarDensity / MolarDensity), CompressionType.Shock);
                    break;
                default:
                    throw new NotSupportedException(changeType.ToString());
            }
        }
        /// <summary>
        /// Replaces the whole state. All three groups are dropped first, then T, P and n are
        /// written, and the mole fractions are rebuilt in model order. Species the model does not
        /// know are skipped, and model species the definition does not name stay at 0.
        /// </summary>
        public void Update(IMixtureDefinition mixtureDefinition)
        {
            this.DropState(StateChangeCategory.Temperature | StateChangeCategory.Pressure | StateChangeCategory.Composition);
            this.m_temperature.Value = (double)mixtureDefinition.Temperature;
            this.m_pressure.Value = (double)mixtureDefinition.Pressure;
            this.m_molarDensity.Value = m_pressure.Value / m_temperature.Value / R_u;
            double[] moleFractions = new double[Nsp];
            int i = 0;
            while (i < mixtureDefinition.X.Length)
            {
                int sIndex = Model.GetSpeciesIndex(mixtureDefinition.SpeciesIDs[i], -1);
                if (sIndex >= 0) moleFractions[sIndex] = mixtureDefinition.X[i];
                i++;
            }
            m_speciesMoleFractions.Assign(moleFractions);
        }
        /// <summary>
        /// Copies the current mole fractions into a pooled buffer and hands it, with temperature
        /// and pressure, to the equilibrium calculator. The buffer and any values passed by ref
        /// then go to UpdateTPX. As the ref parameters show, TP keeps both fixed, TV may change
        /// pressure, HP may change temperature and UV may change both.
        /// </summary>
        public void Update(ChemicalEquilibriumTransformType changeType)
        {
            using (var pooledItem = Model.SpeciesArraysPool.Acquire())
            {
                var xk = pooledItem.Unwrap();
                Extensions.CopyTo(SpeciesMoleFractions, xk);
                double temperature = this.Temperature, pressure = this.Pressure;
                switch (changeType)
                {
                    case ChemicalEquilibriumTransformType.TP:
                        {
                            Model.IdealGasChemicalEquilibriumCalculator.TP(
                                           temperature, pressure, xk);
                            this.UpdateTPX(temperature, pressure, xk);
                        }
                        break;
                    case ChemicalEquilibriumTransformType.TV:
                        {
                            Model.IdealGasChemicalEquilibriumCalculator.TV(
                                           temperature, ref pressure, xk);
                            this.UpdateTPX(temperature, pressure, xk);
                        }
                        break;
                    case ChemicalEquilibriumTransformType.HP:
                        {
                            Model.IdealGasChemicalEquilibriumCalculator.HP(
                                           ref temperature, pressure, xk);
                            this.UpdateTPX(temperature, pressure, xk);
                        }
                        break;
                    case ChemicalEquilibriumTransformType.UV:
                        {
                            Model.IdealGasChemicalEquilibriumCalculator.UV(
                                           ref temperature, ref pressure, xk);
                            this.UpdateTPX(temperature, pressure, xk);
                        }
                        break;
                    default:
                        throw new NotSupportedException(changeType.ToString());
                }
            }
        }
        /// <summary>
        /// Drops only the groups whose base value changes, then writes T, P and n = P / (R_u T).
        /// Composition caches survive this call.
        /// </summary>
        public void UpdateTP(double t, double p)
        {
            var category = EvaluateTPChangeCategory(t, p);
            DropState(category);
            m_temperature.Value = t;
            m_pressure.Value = p;
            m_molarDensity.Value = m_pressure.Value / m_temperature.Value / R_u;
        }
        /// <summary>
        /// Pressure comes from p = R_u T rho / M using the current molar mass, then UpdateTP
        /// applies it. Example: doubling rho at fixed T and M doubles p.
        /// </summary>
        public void UpdateTRO(double t, double ro)
        {
            double p = R_u * t * ro / MolarMass;
            this.UpdateTP(t, p);
        }
        /// <summary>
        /// Composition is always dropped here. The mole fractions become current, and mass
        /// fractions are rebuilt from them on demand.
        /// </summary>
        public void UpdateTPX(double t, double p, ReadOnlyArray<double> x)
        {
            var evaluateCategory = this.EvaluateTPChangeCategory(t, p);
            evaluateCategory |= StateChangeCategory.Composition; //Dont' need to check, since we're updating it altogether
            DropState(evaluateCategory);
            m_temperature.Value = t;
            m_pressure.Value = p;
            m_molarDensity.Value = p / t / R_u;
            m_speciesMoleFractions.Assign(x.Data);
        }
        /// <summary>
        /// Stores mass fractions instead. Mole fractions are then rebuilt from them on demand
        /// through calc_speciesMoleFractions, which goes through the mass-fraction branch of
        /// calc_molarmass.
        /// </summary>
        public void UpdateTPY(double t, double p, ReadOnlyArray<double> y)
        {
            var evaluateCategory = this.EvaluateTPChangeCategory(t, p);
            evaluateCategory |= StateChangeCategory.Composition; //Dont' need to check, since we're updating it altogether
            DropState(evaluateCategory);
            m_temperature.Value = t;
            m_pressure.Value = p;
            m_molarDensity.Value = p / t / R_u;
            m_speciesMassFractions.Assign(y.Data);
        }
        /// <summary>
        /// Copies another mixture's temperature, pressure and mole or mass fractions, read through
        /// its getters; the arrays are indexed in model species order.
        /// </summary>
        public void UpdateTPX(IdealGasMixture other) => this.UpdateTPX(other.Temperature, other.Pressure, other.SpeciesMoleFractions);
        public void UpdateTPY(IdealGasMixture other) => this.UpdateTPY(other.Temperature, other.Pressure, other.SpeciesMassFractions);
        /// <summary>
        /// Adds dx to each mole fraction in a pooled buffer and passes the sum to UpdateX with the
        /// given energy constraint. Example: x = (0.5, 0.5) with dx = (0.1, -0.1) gives (0.6, 0.4).
        /// </summary>
        public void IncrementX(ReadOnlyArray<double> dx, MixtureCompositionUpdateType updateType)
        {
            using (var newXItem = Model.SpeciesArraysPool.Acquire())
            {
                var newX = newXItem.Unwrap();
                var xk = this.SpeciesMoleFractions.Data;
                for (int sp = 0; sp < Nsp; sp++)
                    newX[sp] = xk[sp] + dx[sp];
                this.UpdateX(newX, updateType);
            }
        }
        /// <summary>
        /// Same as IncrementX, but on mass fractions through UpdateY. Example: y = (0.2, 0.8) with
        /// dy = (0.05, -0.05) gives (0.25, 0.75).
        /// </summary>
        public void IncrementY(ReadOnlyArray<double> dy, MixtureCompositionUpdateType updateType)
        {
            using (var newYItem = Model.SpeciesArraysPool.Acquire())
            {
                var newY = newYItem.Unwrap();
                var yk = this.SpeciesMassFractions.Data;
                for (int i = 0; i < Nsp; i++)
                    newY[i] = yk[i] + dy[i];
                this.UpdateY(newY, updateType);
            }
        }
        /// <summary>
        /// Decimal increments are converted to double entry by entry before they are added.
        /// </summary>
        public void IncrementX(ReadOnlyArray<decimal> dx, MixtureCompositionUpdateType updateType)
        {
            using (var newXItem = Model.SpeciesArraysPool.Acquire())
            {
                var newX = newXItem.Unwrap();
                var xk = this.SpeciesMoleFractions.Data;
                for (int sp = 0; sp < Nsp; sp++)
                    newX[sp] = xk[sp] + (double)dx[sp];
                this.UpdateX(newX, updateType);
            }
        }
        /// <summary>
        /// Decimal mass-fraction increments are converted to double entry by entry before they are
        /// added.
        /// </summary>
        public void IncrementY(ReadOnlyArray<decimal> dy, MixtureCompositionUpdateType updateType)
        {
            using (var newYItem = Model.SpeciesArraysPool.Acquire())
            {
                var newY = newYItem.Unwrap();
                var yk = this.SpeciesMassFractions.Data;
                for (int sp = 0; sp < Nsp; sp++)
                    newY[sp] = yk[sp] + (double)dy[sp];
                this.UpdateY(newY, updateType);
            }
        }
        #endregion
        #region Derived Properties
        #region From N
        /// <summary>
        ///     Gets the number of elements in the mixture.
        /// </summary>
        public int Nel { get; private set; }
        /// <summary>
        ///     Gets the number of species in the mixture.
        /// </summary>
        public int Nsp { get; private set; }
        /// <summary>
        ///     Gets the number of reactions in the mixture.
        /// </summary>
        public int Nre { get; private set; }
        /// <summary>
        ///     Gets the number of coefficients for evaluating reaction temperature-dependency.
        /// </summary>
        public int NCRTDC
        {
            // Double-checked locking: the unlocked check returns the cached count quickly, and the
            // second check inside lock(this) keeps two threads from both calling
            // OnNCRTDCRequested.
            get
            {
                if (m_ncrtdc.HasValue)
                    return m_ncrtdc.Value;
                lock (this)
                {
                    if (m_ncrtdc.HasValue)
                        return m_ncrtdc.Value;
                    OnNCRTDCRequested();
                    return m_ncrtdc.Value;
                }
            }
        }
        #endregion
        #region Verify Reference Implementation
        /// <summary>
        ///     Gets the constant-pressure heat capacity of the mixture, which is given by:
        ///     <para><c>Cp = Summ(i = 1 : Nsp)[X(i) Cp(i)]</c> [-]</para>
        /// </summary>
        [MixtureProperty]
        public double Cp
        {
            [DebuggerStepThrough]
            get
            {
                // Every lazy getter follows this pattern: when stale, compute through the calc_
                // method, store the value, set the flag, and return the cached value. The flag is
                // set only after the calc_ call, so a calc_ that throws leaves the value stale.
                if (!m_cp.UpToDate)
                {
                    m_cp.Value = calc_mixtureCp();
                    m_cp.UpToDate = true;
                }
                return m_cp.Value;
            }
        }
        /// <summary>
        ///     Gets the constant-volume heat capacity of the mixture, which is given by:
        ///     <para><c>Cv = Summ(i = 1 : Nsp)[X(i) Cv(i)]</c> [-]</para>
        /// </summary>
        [MixtureProperty]
        public double Cv
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_cv.UpToDate)
                {
                    m_cv.Value = calc_mixtureCv();
                    m_cv.UpToDate = true;
                }
                return m_cv.Value;
            }
        }
        /// <summary>
        ///     Gets the mixture averaged self diffusivity.
        /// </summary>
        [MixtureProperty]
        public double Diffusivity
        {
            [DebuggerStepThrough]
            get
            {
                // Mixture diffusivity takes temperature, pressure and composition, so all three
                // DropState groups clear it.
                if (!m_diffusivity.UpToDate)
                {
                    m_diffusivity.Value = calc_mixtureSelfDiffusivity();
                    m_diffusivity.UpToDate = true;
                }
                return m_diffusivity.Value;
            }
        }
        /// <summary>
        ///     Gets the dimensionless Helmholtz Function of the mixture, which is given by:
        ///     <para><c>F = (U - T S) / (R_u T)</c> [-]</para>
        /// </summary>
        [MixtureProperty]
        public double F
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_f.UpToDate)
                {
                    m_f.Value = calc_mixtureF();
                    m_f.UpToDate = true;
                }
                return m_f.Value;
            }
        }
        /// <summary>
        ///     Gets the dimensionless Gibbs Function of the mixture, which is given by:
        ///     <para><c>G = (H - T S) / (R_u T)</c> [-]</para>
        /// </summary>
        [MixtureProperty]
        public double G
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_g.UpToDate)
                {
                    m_g.Value = calc_mixtureG();
                    m_g.UpToDate = true;
                }
                return m_g.Value;
            }
        }
        /// <summary>
        ///     Gets the dimensionless total enthalpy.  To compute the total enthalpy 
        ///     in SI units (J/kmol), multiply this value by <see cref="R_u"/> and
        ///     <see cref="Temperature"/>.
        /// </summary>
        [MixtureProperty]
        public double H
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_h.UpToDate)
                {
                    m_h.Value = calc_mixtureH();
                    m_h.UpToDate = true;
                }
                return m_h.Value;
            }
        }
        /// <summary>
        ///     Gets the mixture density as a mass per unit volume.
        /// </summary>
        [MixtureProperty]
        public double MassDensity
        {
            [DebuggerStepThrough]
            get
            {
                // Mass density is cleared on every state change, because DropState always clears
                // both densities.
                if (!m_massDensity.UpToDate)
                {
                    m_massDensity.Value = calc_massDensity();
                    m_massDensity.UpToDate = true;
                }
                return m_massDensity.Value;
            }
        }
        /// <summary>
        ///     Gets the constant pressure heat capacity of the mixture, fully dimensionalized (J/kmol/K), which is given by:
        ///     <para><c>MolarCp = R_u Cp</c></para>
        /// </summary>
        [MixtureProperty]
        public double MolarCp
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_molarCp.UpToDate)
                {
                    m_molarCp.Value = calc_mixtureMolarCp();
                    m_molarCp.UpToDate = true;
                }
                return m_molarCp.Value;
            }
        }
        /// <summary>
        ///     Gets the constant volume heat capacity of the mixture, fully dimensionalized (J/kmol/K), which is given by:
        ///     <para><c>MolarCv = R_u Cv</c></para>
        /// </summary>
        [MixtureProperty]
        public double MolarCv
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_molarCv.UpToDate)
                {
                    m_molarCv.Value = calc_mixtureMolarCv();
                    m_molarCv.UpToDate = true;
                }
                return m_molarCv.Value;
            }
        }
        /// <summary>
        ///     Gets the mixture density as mole per unit volume.
        /// </summary>
        [MixtureProperty]
        public double MolarDensity
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_molarDensity.UpToDate)
                {
                    // Update methods normally write molar density directly; a read while it is
                    // stale goes through calc_mixtureMolarDensity.
                    m_molarDensity.Value = calc_mixtureMolarDensity();
                    m_molarDensity.UpToDate = true;
                }
                return m_molarDensity.Value;
            }
        }
        /// <summary>
        ///     Gets the molar Helmholtz Function of the mixture, fully dimensionalized (J/kmol), which is given by:
        ///     <para><c>MolarF = R_u T F</c></para>
        /// </summary>
        [MixtureProperty]
        public double MolarF
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_molarF.UpToDate)
                {
                    m_molarF.Value = calc_mixtureMolarF();
                    m_molarF.UpToDate = true;
                }
                return m_molarF.Value;
            }
        }
        /// <summary>
        ///     Gets the molar Gibbs Function of the mixture, fully dimensionalized (J/kmol), which is given by:
        ///     <para><c>MolarG = R_u T G</c></para>
        /// </summary>
        [MixtureProperty]
        public double MolarG
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_molarG.UpToDate)
                {
                    m_molarG.Value = calc_mixtureMolarG();
                    m_molarG.UpToDate = true;
                }
                return m_molarG.Value;
            }
        }
        /// <summary>
        ///     Gets the total enthalpy of the mixture per unit mole, fully dimensionalized (J/kmol), which is given by:
        ///     <para><c>MolarH = R_u T H</c></para>
        /// </summary>
        [MixtureProperty]
        public double MolarH
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_molarH.UpToDate)
                {
                    m_molarH.Value = calc_mixtureMolarH();
                    m_molarH.UpToDate = true;
                }
                return m_molarH.Value;
            }
        }
        /// <summary>
        ///     Gets the mixture molar mass, or molecular weight, 
        ///     which is given by:
        ///     <para><c>M = rho_1 / rho</c>[kg/kmol,g/mol]</para>
        /// </summary>
        [MixtureProperty]
        public double MolarMass
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_molarMass.UpToDate)
                {
                    // Molar mass is cleared only by a composition change, so temperature and
                    // pressure updates reuse it.
                    m_molarMass.Value = calc_molarmass();
                    m_molarMass.UpToDate = true;
                }
                return m_molarMass.Value;
            }
        }
        /// <summary>
        ///     Gets the dimensionalized molar entropy of the mixture, fully dimensionalized (J/kmol/K), which is given by:
        ///     <para><c>MolarS = R_u S</c></para>
        /// </summary>
        [MixtureProperty]
        public double MolarS
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_molarS.UpToDate)
                {
                    m_molarS.Value = calc_mixtureMolarS();
                    m_molarS.UpToDate = true;
                }
                return m_molarS.Value;
            }
        }
        /// <summary>
        ///     Gets the molar internal energy of the mixture, fully dimensionalized (J/kmol), which is given by:
        ///     <para><c>MolarU = R_u T U</c></para>
        /// </summary>
        [MixtureProperty]
        public double MolarU
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_molarU.UpToDate)
                {
                    m_molarU.Value = calc_mixtureMolarU();
                    m_molarU.UpToDate = true;
                }
                return m_molarU.Value;
            }
        }
        /// <summary>
        ///     Gets the pressure of the mixture in units of Pa.
        /// </summary>
        [MixtureProperty]
        public double Pressure
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_pressure.UpToDate)
                {
                    // Update methods normally write pressure directly; a read while it is stale
                    // falls back to P = n R_u T.
                    m_pressure.Value = calc_pressure();
                    m_pressure.UpToDate = true;
                }
                return m_pressure.Value;
            }
        }
        /// <summary>
        ///     Gets the natural logarithm of the pressure, normalized by 1 atmosphere.
        /// </summary>
        [MixtureProperty]
        public double PressureAtmLog
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_pressureAtmLog.UpToDate)
                {
                    // Cleared on every DropState call, since it belongs with the always-cleared
                    // base values.
                    m_pressureAtmLog.Value = calc_pressureAtmLog();
                    m_pressureAtmLog.UpToDate = true;
                }
                return m_pressureAtmLog.Value;
            }
        }
        /// <summary>
        ///     Gets the dimensionless entropy, that is:
        ///     <para><c>S = MolarS / R_u</c> [-]</para>
        /// </summary>
        [MixtureProperty]
        public double S
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_s.UpToDate)
                {
                    // Entropy carries ln(P/P0), so pressure changes clear it even at fixed
                    // temperature.
                    m_s.Value = calc_mixtureS();
                    m_s.UpToDate = true;
                }
                return m_s.Value;
            }
        }
        /// <summary>
        ///     Gets the mixture constant pressure specific heat capacity,
        ///     given by:
        ///     <para><c>Sum(i = 1 : Nsp)[ Yk Cpk/mw ]</c></para>
        /// </summary>
        [MixtureProperty]
        public double SpecificCp
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_specificCp.UpToDate)
                {
                    m_specificCp.Value = calc_mixtureSpecificCp();
                    m_specificCp.UpToDate = true;
                }
                return m_specificCp.Value;
            }
        }
        /// <summary>
        ///     Gets the mixture constant volume specific heat capacity,
        ///     given by:
        ///     <para><c>Sum(i = 1 : Nsp)[ Yk Cvk/mw ]</c></para>
        /// </summary>
        [MixtureProperty]
        public double SpecificCv
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_specificCv.UpToDate)
                {
                    m_specificCv.Value = calc_mixtureSpecificCv();
                    m_specificCv.UpToDate = true;
                }
                return m_specificCv.Value;
            }
        }
        /// <summary>
        ///     Gets the mixture specific Helmholtz Function, given by:
        ///     <para><c>Sum(i = 1 : Nsp)[ Xi fk/M]</c></para>
        /// </summary>
        [MixtureProperty]
        public double SpecificF
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_specificF.UpToDate)
                {
                    m_specificF.Value = calc_mixtureSpecificF();
                    m_specificF.UpToDate = true;
                }
                return m_specificF.Value;
            }
        }
        /// <summary>
        ///     Gets the mixture specific Gibbs Function, given by:
        ///     <para><c>Sum(i = 1 : Nsp)[ Xi gk/M]</c></para>
        /// </summary>
        [MixtureProperty]
        public double SpecificG
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_specificG.UpToDate)
                {
                    m_specificG.Value = calc_mixtureSpecificG();
                    m_specificG.UpToDate = true;
                }
                return m_specificG.Value;
            }
        }
        /// <summary>
        ///     Gets the mixture enthalpy per unit mass,
        ///     given by:
        ///     <para><c>Sum(i = 1 : Nsp)[ Yk hk]</c></para>
        /// </summary>
        [MixtureProperty]
        public double SpecificH
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_specificH.UpToDate)
                {
                    m_specificH.Value = calc_mixtureSpecificH();
                    m_specificH.UpToDate = true;
                }
                return m_specificH.Value;
            }
        }
        /// <summary>
        ///     Gets the mixture specific entropy, given by:
        ///     <para><c>Sum(i = 1 : Nsp)[ Xi sk/M]</c></para>
        /// </summary>
        [MixtureProperty]
        public double SpecificS
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_specificS.UpToDate)
                {
                    m_specificS.Value = calc_mixtureSpecificS();
                    m_specificS.UpToDate = true;
                }
                return m_specificS.Value;
            }
        }
        /// <summary>
        ///     Gets the mixture internal energy per unit mass,
        ///     given by:
        ///     <para><c>Sum(i = 1 : Nsp)[ Yk uk]</c></para>
        /// </summary>
        [MixtureProperty]
        public double SpecificU
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_specificU.UpToDate)
                {
                    m_specificU.Value = calc_mixtureSpecificU();
                    m_specificU.UpToDate = true;
                }
                return m_specificU.Value;
            }
        }
        /// <summary>
        ///     Gets the speed of sound of the mixture, given by:
        ///     <para><c>c = sqrt(g.Ru.T/mw)</c></para>
        /// </summary>
        [MixtureProperty]
        public double SpeedOfSound
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speedOfSound.UpToDate)
                {
                    // Speed of sound takes Cp, temperature and molar mass, so the temperature and
                    // composition groups clear it.
                    m_speedOfSound.Value = calc_mixtureSpeedOfSound();
                    m_speedOfSound.UpToDate = true;
                }
                return m_speedOfSound.Value;
            }
        }
        /// <summary>
        ///     Gets the temperature in Kelvin (K).
        /// </summary>
        [MixtureProperty]
        public double Temperature
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_temperature.UpToDate)
                {
                    // Update methods normally write temperature directly; a read while it is stale
                    // falls back to T = P / (n R_u).
                    m_temperature.Value = calc_temperature();
                    m_temperature.UpToDate = true;
                }
                return m_temperature.Value;
            }
        }
        /// <summary>
        ///     Gets the natural logarithm of the temperature.
        /// </summary>
        [MixtureProperty]
        public double TemperatureLog
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_temperatureLog.UpToDate)
                {
                    // Cleared only by a temperature change.
                    m_temperatureLog.Value = calc_temperatureLog();
                    m_temperatureLog.UpToDate = true;
                }
                return m_temperatureLog.Value;
            }
        }
        /// <summary>
        ///     Gets the thermal conductivity of the mixture.
        /// </summary>
        [MixtureProperty]
        public double ThermalConductivity
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_thermalConductivity.UpToDate)
                {
                    // Thermal conductivity is cleared by temperature and composition changes but
                    // survives a pressure-only change.
                    m_thermalConductivity.Value = calc_mixtureThermalConductivity();
                    m_thermalConductivity.UpToDate = true;
                }
                return m_thermalConductivity.Value;
            }
        }
        /// <summary>
        ///     Gets the dimensionless total internal energy, such that: 
        ///     <para><c>U = MolarU / (R_u * T)</c></para>
        ///     To convert this value to a dimensionalized unit (J/kmol), just multiply
        ///     by values <see cref="R_u"/> and <see cref="Temperature"/>.
        /// </summary>
        [MixtureProperty]
        public double U
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_u.UpToDate)
                {
                    m_u.Value = calc_mixtureU();
                    m_u.UpToDate = true;
                }
                return m_u.Value;
            }
        }
        /// <summary>
        ///     Gets the dynamic viscosity of the mixture.
        /// </summary>
        [MixtureProperty]
        public double Viscosity
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_viscosity.UpToDate)
                {
                    // Viscosity is cleared by temperature and composition changes but survives a
                    // pressure-only change.
                    m_viscosity.Value = calc_mixtureViscosity();
                    m_viscosity.UpToDate = true;
                }
                return m_viscosity.Value;
            }
        }
        #endregion
        #region [SpeciesArray<double>]
        /// <summary>
        ///     Gets an array representing the mass fractions of each element
        ///     in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> ElementMassFractions
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_elementMassFractions.UpToDate)
                {
                    // Element mass fractions pull the element mole fractions through their getter
                    // first.
                    calc_elementMassFractions(m_elementMassFractions.Array);
                    m_elementMassFractions.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_elementMassFractions.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the mole fractions of each element
        ///     in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> ElementMoleFractions
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_elementMoleFractions.UpToDate)
                {
                    calc_elementMoleFractions(m_elementMoleFractions.Array);
                    m_elementMoleFractions.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_elementMoleFractions.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the constant of the forward reaction for all reactions.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> ReactionForwardConstants
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_reactionForwardConstants.UpToDate)
                {
                    calc_reactionForwardConstants(m_reactionForwardConstants.Array);
                    m_reactionForwardConstants.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_reactionForwardConstants.Array;
            }
        }
        /// <summary>
        ///     Gets a vector filled with the instantaneous rate of progress for the forward reaction for each of the
        ///     Nre reactions, with units of kmol/m^3/s
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> ReactionForwardRates
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_reactionForwardRates.UpToDate)
                {
                    // Forward rates are cleared by any of the three DropState groups.
                    calc_reactionForwardRates(m_reactionForwardRates.Array);
                    m_reactionForwardRates.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_reactionForwardRates.Array;
            }
        }
        /// <summary>
        ///     Gets an array filled with the instantaneous net rate of reaction progress for each of the
        ///     Nre reactions.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> ReactionNetRates
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_reactionNetRates.UpToDate)
                {
                    // Net rates pull both the forward and reverse rate arrays through their
                    // getters.
                    calc_reactionNetRates(m_reactionNetRates.Array);
                    m_reactionNetRates.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_reactionNetRates.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the constant of the reverse reaction for all reactions.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> ReactionReverseConstants
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_reactionReverseConstants.UpToDate)
                {
                    calc_reactionReverseConstants(m_reactionReverseConstants.Array);
                    m_reactionReverseConstants.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_reactionReverseConstants.Array;
            }
        }
        /// <summary>
        ///     Gets a vector filled with the instantaneous rate of progress for the reverse reaction for each of the
        ///     Nre reactions, with units of kmol/m^3/s
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> ReactionReverseRates
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_reactionReverseRates.UpToDate)
                {
                    calc_reactionReverseRates(m_reactionReverseRates.Array);
                    m_reactionReverseRates.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_reactionReverseRates.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing all temperature-dependent reaction rate coefficients
        ///     evaluated at the current temperature.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> ReactionTemperatureDependentCoefficients
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_reactionTemperatureDependentCoefficients.UpToDate)
                {
                    // Cleared only by a temperature change.
                    calc_reactionTemperatureDependentCoefficients(m_reactionTemperatureDependentCoefficients.Array);
                    m_reactionTemperatureDependentCoefficients.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_reactionTemperatureDependentCoefficients.Array;
            }
        }
        /// <summary>
        ///     Gets a vector containing the instantaneous molar creation rate for the Nsp species in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesChemicalCreationRates
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesChemicalCreationRates.UpToDate)
                {
                    calc_speciesChemicalCreationRates(m_speciesChemicalCreationRates.Array);
                    m_speciesChemicalCreationRates.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesChemicalCreationRates.Array;
            }
        }
        /// <summary>
        ///     Gets a vector containing the instantaneous molar destruction rate for the Nsp species in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesChemicalDestructionRates
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesChemicalDestructionRates.UpToDate)
                {
                    calc_speciesChemicalDestructionRates(m_speciesChemicalDestructionRates.Array);
                    m_speciesChemicalDestructionRates.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesChemicalDestructionRates.Array;
            }
        }
        /// <summary>
        ///     Gets a vector containing the instantaneous molar net production rate for the Nsp species in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesChemicalNetProductionRates
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesChemicalNetProductionRates.UpToDate)
                {
                    // Net production pulls the creation and destruction arrays, which in turn go
                    // through the kinetics object.
                    calc_speciesChemicalNetProductionRates(m_speciesChemicalNetProductionRates.Array);
                    m_speciesChemicalNetProductionRates.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesChemicalNetProductionRates.Array;
            }
        }
        /// <summary>
        ///     Gets the array representing the constant-pressures specific heat of each species within the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesCp
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesCp.UpToDate)
                {
                    // Species Cp survives pressure and composition changes, because it takes
                    // temperature alone.
                    calc_speciesCp(m_speciesCp.Array);
                    m_speciesCp.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesCp.Array;
            }
        }
        /// <summary>
        ///     Gets the array representing the constant-volume specific heat of each species within the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesCv
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesCv.UpToDate)
                {
                    calc_speciesCv(m_speciesCv.Array);
                    m_speciesCv.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesCv.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the dimensionless Helmholtz function of each species in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesF
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesF.UpToDate)
                {
                    calc_speciesF(m_speciesF.Array);
                    m_speciesF.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesF.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the dimensionless Gibbs function of each species in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesG
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesG.UpToDate)
                {
                    calc_speciesG(m_speciesG.Array);
                    m_speciesG.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesG.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the dimensionless enthalpy of each species in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesH
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesH.UpToDate)
                {
                    calc_speciesH(m_speciesH.Array);
                    m_speciesH.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesH.Array;
            }
        }
        /// <summary>
        ///     Gets a vector containing the instantaneous time rate of change 
        ///     due to chemical net production for the Nsp species in the mixture, in units of kg/m^3/s.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMassFractionChemicalNetProductionRates
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesMassFractionChemicalNetProductionRates.UpToDate)
                {
                    // Pulls net production, species molar masses and mass density in that order.
                    calc_speciesMassFractionChemicalNetProductionRates(m_speciesMassFractionChemicalNetProductionRates.Array);
                    m_speciesMassFractionChemicalNetProductionRates.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesMassFractionChemicalNetProductionRates.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the mass fractions of each species
        ///     in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMassFractions
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesMassFractions.UpToDate)
                {
                    // After UpdateTPX the mass fractions are stale and are rebuilt here from the
                    // current mole fractions.
                    calc_speciesMassFractions(m_speciesMassFractions.Array);
                    m_speciesMassFractions.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesMassFractions.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the molar concentration of each species
        ///     in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMolarConcentrations
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesMolarConcentrations.UpToDate)
                {
                    // Concentrations are cleared by any of the three groups, since they take both
                    // composition and molar density.
                    calc_speciesMolarConcentrations(m_speciesMolarConcentrations.Array);
                    m_speciesMolarConcentrations.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesMolarConcentrations.Array;
            }
        }
        /// <summary>
        ///     Gets the total constant-pressures heat capacity of each species within the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMolarCp
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesMolarCp.UpToDate)
                {
                    calc_speciesMolarCp(m_speciesMolarCp.Array);
                    m_speciesMolarCp.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesMolarCp.Array;
            }
        }
        /// <summary>
        ///     Gets the total constant-volume heat capacity of each species within the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMolarCv
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesMolarCv.UpToDate)
                {
                    calc_speciesMolarCv(m_speciesMolarCv.Array);
                    m_speciesMolarCv.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesMolarCv.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the total Helmholtz function of each species in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMolarF
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesMolarF.UpToDate)
                {
                    calc_speciesMolarF(m_speciesMolarF.Array);
                    m_speciesMolarF.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesMolarF.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the total Gibbs function of each species in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMolarG
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesMolarG.UpToDate)
                {
                    calc_speciesMolarG(m_speciesMolarG.Array);
                    m_speciesMolarG.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesMolarG.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the total enthaly of each species in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMolarH
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesMolarH.UpToDate)
                {
                    calc_speciesMolarH(m_speciesMolarH.Array);
                    m_speciesMolarH.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesMolarH.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the total entropy of each species in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMolarS
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesMolarS.UpToDate)
                {
                    calc_speciesMolarS(m_speciesMolarS.Array);
                    m_speciesMolarS.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesMolarS.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the total internal energy of each species in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMolarU
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesMolarU.UpToDate)
                {
                    calc_speciesMolarU(m_speciesMolarU.Array);
                    m_speciesMolarU.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesMolarU.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the mole fractions of each species
        ///     in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMoleFractions
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesMoleFractions.UpToDate)
                {
                    // After UpdateTPY or a mass-fraction update, the mole fractions are stale and
                    // are rebuilt here from the mass fractions.
                    calc_speciesMoleFractions(m_speciesMoleFractions.Array);
                    m_speciesMoleFractions.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesMoleFractions.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the natural logarithm of the
        ///     mole fractions of each species.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesMoleFractionsLog
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesMoleFractionsLog.UpToDate)
                {
                    // Cleared only by composition changes.
                    calc_speciesMoleFractionsLog(m_speciesMoleFractionsLog.Array);
                    m_speciesMoleFractionsLog.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesMoleFractionsLog.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the dimensionless entropy of each species in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesS
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesS.UpToDate)
                {
                    // Species entropy prefers the H and G or U and F shortcuts when both members
                    // of a pair are cached.
                    calc_speciesS(m_speciesS.Array);
                    m_speciesS.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesS.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the self-diffusivity of each species in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesSelfDiffusivities
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesSelfDiffusivities.UpToDate)
                {
                    // Pressure-dependent, so the pressure group clears it as well as the
                    // temperature group.
                    calc_speciesSelfDiffusivities(m_speciesSelfDiffusivities.Array);
                    m_speciesSelfDiffusivities.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesSelfDiffusivities.Array;
            }
        }
        /// <summary>
        /// Self-diffusivities fixed at one atmosphere; only temperature changes clear them.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesSelfDiffusivitiesAtP0
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesSelfDiffusivitiesAtP0.UpToDate)
                {
                    // Filled through the one-atmosphere delegate, regardless of the current
                    // pressure.
                    calc_speciesSelfDiffusivitiesAtOneAtmosphere(m_speciesSelfDiffusivitiesAtP0.Array);
                    m_speciesSelfDiffusivitiesAtP0.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesSelfDiffusivitiesAtP0.Array;
            }
        }
        /// <summary>
        ///     Gets the array representing the constant-pressure dimensionalized specific heat 
        ///     of each species within the mixture.  In SI units (J/Kg/K or m^2/s^2/K)
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesSpecificCp
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesSpecificCp.UpToDate)
                {
                    calc_speciesSpecificCp(m_speciesSpecificCp.Array);
                    m_speciesSpecificCp.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesSpecificCp.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the constant-volume dimensionalized specific heat 
        ///     of each species within the mixture.  In SI units (J/Kg/K or m^2/s^2/K)
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesSpecificCv
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesSpecificCv.UpToDate)
                {
                    calc_speciesSpecificCv(m_speciesSpecificCv.Array);
                    m_speciesSpecificCv.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesSpecificCv.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing each species dimensionalized Helmholtz function per
        ///     unit mass, with units of m^2/s^2.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesSpecificF
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesSpecificF.UpToDate)
                {
                    calc_speciesSpecificF(m_speciesSpecificF.Array);
                    m_speciesSpecificF.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesSpecificF.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing each species dimensionalized Gibbs function per
        ///     unit mass, with units of m^2/s^2.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesSpecificG
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesSpecificG.UpToDate)
                {
                    calc_speciesSpecificG(m_speciesSpecificG.Array);
                    m_speciesSpecificG.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesSpecificG.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing each species dimenionsalized enthalpy per
        ///     unit mass, with units of m^2/s^2.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesSpecificH
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesSpecificH.UpToDate)
                {
                    calc_speciesSpecificH(m_speciesSpecificH.Array);
                    m_speciesSpecificH.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesSpecificH.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing each species dimensionalized entropy 
        ///     per unit mas,  with units of m^2/s^2.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesSpecificS
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesSpecificS.UpToDate)
                {
                    calc_speciesSpecificS(m_speciesSpecificS.Array);
                    m_speciesSpecificS.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesSpecificS.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing each species dimenionsalized internal-energy
        ///     per unit mass, with units of m^2/s^2.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesSpecificU
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesSpecificU.UpToDate)
                {
                    calc_speciesSpecificU(m_speciesSpecificU.Array);
                    m_speciesSpecificU.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesSpecificU.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the thermal conductivity of each species in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesThermalConductivities
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesThermalConductivities.UpToDate)
                {
                    calc_speciesThermalConductivities(m_speciesThermalConductivities.Array);
                    m_speciesThermalConductivities.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesThermalConductivities.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the dimensionless total internal energy of each species in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesU
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesU.UpToDate)
                {
                    calc_speciesU(m_speciesU.Array);
                    m_speciesU.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesU.Array;
            }
        }
        /// <summary>
        ///     Gets an array representing the viscosity of each species in the mixture.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyArray<double> SpeciesViscosities
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesViscosities.UpToDate)
                {
                    // Species viscosities take temperature only and feed the Wilke matrix.
                    calc_speciesViscosities(m_speciesViscosities.Array);
                    m_speciesViscosities.UpToDate = true;
                }
                return (ReadOnlyArray<double>)m_speciesViscosities.Array;
            }
        }
        /// <summary>
        /// Binary diffusivities at the current temperature and pressure, stored in the row lengths
        /// given in the constructor; the temperature and pressure groups clear them.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyMatrix<double> SpeciesDiffusivities
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesDiffusivities.UpToDate)
                {
                    calc_speciesDiffusivities(m_speciesDiffusivities.Matrix);
                    m_speciesDiffusivities.UpToDate = true;
                }
                return (ReadOnlyMatrix<double>)m_speciesDiffusivities.Matrix;
            }
        }
        /// <summary>
        /// Binary diffusivities at one atmosphere; only a temperature change clears them.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyMatrix<double> SpeciesDiffusivitiesAtP0
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesDiffusivitiesAtP0.UpToDate)
                {
                    calc_speciesDiffusivitiesAtOneAtmosphere(m_speciesDiffusivitiesAtP0.Matrix);
                    m_speciesDiffusivitiesAtP0.UpToDate = true;
                }
                return (ReadOnlyMatrix<double>)m_speciesDiffusivitiesAtP0.Matrix;
            }
        }
        /// <summary>
        /// Thermal diffusion ratios take temperature only, so only the temperature group clears
        /// them.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyMatrix<double> SpeciesThermalDiffusionRatios
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesThermalDiffusionRatios.UpToDate)
                {
                    calc_speciesThermalDiffusionRatios(m_speciesThermalDiffusionRatios.Matrix);
                    m_speciesThermalDiffusionRatios.UpToDate = true;
                }
                return (ReadOnlyMatrix<double>)m_speciesThermalDiffusionRatios.Matrix;
            }
        }
        /// <summary>
        /// Wilke coefficients take viscosities from temperature and are also cleared by composition
        /// changes.
        /// </summary>
        [MixtureProperty]
        public ReadOnlyMatrix<double> SpeciesWilkeMatrix
        {
            [DebuggerStepThrough]
            get
            {
                if (!m_speciesWilkeMatrix.UpToDate)
                {
                    // Filling the matrix pulls SpeciesViscosities first, so a stale viscosity
                    // array is rebuilt before the coefficients.
                    calc_wilkeBinaryCoefficients(m_speciesWilkeMatrix.Matrix);
                    m_speciesWilkeMatrix.UpToDate = true;
                }
                return (ReadOnlyMatrix<double>)m_speciesWilkeMatrix.Matrix;
            }
        }
        #endregion
        #endregion
        #region Other Derived
        /// <summary>
        /// Built new from this mixture on every read rather than cached.
        /// </summary>
        public CHOFormula CHOFormula => new CHOFormula(this);
        /// <summary>
        ///     Gets a collection of ID's that specify each species's name.
        ///     Indices of some properties such as <see cref="SpeciesMolarMasses"/>
        ///     and <see cref="SpeciesMassFractions"/>
        ///     maps directly to indices of this collection.
        /// </summary>
        public ReadOnlyArray<string> SpeciesIDs
        {
            // Forwards to the model, so every mixture of the same model shares these IDs and their
            // index order.
            [DebuggerStepThrough]
            get => this.Model.SpeciesIDs;
        }

        /// <summary>
        ///     Gets a collection of ID's that specify each element's name.
        ///     Indices of property returned by <see cref="ElementMolarMasses"/>
        ///     maps directly to indices of this collection.
        /// </summary>
        public ReadOnlyArray<string> ElementIDs
        {
            [DebuggerStepThrough]
            get => this.Model.ElementIDs;
        }

        /// <summary>
        ///     Gets an array of <see cref="double"/>s represeting the molar masse of each species in the model.
        /// </summary>
        public ReadOnlyArray<double> SpeciesMolarMasses
        {
            [DebuggerStepThrough]
            get => this.Model.SpeciesMolarMasses;
        }

        /// <summary>
        ///     Gets an array of <see cref="double"/>s represeting the molar masse of each element in the model.
        /// </summary>
        public ReadOnlyArray<double> ElementMolarMasses
        {
            [DebuggerStepThrough]
            get => this.Model.ElementMolarMasses;
        }

        /// <summary>
        ///     Gets the species index of the chemical species with the given 
        ///     case-insensitive ID.  If unfound, returns -1.
        /// </summary>
        /// <param name="speciesID">
        ///     The ID of the species to search for.
        /// </param>
        /// <returns>
        ///     A number, the species index, that is multipurpose.  That is, if the
        ///     return value is found to be less than 0, then the ID couldn't be found.
        ///     Otherwise, the number returned is the array index corresponding to that
        ///     chemical species.
        /// </returns>
        public int GetSpeciesIndex(string speciesID) => this.Model.GetSpeciesIndex(speciesID, -1);

        /// <summary>
        ///     Calls <see cref="ToString(double)"/> using a minimum mole-fraction filter of 
        ///     0.00001.
        /// </summary>
        /// <returns>The string.</returns>
        public override string ToString() => ToString(1e-5);
        /// <summary>
        ///     Generates a string representation of this mixture filtered by a user-defined
        ///     minimum mole-fraction filter.
        /// </summary>
        /// <param name="xmin">
        ///     The minimum mole fraction to consider.
        /// </param>
        /// <returns>
        ///     The string.
        /// </returns>
        public string ToString(double xmin)
        {
            // Lists the temperature, the pressure converted to atmospheres, and each species whose
            // mole fraction is at least xmin. Example: with the default xmin of 1e-5, a species at
            // 2e-6 is left out and one at 1e-5 is listed.
            var sb = new StringBuilder();
            sb.AppendFormat(" [T] = {0}", this.Temperature);
            // Dividing by OneAtmosphere prints 101325 Pa as 1.
            sb.AppendFormat("\r\n [P] = {0}", this.Pressure / OneAtmosphere);
            for (int i = 0; i < this.Nsp; i++)
            {
                var molefraction = this.SpeciesMoleFractions[i];
                if (molefraction >= xmin)
                    sb.AppendFormat("\r\n {0} = {1}", this.SpeciesIDs[i], molefraction);
            }
            return sb.ToString();
        }
        /// <summary>
        ///     Clones the mixture data and returns a deep copy of this object.
        /// </summary>
        /// <returns>The clone.</returns>
        public IdealGasMixture Clone() => this.Model.CreateIdealGasMixture(this);
        /// <summary>
        /// These members let the mixture act as its own definition, which is what Clone passes to
        /// Model.CreateIdealGasMixture. Each reads through the lazy getters.
        /// </summary>
        ReadOnlyArray<double> IMixtureDefinition.X => this.SpeciesMoleFractions.ToArray();
        ReadOnlyArray<string> IMixtureDefinition.SpeciesIDs => this.Model.SpeciesIDs;
        Temperature IMixtureDefinition.Temperature => new Temperature(this.Temperature);
        Pressure IMixtureDefinition.Pressure => new Pressure(this.Pressure);
        /// <summary>
        /// Non-generic clone forwards to the typed Clone.
        /// </summary>
        object ICloneable.Clone() => this.Clone();
        #endregion
        #region Properties
        /// <summary>
        ///     A list of float properties supported by this state.
        /// </summary>
        public static readonly ReadOnlyArray<string> PropertyNames = new ReadOnlyArray<string>(new string[]
        {
            "Cp", "Cv", "Diffusivity", "ElementMassFractions", "ElementMoleFractions", "F", "G", "H",
            "MassDensity", "MolarCp", "MolarCv", "MolarDensity", "MolarF", "MolarG", "MolarH",
            "MolarMass", "MolarS", "MolarU", "Pressure", "PressureAtmLog",
            "ReactionForwardConstants", "ReactionForwardRates", "ReactionNetRates",
            "ReactionReverseConstants", "ReactionReverseRates",
            "ReactionTemperatureDependentCoefficients", "S", "SpeciesChemicalCreationRates",
            "SpeciesChemicalDestructionRates", "SpeciesChemicalNetProductionRates",
            "SpeciesCp", "SpeciesCv", "SpeciesDiffusivities", "SpeciesDiffusivitiesAtP0", "SpeciesF", "SpeciesG", "SpeciesH",
            "SpeciesMassFractionChemicalNetProductionRates",
            "SpeciesMassFractions", "SpeciesMolarConcentrations", "SpeciesMolarCp",
            "SpeciesMolarCv", "SpeciesMolarF", "SpeciesMolarG", "SpeciesMolarH",
            "SpeciesMolarS", "SpeciesMolarU", "SpeciesMoleFractions", "SpeciesMoleFractionsLog",
            "SpeciesS", "SpeciesSelfDiffusivities", "SpeciesSelfDiffusivitiesAtP0", "SpeciesSpecificCp", "SpeciesSpecificCv", "SpeciesSpecificF",
            "SpeciesSpecificG", "SpeciesSpecificH", "SpeciesSpecificS", "SpeciesSpecificU",
            "SpeciesThermalConductivities", "SpeciesThermalDiffusionRatios", "SpeciesU",
            "SpeciesViscosities", "SpeciesWilkeMatrix", "SpecificCp", "SpecificCv", "SpecificF", "SpecificG",
            "SpecificH", "SpecificS", "SpecificU", "SpeedOfSound", "Temperature",
            "TemperatureLog", "ThermalConductivity", "U", "Viscosity" });
        /// <summary>
        /// Name constants whose strings match the property names above, so callers can refer to a
        /// property by name without repeating a string literal.
        /// </summary>
        public const string TemperaturePropertyName = "Temperature",
            TemperatureLogPropertyName = "TemperatureLog",
            PressurePropertyName = "Pressure",
            PressureAtmLogPropertyName = "PressureAtmLog",
            MolarDensityPropertyName = "MolarDensity",
            MassDensityPropertyName = "MassDensity",
            MolarMassPropertyName = "MolarMass",
            CpPropertyName = "Cp",
            SpecificCpPropertyName = "SpecificCp",
            MolarCpPropertyName = "MolarCp",
            CvPropertyName = "Cv",
            SpecificCvPropertyName = "SpecificCv",
            MolarCvPropertyName = "MolarCv",
            HPropertyName = "H",
            SpecificHPropertyName = "SpecificH",
            MolarHPropertyName = "MolarH",
            UPropertyName = "U",
            SpecificUPropertyName = "SpecificU",
            MolarUPropertyName = "MolarU",
            SPropertyName = "S",
            SpecificSPropertyName = "SpecificS",
            MolarSPropertyName = "MolarS",
            GPropertyName = "G",
            SpecificGPropertyName = "SpecificG",
            MolarGPropertyName = "MolarG",
            FPropertyName = "F",
            SpecificFPropertyName = "SpecificF",
            MolarFPropertyName = "MolarF",
            SpeedOfSoundPropertyName = "SpeedOfSound",
            ViscosityPropertyName = "Viscosity",
            ThermalConductivityPropertyName = "ThermalConductivity",
            DiffusivityPropertyName = "Diffusivity",
            ElementMassFractionsPropertyName = "ElementMassFractions",
            ElementMoleFractionsPropertyName = "ElementMoleFractions",
            SpeciesMassFractionsPropertyName = "SpeciesMassFractions",
            SpeciesMoleFractionsPropertyName = "SpeciesMoleFractions",
            SpeciesMoleFractionsLogPropertyName = "SpeciesMoleFractionsLog",
            SpeciesMolarConcentrationsPropertyName = "SpeciesMolarConcentrations",
            SpeciesCpPropertyName = "SpeciesCp",
            SpeciesSpecificCpPropertyName = "SpeciesSpecificCp",
            SpeciesMolarCpPropertyName = "SpeciesMolarCp",
            SpeciesCvPropertyName = "SpeciesCv",
            SpeciesSpecificCvPropertyName = "SpeciesSpecificCv",
            SpeciesMolarCvPropertyName = "SpeciesMolarCv",
            SpeciesHPropertyName = "SpeciesH",
            SpeciesSpecificHPropertyName = "SpeciesSpecificH",
            SpeciesMolarHPropertyName = "SpeciesMolarH",
            SpeciesUPropertyName = "SpeciesU",
            SpeciesSpecificUPropertyName = "SpeciesSpecificU",
            SpeciesMolarUPropertyName = "SpeciesMolarU",
            SpeciesSPropertyName = "SpeciesS",
            SpeciesSpecificSPropertyName = "SpeciesSpecificS",
            SpeciesMolarSPropertyName = "SpeciesMolarS",
            SpeciesGPropertyName = "SpeciesG",
            SpeciesSpecificGPropertyName = "SpeciesSpecificG",
            SpeciesMolarGPropertyName = "SpeciesMolarG",
            SpeciesFPropertyName = "SpeciesF",
            SpeciesSpecificFPropertyName = "SpeciesSpecificF",
            SpeciesMolarFPropertyName = "SpeciesMolarF",
            SpeciesViscositiesPropertyName = "SpeciesViscosities",
            SpeciesThermalConductivitiesPropertyName = "SpeciesThermalConductivities",
            SpeciesSelfDiffusivitiesPropertyName = "SpeciesSelfDiffusivities",
            SpeciesSelfDiffusivitiesAtP0PropertyName = "SpeciesSelfDiffusivitiesAtP0",
            ReactionTemperatureDependentCoefficientsPropertyName = "ReactionTemperatureDependentCoefficients",
            ReactionForwardConstantsPropertyName = "ReactionForwardConstants",
            ReactionReverseConstantsPropertyName = "ReactionReverseConstants",
            ReactionForwardRatesPropertyName = "ReactionForwardRates",
            ReactionReverseRatesPropertyName = "ReactionReverseRates",
            ReactionNetRatesPropertyName = "ReactionNetRates",
            SpeciesChemicalCreationRatesPropertyName = "SpeciesChemicalCreationRates",
            SpeciesChemicalDestructionRatesPropertyName = "SpeciesChemicalDestructionRates",
            SpeciesChemicalNetProductionRatesPropertyName = "SpeciesChemicalNetProductionRates",
            SpeciesMassFractionChemicalNetProductionRatesPropertyName = "SpeciesMassFractionChemicalNetProductionRates",
            SpeciesDiffusivitiesPropertyName = "SpeciesDiffusivities",
            SpeciesDiffusivitiesAtP0PropertyName = "SpeciesDiffusivitiesAtP0",
            SpeciesThermalDiffusionRatiosPropertyName = "SpeciesThermalDiffusionRatios",
            SpeciesWilkeMatrixPropertyName = "SpeciesWilkeMatrix";
        #endregion
    }
}
