namespace Nature.Numerics
{
    /// <summary>
    /// Reductions here return NaN on an empty vector instead of throwing, and the overloads with an
    /// index also report -1. In-place methods write through the indexer of the vector they extend.
    /// </summary>
    public static class ExtensionsIVector
    {
        /// <summary>
        /// Создает копию вектора
        /// </summary>
        public static double[] ToArray(
            this IVector vector)
        {
            // The copy is element by element through the indexer, so later changes to vector do
            // not reach the returned array; an empty vector gives an empty array.
            var array = new double[vector.Length];
            for (var i = 0;
                     i < array.Length;
                     i++)
                array[i] = vector[i];
            return array;
        }

        /// <summary>
        /// Внутренняя операция над вектором
        /// Максимальный элемент вектора
        /// </summary>
        /// <param name="dim">0</param>
        /// <returns>Алгебраический максимум из всех элементов вектора</returns>
        /// <remarks>dv = Max(\-dvi)</remarks>
        public static double Max<T>(this T dim)
            where T : IVector
        {
            // Проверки
            if (dim.Length == 0)
                return double.NaN;

            var max = dim[0];
            for (var j = 1;
                     j < dim.Length;
                     j++)
            {
                var _max = dim[j];
                // Any comparison with NaN is false, so a NaN after the first element is skipped,
                // while a NaN in dim[0] is never replaced and comes back as the result.
                if (max < _max)
                    max = _max;
            }
            return max;
        }

        /// <summary>
        /// In-place сложение с вектором.
        /// Добавляет заданный вектор к данному
        /// </summary>
        /// <param name="lhs">Вектор, к которому прибавляют</param>
        /// <param name="rhs">Слагаемое</param>
        /// <remarks>C(i) = C(i) + S(i)</remarks>
        public static void Add<T>(
            this double[] lhs,
            T rhs)
            where T : IVector
        {
            // No length check: rhs must have at least lhs.Length elements, and extra elements of
            // rhs are ignored.
            for (var i = 0;
                     i < lhs.Length;
                     i++)
                lhs[i] += rhs[i];
        }

        /// <summary>
        /// Внутренняя операция над вектором
        /// Минимальный элемент вектора
        /// </summary>
        /// <param name="dim">0</param>
        /// <returns>Алгебраический минимум из всех элементов вектора</returns>
        /// <remarks>dv = Min(\-dvi)</remarks>
        public static double Min<T>(this T dim)
            where T : IVector
        {
            // Проверки
            if (dim.Length == 0)
                return double.NaN;

            var min = dim[0];
            for (var j = 1;
                     j < dim.Length;
                     j++)
            {
                var _min = dim[j];
                if (min > _min)
                    min = _min;
            }
            return min;
        }

        /// <summary>
        /// Внутренняя операция над вектором
        /// Сумма элементов вектора
        /// </summary>
        /// <param name="dim">0</param>
        /// <returns>Сумма элементов вектора</returns>
        /// <remarks>dv = \-dvi1 + \-dvi2+...</remarks>
        public static double VSum<T>(this T dim)
            where T : IVector
        {
            // Проверки
            if (dim.Length == 0)
                return double.NaN;

            // An empty vector yields NaN rather than 0, so callers that add results together must
            // test for emptiness first; for [1, 2, 3] the sum is 6.
            var v = dim[0];
            for (var i = 1;
                     i < dim.Length;
                     i++)
                v += dim[i];
            return v;
        }

        /// <summary>
        /// Внутренняя операция над вектором
        /// Норма вектора
        /// </summary>
        /// <param name="dim"></param>
        /// <returns>Норма</returns>
        /// <remarks>dv = sqrt(\(\-dvi)^2)</remarks>
        public static double Norm<T>(this T dim)
            where T : IVector
        {
            // An empty vector gives NaN through NormSqr. Squares are summed without scaling, so an
            // element beyond about 1.3e154 in magnitude overflows to infinity; for [3, 4] the
            // result is 5.
            return System.Math.Sqrt(NormSqr(dim));
        }

