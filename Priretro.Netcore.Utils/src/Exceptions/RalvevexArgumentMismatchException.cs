using System;

namespace Priretro.Netcore.Utils.Exceptions
{
    /// <summary>
    /// The exception that is thrown when the number of arguments between managed and unmanaged
    /// function calls are different
    /// </summary>
    public class RalvevexArgumentMismatchException : Exception
    {
        
        public RalvevexArgumentMismatchException()
        {
        }

        public RalvevexArgumentMismatchException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying failure as InnerException, so the original cause stays visible when
        /// the mismatch is reported.
        /// </summary>
        public RalvevexArgumentMismatchException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
