/*
 * Precomputes the temperature-independent parts of gas transport coefficients, per species and per
 * unordered species pair, from the model's molar masses and gas-kinetic parameters. Each Calc call
 * then combines these with collision integrals from Nature.Constants and fills caller-supplied
 * arrays with viscosities, thermal conductivities, and self, binary and thermal diffusivities. The
 * collision integrals depend on temperature only through T/epsilon, so they are evaluated once per
 * entry of an epsilon value table and looked up by stored index. Scratch arrays come from pools
 * sized in the constructor and are returned when each using block ends.
 */
namespace Nature.Data
{
	using System;
	using System.Linq;
  using Nature.Toolkit;
  
	public class AH2004IdealGasSpeciesMolecularTransportProperties : IIdealGasSpeciesMolecularTransportProperties
	{
    /// <summary>
    /// Per-species gas-kinetic parameters, indexed by species; the constructor pairs them to build
    /// pair parameters.
    /// </summary>
    private GasKinParameters[] m_gasKinValues;

    #region binary species parameters
    /// <summary>
    /// Positions of one pair's epsilon, sigma, mu and reduced dipole moment in the matching binary
    /// value tables.
    /// </summary>
    private struct IndexSet
    {
      public int EpsilonIndex;
      public int SigmaIndex;
      public int MuIndex;
      public int ReducedDipoleMomentIndex;
    }
    /// <summary>
    /// Lower triangle: row i has i + 1 entries for j from 0 to i, so a pair with j &gt; i must be
    /// read as [j][i].
    /// </summary>
    private IndexSet[][] m_binaryIndexes;
    private IObjectPool<double[]> m_speciesArrayPool;
    /// <summary>
    /// Sized to the species epsilon table, not to Nsp.
    /// </summary>
    private IObjectPool<double[]> m_speciesLJPArrayPool;
    /// <summary>
    /// Sized to the binary epsilon table; the tau factors share this indexing, so they use the same
    /// pool.
    /// </summary>
    private IObjectPool<double[]> m_binaryLJPArrayPool;
    private double[] m_binaryEpsilonDistinctValues;
    private double[] m_binarySigmaDistinctValues;
    private double[] m_binaryMuDistinctValues;
    private double[] m_binaryReducedDipoleMomentDistinctValues;
    /// <summary>
    /// Row i holds i + 1 entries, the diagonal included: the binary diffusivity without its T^1.5
    /// and 1/omega factors, already divided by Pn so the Calc method only divides by p/Pn.
    /// </summary>
    private double[][] m_binaryDiffusivityConstantParts;
    /// <summary>
    /// Row i holds i entries (j &lt; i), each (Mi − Mj)/(Mi + Mj); the sign flips if the pair is
    /// swapped, and there is no diagonal.
    /// </summary>
    private double[][] m_binaryThermalDiffusivityConstantParts;
    #endregion binary species parameters
    #region single species parameters
    private double[] m_speciesEpsilonDistinctValues;
    private double[] m_speciesReducedDipoleMoment;
    /// <summary>
    /// Per species 5/16 · sqrt(π m k)/(π σ²), with m the molecular mass; the viscosity is this
    /// times sqrt(T) over the collision integral.
    /// </summary>
    private double[] m_speciesViscosityConstants;
    private double[] m_speciesSelfDiffusivityConstantParts;
    /// <summary>
    /// Maps each species to its entry in m_speciesEpsilonDistinctValues, so species sharing an
    /// index share one collision-integral evaluation.
    /// </summary>
    private int[] m_speciesEpsilonDistinctValueIndexes;
    #endregion single species parameters

