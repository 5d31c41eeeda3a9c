/*
 * Exception that CheckUserError throws with the caller text and the UserError value.
 */
using System;

namespace TalraDor
{
    public class CsHttpUserErrorException : Exception
    {
        public CsHttpUserErrorException(string message)
            : base(message)
        {

        }
    }
}
