/*
 * Two extension helpers: one wraps a factory's UV auto-ignition controller in an ideal-gas mixture
 * time adapter, and the other returns the largest absolute value held in a read-only array of
 * doubles.
 */
using System;
using Nature;
using Nature.Numerics;

public static class Extensions
{
	public static Nature.IdealGasMixtureTimeAdapter CreateUVAutoIgnitionAdapter(this Nature.Toolkit.GKin.ICombustionSuitFactory factory)
	{
		return new Nature.IdealGasMixtureTimeAdapter(factory.CreateUVAutoIgnitionController());
	}

	public static double AbsMax(this Nature.ReadOnlyArray<double> array)
	{
		// The first element's magnitude seeds the maximum, so the loop compares only from index 1
		// onward.
		double max = Math.Abs(array[0]);

		for (int i = 1; i < array.Length; i++)
		{
			var value = Math.Abs(array[i]);

			if (max < value)
				max = value;
		}

		return max;
	}
}
