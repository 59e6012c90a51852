/*
 * An empty interface: implementers supply no members.
 */
namespace Nature.Data
{
  public interface IModelEntities
  {
  }
}