        /// <summary>
        /// Внутренняя операция над вектором
        /// Квадрат нормы вектора
        /// </summary>
        /// <param name="dim"></param>
        /// <returns>Квадрат нормы</returns>
        /// <remarks>dv = \(\-dvi)^2</remarks>
        public static double NormSqr<T>(this T dim)
            where T : IVector
        {
            if (dim.Length == 0)
                return double.NaN;

            var v = dim[0];
            var nrm = v*v;
            for (var i = 1;
                     i < dim.Length;
                     i++)
            {
                v = dim[i];
                nrm += v*v;
            }
            return nrm;
        }

        /// <summary>
        /// Внутренняя операция над вектором
        /// Максимальный по модулю элемент вектора
        /// </summary>
        /// <param name="dim"></param>
        /// <returns>Максимум из модулей координат</returns>
        /// <remarks>dv = Max(|dvi|)</remarks>
        public static double AMax<T>(this T dim)
            where T : IVector
        {
            // Проверки
            if (dim.Length == 0)
                return double.NaN;

            // Math.Abs keeps NaN as NaN, so the NaN behaviour of Max applies here too.
            var max = System.Math.Abs(dim[0]);
            for (var j = 1;
                     j < dim.Length;
                     j++)
            {
                var a = System.Math.Abs(dim[j]);
                if (max < a) max = a;
            }
            return max;
        }

        /// <summary>
        /// Внутренняя операция над вектором
        /// Минимальный по модулю элемен вектора
        /// </summary>
        /// <param name="dim"></param>
        /// <returns>Минимум из модулей координат</returns>
        /// <remarks>dv = Min(|dvi|)</remarks>
        public static double AMin<T>(this T dim)
            where T : IVector
        {
            // Проверки
            if (dim.Length == 0)
                return double.NaN;

            // The result is never negative: for [-2, 1] it is 1.
            var min = System.Math.Abs(dim[0]);
            for (var j = 1; j < dim.Length; j++)
            {
                var a = System.Math.Abs(dim[j]);
                if (min > a) min = a;
            }
            return min;
        }

        /// <summary>
        /// Внутренняя операция над вектором
        /// Сумма модулей элементов вектора
        /// </summary>
        /// <param name="dim"></param>
        /// <returns>Сумма модулей элементов вектора</returns>
        /// <remarks>dv = |dvi1| + |dvi2| +...</remarks>
        public static double ASum<T>(this T dim)
            where T : IVector
        {
            // Проверки
            if (dim.Length == 0)
                return double.NaN;

            // An empty vector gives NaN; for [-1, 2] the sum is 3.
            var v = System.Math.Abs(dim[0]);
            for (var i = 1;
                     i < dim.Length;
                     i++)
                v += System.Math.Abs(dim[i]);
            return v;
        }

        /// <summary>
        /// Внутренняя операция над вектором
        /// Максимальный элемент вектора
        /// </summary>
        /// <param name="dim">0</param>
        /// <param name="index">Индекс максимального элемента</param>
        /// <returns>Алгебраический максимум из всех элементов вектора</returns>
        /// <remarks>dv = Max(\~dvi)</remarks>
        public static double Max<T>(this T dim,
                                    out int index)
            where T : IVector
        {
            // Проверки
            if (dim.Length == 0)
            {
                // On an empty vector the index is -1 and the value NaN; test the index before
                // using it to address the vector.
                index = -1;
                return double.NaN;
            }
            var i = 0; // Номер максимального элемента
            var max = dim[0];
            for (var j = 1;
                     j < dim.Length;
                     j++)
            {
                var _max = dim[j];
                // Strict less-than keeps the first of equal maxima: for [2, 5, 5] the result is 5
                // with index 1.
                if (max < _max)
                {
                    i = j;
                    max = _max;
                }
            }
            index = i;
            return max;
        }