		public AH2004IdealGasSpeciesMolecularTransportProperties(AH2004ModelObject model)
			: base()
		{
      this.Model = model;
      var nsp = model.Nsp;
      // Uses the local nsp because the Nsp property is set only two lines later.
      this.m_speciesArrayPool = ObjectPool<double[]>.CreateObjectPool(() => new double[nsp]);
      var molarMasses = model.SpeciesMolarMasses;
      this.Nsp = model.Nsp;
      this.m_gasKinValues = model.GasKinParameters.Data;
      var epsilonValues = new IndexBuilder<double>();
      var sigmaValues = new IndexBuilder<double>();
      var muValues = new IndexBuilder<double>();
      var reducedDipoleMomentValues = new IndexBuilder<double>();
      this.m_binaryIndexes = new IndexSet[this.Nsp][];
      this.m_binaryDiffusivityConstantParts = new double[this.Nsp][];
      this.m_binaryThermalDiffusivityConstantParts = new double[this.Nsp][];
      for (var i = 0; i < this.Nsp; i++)
      {
        this.m_binaryDiffusivityConstantParts[i] = new double[i + 1];
        this.m_binaryThermalDiffusivityConstantParts[i] = new double[i];
        var iIndexSet = new IndexSet[i + 1];
        this.m_binaryIndexes[i] = iIndexSet;
        var iGasKin = this.m_gasKinValues[i];
        for (var j = 0; j <= i; j++)
        {
          var jGasKin = this.m_gasKinValues[j];
          var jiGasKin = new GasKinParameters(iGasKin, jGasKin);
          // Per-molecule reduced mass: the molar masses divided by the Avogadro constant. Example:
          // M = 2 and 32 gives 64/34 ≈ 1.88 before the division; for i = j it is M/2.
          var reducedMolarMass = molarMasses[i] * molarMasses[j] / (molarMasses[i] + molarMasses[j]) / 6.02214129E+23;
          var collisionDiameter = jiGasKin.Sigma * 1E-10;
          var collisionEnergy = jiGasKin.Epsilon * 1.3806488E-23;
          var dipoleMoment = jiGasKin.Mu * 3.162E-25;
          // With i = j, the 2π over the reduced mass m/2 equals the 4π over m used for
          // self-diffusivity further down, so the diagonal matches that value.
          this.m_binaryDiffusivityConstantParts[i][j] = 0.1875 * Math.Sqrt(2 * Math.PI * Math.Pow(1.3806488E-23, 3) / reducedMolarMass) / Math.PI / (collisionDiameter * collisionDiameter) / Numerics.ThermodynamicsConstants.Pn;
          // Reduced dipole moment 0.5·μ²/(ε·σ³), built from the combined pair parameters.
          var dipoleMomentReduced = 0.5 * (dipoleMoment * dipoleMoment) / collisionEnergy / Math.Pow(collisionDiameter, 3);
          // Register returns a position in the array that GetValues later yields; the Calc methods
          // index those arrays with it.
          iIndexSet[j].EpsilonIndex = epsilonValues.Register(jiGasKin.Epsilon);
          iIndexSet[j].SigmaIndex = sigmaValues.Register(jiGasKin.Sigma);
          iIndexSet[j].MuIndex = muValues.Register(jiGasKin.Mu);
          iIndexSet[j].ReducedDipoleMomentIndex = reducedDipoleMomentValues.Register(dipoleMomentReduced);
          if (i != j)
          {
            // Example: Mi = 32 and Mj = 2 give 30/34 ≈ 0.882; the swapped pair would give −0.882.
            this.m_binaryThermalDiffusivityConstantParts[i][j] = (molarMasses[i] - molarMasses[j]) / (molarMasses[i] + molarMasses[j]);
          }
        }
      }
      this.m_binaryEpsilonDistinctValues = epsilonValues.GetValues();
      this.m_binarySigmaDistinctValues = sigmaValues.GetValues();
      this.m_binaryMuDistinctValues = muValues.GetValues();
      this.m_binaryReducedDipoleMomentDistinctValues = reducedDipoleMomentValues.GetValues();
      var binEpsLength = this.m_binaryEpsilonDistinctValues.Length;
      // This length fixes the size of every binary scratch array, which the per-epsilon virtual
      // methods loop over.
      this.m_binaryLJPArrayPool = ObjectPool<double[]>.CreateObjectPool(() => new double[binEpsLength]);

      // A fresh builder, so the species epsilon indexes stay separate from the binary ones.
      epsilonValues = new IndexBuilder<double>();
      this.m_speciesEpsilonDistinctValueIndexes = new int[this.Nsp];
      this.m_speciesViscosityConstants = new double[this.Nsp];
      this.m_speciesReducedDipoleMoment = new double[this.Nsp];
      this.m_speciesSelfDiffusivityConstantParts = new double[this.Nsp];
      for (var i = 0; i < this.Nsp; i++)
      {
        var gasKin = this.m_gasKinValues[i];
        this.m_speciesEpsilonDistinctValueIndexes[i] = epsilonValues.Register(gasKin.Epsilon);
        var reducedMolarMass = molarMasses[i] / 6.02214129E+23;
        var collisionDiameter = gasKin.Sigma * 1E-10;
        var collisionEnergy = gasKin.Epsilon * 1.3806488E-23;
        var dipoleMoment = gasKin.Mu * 3.162E-25;
        this.m_speciesViscosityConstants[i] = 0.3125 * Math.Sqrt(Math.PI * reducedMolarMass * 1.3806488E-23) / Math.PI / collisionDiameter / collisionDiameter;
        this.m_speciesSelfDiffusivityConstantParts[i] = 0.1875 * Math.Sqrt(4 * Math.PI * Math.Pow(1.3806488E-23, 3) / reducedMolarMass) / Math.PI / (collisionDiameter * collisionDiameter) / Numerics.ThermodynamicsConstants.Pn;
        this.m_speciesReducedDipoleMoment[i] = 0.5 * (dipoleMoment * dipoleMoment) / collisionEnergy / collisionDiameter / collisionDiameter / collisionDiameter;
      }
      this.m_speciesEpsilonDistinctValues = epsilonValues.GetValues();
      var ljpLength = this.m_speciesEpsilonDistinctValues.Length;
      this.m_speciesLJPArrayPool = ObjectPool<double[]>.CreateObjectPool(() => new double[ljpLength]);
		}

