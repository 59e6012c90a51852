/*
 * Extension methods that read a component's left-hand-side set, convert between mole and mass
 * fractions using an IDataSet's species masses, and walk an expression's components. The component
 * helpers detect a pressure entry, any species entry, or any base temperature or base pressure
 * entry. The expression helpers collect species ids and enumerable right-hand sides, and find a
 * component by name. All methods are stateless, and each call enumerates the supplied collections
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Nature.Toolkit.GMix
{
    public static class Extensions
    {
        /// <summary>
        /// Looks up, through the component's indexer, the rhs for its ILhsPressure entry. It
        /// returns null when there is no such entry, and SingleOrDefault throws when LhsSet holds
        /// more than one.
        /// </summary>
        public static IRhs GetPressureRhs(this IComponent component)
        {
            return component.LhsSet
                .OfType<ILhsPressure>()
                .Select(
                    lhs => component[lhs])
                .SingleOrDefault();
        }
        public static bool IncludesSpecies(this IComponent component)
        {
            return component.LhsSet.OfType<ILhsSpecies>().Any();
        }

        public static bool RequiresCompressionComputing(this IComponent component)
        {
            return component.LhsSet.Any(i => i is ILhsTemperatureBase || i is ILhsPressureBase);
        }

        #region IDataSet

        /// <summary>
        /// Computes y_i = x_i*M_i / sum_j(x_j*M_j), so x need not be normalised. Example: x = {0.5,
        /// 0.5} with masses {2, 32} gives products 1 and 16, a sum of 17, and y = {1/17, 16/17}. An
        /// all-zero x gives 0/0, which is NaN. x must have at least Nsp entries.
        /// </summary>
        public static double[] ConvertToMassFractions(this IDataSet ds, ReadOnlyArray<double> x)
        {
            var y = new double[ds.Nsp];
            var SpeciesMasses = ds.SpeciesMasses;
            double summ = 0;
            for (int i = 0; i < ds.Nsp; i++)
            {
                var t = y[i] = x[i] * SpeciesMasses[i];
                summ += t;
            }
            for (int i = 0; i < ds.Nsp; i++)
            {
                y[i] /= summ;
            }

            return y;
        }

        /// <summary>
        /// This is the inverse of ConvertToMassFractions: x_i = (y_i/M_i) / sum_j(y_j/M_j).
        /// Example: y = {0.5, 0.5} with masses {2, 32} gives 0.25 and 0.015625, a sum of 0.265625,
        /// and x ≈ {0.941, 0.059}.
        /// </summary>
        public static double[] ConvertToMoleFractions(this IDataSet ds, ReadOnlyArray<double> y)
        {
            var x = new double[ds.Nsp];
            var SpeciesMasses = ds.SpeciesMasses;
            double summ = 0;
            for (int i = 0; i < ds.Nsp; i++)
            {
                var t = x[i] = y[i] / SpeciesMasses[i];
                summ += t;
            }
            for (int i = 0; i < ds.Nsp; i++)
            {
                x[i] /= summ;
            }

            return x;
        }

        #endregion

        #region IExpression
        /// <summary>
        /// DebuggerStepThrough makes the debugger step over this thin wrapper.
        /// </summary>
        [DebuggerStepThrough]
        public static IEnumerable<MixProjection> AsEnumerable(this IExpression expression, IEnumerable entitiesHeap)
        {
            return new MixProjectionCollection(expression, entitiesHeap, null);
        }

        public static IEnumerable<string> GetSpeciesIDs(this IExpression expression)
        {
            return expression.Components
                .SelectMany(
                c => c.LhsSet.OfType<ILhsSpecies>(),
                (c, lhs) => lhs.SpeciesId);
        }

        /// <summary>
        /// Pairs each lhs of each component with the rhs the component's indexer returns for it.
        /// Only rhs values that are IRhsEnumerable are kept, in component order and then lhs order.
        /// </summary>
        public static IEnumerable<IRhsEnumerable> GetRhsEnumerations(this IExpression expression)
        {
            return expression.Components
                .SelectMany(
                    c => c.LhsSet,
                    (c, l) => new { c, l })
                .Select(
                    a => new { a = a, r = a.c[a.l] as IRhsEnumerable })
                .Where(
                    a => a.r != null)
                .Select(
                    a => a.r);
        }

        /// <summary>
        /// The name match ignores case under the invariant culture. It returns null when nothing
        /// matches and throws when two components match.
        /// </summary>
        public static IComponent FindComponent(this IExpression expression, string componentName)
        {
            return expression.Components.SingleOrDefault(c => StringComparer.InvariantCultureIgnoreCase.Compare(c.ComponentName, componentName) == 0);
        }
        #endregion
    }
}
