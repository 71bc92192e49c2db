/*
 * Application exception raised with a message for member authentication failures.
 */
using System;

namespace SEOChecker.Core.Exceptions
{
    public class MemberAuthenticationException : ApplicationException
    {
        public MemberAuthenticationException(string message) : base(message)
        {
        }
    }
}
