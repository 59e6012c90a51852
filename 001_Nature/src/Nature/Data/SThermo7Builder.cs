/*
 * Builder whose basis is ln T, T, T²/2, T³/3, T⁴/4 and a constant. The first five coefficients
 * fill A1 to A5, and the constant's coefficient fills A7.
 */
using System;
using System.ComponentModel.Composition;
using Nature.Numerics;

namespace Nature.Data
{
	[Export]
	public class SThermo7Builder : Thermo7RangeBuilder 
	{
		[ImportingConstructor]
		public SThermo7Builder([Import(typeof(IFuncBasisResolver), AllowDefault = true)]IFuncBasisResolver resolver = null)
			: base(new Func<double, double>[] 
			{ 
				x => Math.Log(x),
				x => x, 
				x => (x * x) / 2.0, 
				x => (x * x * x) / 3.0, 
				x => (x * x * x * x) / 4.0, 
				x => 1 
			}, resolver)
		{ }

		/// <summary>
		/// A6 is not set here because this basis has no 1/T term.
		/// </summary>
		protected internal override Thermo7Range CreateNewItem(FuncBasisDecomposition decomposition)
		{
			var range = new Thermo7Range();
			var coefs = decomposition.Coefficients;

			range.A1 = coefs[0];
			range.A2 = coefs[1];
			range.A3 = coefs[2];
			range.A4 = coefs[3];
			range.A5 = coefs[4];
			range.A7 = decomposition.Coefficients[5];
			return range;
		}
	}
}
