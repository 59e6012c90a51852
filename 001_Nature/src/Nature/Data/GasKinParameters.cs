namespace Nature.Data
{
  using System;

  public class GasKinParameters : IGasKinParameters
  {

    #region ITransportParameters Members

    public ChemicalSpecies Species
    {
      get;
      internal set;
    }

    /// <summary>
    /// Polarity is judged from a nonzero Alpha, not from Mu, using an exact comparison.
    /// </summary>
    public bool IsPolar
    {
      get
      {
        return Alpha != 0;
      }
    }

    /// <summary>
    /// Returns 1 + (π^1.5/2)·√(ε/T) + (π²/4+2)·(ε/T) + π^1.5·(ε/T)^1.5. Example: ε/T = 1 gives 1 +
    /// 2.784 + 4.467 + 5.568 ≈ 13.82. A zero temperature does not throw; the result is infinite or
    /// NaN.
    /// </summary>
    public double RotRelCollFactor(double temperature)
    {
      double fz;
      var a = this.Epsilon / temperature;
      var b = Math.Sqrt(a);
      var c = 5.568327996831708; // pi^(3/2)
      
      fz = 1;
      fz += 0.5 * c * b;
      fz += (Math.PI * Math.PI / 4 + 2) * a;
      fz += c * a * b;

      return fz;
    }
    #endregion

    /// <summary>
    /// Builds combined pair parameters; SpeciesID, Alpha, GeometryIndex and Zrot keep their
    /// defaults.
    /// </summary>
    internal GasKinParameters(GasKinParameters v1, GasKinParameters v2)
    {
      // Source: http://www.cantera.org/docs/sphinx/html/cxx-guide/transport.html

      // The mixing rules employed for multi-species transport properties
      /*
       * Applies eqs 9-1 to 9-5 of Reid, Prausnitz, and Poling for calculating the
       * effective mixing rules used in mixture-averaged and multicomponent transport
       * properties.
       */

      this.Epsilon = Math.Sqrt(v1.Epsilon * v2.Epsilon); // eq 9-1
      // The polar/non-polar branch below rescales these combined Epsilon and Sigma values, so they
      // must be set first.
      this.Sigma = 0.5 * (v1.Sigma + v2.Sigma); // eq 9-5

      // Handle the interaction of two polar molecules
      /*
       * Applies eqs 9-8 of Reid, Prausnitz, and Poling for calculating the
       * effective mixing rules of the dipole moment
       */

      if (v1.IsPolar == v2.IsPolar)
      {
        // eq 9-9
        this.Mu = Math.Sqrt(v1.Mu * v2.Mu);
      }
      else
      {
        // Handle the interaction between a polar and non-polar mixture.
        // eq 9-10 and others
        GasKinParameters p1 = v1;
        GasKinParameters p2 = v2;

        // Ordered so that p1 is the non-polar partner and p2 the polar one.
        if (v1.IsPolar)
        {
          p1 = v2;
          p2 = v1;
        }

        double xi = 1.0 + 0.25 * p1.Alpha * p2.Mu * Math.Sqrt(p2.Epsilon / p1.Epsilon);
        this.Mu = 0;
        this.Epsilon *= xi * xi;
        this.Sigma /= Math.Pow(xi, 1.0 / 6.0);
      }

    }

    public GasKinParameters()
    {
    }

    public GasKinParameters(IGasKinParameters other)
    {
      this.CopyFrom(other);
    }

    public void CopyFrom(IGasKinParameters other)
    {
      this.SpeciesID = other.SpeciesID;
      this.Alpha = other.Alpha;
      this.Epsilon = other.Epsilon;
      this.GeometryIndex = other.GeometryIndex;
      this.Mu = other.Mu;
      this.Sigma = other.Sigma;
      this.Zrot = other.Zrot;
    }

    public void CopyTo(GasKinParameters other)
    {
      other.SpeciesID = this.SpeciesID;
      other.Alpha = this.Alpha;
      other.Epsilon = this.Epsilon;
      other.GeometryIndex = this.GeometryIndex;
      other.Mu = this.Mu;
      other.Sigma = this.Sigma;
      other.Zrot = this.Zrot;
    }

    #region ITransportParameters Members

    public string SpeciesID
    {
      get;
      set;
    }

    public double Alpha
    {
      get;
      set;
    }

    public double Epsilon
    {
      get;
      set;
    }

    public int GeometryIndex
    {
      get;
      set;
    }

    public double Mu
    {
      get;
      set;
    }

    public double Sigma
    {
      get;
      set;
    }

    public double Zrot
    {
      get;
      set;
    }
    #endregion
  }
}
