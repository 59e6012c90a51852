/*
 * Indexed read-write sequence of Doubles with a Length, also enumerable through
 * IEnumerable<Double>.
 */
using System;
using System.Collections.Generic;

namespace Nature.Numerics {
    public interface IVector : IEnumerable<Double> {
        #region Public Methods
        Double this[Int32 i] { get; set; }
        Int32 Length { get; }
        #endregion
    }
}
