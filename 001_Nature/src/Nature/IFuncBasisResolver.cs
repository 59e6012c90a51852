/*
 * Splits a function, sampled at the given domain points, into a decomposition over the supplied
 * basis functions.
 */
using System;
using System.Collections.Generic;

namespace Nature
{
    public interface IFuncBasisResolver
    {
        FuncBasisDecomposition Decompose(Func<double, double> function,
            IEnumerable<double> domain, 
            IEnumerable<Func<double, double>> basis);
    }
}
