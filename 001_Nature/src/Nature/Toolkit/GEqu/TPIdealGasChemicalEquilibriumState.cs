/*
 * Solves ideal-gas chemical equilibrium at fixed temperature and pressure by Newton iteration over
 * one unknown per element rather than per species. Each species amount is an exponential of its
 * Gibbs term, the log pressure and the element unknowns. The residual compares the element amounts
 * of that composition with those of the input composition. The T, P and X setters only record
 * inputs and mark the state stale; reading X runs Equilibrate, which checks that all three are set
 * before solving. The solver can also call ConfigureApproximation and Approximate, which give a
 * linearised composition around a reference point.
 */
namespace Nature.Toolkit.GEqu
{
    using System;

    using Nature.Numerics;
    using Nature.Numerics.Basic;

    public class TPIdealGasChemicalEquilibriumState : IChemicalEquilibriumState, ISoneFunction, ISoneApproximation
    {
        private SoneNewton<TPIdealGasChemicalEquilibriumState> m_newton;

        /// <summary>
        /// True once m_x holds the solution for the current T, P and composition; any setter that
        /// changes an input clears it.
        /// </summary>
        private bool m_equilibrated;

        /// <summary>
        /// Null until set, and reset to null by DropState, so the getter and Equilibrate throw
        /// until a value is supplied again.
        /// </summary>
        private double? m_t;

        private double? m_p;

        private bool m_compositionInitialized;

        /// <summary>
        /// Linearisation of species amounts with respect to the element unknowns, Nsp rows by Nel
        /// columns, filled by ConfigureApproximation.
        /// </summary>
        private double[][] m_DxDa;

        /// <summary>
        /// False for an element whose normalised row duplicates a later element's row; that
        /// element's residual is replaced by its own unknown, which pins it to zero.
        /// </summary>
        private bool[] m_elementSwitches;

        /// <summary>
        /// Holds the input composition after X is set and the equilibrium composition after
        /// Equilibrate; the X getter returns this same array.
        /// </summary>
        private double[] m_x;

        /// <summary>
        /// Exact composition at the approximation reference point m_a0; Approximate starts from it.
        /// </summary>
        private double[] m_x0;

        private double[] m_da;

        private double[] m_a0;

        /// <summary>
        /// ln(P / 101325); for example, P = 101325 Pa gives 0, and P = 202650 Pa gives about 0.693.
        /// </summary>
        private double m_logP;

        /// <summary>
        /// Element amounts per mass of the input composition, which the residual must reproduce.
        /// </summary>
        private double[] m_n0;

        private double[] m_n;

        private M1KgUtil m_m1kgUtil;

        /// <summary>
        /// Element unknowns; they persist between solves as the next starting point and are zeroed
        /// by DropState.
        /// </summary>
        private double[] m_variable;

        /// <summary>
        /// Per-species Gibbs terms at the current temperature, refreshed by the T setter.
        /// </summary>
        private double[] m_gibbs;

        private void Equilibrate()
        {
            if (this.m_equilibrated)
            {
                return;
            }

            if (this.m_t == null)
            {
                throw ChemicalEquilibriumStateNotInitializedException.CreateNullTemperatureException();
            }

            if (this.m_p == null)
            {
                throw ChemicalEquilibriumStateNotInitializedException.CreateNullPressureException();
            }

            if (!this.m_compositionInitialized)
            {
                throw ChemicalEquilibriumStateNotInitializedException.CreateNullCompositionException();
            }

            object anchor = null;
            this.m_newton.Solve(this.m_variable, ref anchor);
            // The composition is rebuilt from the converged unknowns with the exact formula,
            // because the solver's last evaluation may have been Approximate, which also writes
            // m_x.
            this.Exact_x_using_a(this.m_x, this.m_variable);
            this.m_equilibrated = true;
        }

