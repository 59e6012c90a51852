/*
 * Holds five coefficients, the last two nullable so they can be absent; CopyFrom and CopyTo move
 * all five, so a null D or E stays null and does not turn into zero.
 */
namespace Nature.Data
{
  public class SriParameters : ISriParameters
  {
    public SriParameters()
    {
    }

    public SriParameters(ISriParameters other)
    {
      CopyFrom(other);
    }

    public void CopyFrom(ISriParameters other)
    {
      A = other.A;
      B = other.B;
      C = other.C;
      D = other.D;
      E = other.E;
    }

    public void CopyTo(SriParameters other)
    {
      other.A = A;
      other.B = B;
      other.C = C;
      other.D = D;
      other.E = E;
    }

    public double A { get; set; }
    public double B { get; set; }
    public double C { get; set; }
    public double? D { get; set; }
    public double? E { get; set; }
  }
}
