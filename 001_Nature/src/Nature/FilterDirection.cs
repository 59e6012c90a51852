/*
 * A two-valued direction flag, In or Out.
 */
namespace Nature
{
    public enum FilterDirection
    {
        In,

        Out
    }
}