    public ModelObject Model
    {
      get;
      private set;
    }

    protected int BinaryDistinctEpsCount
    {
      get
      {
        return this.m_binaryEpsilonDistinctValues.Length;
      }
    }

    /// <summary>
    /// Fills one LJP11 value per binary epsilon entry at T* = T/ε; an override must fill the whole
    /// array, because callers look it up by EpsilonIndex.
    /// </summary>
    protected virtual void CalcDiffusionDistinctLjp11(double temperature, double[] ljp11)
    {
      for (var i = 0; i < ljp11.Length; i++)
      {
        ljp11[i] = Nature.Constants.LJP11(temperature / this.m_binaryEpsilonDistinctValues[i]);
      }
    }

    /// <summary>
    /// Computes one factor per binary epsilon entry from LJP11, LJP22, LJP12 and LJP13 at T* = T/ε;
    /// taking every scratch array from the binary pool keeps the lengths equal to tauFactors.
    /// </summary>
    protected virtual void CalcThermDiffusionDistinctTauFactors(double temperature, double[] tauFactors)
    {
      using (var ljp11Item = this.m_binaryLJPArrayPool.Acquire())
      using (var ljp22Item = this.m_binaryLJPArrayPool.Acquire())
      using (var ljp12Item = this.m_binaryLJPArrayPool.Acquire())
      using (var ljp13Item = this.m_binaryLJPArrayPool.Acquire())
      using (var tstarItem = this.m_binaryLJPArrayPool.Acquire())
      {
        var ljp11 = ljp11Item.Unwrap();
        var ljp22 = ljp22Item.Unwrap();
        var ljp12 = ljp12Item.Unwrap();
        var ljp13 = ljp13Item.Unwrap();
        var tstar = tstarItem.Unwrap();
        for (var i = 0; i < tstar.Length; i++)
        {
          tstar[i] = temperature / this.m_binaryEpsilonDistinctValues[i];
          ljp11[i] = Nature.Constants.LJP11(tstar[i]);
          ljp22[i] = Nature.Constants.LJP22(tstar[i]);
          ljp12[i] = Nature.Constants.LJP12(tstar[i]);
          ljp13[i] = Nature.Constants.LJP13(tstar[i]);

          var b = ljp22[i] / ljp11[i];
          var c = (5 * ljp12[i] - 4 * ljp13[i]) / ljp11[i];
          var a = ljp12[i] / ljp11[i];
          // A zero denominator b(16b − 12c + 55) yields infinity or NaN.
          tauFactors[i] = 7.5 * (2 * b + 5) * (6 * a - 5) / (b * (16 * b - 12 * c + 55));
        }
      }
    }
    
    public int Nsp
    {
      get;
      private set;
    }

    /// <summary>
    /// Evaluates LJP22 once per species epsilon entry, then sets each viscosity to constant ·
    /// sqrt(T) / (LJP22 + 0.2 μ*²/T*).
    /// </summary>
    public virtual void CalcSpeciesIdealGasViscosities(double temperature, double[] viscosities)
    {
      var tsq = Math.Sqrt(temperature);
      using (var ljp22Item = this.m_speciesLJPArrayPool.Acquire())
      using (var tstarItem = this.m_speciesLJPArrayPool.Acquire())
      {
        var ljp22 = ljp22Item.Unwrap();
        var tstar = tstarItem.Unwrap();
        for (var i = 0; i < ljp22.Length; i++)
        {
          tstar[i] = temperature / this.m_speciesEpsilonDistinctValues[i];
          ljp22[i] = Nature.Constants.LJP22(tstar[i]);
        }
        for (var i = 0; i < this.Nsp; i++)
        {
          var epsIndex = this.m_speciesEpsilonDistinctValueIndexes[i];
          var omega = ljp22[epsIndex];
          var mu = this.m_speciesReducedDipoleMoment[i];
          // For a nonpolar species μ* = 0 and omega is just the LJP22 value.
          omega += 0.2 * mu * mu / tstar[epsIndex];
          viscosities[i] = this.m_speciesViscosityConstants[i] * tsq / omega;
        }
      }
    }

