/*
 * Declares an empty class whose protected Execute method does nothing.
 */
namespace nortetix
{
    public class _Imports
    {
        protected void Execute()
        {
        }
    }
}
