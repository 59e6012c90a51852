/*
 * A cloneable stepping source: Reset takes a mixture, and MoveNext returns a double on each call.
 */
using System;

namespace Nature
{
    public interface IIdealGasMixtureTimeController : ICloneable
    {
        double MoveNext();

        void Reset(IdealGasMixture mixture);
    }
}
