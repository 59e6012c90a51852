/*
 * Decides whether two values count as the same under a tolerance rule.
 */
namespace Nature
{
    public interface ITolerance<T>
    {

        bool AreSame(T value1, T value2);
    }
}
