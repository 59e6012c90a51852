namespace Nature.Data
{
  /// <summary>
  /// The molecule geometry index of a CHEMKIN transport entry.
  /// </summary>
  public static class GeometryIndex
  {
    public const int monatomic = 0;
    public const int linear = 1;
    public const int non_linear = 2;
  }
}