    /// <summary>
    /// Each conductivity is R·η/M times translational, rotational and vibrational parts, each
    /// weighted by its heat-capacity share.
    /// </summary>
    public virtual void CalcSpeciesIdealGasThermalConductivities(double temperature, double[] conductivities)
    {
      var molarMasses = this.Model.SpeciesMolarMasses;
      var thermoPotentials = this.Model.IdealGasSpeciesThermoPotentials;
      using (var etaValuesItem = m_speciesArrayPool.Acquire())
      using (var diffusivitiesItem = m_speciesArrayPool.Acquire())
      using (var cvValuesItem = m_speciesArrayPool.Acquire())
      {
        var eta = etaValuesItem.Unwrap();
        var diffusivities = diffusivitiesItem.Unwrap();
        var cvs = cvValuesItem.Unwrap();
        CalcSpeciesIdealGasViscosities(temperature, eta);
        // Taken at Pn to match the density computed at Pn below, so rho·D does not depend on
        // pressure.
        CalcSpeciesIdealGasSelfDiffusivities(temperature, Numerics.ThermodynamicsConstants.Pn, diffusivities);
        thermoPotentials.Cv(temperature, cvs);
        for (var i = 0; i < Nsp; i++)
        {
          var gasKin = this.m_gasKinValues[i];
          var mu = eta[i];
          var d = diffusivities[i];
          var cv = cvs[i];
          var rho = molarMasses[i] * (Numerics.ThermodynamicsConstants.Pn / (Numerics.ThermodynamicsConstants.UniversalGasConstant * temperature));
          // Rescales Zrot from 298 K to the current temperature by the ratio of RotRelCollFactor
          // values.
          var dr = gasKin.Zrot * gasKin.RotRelCollFactor(298.0) / gasKin.RotRelCollFactor(temperature);
          double trans, rot, vib;
          double dcvTranslational, dcvRotational, dcvVibrational;
          // Example: a linear species with cv = 3.5 gets shares 1.5, 1.0 and 1.0; a cv below 2.5
          // clamps the vibrational share to 0. Any other GeometryIndex throws.
          switch (gasKin.GeometryIndex)
          {
            case GeometryIndex.monatomic:
              dcvTranslational = 3.0 / 2.0;
              dcvRotational = 0.0;
              dcvVibrational = 0.0;
              break;
            case GeometryIndex.linear:
              dcvTranslational = 3.0 / 2.0;
              dcvRotational = 1.0;
              dcvVibrational = Math.Max(0.0, cv - 5.0 / 2.0);
              break;
            case GeometryIndex.non_linear:
              dcvTranslational = 3.0 / 2.0;
              dcvRotational = 3.0 / 2.0;
              dcvVibrational = Math.Max(0.0, cv - 3.0);
              break;
            default:
              throw new InvalidOperationException();
          }
          // The dimensionless ratio rho·D/η serves as the vibrational factor and enters the other
          // two parts through 5/2 minus it.
          var dcv5 = rho * d / mu;
          var dCv5r = 5.0 / 2.0 - dcv5;
          var dcvRoTerm = dr + 2.0 / Math.PI * (5.0 / 3.0 * dcvRotational + dcv5);
          trans = 5.0 / 2.0 * (1.0 - 2.0 / Math.PI * dcvRotational / dcvTranslational * dCv5r / dcvRoTerm);
          rot = dcv5 * (1.0 + 2.0 / Math.PI * dCv5r / dcvRoTerm);
          vib = dcv5;
          // The shares are dimensionless, so the final multiply by UniversalGasConstant gives the
          // result the units of R·η/M.
          var result = mu / molarMasses[i];
          result *= trans * dcvTranslational + rot * dcvRotational + vib * dcvVibrational;
          result *= Numerics.ThermodynamicsConstants.UniversalGasConstant;
          conductivities[i] = result;
        }
      }
    }

