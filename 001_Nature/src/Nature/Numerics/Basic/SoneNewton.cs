/*
 * Closes the generic SoneNewton over ISoneFunction, forwarding the function to the base.
 */
namespace Nature.Numerics.Basic
{
    public class SoneNewton : SoneNewton<ISoneFunction>
    {
        public SoneNewton(ISoneFunction function) : base(function)
        {
        }
    }
}
