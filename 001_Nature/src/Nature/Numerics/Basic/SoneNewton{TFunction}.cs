using Nature.Numerics.Basic;
using System;
using static System.Math;

namespace Nature.Numerics.Basic
{

    /// <summary>
    /// Damped Newton-Raphson method for systems of nonlinear equations.
    /// </summary>
    /// <seealso cref="Nature.Numerics.ISoneNewton" />
    public class SoneNewton<TFunction> : ISoneNewton
        where TFunction : ISoneFunction
    {
        /// <summary>
        /// Holds the linearization. Linearize rebuilds and factors it, and it is then reused for
        /// several Newton steps.
        /// </summary>
        NxN matrix;

        ISoneApproximation m_linearizable;
        ISoneVariableCorrection m_vectorCorrection;

        Vector dx;
        Vector y;
        Vector ytmp;
        Vector absTol;
        Vector relTol;
        Vector lowerLimit;
        Vector upperLimit;
        Vector convergionsRadius;

        Vector absoluteConvergionsRadius;
        Vector relativeConvergionsRadius;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        int m_maxNumberOfLinearApproximationReuse;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        int m_linearApproximationReuse;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        int m_numberOfIterations;

        /// <summary>
        /// Initializes a new instance of the <see cref="SoneNewton{TFunction}"/> class.
        /// </summary>
        /// <param name="function">The function that contains the func. to solve.</param>
        public SoneNewton(TFunction function)
        {
            Function = function;
            Nva = function.Nva;
            matrix = new NxN(Nva);

            // Optional capabilities are found by casting the function once; either field may be
            // null.
            m_linearizable = Function as ISoneApproximation;
            m_vectorCorrection = Function as ISoneVariableCorrection;

            m_maxNumberOfLinearApproximationReuse = Nva;
            dx = new Vector(Nva);
            y = new Vector(Nva);
            ytmp = new Vector(Nva);
            absTol = new Vector(Nva, 1.0E-5);
            relTol = new Vector(Nva, 1.0E-5);
            lowerLimit = new Vector(Nva, double.MinValue);
            upperLimit = new Vector(Nva, double.MaxValue);
            // With both radii at double.MaxValue, every component radius is at least
            // double.MaxValue, so no finite step is damped until a convergence radius is set.
            absoluteConvergionsRadius = new Vector(Nva, double.MaxValue);
            relativeConvergionsRadius = new Vector(Nva, double.MaxValue);
            convergionsRadius = new Vector(Nva);
            // Starting above any limit forces Linearize on the first pass. The counter is not
            // reset in Solve, so a later Solve may start with the matrix left by the previous one
            // while the count is below the limit.
            m_linearApproximationReuse = int.MaxValue;

        }


        /// <summary>
        /// Set the absolute tolerance.
        /// </summary>
        /// <param name="value">A value greater than or equal to zero. (default = 1.0E-5).</param>
        public void SetAbsoluteTolerance(double value)
        {
            if (value < double.MinValue) throw new ArgumentOutOfRangeException();
            for (int i = 0; i < Nva; i++) absTol[i] = value;
        }

        /// <summary>
        /// Set the absolute tolerance.
        /// </summary>
        /// <param name="values">Array of values greater or equals than zero.</param>
        public void SetAbsoluteTolerance(double[] values)
        {
            for (int i = 0; i < Nva; i++)
            {
                if (values[i] < double.MinValue) throw new ArgumentOutOfRangeException();
                absTol[i] = values[i];
            }
        }

        /// <summary>
        /// Set the relative tolerance.
        /// </summary>
        /// <param name="value">A value between zero and one. (default = 1.0E-5)</param>
        public void SetRelativeTolerance(double value)
        {
            if (value < 1.0E-14) throw new ArgumentOutOfRangeException();
            for (int i = 0; i < Nva; i++) relTol[i] = value;
        }

        /// <summary>
        /// Set the relative tolerance.
        /// </summary>
        /// <param name="values">Array of values between zero and one.</param>
        public void SetRelativeTolerance(double[] values)
        {
            for (int i = 0; i < Nva; i++)
            {
                if (values[i] < double.MinValue) throw new ArgumentOutOfRangeException();
                relTol[i] = values[i];
            }
        }

        /// <summary>
        /// Sets the lower limit for each variable.
        /// </summary>
        /// <param name="value">A value to apply to all the variables.</param>
        public void SetLowerLimit(double value)
        {
            if (value < double.MinValue) throw new ArgumentOutOfRangeException();
            lowerLimit = lowerLimit.IsNull ? new Vector(Nva) : lowerLimit;
            lowerLimit.Assign(value);
        }

        /// <summary>
        /// Sets the lower limit for each variable.
        /// </summary>
        /// <param name="values">A value array to be individually assigned to each function unknown.</param>
        public void SetLowerLimit(double[] values)
        {
            lowerLimit = new Vector(values, true);
        }

        /// <summary>
        /// Sets the upper limit for each variable.
        /// </summary>
        /// <param name="value">A value to apply to all the variables.</param>
        public void SetUpperLimit(double value)
        {
            upperLimit = new Vector(Nva, value);
        }

        /// <summary>
        /// Sets the upper limit for each variable.
        /// </summary>
        /// <param name="values">A value array to be individually assigned to each function unknown.</param>
        public void SetUpperLimit(double[] values)
        {
            upperLimit = new Vector(values, true);
        }


        /// <summary>
        /// Sets the absolute convergence radius.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetAbsoluteConvergenceRadius(double value)
        {
            absoluteConvergionsRadius.Assign(value);
        }

        /// <summary>
        /// Sets the relative convergence radius.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetRelativeConvergenceRadius(double value)
        {
            relativeConvergionsRadius.Assign(value);
        }

        /// <summary>
        /// Sets the absolute convergence radius.
        /// </summary>
        /// <param name="values">The values.</param>
        public void SetAbsoluteConvergenceRadius(double[] values)
        {
            absoluteConvergionsRadius = new Vector(values);
        }

        /// <summary>
        /// Sets the relative convergence radius.
        /// </summary>
        /// <param name="values">The values.</param>
        public void SetRelativeConvergenceRadius(double[] values)
        {
            relativeConvergionsRadius = new Vector(values);
        }

        /// <summary>
        /// Gets the function number of variables.
        /// </summary>
        public int Nva { get; private set; }

        /// <summary>
        /// Gets the function used by the solver.
        /// </summary>
        public TFunction Function { get; private set; }

        /// <summary>
        /// Gets or sets the maximum number of linear approximation reuse.
        /// </summary>
        public int MaxNumberOfLinearApproximationReuse
        {
            get { return m_maxNumberOfLinearApproximationReuse; }
            set { m_maxNumberOfLinearApproximationReuse = Math.Max(value, 1); }
        }

        /// <summary>
        /// Gets the number of iterations.
        /// </summary>
        /// <value>
        /// The number of iterations.
        /// </value>
        public int NumberOfIterations { get; private set; }

        /// <summary>
        /// The number of iterations after which the solver gives up.
        /// </summary>
        const int MaxNumberOfIterations = 100000;



        /// <summary>
        /// Solves the system of nonlinear equations.
        /// </summary>
        /// <param name="x">Initial guess; receives the solution.</param>
        /// <param name="anchor">Not used.</param>
        public void Solve(double[] x, ref object anchor)
        {
            // Starting at double.MaxValue makes the first step always count as a decrease.
            double delmag = double.MaxValue;
            double r = double.MaxValue;
            NumberOfIterations = 0;

            double correctionFactor, ratio;
            bool exitCondition = false;
            while (!exitCondition)
            {
                // NumberOfIterations counts Newton steps across all relinearizations; once it
                // passes 100000, the next pass throws.
                if (NumberOfIterations > MaxNumberOfIterations)
                    throw new InvalidOperationException("The Newton iteration did not converge");
                // linearizing the function about X at point Z ..
                if (m_linearApproximationReuse >= MaxNumberOfLinearApproximationReuse)
                {
                    // Setting -1 lets the reuse counter reach 0 after the first solve with the new
                    // matrix.
                    Linearize(x);
                    m_linearApproximationReuse = -1;
                }
                // compute scaled increment
                bool is_converged = true;

                // The counter rises by 2 on every step that does not finish, so with a limit L one
                // matrix serves (L + 1) / 2 steps, rounded up. Example: L = 3 gives steps at
                // counts -1 and 1, and then 3 forces Linearize.
                while (m_linearApproximationReuse < MaxNumberOfLinearApproximationReuse)
                {
                    //the actual iteration which a linear approximation is reused
                    if (is_converged == false) break;

                    m_numberOfIterations = m_numberOfIterations + 1;

                    int i;
                    for (i = 0; i < Nva; i++)
                    {
                        // Radii follow the current x. Example: absolute 0.1, relative 0.5 and x =
                        // 4 give 0.1 + 2 = 2.1.
                        convergionsRadius[i] = absoluteConvergionsRadius[i] + Abs(x[i] * relativeConvergionsRadius[i]);
                    }

                    //Evaluate the vector fx at xvec
                    Function.Compute(x, dx);

                    //Solve the linear system [LU]w=d with back substitution
                    matrix.Solve(dx);
                    m_linearApproximationReuse = m_linearApproximationReuse + 1;

                    // if correction too big reduce it ...
                    correctionFactor = 1.0;

                    // One factor scales the whole correction, which keeps its direction. Example:
                    // radii of 1 and dx = [4, 0.5] give a factor of 0.25 and dx = [1, 0.125].
                    for (i = 0; i < Nva; i++)
                    {
                        // do not let the correction exceed the convergence radius ...
                        ratio = Math.Abs(dx[i]);

                        if (ratio > convergionsRadius[i])
                        {
                            ratio = convergionsRadius[i] / ratio;
                            if (correctionFactor > ratio) correctionFactor = ratio;
                        }
                    }

                    if (1.0 > correctionFactor) dx.Multiply(correctionFactor);

                    // see if finished ...
                    exitCondition = 1.0 == correctionFactor;

                    int j;
                    // Finishing needs an undamped step whose every component is below absTol +
                    // |relTol * x|, using x before the update. The loop stops at the first
                    // component that fails.
                    for (j = 0; j < Nva && exitCondition != false; j++)
                    {
                        ratio = absTol[j] + Abs(relTol[j] * x[j]);
                        exitCondition = Math.Abs(dx[j]) < ratio;
                    }

                    // if we are close use full newton step ...
                    if (exitCondition)
                    {
                        x.Add(dx);
                        NumberOfIterations += 1;
                        break;
                    }
                    // otherwise update x & loop back ...

                    x.Add(dx);
                    // The optional correction hook sees x after every step that does not finish.
                    if (m_vectorCorrection != null)
                    {
                        m_vectorCorrection.ApplyCorrection(x);
                    }
                    NumberOfIterations += 1;
                    r = 0.0;
                    int k;
                    for (k = 0; k < Nva; k++)
                    {
                        // After damping, each component ratio is at most 1, so r lies in [0,
                        // sqrt(Nva)]. The radii used are those computed before x moved.
                        ratio = dx[k] / convergionsRadius[k];
                        r = r + ratio * ratio;
                    }
                    r = Math.Sqrt(r);
                    // A step whose scaled size r is not smaller than the previous one ends the
                    // inner loop at its next check.
                    is_converged = (r < delmag);
                    delmag = r;
                    m_linearApproximationReuse = m_linearApproximationReuse + 1;
                }
            }
        }


        /// <summary>
        /// The approximation interface is used when the function provides it; otherwise the
        /// function itself is passed. Decompose factors once, and every matrix.Solve until the next
        /// Linearize reuses those factors.
        /// </summary>
        void Linearize(double[] x)
        {
            if (m_linearizable != null)
            {
                // Solve adds the solved vector to x as it is, so any sign change of the Newton
                // step has to happen in this linearization. Both branches pass -1.0.
                matrix.Linearize(m_linearizable, x, y, absTol, relTol, lowerLimit, upperLimit, ytmp, -1.0);
            }
            else
            {
                matrix.Linearize(Function, x, y, absTol, relTol, lowerLimit, upperLimit, ytmp, -1.0);
            }

            matrix.Decompose();
        }

        class NewtonAnchor
        {
        }
    }
}
