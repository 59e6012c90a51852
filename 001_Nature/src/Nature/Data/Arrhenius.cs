/*
 * Holds three coefficients A, B and C as settable doubles, with copy helpers that move all three
 * between instances value by value.
 */
namespace Nature.Data
{
  using System.Diagnostics;

  [DebuggerDisplay("A={A}, b={B}, E={C}")]
  public class ArrheniusParameters: IArrheniusParameters
  {

    public bool IsConstant
    {
      get
      {
        // True only when B and C are both exactly zero; the comparison is exact, so a tiny nonzero
        // value such as 1e-300 makes it false.
        return B == 0 && C == 0;
      }
    }

    public ArrheniusParameters()
    {
    }

    public ArrheniusParameters(IArrheniusParameters other)
    {
      this.CopyFrom(other);
    }

    public void CopyFrom(IArrheniusParameters other)
    {
      this.A = other.A;
      this.B = other.B;
      this.C = other.C;
    }

    public void CopyTo(ArrheniusParameters other)
    {
      other.A = A;
      other.B = B;
      other.C = C;
    }

    public double A
    {
      get;
      set;
    }

    public double B
    {
      get;
      set;
    }

    public double C
    {
      get;
      set;
    }
  }
}
