/*
 * A lazily allocated double array of fixed Size, with an UpToDate flag that every Assign sets.
 */
namespace Nature
{
	using System;
	using System.Diagnostics;

	[Serializable]
	internal struct DoubleArrayHolder
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double[] m_array;

		internal bool UpToDate { get; set; }
		public double[] Array 
		{
			[DebuggerNonUserCode]
			get { return m_array ?? (m_array = new double[Size]); } 
		}
		internal int Size { get; private set; }

		/// <summary>
		/// Only Size is set here; the array is created on first access, and on a struct copy that
		/// allocation stays in the copy.
		/// </summary>
		internal DoubleArrayHolder(int length)
			: this()
		{
			Size = length;
		}

		internal void Assign(double[] values)
		{
			var array = Array;
			for(int i = 0; i < Size; i++)
			{
				array[i] = values[i];
			}
			UpToDate = true;
		}

		internal void Assign(decimal[] values)
		{
			var array = Array;
			for (int i = 0; i < Size; i++)
			{
				array[i] = (double)values[i];
			}
			UpToDate = true;
		}

		/// <summary>
		/// Resets every slot to defaultValue, then writes values[i] at convertToNativeIndex(i), so
		/// slots that no index maps to keep the default.
		/// </summary>
		internal void Assign(double[] values, Func<int, int> convertToNativeIndex, double defaultValue = 0)
		{
			var array = Array;
			for (int i = 0; i < Size; i++)
			{
				array[i] = defaultValue;
			}
			for (int i = 0; i < values.Length; i++)
			{
				array[convertToNativeIndex(i)] = values[i];
			}
			UpToDate = true;
		}
	}
}
