/*
 * Adapts a caller's predicate on IdealGasMixtureTimePairDiff into the switch's pairwise test, so
 * the decision whether a newer snapshot is worth passing on can be written against differences
 * between two snapshots.
 */
using System;

namespace Nature
{
    internal class IdealGasMixtureTimePairDiffObserverRelaySwitch : IdealGasMixtureTimePairObserverSwitch
    {
        private readonly Func<IdealGasMixtureTimePairDiff, bool> _isValuable;

        /// <summary>
        /// Constructs an object of type <see cref="IdealGasMixtureTimePairDiffObserverRelaySwitch"/>
        /// </summary>
        /// <param name="isValuable"></param>
        public IdealGasMixtureTimePairDiffObserverRelaySwitch(Func<IdealGasMixtureTimePairDiff, bool> isValuable)
        {
            _isValuable = isValuable;
        }

        protected override bool IsValuable(IdealGasMixtureTimePair prev, IdealGasMixtureTimePair curr)
        {
            // The diff computes its time, temperature and pressure differences only when the
            // predicate reads them.
            return _isValuable.Invoke(new IdealGasMixtureTimePairDiff(prev, curr));
        }
    }
}
