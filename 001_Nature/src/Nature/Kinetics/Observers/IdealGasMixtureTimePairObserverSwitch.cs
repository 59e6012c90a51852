using System;

namespace Nature
{
    /// <summary>
    /// Filters observations. The first pair, and any pair from a different model, is always
    /// accepted. Otherwise the derived class compares the pair with the last accepted one.
    /// </summary>
    public abstract class IdealGasMixtureTimePairObserverSwitch : IIdealGasMixtureTimePairObserverSwitch
    {
        /// <summary>
        /// Holds on a previous observations
        /// </summary>
        private IdealGasMixtureTimePair? m_prev;

        /// <summary>
        /// Holds on a cache objects
        /// </summary>
        private IdealGasMixture m_mixture;

        /// <summary>
        /// Initiates this <see cref="IIdealGasMixtureTimePairObserverSwitch"/>
        /// </summary>
        protected IdealGasMixtureTimePairObserverSwitch()
        {
        }

        /// <summary>
        /// Implements <see cref="IIdealGasMixtureTimePairObserverSwitch"/> to determine whether
        /// observer has to be notified with latest observation
        /// </summary>
        /// <param name="pair"></param>
        /// <returns></returns>
        public bool IsValuable(IdealGasMixtureTimePair pair)
        {
            // when has not been set, mark it as valuable observation
            if (m_prev.HasValue)
            {
                // we do not compare the models! we test only by reference
                if (m_prev.Value.Mixture.Model == pair.Mixture.Model)
                {
                    // The cached mixture is rebuilt only when the model changes, so each
                    // observation reuses one object.
                    if (m_mixture == null || m_mixture.Model != pair.Mixture.Model)
                    {
                        // create new
                        m_mixture = pair.Mixture.Model.CreateIdealGasMixture();
                    }
                    // update
                    m_mixture.UpdateTPX(pair.Mixture.Temperature, pair.Mixture.Pressure, pair.Mixture.SpeciesMoleFractions);

                    // A rejected pair returns here without updating m_prev, so later pairs are
                    // compared with the last accepted one, not the last one seen.
                    if (!IsValuable(m_prev.Value, new IdealGasMixtureTimePair(pair.Time, pair.LastTimeIncrement, m_mixture)))
                        return false;
                }
            }
            m_prev = pair;

            return true;
        }

        /// <summary>
        /// prev is the last accepted pair. curr wraps the cached mixture updated with the incoming
        /// state.
        /// </summary>
        protected abstract bool IsValuable(IdealGasMixtureTimePair prev, IdealGasMixtureTimePair curr);

        /// <summary>
        /// Creates a <see cref="IIdealGasMixtureTimePairObserverSwitch"/> instance that will relay a function result into 
        /// this object switch mechanism
        /// </summary>
        /// <param name="isValuable"></param>
        /// <returns></returns>
        public static IdealGasMixtureTimePairObserverSwitch Create(Func<IdealGasMixtureTimePairDiff, bool> isValuable)
        {
            // The supplied function decides from the difference between consecutive pairs.
            return new IdealGasMixtureTimePairDiffObserverRelaySwitch(isValuable);
        }
    }
}
