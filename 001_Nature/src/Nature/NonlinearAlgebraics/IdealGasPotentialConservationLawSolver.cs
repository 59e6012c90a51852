using Nature.Numerics;
using Nature.Numerics.Basic;

namespace Nature
{
    /// <summary>
    /// IdealGasPotentialConservationLawSolver specifies the equation solver for temperature,
    /// based on presumed value for specific or molar empthalpy, internal energy or entropy and
    /// mixture the mixture is at.
    /// We know the mixture composition <math>y_k</math> that is the same
    /// for the entire Taylor's series (i.e. the gradient with respect to 
    /// the composition is null). We want to compute temperature <i>T</i>
    /// that matches the conservation property (energy, entropy or empthalpy).
    /// The solution uses Newton's iteration. The change of property is essentially
    /// a consequence of temperature change so one has to solve the non-linear equation to
    /// determine this change. This procedure provides for visualization of the model
    /// prediction by building the temperature difference profile given the mixture
    /// state profiles.
    /// </summary>
    public abstract class IdealGasPotentialConservationLawSolver : Newton<IdealGasPotentialConservationLaw>
    {
        /// <summary>
        /// Newton drives the iteration on the given conservation law.
        /// </summary>
        protected IdealGasPotentialConservationLawSolver(IdealGasPotentialConservationLaw conservationLaw)
            : base(conservationLaw)
        { } // IdealGasPotentialConservationLawSolver()

        #region Methods

        /// <summary>
        /// Each factory returns a new solver behind the common base type, so callers choose the
        /// conserved quantity only by the method they call.
        /// </summary>
        public static IdealGasPotentialConservationLawSolver CreateSpecificInternalEnergyConservationLawTemperatureSolver(ModelObject model)
        {
            return new IdealGasSpecificInternalEnergyConservationLawTemperatureSolver(model);
        }

        /// <summary>
        /// This is the same as the specific form but per mole. A new instance is returned on every
        /// call.
        /// </summary>
        public static IdealGasPotentialConservationLawSolver CreateMolarInternalEnergyConservationLawTemperatureSolver(ModelObject model)
        {
            return new IdealGasMolarInternalEnergyConservationLawTemperatureSolver(model);
        }

        /// <summary>
        /// Solves for the temperature that matches a given specific enthalpy.
        /// </summary>
        public static IdealGasPotentialConservationLawSolver CreateSpecificEnthalpyConservationLawTemperatureSolver(ModelObject model)
        {
            return new IdealGasSpecificEnthalpyConservationLawTemperatureSolver(model);
        }

        /// <summary>
        /// Solves for the temperature that matches a given molar enthalpy.
        /// </summary>
        public static IdealGasPotentialConservationLawSolver CreateMolarEnthalpyConservationLawTemperatureSolver(ModelObject model)
        {
            return new IdealGasMolarEnthalpyConservationLawTemperatureSolver(model);
        }

        /// <summary>
        /// Create Newton iteration object for solving problem of finding temperature 
        /// at which given molar entropy is realized at given pressure and compositino of gas.
        /// </summary>
        public static Newton<IdealGasMolarEntropyConservationLawTemperatureEquation> CreateMolarEntropyConservationLawTemperatureSolver(ModelObject model)
        {
            // Unlike the other factories, this returns a Newton over the entropy equation type
            // rather than IdealGasPotentialConservationLawSolver.
            return new IdealGasMolarEntropyConservationLawTemperatureSolver(model);
        }

        #endregion // Methods
    } // class IdealGasPotentialConservationLawSolver
}
