/*
 * Delegate type for a function from one Double to one Double.
 */
using System;

namespace Nature.Numerics {
    public delegate Double ScalarFunctionDelegate(Double x);
}
