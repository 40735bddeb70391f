/*
 * Nests a two-valued success or failure status enum.
 */
namespace LanneTo.Logic.Objects
{
    internal class csStatus
    {
        internal enum Status
        {
            Success,
            Failure,
        }
    }
}
