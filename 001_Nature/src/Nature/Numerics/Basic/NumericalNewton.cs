using System;

namespace Nature.Numerics.Basic
{
    /// <summary>
    /// <c>Newton</c> provides abstract base for numeric newton methods to solve the root of the function.
    /// <remarks>
    /// For methods that compute residual property at each iteration check tolerances before and after
    /// function evalution if it is looping. Iteration loop computaiton may become infinite when the
    /// tolerances for the iterative task are to tight that property variable iterator potential's
    /// round-off errors exceed tolerances thus they are never achived and only increase with the loop.
    /// You may increase tolerance to prevent problem (rarelly required) or increase precision for
    /// iterative computation to prevent this problem during calculation, but not stricktly required.
    /// Note that checking tolerance before and after function evaluation is nevertheless necessarry
    /// because of the abovementioned reasoning.
    /// </remarks>
    /// </summary>
    public abstract class Newton
    {
        #region Fields

        /// <summary>
        /// Default limiter radius. With RelRadius 0.1, a step at x = 0 is capped at 0.5 * 100 = 50.
        /// </summary>
        double m_absRadius = 1.0e+2;

        #endregion //Fields

        /// <summary>
        /// Solves zero root of the function.
        /// </summary>
        /// <param name="x">The initial guess.</param>
        /// <returns>
        /// The zero root of the function.
        /// </returns>
        public abstract double Solve(double x);

        /// <summary>
        /// Factory method to create Newton instance.
        /// </summary>
        /// <typeparam name="TFunc">The type of the function.</typeparam>
        /// <param name="function">The function.</param>
        /// <returns>The Newton solver for the function.</returns>
        public static Newton Create<TFunc>(TFunc function) where TFunc : IFunction
        {
            // The generic parameter keeps the concrete function type, so a struct function is
            // called without boxing.
            return new Newton<TFunc>(function);
        } // Create()

        /// <summary>
        /// Factory method to create Newton instance with provided function delegate as IFunction proxy.
        /// </summary>
        /// <param name="f">The function delegate.</param>
        /// <returns>The Newton solver for the function.</returns>
        public static Newton Create(Func<double, double> f)
        {
            var g = new GenericFunction(f);
            return Create(g);
        } // Create()

        #region PROPERTIES

        /// <summary>
        /// Gets or sets the maximum number of iterations allowed to solve the root of the function.
        /// </summary>
        /// <value>
        /// The maximum number of iterations allowed.
        /// </value>
        public int MaxNumberOfIterations { get; set; }

        /// <summary>
        /// Gets or sets the absolute tolerance.
        /// </summary>
        /// <value>The absolute tolerance.</value>
        public double AbsTol { get { return m_absTol; } set { m_absTol = value; } }

        /// <summary>
        /// Gets or sets the relative tolerance.
        /// </summary>
        /// <value>The relative tolerance.</value>
        public double RelTol { get { return m_relTol; } set { m_relTol = value; } }

        /// <summary>
        /// Gets or sets the absolute radius for limiters.
        /// </summary>
        /// <value>The absolute radius for limmiters.</value>
        public double AbsRadius { get { return m_absRadius; } set { m_absRadius = value; } }

        /// <summary>
        /// Gets or sets the relative radius.
        /// </summary>
        /// <value>The relative radius.</value>
        public double RelRadius { get { return m_relRadius; } set { m_relRadius = value; } }

        /// <summary>
        /// Gets the number of iterations taken to solve the problem.
        /// </summary>
        /// <value>
        /// The number of iterations.
        /// </value>
        public int NumberOfIterations { get; protected set; }

        #endregion //PROPERTIES

        double m_absTol = 1.0e-5;
        double m_relTol = 1.0e-5;
        double m_relRadius = 0.1;

        protected Newton()
        {
        } // Newton()

        /// <summary>
        /// Implicitly licenses function delegates as IFunction implementations.
        /// </summary>
        class GenericFunction : IFunction
        {
            Func<double, double> m_func;
            internal GenericFunction(Func<double,double> f)
            {
                m_func = f;
            }

            double IFunction.Compute(double variable)
            {
                return m_func(variable);
            } // Compute();
         }
    } // class Newton

    /// <summary>
    /// Newton iteration with finite difference derivative approximation for the specified function.
    /// </summary>
    /// <typeparam name="TFunction">The type of the function.</typeparam>
    public class Newton<TFunction> : Newton where TFunction : IFunction
    {
        public Newton(TFunction function)
        {
            Function = function;
            // Instances built here give up after 100 passes.
            MaxNumberOfIterations = 100;
        } // Newton()

        #region PROPERTIES

        /// <summary>
        /// Gets the function whose root is solved.
        /// </summary>
        public TFunction Function { get; private set; }

        #endregion //PROPERTIES

        public override double Solve(double x)
        {
            // The counter restarts on every Solve. More than MaxNumberOfIterations passes throw
            // InvalidOperationException instead of returning the last x.
            NumberOfIterations = 0;
            bool converged = false;
            while (!converged)
            {
                NumberOfIterations += 1;
                if (NumberOfIterations > MaxNumberOfIterations)
                    throw new InvalidOperationException();

                TFunction function = Function;
                double value = function.Compute(x);
                // The forward-difference step scales with x. Example with default tolerances at x
                // = 100: 0.5 * (1e-5 + 1e-3) = 5.05e-4. Each pass calls Compute twice.
                double step = 0.5 * (AbsTol + Math.Abs(RelTol * x));
                double derivative = (Function.Compute(x + step) - value) / step;
                double delta = -value / derivative;
                // Example with defaults at x = 100: 0.5 * (100 + 10) = 55.
                double radius = 0.5 * (AbsRadius + Math.Abs(RelRadius * x));
                double ratio = Math.Abs(delta / radius);
                // A step longer than the radius is shrunk to exactly the radius with its sign
                // kept. Convergence is not tested on such a damped step.
                if (ratio > 1.0)
                {
                    x += delta / ratio;
                }
                else
                {
                    x += delta;
                    // The relative test uses the updated x. If x is zero, delta / x is infinite or
                    // NaN and the test fails, leaving only the absolute test.
                    converged = Math.Abs(delta) < AbsTol || Math.Abs(delta / x) < RelTol;
                }
            }
            return x;
        } // Solve()
    } // class Newton<TFunction>
}
