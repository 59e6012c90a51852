using System.ComponentModel.Composition;

namespace Nature
{
    /// <summary>
    /// Implementations are queried per pair, so keep IsValuable free of allocation and I/O.
    /// </summary>
    public interface IIdealGasMixtureTimePairObserverSwitch
    {
        /// <remarks>This method may be called numerous times in a 
        /// recurrence multi-pair method, hence its implementation should
        /// be simple enough.</remarks>
        bool IsValuable(IdealGasMixtureTimePair pair);
    }
}