        public TPIdealGasChemicalEquilibriumState(ModelObject model)
        {
            this.Model = model;

            this.m_newton = new SoneNewton<TPIdealGasChemicalEquilibriumState>(this);
            this.m_newton.MaxNumberOfLinearApproximationReuse = 1;
            this.m_newton.SetAbsoluteConvergenceRadius(10.0);
            this.m_newton.SetRelativeConvergenceRadius(0.1);
            this.m_newton.SetAbsoluteTolerance(1e-5);
            this.m_newton.SetRelativeTolerance(1e-5);
            this.m_newton.SetUpperLimit(1000.0);
            this.m_newton.SetLowerLimit(-1000.0);

            this.m_gibbs = new double[model.Nsp];
            this.m_variable = new double[model.Nel];
            this.m_m1kgUtil = new M1KgUtil(model);

            this.m_DxDa = Utilities.CreateMatrix<double>(model.Nsp, model.Nel);

            var spelMatrix = model.ElspNormalizedMatrix;

            // An element whose row in the normalised element-species matrix matches a later row is
            // switched off, so proportional elements do not produce duplicate equations. Only the
            // last element of each identical group stays on; for example, if rows 0 and 2 match,
            // element 0 is off and element 2 is on.
            this.m_elementSwitches = new bool[this.Nel];
            for (int k = 0; k < this.Nel; k++)
            {
                this.m_elementSwitches[k] = true;
                var rk = spelMatrix[k];
                for (int l = k + 1; l < this.Nel; l++)
                {
                    var rl = spelMatrix[l];
                    if (rk.IsSame(rl))
                    {
                        this.m_elementSwitches[k] = false;
                    }
                }
            }

            this.m_a0 = new double[model.Nel];
            this.m_da = new double[model.Nel];
            this.m_n0 = new double[model.Nel];
            this.m_n = new double[model.Nel];
            this.m_x0 = new double[model.Nsp];
            this.m_x = new double[model.Nsp];
        }

        /// <summary> Gets the ModelObject that this state has being built upon </summary>
        public ModelObject Model { get; private set; }

        /// <summary> Gets the number of chemical elements </summary>
        public int Nel
        {
            get { return this.Model.Nel; }
        }

        /// <summary> Gets the number of chemical species </summary>
        public int Nsp
        {
            get { return this.Model.Nsp; }
        }

        /// <summary>
        /// Computes x_j = exp(-(g_j + ln(P/101325) + sum_k E_jk a_k)), with the exponent clamped to
        /// [ln 1e-30, ln 1000]. For example, an exponent of -80 gives 1e-30 instead of about
        /// 1.8e-35, and an exponent of 10 gives 1000 instead of about 22026.
        /// </summary>
        private void Exact_x_using_a(double[] x, double[] a)
        {
            var spelMatrix = this.Model.SpelMatrix;

            var emin = Math.Log(1e-30);
            var emax = Math.Log(1000.0);

            for (int j = 0; j < this.Nsp; j++)
            {
                var ejx = this.m_gibbs[j] + this.m_logP;
                for (int k = 0; k < this.Nel; k++)
                {
                    ejx += spelMatrix[j][k] * a[k];
                }

                ejx = -ejx;

                if (ejx < emin)
                {
                    ejx = emin;
                }
                else if (ejx > emax)
                {
                    ejx = emax;
                }

                x[j] = Math.Exp(ejx);
            }
        }

        /// <summary>
        /// First-order estimate x_j = x0_j + sum_k DxDa_jk (a_k - a0_k) around the reference point
        /// set by ConfigureApproximation; unlike the exact form, it is not clamped.
        /// </summary>
        private void Approximate_x_using_a(double[] x, double[] a)
        {
            for (int k = 0; k < this.Nel; k++)
            {
                this.m_da[k] = a[k] - this.m_a0[k];
            }

            for (int j = 0; j < this.Nsp; j++)
            {
                double sum = 0.0;
                for (int k = 0; k < this.Nel; k++)
                {
                    sum += this.m_DxDa[j][k] * this.m_da[k];
                }

                x[j] = this.m_x0[j] + sum;
            }
        }

        int Nature.Numerics.ISoneFunction.Nva
        {
            get { return this.Nel; }
        }

        /// <summary>
        /// Equilibrium function
        /// </summary>
        /// <param name="a"> element abundance vector per mixture mass, divided by P </param>
        /// <param name="eq">
        /// equilibrium function vector
        /// eq[i] = Sum_j E_ij * Exp ( - G_sp_j/RT - Sum_i a_i * E_ij ) - n_i / n
        /// </param>
        public void Compute(double[] a, double[] eq)
        {
            this.Exact_x_using_a(this.m_x, a);
            this.ComputeUsingX(this.m_x, eq);

            // For a switched-off element the residual is the unknown itself, so Newton drives it
            // to zero while the matching element carries the balance.
            for (int k = 0; k < this.Nel; k++)
            {
                if (!this.m_elementSwitches[k])
                {
                    eq[k] = a[k];
                }
            }
        }

        /// <summary>
        /// Residual eq_k = n_k * sum_j x_j - n0_k, where n_k is the element amount per mass
        /// computed from x; when x sums to 1 this reduces to n_k - n0_k.
        /// </summary>
        private void ComputeUsingX(double[] x, double[] eq)
        {
            double sum = 0.0;
            for (int j = 0; j < this.Nsp; j++)
            {
                sum += x[j];
            }

            this.m_m1kgUtil.ComputeElementMolesPerMass(this.m_n, x);
            for (int k = 0; k < this.Nel; k++)
            {
                eq[k] = this.m_n[k] * sum - this.m_n0[k];
            }
        }

