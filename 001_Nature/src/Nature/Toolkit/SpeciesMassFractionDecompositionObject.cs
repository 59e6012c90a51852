/*
 * Keeps a species mass-fraction vector normalised while increments are applied. The constructor
 * clamps each input fraction to [0, 1] and rescales the fractions to sum to one, in decimal.
 * Increment adds dy to a stored running total per species, clamps each resulting fraction to [0,
 * 1], and rebuilds Y from the decimal base plus totals divided by their sum.
 */
using Nature;

namespace Nature.Toolkit
{
    public class SpeciesMassFractionDecompositionObject
    {
        public SpeciesMassFractionDecompositionObject(ReadOnlyArray<double> y)
        {
            var n0 = y.Length;
            m_y0 = new decimal[n0];
            m_yCurrent = new double[n0];
            m_dyTotal = new decimal[n0];
            for (int i = 0; i < n0; i++)
            {
                // The decimal conversion throws OverflowException for NaN, infinite or very large
                // inputs.
                m_y0[i] = (decimal)y[i];
                m_dyTotal[i] = 0;
            }
            //Check the values validity.
            Nsp = n0;
            decimal sum = 0;
            for (int i = 0; i < Nsp; i++)
            {
                decimal d = (decimal)y[i];
                if (d < 0)
                    d = 0;
                else if (d > 1)
                    d = 1;
                sum += d;
                m_y0[i] = d;
            }

            //Normalize
            for (int i = 0; i < Nsp; i++)
            {
                // If every input clamps to zero the sum is zero and this throws
                // DivideByZeroException. E.g. inputs 0.6, 0.6 and -0.1 clamp to 0.6, 0.6 and 0,
                // then normalise to 0.5, 0.5 and 0.
                m_y0[i] /= sum;
                m_yCurrent[i] = (double)m_y0[i];
            }
        }

        public ReadOnlyArray<double> Y
        {
            get
            {
                return m_yCurrent;
            }
        }

    
        decimal[] m_y0;
        double[] m_yCurrent;
        decimal[] m_dyTotal;
        readonly int Nsp;
        public void Increment(double[] dy)
        {
            decimal sum = 0;


            for (int i = 0; i < Nsp; i++)
            {
                // dy adds to the running total, not to the previous Y; it needs at least Nsp
                // entries, and NaN or infinite entries throw OverflowException here.
                decimal dyy = m_dyTotal[i] + (decimal)dy[i];
                decimal yy = m_y0[i] + dyy;
                if (yy < 0)
                {
                  // Stores the clamped total, so overshoot is not carried into later calls: base
                  // 0.3 with total change -0.5 gives yy -0.2, so the total becomes -0.3 and yy 0.
                  dyy  -= yy;
                    yy = 0;
                }
                else if (yy > 1)
                {
                    // Likewise the total is capped so that base plus total is exactly 1.
                    dyy = 1 - m_y0[i];
                    yy = 1;
                }
                sum += yy;
                m_dyTotal[i] = dyy;
            }


            for (int i = 0; i < Nsp; i++)
            {
                var dyy = m_dyTotal[i];
                // The divisor is the sum of clamped values, so the result sums to one; a zero sum
                // throws DivideByZeroException.
                m_yCurrent[i] = (double)((m_y0[i] + dyy) / sum);
                
             }
            
        }


    }
}
