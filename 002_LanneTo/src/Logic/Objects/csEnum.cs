/*
 * Nests, as an enum, the possible outcomes of updating one database record.
 */
namespace LanneTo.Logic.Objects
{
    internal class csEnum
    {
        internal enum DatabaseUpdateRecordResult
        {
            Success,
            Failed,
            MatchesWithExisting,
        }
    }
}