        /// <summary>
        /// Sets the reference point a0, computes the exact composition there and fills DxDa with
        /// dx_j/da_k = -E_jk x_j, the derivative of the exponential form. x_j is floored at 1e-8 so
        /// nearly absent species still respond; for example, x0_j = 1e-20 with E_jk = 2 gives
        /// -2e-8, not -2e-20.
        /// </summary>
        public void ConfigureApproximation(double[] a0)
        {
            var spelMatrix = this.Model.SpelMatrix;

            this.m_a0.Assign(a0);

            this.Exact_x_using_a(this.m_x0, this.m_a0);

            double epsilon = 1e-8;
            for (int j = 0; j < this.Nsp; j++)
            {
                for (int k = 0; k < this.Nel; k++)
                {
                    var ex = spelMatrix[j][k];
                    var x00 = Math.Max(epsilon, this.m_x0[j]);
                    this.m_DxDa[j][k] = x00 * -ex;
                }
            }
        }

        /// <summary> Gets the number of element abundance instances </summary>
        int Nature.Numerics.ISoneApproximation.Nva
        {
            get { return this.Model.Nel; }
        }

        /// <summary>
        /// Equilibrium function approximation
        /// </summary>
        /// <param name="a"> element abundance vector per mixture mass, divided by P </param>
        /// <param name="f">
        /// equilibrium function vector
        /// eq[i] = Sum_j E_ij * Exp ( - G_sp_0j/RT - Sum_i a_i * E_ij ) - ( n_i )* Sum_j  Exp ( - G_sp_j/RT - Sum_i a_i * E_ij )
        /// </param>
        void Nature.Numerics.ISoneApproximation.Approximate(double[] a, double[] f)
        {
            this.Approximate_x_using_a(this.m_x, a);
            this.ComputeUsingX(this.m_x, f);

            for (int k = 0; k < this.Nel; k++)
            {
                if (!this.m_elementSwitches[k])
                {
                    f[k] = a[k];
                }
            }
        }

        double IChemicalEquilibriumState.T
        {
            get
            {
                if (this.m_t != null)
                {
                    return this.m_t.Value;
                }
                else
                {
                    throw ChemicalEquilibriumStateNotInitializedException.CreateNullTemperatureException();
                }
            }

            set
            {
                // Gibbs terms are recomputed only when T changes or was unset; setting the same T
                // again leaves an equilibrated state valid.
                if (this.m_t != value || this.m_t == null)
                {
                    this.m_t = value;
                    this.m_equilibrated = false;
                    this.Model.IdealGasSpeciesThermoPotentials.G(this.m_t.Value, this.m_gibbs);
                }
            }
        }

        double IChemicalEquilibriumState.P
        {
            get
            {
                if (this.m_p != null)
                {
                    return this.m_p.Value;
                }
                else
                {
                    throw ChemicalEquilibriumStateNotInitializedException.CreateNullPressureException();
                }
            }

            set
            {
                // As with T, the log pressure is recomputed and the state marked stale only when
                // the value changes or was unset.
                if (this.m_p != value || this.m_p == null)
                {
                    this.m_p = value;
                    this.m_equilibrated = false;
                    this.m_logP = Math.Log(this.m_p.Value / 1.01325e5);
                }
            }
        }

        ReadOnlyArray<double> IChemicalEquilibriumState.X
        {
            get
            {
                this.Equilibrate();
                return this.m_x;
            }

            // Throws when the length differs from Nsp. The comparison is against m_x, which after
            // a solve holds the equilibrium result. Passing that result back in therefore counts
            // as unchanged. Only a real change recomputes the target element amounts n0.
            set
            {
                if (value.Length != this.Nsp)
                {
                    throw new ArgumentException("value.Length != Nsp");
                }
                this.m_compositionInitialized = true;

                bool changed = false;
                for (int j = 0; j < this.Nsp; j++)
                {
                    changed |= this.m_x[j] != value[j];
                    this.m_x[j] = value[j];
                }

                if (changed)
                {
                    this.m_equilibrated = false;
                    this.Model.CalcElementAmountPerMass(this.m_n0, value);
                }
            }
        }

        /// <summary>
        /// Zeroes the Newton starting point and clears T, P and the composition flag; m_x and the
        /// Gibbs terms are kept until the next setter overwrites them.
        /// </summary>
        public void DropState()
        {
            this.m_variable.Assign(0.0);
            this.m_equilibrated = false;
            this.m_p = null;
            this.m_t = null;
            this.m_compositionInitialized = false;
        }
    }
}
