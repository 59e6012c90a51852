/*
 * A jagged matrix of ILength rows, built on first Matrix access with row i sized by
 * getDimension(i).
 */
namespace Nature
{
	using System;
	using System.Diagnostics;

	[Serializable]
	public struct DoubleMatrixHolder
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double[][] m_matrix;
		private Func<int, int> m_getDimension;

		internal DoubleMatrixHolder(int iLength, Func<int, int> getDimension)
			: this()
		{
			ILength = iLength;
			m_getDimension = getDimension;
		}

		internal bool UpToDate { get; set; }
		public double[][] Matrix
		{
			[DebuggerStepThrough]
			get
			{
				if (m_matrix == null)
				{
					m_matrix = new double[ILength][];
					for (int i = 0; i < ILength; i++)
					{
						var iLength = m_getDimension(i);
						m_matrix[i] = new double[iLength];
					}
					// Once m_matrix is non-null the delegate is never called again, so it is
					// dropped.
					m_getDimension = null;
				}
				return m_matrix;
			}
		}
		internal int ILength { get; private set; }
	}
}
