/*
 * Computes gas-phase reaction rate constants, reaction rates and species creation and destruction
 * rates for one kinetic model. The constructor resolves each reaction's species names to model
 * indices once. Each later step reads the previous step's results back from the mixture.
 * Temperature terms feed the forward constants, forward constants feed the reverse constants, both
 * feed the rates, and the rates feed the species totals. The mixture must already hold the earlier
 * step's results before the next method is called.
 */
namespace Nature.Data
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Thermodynamics = Nature.Numerics.ThermodynamicsConstants;

  /// <summary>
  /// Gas-phase chemical kinetics of a CHEMKIN mechanism: Arrhenius constants, +M third bodies with efficiencies,
  /// Lindemann, TROE and SRI fall-off, reverse constants from REV or from the equilibrium constant, FORD/RORD orders.
  /// SI units: concentrations in mol/m3, rates in mol/(m3*s). Stateless: one instance serves every mixture of a model.
  /// </summary>
  public class AH2004IdealGasChemicalKinetics : IChemicalKinetics
  {
    /// <summary>The temperature-only values of a reaction, as natural logarithms (linear to interpolate): kf(T), k0(T) (fall-off) and Kc(T) or the REV constant.</summary>
    private const int TDepPerReaction = 3;

    /// <summary>
    /// One reacting species: its model index, its coefficients on the reactant and product sides,
    /// and the exponents its concentration gets in the forward and reverse rate products.
    /// </summary>
    private struct Reagent
    {
      public int Index;
      public double FwdCoefficient, RevCoefficient, FwdOrder, RevOrder;
    }

    private class Reaction
    {
      public ArrheniusParameters Fwd, Rev, Low;
      public TroeParameters Troe;
      public SriParameters Sri;
      public bool IsReversible, HasThirdBody;
      public int FallOffSpecies = -1; // -1: the mixture (with efficiencies)
      public double[] Efficiencies;
      public Reagent[] Reagents;
      /// <summary>
      /// Net change in moles, the sum of product minus reactant coefficients; for H + O2 = HO2 it
      /// is 1 - 2 = -1.
      /// </summary>
      public double StoichiometricChange;
    }

    private readonly ModelObject m_model;
    private readonly Reaction[] m_reactions;

    public AH2004IdealGasChemicalKinetics(ModelObject model, IEnumerable<ChemicalReaction> reactions)
    {
      m_model = model;
      m_reactions = reactions.Select(r =>
      {
        var reagents = r.Reagents.ToList();
        var result = new Reaction
        {
          Fwd = r.Fwd, Rev = r.Rev, Low = r.Low, Troe = r.Troe, Sri = r.Sri, IsReversible = r.IsReversible,
          HasThirdBody = r.Low == null && reagents.Any(i => i.SpeciesID == "m"),
          Reagents = reagents.Where(i => i.SpeciesID != "m").Select(i => new Reagent
          {
            Index = model.GetSpeciesIndex(i.SpeciesID),
            FwdCoefficient = i.FwdCoefficient, RevCoefficient = i.RevCoefficient, FwdOrder = i.FwdOrder, RevOrder = i.RevOrder
          }).ToArray(),
          Efficiencies = Enumerable.Repeat(1.0, model.Nsp).ToArray()
        };
        // Species not listed as enhanced keep efficiency 1.0; a null enhanced list leaves every
        // efficiency at 1.0.
        foreach (var e in r.Enhanced ?? Enumerable.Empty<Enhanced>())
          result.Efficiencies[model.GetSpeciesIndex(e.SpeciesID)] = e.Coefficient;
        // A fall-off reaction with a named collider, e.g. (+N2), uses that species' concentration
        // alone instead of the weighted mixture sum.
        if (r.Low != null && r.ThirdBodyID != null && r.ThirdBodyID != "m")
          result.FallOffSpecies = model.GetSpeciesIndex(r.ThirdBodyID);
        result.StoichiometricChange = result.Reagents.Sum(i => i.RevCoefficient - i.FwdCoefficient);
        return result;
      }).ToArray();
    }

    public int Nsp { get { return m_model.Nsp; } }

    public int Nre { get { return m_reactions.Length; } }

    /// <summary>
    /// Slots 3r, 3r+1 and 3r+2 hold the temperature-only values of reaction r.
    /// </summary>
    public int Ntd { get { return TDepPerReaction * Nre; } }

    public int ReactionCount { get { return Nre; } }

    private static double LogArrhenius(ArrheniusParameters k, double t)
    {
      // ln(A * T^B * exp(-C/T)), with C in temperature units; A = 0 gives negative infinity, which
      // Math.Exp later turns back into 0.
      return Math.Log(k.A) + k.B * Math.Log(t) - k.C / t;
    }

    public void CalcReactionExplicitTemperatureDependencies(IdealGasMixture mixture, double[] expTDep)
    {
      var t = mixture.Temperature;
      var g = new double[Nsp];
      m_model.IdealGasSpeciesThermoPotentials.G(t, g);
      // Standard-state concentration Pn/(RT), used to turn the pressure-based equilibrium constant
      // into a concentration-based one.
      var c0 = Thermodynamics.Pn / (Thermodynamics.UniversalGasConstant * t);
      for (int r = 0; r < Nre; r++)
      {
        var reaction = m_reactions[r];
        expTDep[TDepPerReaction * r] = LogArrhenius(reaction.Fwd, t);
        // Zero for non-fall-off reactions, where this slot is never read.
        expTDep[TDepPerReaction * r + 1] = reaction.Low == null ? 0.0 : LogArrhenius(reaction.Low, t);
        double third = 0.0;
        // An explicit REV constant takes precedence over the equilibrium constant; irreversible
        // reactions without REV keep 0.
        if (reaction.Rev != null)
          third = LogArrhenius(reaction.Rev, t);
        else if (reaction.IsReversible)
        {
          double dg = 0.0; // standard Gibbs energy change / RT
          foreach (var i in reaction.Reagents)
            dg += (i.RevCoefficient - i.FwdCoefficient) * g[i.Index];
          // ln Kc = -dG/RT + dn * ln c0; for dn = -1 this is -dg - ln c0.
          third = -dg + reaction.StoichiometricChange * Math.Log(c0); // ln Kc
        }
        expTDep[TDepPerReaction * r + 2] = third;
      }
    }

    /// <summary>
    /// Efficiency-weighted sum of all concentrations; efficiencies 1 and 2.5 with concentrations 1
    /// and 2 give 1 + 5 = 6.
    /// </summary>
    private static double ThirdBodyConcentration(Reaction reaction, ReadOnlyArray<double> c)
    {
      double m = 0.0;
      for (int k = 0; k < c.Length; k++)
        m += reaction.Efficiencies[k] * c[k];
      return m;
    }

    public void CalcReactionForwardConstants(IdealGasMixture mixture, double[] fwd)
    {
      var tdep = mixture.ReactionTemperatureDependentCoefficients;
      var c = mixture.SpeciesMolarConcentrations;
      var t = mixture.Temperature;
      for (int r = 0; r < Nre; r++)
      {
        var reaction = m_reactions[r];
        var kinf = Math.Exp(tdep[TDepPerReaction * r]);
        if (reaction.Low == null)
        {
          fwd[r] = kinf;
          continue;
        }
        var m = reaction.FallOffSpecies < 0 ? ThirdBodyConcentration(reaction, c) : c[reaction.FallOffSpecies];
        // Pr = k0[M]/kinf; the constant is kinf * Pr/(1+Pr) * F, so at Pr = 1 it is kinf/2 times
        // the broadening factor.
        var pr = Math.Exp(tdep[TDepPerReaction * r + 1]) * m / kinf;
        fwd[r] = kinf * pr / (1.0 + pr) * FallOffFactor(reaction, t, pr);
      }
    }

    private static double FallOffFactor(Reaction reaction, double t, double pr)
    {
      // The clamp keeps Log10 finite when [M] is zero.
      var logPr = Math.Log10(Math.Max(pr, 1E-300));
      if (reaction.Troe != null)
      {
        var troe = reaction.Troe;
        // The optional D term adds exp(-D/T) to Fcent only when present.
        var fcent = (1 - troe.A) * Math.Exp(-t / troe.B) + troe.A * Math.Exp(-t / troe.C)
          + (troe.D.HasValue ? Math.Exp(-troe.D.Value / t) : 0.0);
        var logFcent = Math.Log10(Math.Max(fcent, 1E-300));
        var cc = -0.4 - 0.67 * logFcent;
        var n = 0.75 - 1.27 * logFcent;
        var f1 = (logPr + cc) / (n - 0.14 * (logPr + cc));
        // log10 F = log10 Fcent / (1 + f1^2), so F reaches Fcent at the point where logPr + cc =
        // 0.
        return Math.Pow(10.0, logFcent / (1 + f1 * f1));
      }
      if (reaction.Sri != null)
      {
        var sri = reaction.Sri;
        var x = 1.0 / (1.0 + logPr * logPr);
        // Missing D and E default to 1 and 0, so the factor reduces to (a e^(-b/T) + e^(-T/c))^X.
        return (sri.D ?? 1.0) * Math.Pow(sri.A * Math.Exp(-sri.B / t) + Math.Exp(-t / sri.C), x) * Math.Pow(t, sri.E ?? 0.0);
      }
      return 1.0; // Lindemann
    }

    public void CalcReactionReverseConstants(IdealGasMixture mixture, double[] rev)
    {
      var tdep = mixture.ReactionTemperatureDependentCoefficients;
      var fwd = mixture.ReactionForwardConstants;
      for (int r = 0; r < Nre; r++)
      {
        var reaction = m_reactions[r];
        var third = tdep[TDepPerReaction * r + 2];
        // kr = exp(ln kREV), or kf / Kc for reversible reactions; otherwise 0. This needs the
        // mixture's forward constants to be computed first.
        rev[r] = reaction.Rev != null ? Math.Exp(third) : reaction.IsReversible ? fwd[r] / Math.Exp(third) : 0.0;
      }
    }

    /// <summary>
    /// Product of concentrations raised to their orders. Order 0 is skipped. Order 1 uses the
    /// concentration as is. Other orders clamp negative concentrations to 0 so Math.Pow does not
    /// return NaN.
    /// </summary>
    private static double Product(Reaction reaction, ReadOnlyArray<double> c, bool forward)
    {
      double q = 1.0;
      foreach (var i in reaction.Reagents)
      {
        var order = forward ? i.FwdOrder : i.RevOrder;
        if (order != 0.0)
          q *= order == 1.0 ? c[i.Index] : Math.Pow(Math.Max(c[i.Index], 0.0), order);
      }
      return q;
    }

    private void CalcRates(IdealGasMixture mixture, double[] rates, ReadOnlyArray<double> constants, bool forward)
    {
      var c = mixture.SpeciesMolarConcentrations;
      for (int r = 0; r < Nre; r++)
      {
        var reaction = m_reactions[r];
        // A zero constant short-circuits to a zero rate, so irreversible reverse rates skip the
        // product entirely.
        rates[r] = constants[r] == 0.0 ? 0.0 : constants[r] * Product(reaction, c, forward)
          * (reaction.HasThirdBody ? ThirdBodyConcentration(reaction, c) : 1.0);
      }
    }

    public void CalcReactionForwardRates(IdealGasMixture mixture, double[] forwardRate)
    {
      CalcRates(mixture, forwardRate, mixture.ReactionForwardConstants, true);
    }

    public void CalcReactionReverseRates(IdealGasMixture mixture, double[] reverseRate)
    {
      CalcRates(mixture, reverseRate, mixture.ReactionReverseConstants, false);
    }

    private void CalcSpeciesRates(IdealGasMixture mixture, double[] rates, bool creation)
    {
      var fwd = mixture.ReactionForwardRates;
      var rev = mixture.ReactionReverseRates;
      // The loop accumulates over reactions, so the buffer is cleared first.
      Array.Clear(rates, 0, Nsp);
      for (int r = 0; r < Nre; r++)
      {
        // For A => 2B at forward rate 3, the creation rate of B gains 2*3 = 6 and the destruction
        // rate of A gains 3; reverse rates swap the sides.
        foreach (var i in m_reactions[r].Reagents)
          rates[i.Index] += creation
            ? i.RevCoefficient * fwd[r] + i.FwdCoefficient * rev[r]
            : i.FwdCoefficient * fwd[r] + i.RevCoefficient * rev[r];
      }
    }

    public void CalcSpeciesCreationRates(IdealGasMixture mixture, double[] creationRate)
    {
      CalcSpeciesRates(mixture, creationRate, true);
    }

    public void CalcSpeciesDestructionRates(IdealGasMixture mixture, double[] destructionRate)
    {
      CalcSpeciesRates(mixture, destructionRate, false);
    }
  }
}
