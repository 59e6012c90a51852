namespace Nature
{
    /// <summary>
    /// Represents a simple transformation between two states of an ideal gas mixture. A transform
    /// has an internal state, which is being used to transform a <see cref="IdealGasMixture"/> from one to the other
    /// state.
    /// </summary>
    public abstract class IdealGasMixtureTransform : IIdealGasMixtureTransform
    {
        /// <summary>
        /// When overridden in derived classes performs a transformation of an idealgas mixture
        /// </summary>
        protected abstract void Transform();

        /// <summary>
        /// See <see cref="IIdealGasMixtureTransform.Transform(IdealGasMixture)"/>
        /// </summary>
        /// <param name="mixture"></param>
        public virtual void Transform(IdealGasMixture mixture)
        {
            // Mixture and Nsp are set only for the duration of the hook; Mixture is cleared in
            // finally, so no reference stays after the call, even when the hook throws.
            try
            {
                // save reference
                this.Mixture = mixture;
                
                // save number of species
                this.Nsp = mixture.Nsp;

                // invoke hook
                Transform();
            }
            finally 
            { 
                // Nsp is not cleared and keeps the last value.
                this.Mixture = null;
            }
        }
        
        /// <summary>
        /// Gets the number of species of the mixture attached to this object
        /// </summary>
        protected int Nsp { get; private set; }

        /// <summary>
        /// Gets the <see cref="IdealGasMixture"/> being in transformation
        /// </summary>
        protected IdealGasMixture Mixture { get; private set; }

        /// <summary>
        /// Simple helper method that reallocates array if it is needed
        /// </summary>
        /// <param name="array"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        protected static double[] Realloc(double[] array, int length)
        {
            // Same contract as the controller's Realloc: reuse when long enough, otherwise a new
            // zeroed array without the old contents.
            var candidate = array ?? new double[length];
            if (candidate.Length >= length)
                return candidate;
            return new double[length];
        }

        /// <summary>
        /// Creates new instance of type <see cref="IdealGasMixtureIntegralConservationTemperatureTransform"/>
        /// </summary>
        /// <returns></returns>
        public static IdealGasMixtureIntegralConservationTemperatureTransform CreateUVTemperatureTransform()
        {
            // Returned without a base state; until SetBaseState is called the fixed density and
            // specific U stay NaN.
            return new AH2004IdealGasMixtureUVTemperatureTransform();
        }

        public static IIdealGasMixtureTransform CreateUVTemperatureTransform(IdealGasMixture mixture)
        {
            var transform = new AH2004IdealGasMixtureUVTemperatureTransform();
            // The base state is copied from this mixture now; later changes to the mixture do not
            // move it.
            transform.SetBaseState(mixture);
            return transform;
        }
    }
}
