/*
 * Delegate type taking an array y first and a scalar x second, returning void.
 */
using System;

namespace Nature.Numerics {
    public delegate void VectorFunctionDelegate(Double[] y, Double x);
}
