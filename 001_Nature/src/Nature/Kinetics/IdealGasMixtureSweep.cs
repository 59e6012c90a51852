using System.Collections.Generic;
using System.Linq;

namespace Nature
{
    /// <summary>
    /// Provides extensions to process advancement
    /// </summary>
    public static partial class Extensions
    {
        /// <summary>
        /// Advances this process and returns true when current time step is positive, signaling that there are more steps to take otherwise false
        /// </summary>
        /// <param name="adapter"></param>
        /// <param name="timeIncrement"></param>
        /// <returns></returns>
        public static bool MoveNext(this IIdealGasMixtureTimeController adapter, out double timeIncrement)
        {
            // The out value is assigned even when the step is zero or negative, so callers always
            // see the last increment; only a positive one continues.
            return (timeIncrement = adapter.MoveNext()) > 0;
        }

        /// <summary>
        /// Exposes the process driven by this controller as a sequence of <see cref="IdealGasMixtureTimePair"/> objects
        /// </summary>
        /// <param name="updater"></param>
        /// <param name="mixture"></param>
        /// <param name="timeStop"></param>
        /// <returns></returns>
        public static IEnumerable<IdealGasMixtureTimePair> AsEnumerable(this IIdealGasMixtureTimeController updater, IdealGasMixture mixture, double timeStop = double.MaxValue)
        {
            // TakeWhile stops at the first pair past timeStop, so the overshooting step is never
            // yielded; with the default the controller alone ends the sequence.
            return new TimeIdealGasMixtureCollection(updater, mixture).TakeWhile(pair => pair.Time <= timeStop);
        }
    }
}
