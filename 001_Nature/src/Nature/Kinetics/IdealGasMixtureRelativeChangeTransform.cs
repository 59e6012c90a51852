namespace Nature
{
    /// <summary>
    /// Represents an <see cref="IdealGasMixtureTransform"/> that builds on predefined relationship between
    /// relative changes of variables
    /// </summary>
    public abstract class IdealGasMixtureRelativeChangeTransform : IdealGasMixtureTransform 
    {
        /// <summary>
        /// Sets the state of this <see cref="IdealGasMixtureRelativeChangeTransform"/> 
        /// </summary>
        /// <param name="mixture">The <see cref="IdealGasMixture"/> that establishes the predefined transformation state.</param>
        public abstract void SetBaseState(IdealGasMixture mixture);
    }
}
