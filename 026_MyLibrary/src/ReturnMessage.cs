/*
 * Holds an operation's result as a status, a message and an error category, all freely settable
 * with no checks.
 */
namespace MyLibrary
{
    public class ReturnMessage
    {
        public ResponseStatus Status { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Unless set, this stays Path, the enum's first member and default, even on success.
        /// </summary>
        public ErrorType Type { get; set; }
        
        public enum ResponseStatus
        {
            Succeeded,
            Failed,
            Error,
            OK
        }

        public enum ErrorType
        {
            Path,
            Name
        }

    }
}