        /// <summary>
        /// Внутренняя операция над вектором
        /// Минимальный элемент вектора
        /// </summary>
        /// <param name="dim">0</param>
        /// <param name="index">Индекс минимального элемента</param>
        /// <returns>Алгебраический минимум из всех элементов вектора</returns>
        /// <remarks>dv = Min(\~dvi)</remarks>
        public static double Min<T>(this T dim,
                                    out int index)
            where T : IVector
        {
            // Проверки
            if (dim.Length == 0)
            {
                index = -1;
                return double.NaN;
            }
            var i = 0; // Номер минимального элемента
            var min = dim[0];
            for (var j = 1;
                     j < dim.Length;
                     j++)
            {
                var _min = dim[j];
                // Strict greater-than keeps the first of equal minima: for [4, 1, 1] the result is
                // 1 with index 1.
                if (min > _min)
                {
                    i = j;
                    min = _min;
                }
            }
            index = i;
            return min;
        }

        /// <summary>
        /// Внутренняя операция над вектором
        /// Максимальный по модулю элемент вектора
        /// </summary>
        /// <param name="dim">0</param>
        /// <param name="index">Индекс максимального по модулю элемента</param>
        /// <returns>Максимум из модулей координат</returns>
        /// <remarks>dv = Max(|dvi|)</remarks>
        public static double AMax<T>(this T dim,
                                     out int index)
            where T : IVector
        {
            // Проверки
            if (dim.Length == 0)
            {
                index = -1;
                return double.NaN;
            }
            var i = 0;
            var max = System.Math.Abs(dim[0]);
            for (var j = 1;
                     j < dim.Length;
                     j++)
            {
                var a = System.Math.Abs(dim[j]);
                // Ties between opposite signs resolve to the earlier element: for [-3, 3] the
                // result is 3 with index 0, so the sign of the winner must be read from
                // dim[index].
                if (max < a)
                {
                    i = j;
                    max = a;
                } // Найден новый максимальный по модулю элемент
            }
            index = i;
            return max;
        }

        /// <summary>
        /// Внутренняя операция над вектором
        /// Минимальный по модулю элемен вектора
        /// </summary>
        /// <param name="dim">0</param>
        /// <param name="index">Индекс минимального по модулю элемента</param>
        /// <returns>Минимум из модулей координат</returns>
        /// <remarks>dv = Min(|dvi|)</remarks>
        public static double AMin<T>(this T dim,
                                     out int index)
            where T : IVector
        {
            // Проверки
            if (dim.Length == 0)
            {
                index = -1;
                return double.NaN;
            }
            var i = 0; // Номер минимального по модулю элемента
            var min = System.Math.Abs(dim[0]);
            for (var j = 1;
                     j < dim.Length;
                     j++)
            {
                var a = System.Math.Abs(dim[j]);
                if (min > a)
                {
                    i = j;
                    min = a;
                } // Найден новый минимальный по модулю элемент
            }
            index = i;
            return min;
        }

        #region In-place methods

        #region Скалярная часть

        /// <summary>
        /// In-place присваивание.
        /// Присваивает каждой координате данного вектора значение
        /// </summary>
        /// <param name="val">Присваиваемое значение</param>
        public static void Assign<T>(this T dim,
                                     double val)
            where T : IVector
        {
            // An empty vector is left as is; the scalar Assign, Add, Subtract, Multiply and Divide
            // each touch every element exactly once.
            for (var i = 0;
                     i < dim.Length;
                     i++)
                dim[i] = val;
        }

        /// <summary>
        /// In-place сложение с числом.
        /// Добавляет константу к каждой координате вектора 
        /// </summary>
        /// <param name="val">Константа</param>
        public static void Add<T>(this T dim,
                                  double val)
            where T : IVector
        {
            for (var i = 0;
                     i < dim.Length;
                     i++)
                dim[i] += val;
        }

        /// <summary>
        /// In-place вычитание числа.
        /// Вычитает константу из каждой координаты вектора
        /// </summary>
        /// <param name="val">Константа</param>
        public static void Subtract<T>(this T dim,
                                      double val)
            where T : IVector
        {
            for (var i = 0;
                     i < dim.Length;
                     i++)
                dim[i] -= val;
        }

