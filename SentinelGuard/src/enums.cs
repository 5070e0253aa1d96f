/*
 * Ping outcome kinds and overall state values.
 */
namespace SentinelGuard
{
    public enum EPingResult
    {
        /// <summary>
        /// Being value zero, this is the default for an unset result.
        /// </summary>
        Unknown,
        Success,
        Failure,
        Error,
        Cancel,
        Exception
    }
    public enum EState
    {
        NONE,
        INITIAL,
        MONITORING,
        VIEWING
    }
}
