/*
 * Shared message text; the tests expect rsException verbatim in error lines.
 */
namespace Reason.rsLogger
{
    public static class GeneralMessages
    {
        public const string rsException = "An exception occurred";
    }
}