        /// <summary>
        /// In-place умножение на число.
        /// Умножает каждую координату вектора на константу
        /// </summary>
        /// <param name="val">Константа</param>
        public static void Multiply<T>(this T dim,
                                       double val)
            where T : IVector
        {
            for (var i = 0;
                     i < dim.Length;
                     i++)
                dim[i] *= val;
        }

        /// <summary>
        /// In-place деление на число.
        /// Делит каждую координату вектора на константу
        /// </summary>
        /// <param name="val">Константа</param>
        public static void Divide<T>(this T dim,
                                     double val)
            where T : IVector
        {
            // Division by zero raises no exception: it yields infinity for nonzero elements and
            // NaN for zero ones.
            for (var i = 0;
                     i < dim.Length;
                     i++)
                dim[i] /= val;
        }

        #endregion

        #region Векторная часть

        /// <summary>
        /// In-place присваивание.
        /// Присваивает каждой координате данного вектора соответствующее значение из присваемого вектора
        /// </summary>
        /// <param name="val">Присваемое значение</param>
        /// <remarks>dvi = val_i</remarks>
        public static void Assign<T,
                                  U>(this T dim,
                                     U val)
            where T : IVector
            where U : IVector
        {
            // There is no length check here: val must hold at least dim.Length elements, and any
            // further elements of val are not read.
            for (var i = 0;
                     i < dim.Length;
                     i++)
                dim[i] = val[i];
        }

        /// <summary>
        /// In-place сложение с вектором.
        /// Добавляет к каждой координате данного вектора соответствующее значение из присоединяемого вектора
        /// </summary>
        /// <param name="val">Саммируемое</param>
        /// <remarks>dvi = dvi + val_i</remarks>
        public static void Add<T,
                               U>(this T dim,
                                  U val)
            where T : IVector
            where U : IVector
        {
            // The length check runs before the loop, so on mismatch dim is left unchanged.
            if (dim.Length != val.Length)
                throw new System.ArgumentOutOfRangeException();

            for (var i = 0;
                     i < dim.Length;
                     i++)
                dim[i] += val[i];
        }

        /// <summary>
        /// In-place вычитание вектора.
        /// Вычитает из каждой координаты  данного вектора соответствующее значение из вычитаемого вектора
        /// </summary>
        /// <param name="val">Вычитаемое</param>
        /// <remarks>dvi = dvi - val_i</remarks>
        public static void Subtract<T,
                                   U>(this T dim,
                                      U val)
            where T : IVector
            where U : IVector
        {
            // Lengths are checked before any write, so dim is untouched when they differ.
            if (dim.Length != val.Length)
                throw new System.ArgumentOutOfRangeException();

            for (var i = 0;
                     i < dim.Length;
                     i++)
                dim[i] -= val[i];
        }

        /// <summary>
        /// In-place умножение на вектор.
        /// Умножает каждую координату данного вектора на соответствующую  координату умножаемого вектора 
        /// </summary>
        /// <param name="val">Умножаемое</param>
        /// <remarks>dvi = dvi * val_i</remarks>
        public static void Multiply<T,
                                    U>(this T dim,
                                       U val)
            where T : IVector
            where U : IVector
        {
            if (dim.Length != val.Length)
                throw new System.ArgumentOutOfRangeException();

            for (var i = 0;
                     i < dim.Length;
                     i++)
                dim[i] *= val[i];
        }

        /// <summary>
        /// In-place деление на вектор.
        /// Делит каждую координату данного вектора на соответствующую координату делителя вектора 
        /// </summary>
        /// <param name="val">Делитель</param>
        /// <remarks>dvi = dvi / val_i</remarks>
        public static void Divide<T,
                                  U>(this T dim,
                                     U val)
            where T : IVector
            where U : IVector
        {
            if (dim.Length != val.Length)
                throw new System.ArgumentOutOfRangeException();

            // A zero in val gives infinity or NaN in the matching element of dim rather than an
            // exception.
            for (var i = 0;
                     i < dim.Length;
                     i++)
                dim[i] /= val[i];
        }

        #endregion

        #endregion
    }
}
