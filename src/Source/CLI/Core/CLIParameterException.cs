using System;

namespace CLI.Core
{
    /// <summary>
    /// Thrown by a command whose arguments are missing or wrong
    /// </summary>
    public class CLIParameterException : Exception
    {
        public CLIParameterException(string message)
            : base(message)
        {
        }
    }
}
