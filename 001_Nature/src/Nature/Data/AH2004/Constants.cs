namespace Nature
{
  using System;

  /// <summary>
  /// Reduced collision integrals of the Lennard-Jones (12-6) potential as functions of the reduced temperature
  /// T* = kT/epsilon (fits of Neufeld, Janzen and Aziz, 1972). Omega(1,2)* and Omega(1,3)* follow from Omega(1,1)*
  /// by the recursion Omega(l,s+1)* = Omega(l,s)* + T*/(s+2) dOmega(l,s)*/dT*.
  /// </summary>
  public static class Constants
  {
    // Omega* = A / T*^B + C exp(-D T*) + E exp(-F T*) + G exp(-H T*)
    private static readonly double[] Omega11 = { 1.06036, 0.15610, 0.19300, 0.47635, 1.03587, 1.52996, 1.76474, 3.89411 };
    private static readonly double[] Omega22 = { 1.16145, 0.14874, 0.52487, 0.77320, 2.16178, 2.43787, 0.0, 0.0 };

    /// <summary>The n-th derivative (n = 0, 1, 2) of a fit by T*.</summary>
    private static double Fit(double[] c, double tstar, int n)
    {
      double power = n == 0 ? 1 : n == 1 ? -c[1] / tstar : c[1] * (c[1] + 1) / (tstar * tstar);
      double result = c[0] * Math.Pow(tstar, -c[1]) * power;
      for (int i = 2; i < c.Length; i += 2)
        result += c[i] * Math.Pow(-c[i + 1], n) * Math.Exp(-c[i + 1] * tstar);
      return result;
    }

    public static double LJP11(double tstar)
    {
      return Fit(Omega11, tstar, 0);
    }

    public static double LJP22(double tstar)
    {
      return Fit(Omega22, tstar, 0);
    }

    public static double LJP12(double tstar)
    {
      return LJP11(tstar) + tstar / 3.0 * Fit(Omega11, tstar, 1);
    }

    public static double LJP13(double tstar)
    {
      // dOmega(1,2)*/dT* = 4/3 dOmega(1,1)*/dT* + T*/3 d2Omega(1,1)*/dT*2
      var dOmega12 = 4.0 / 3.0 * Fit(Omega11, tstar, 1) + tstar / 3.0 * Fit(Omega11, tstar, 2);
      return LJP12(tstar) + tstar / 4.0 * dOmega12;
    }
  }
}
