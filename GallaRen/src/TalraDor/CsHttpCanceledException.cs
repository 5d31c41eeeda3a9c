/*
 * Exception type that passes only a message to its base Exception.
 */
namespace TalraDor
{
    public class CsHttpCanceledException : System.Exception
    {
        public CsHttpCanceledException(string message)
            : base(message)
        {
        }
    }

}
