namespace Nature
{
    /// <summary>
    /// The base interface of all chemical kinetics implementations.
    /// </summary>
    public partial interface IChemicalKinetics
    {
        /// <summary>
        /// The number of chemical reactions: Nrc.
        /// </summary>
        int ReactionCount { get; }
    }
}
