using Nature.Numerics;

namespace Nature
{
    /// <summary>
    /// ModelBoundPotentialConservationLaw specifies the base for conservation laws
    /// based on thermophysical state(temperature, mixture composition etc) for
    /// IdealGasMixtureState.
    /// </summary>
    public abstract class ModelBoundPotentialConservationLaw : ConservationLawBase
    {
        #region Fields

        protected readonly ModelObject Model;
        public readonly int Nsp;

        #endregion // Fields

        protected ModelBoundPotentialConservationLaw(ModelObject model)
            : base()
        {
            Model = model;
            // The base constructor runs before a derived constructor body, so Nsp is set by the
            // time derived classes size their arrays.
            Nsp = model.Nsp;
        } // ModelBoundPotentialConservationLaw()
    } // class ModelBoundPotentialConservationLaw
}
