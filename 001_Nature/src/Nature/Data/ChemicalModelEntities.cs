namespace Nature.Data
{
  /// <summary>
  /// Carries no data, so copying in either direction, including through the copy constructor,
  /// changes nothing.
  /// </summary>
  public class ModelEntities : IModelEntities
  {
    public ModelEntities()
    {
    }

    public ModelEntities(IModelEntities other)
    {
      this.CopyFrom(other);
    }

    public void CopyFrom(IModelEntities other)
    {
    }

    public void CopyTo(ModelEntities other)
    {
    }
  }
}