    /// <summary>
    /// Each value is constant · T^1.5 / (LJP11 + 0.19 μ*²/T*) / (p/Pn); doubling the pressure
    /// halves every value.
    /// </summary>
    public virtual void CalcSpeciesIdealGasSelfDiffusivities(double temperature, double pressure, double[] selfDiffusivities)
    {
      var p5 = pressure / Numerics.ThermodynamicsConstants.Pn;
      var t15 = Math.Pow(temperature, 3.0 / 2.0);
      using (var ljp11Item = this.m_speciesLJPArrayPool.Acquire())
      using (var tstarItem = this.m_speciesLJPArrayPool.Acquire())
      {
        var ljp11 = ljp11Item.Unwrap();
        var tstar = tstarItem.Unwrap();
        for (var i = 0; i < ljp11.Length; i++)
        {
          tstar[i] = temperature / this.m_speciesEpsilonDistinctValues[i];
          ljp11[i] = Nature.Constants.LJP11(tstar[i]);
        }
        for (var i = 0; i < this.Nsp; i++)
        {
          var epsIndex = this.m_speciesEpsilonDistinctValueIndexes[i];
          var omega = ljp11[epsIndex];
          var mu = this.m_speciesReducedDipoleMoment[i];
          omega += 0.19 * mu * mu / tstar[epsIndex];
          selfDiffusivities[i] = this.m_speciesSelfDiffusivityConstantParts[i] * t15 / omega / p5;
        }
      }
    }
    
    /// <summary>
    /// Fills diffusivities[i][j] for j ≤ i only, so each row i needs at least i + 1 slots.
    /// </summary>
    public void CalcSpeciesIdealGasDiffusivities(double temperature, double pressure, double[][] diffusivities)
    {
      var p5 = pressure / Numerics.ThermodynamicsConstants.Pn;
      var t15 = Math.Pow(temperature, 3.0 / 2.0);
      using (var ljp11DistinctItem = this.m_binaryLJPArrayPool.Acquire())
      using (var tstarDistinctItem = this.m_binaryLJPArrayPool.Acquire())
      {
        var ljp11Distinct = ljp11DistinctItem.Unwrap();
        var tstarDistinct = tstarDistinctItem.Unwrap();
        CalcDiffusionDistinctLjp11(temperature, ljp11Distinct);
        for (var i = 0; i < tstarDistinct.Length; i++)
        {
          tstarDistinct[i] = temperature / this.m_binaryEpsilonDistinctValues[i];
        }
        for (var i = 0; i < this.Nsp; i++)
        {
          var diffusivitiesRow = diffusivities[i];
          var diffusivityConstantPartRow = this.m_binaryDiffusivityConstantParts[i];
          // LJP11 and T* come from the pair's EpsilonIndex, and the dipole term from its
          // ReducedDipoleMomentIndex.
          for (var j = 0; j <= i; j++)
          {
            var ijIndexes = this.m_binaryIndexes[i][j];
            var tstar = tstarDistinct[ijIndexes.EpsilonIndex];
            var omega = ljp11Distinct[ijIndexes.EpsilonIndex];
            var mu = m_binaryReducedDipoleMomentDistinctValues[ijIndexes.ReducedDipoleMomentIndex];
            omega += 0.19 * mu * mu / tstar;
            diffusivitiesRow[j] = diffusivityConstantPartRow[j] * t15 / omega / p5;
          }
        }
      }
    }

    /// <summary>
    /// Sets [i][j] to the tau factor of the pair's epsilon entry times (Mi − Mj)/(Mi + Mj), for j
    /// &lt; i only; row 0 and the diagonal are not written.
    /// </summary>
    public void CalcSpeciesIdealGasThermoDiffusivities(double temperature, double[][] thermDiffusivities)
    {
      using (var tauFactorsDistinctItem = this.m_binaryLJPArrayPool.Acquire())
      {
        var tauFactorsDistinct = tauFactorsDistinctItem.Unwrap();
        CalcThermDiffusionDistinctTauFactors(temperature, tauFactorsDistinct);
        for (var i = 0; i < Nsp; i++)
        {
          var thermDiffusivitiesRow = thermDiffusivities[i];
          var thermDiffusivityConstantPartsRow = this.m_binaryThermalDiffusivityConstantParts[i];
          var ijIndexesRow = this.m_binaryIndexes[i];
          for (var j = 0; j < i; j++)
          {
            var ijIndexes = ijIndexesRow[j];
            var tauFactor = tauFactorsDistinct[ijIndexes.EpsilonIndex];
            var dFactor = thermDiffusivityConstantPartsRow[j];
            thermDiffusivitiesRow[j] = tauFactor * dFactor;
          }
        }
      }
    }
	}
}
