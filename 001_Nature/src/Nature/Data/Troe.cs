/*
 * Holds four coefficients, the fourth nullable so it can be absent; CopyFrom and CopyTo move all
 * four, so a null D stays null and does not turn into zero.
 */
namespace Nature.Data
{
  public class TroeParameters : ITroeParameters
  {
    public TroeParameters()
    {
    }

    public TroeParameters(ITroeParameters other)
    {
      CopyFrom(other);
    }

    public void CopyFrom(ITroeParameters other)
    {
      A = other.A;
      B = other.B;
      C = other.C;
      D = other.D;
    }

    public void CopyTo(TroeParameters other)
    {
      other.A = A;
      other.B = B;
      other.C = C;
      other.D = D;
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

    public double? D
    {
      get;
      set;
    }
  }
}
