/*
 * Replays a time controller's process lazily as a sequence of time-stamped mixture snapshots. Each
 * enumeration works on fresh clones of the controller and of the mixture stored at construction,
 * resets them through the adapter, then yields one pair per step until the controller returns a
 * non-positive increment.
 */
using System.Collections;
using System.Collections.Generic;

namespace Nature
{
    /// <summary>
    /// Provides collection that enumerates the process as <see cref="IdealGasMixtureTimePair"/> objects
    /// using on yield statement
    /// </summary>
    public class TimeIdealGasMixtureCollection : IEnumerable<IdealGasMixtureTimePair>
    {
        readonly IIdealGasMixtureTimeController m_controller;

        readonly IdealGasMixture m_mixture;

        internal TimeIdealGasMixtureCollection(IIdealGasMixtureTimeController controller, IdealGasMixture mixture)
        {
            m_controller = controller;
            m_mixture = mixture.Clone();
        }

        public IEnumerator<IdealGasMixtureTimePair> GetEnumerator()
        {
            // Cloning here rather than using the fields lets separate enumerations step separate
            // objects.
            var controller = (IIdealGasMixtureTimeController)m_controller.Clone();            
            var mixture = m_mixture.Clone();
            var adapter = new IdealGasMixtureTimeAdapter(controller); // initial state
            adapter.Reset(mixture);
            // The step that returns a non-positive increment ends the loop and is not yielded;
            // each yielded pair wraps its own clone of the mixture taken after that step.
            while (adapter.MoveNext())
                yield return new IdealGasMixtureTimePair(adapter.Time, adapter.LastTimeIncrement, mixture);
        }

        System.Collections.Generic.IEnumerator<IdealGasMixtureTimePair> System.Collections.Generic.IEnumerable<IdealGasMixtureTimePair>.GetEnumerator()
        {
            return GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
