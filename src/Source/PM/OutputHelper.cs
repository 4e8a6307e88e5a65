/*
 * Routes a command's message either to the console or into a fresh results file through
 * ResultsWriter, together with an error code.
 */
using System;

namespace PM
{
    static class OutputHelper
    {
        internal static void WriteResults(string outputMessage, int errorCode, bool outputToFile)
        {
            if (outputToFile)
            {
                ResultsWriter writer = new ResultsWriter();
                writer.WriteResults(outputMessage, errorCode);
                writer.Close();
            }
            else
            {
                // Callers embed line breaks as a literal backslash-n pair, and only console output
                // turns them into real newlines.
                outputMessage = outputMessage.Replace("\\n", "\n");

                Console.WriteLine(outputMessage);
            }
        }

        /// <summary>
        /// Writes only in file mode, with code -1. In console mode it prints nothing.
        /// </summary>
        internal static void WriteException(string message, string innerMessage, bool outputToFile)
        {
            if (outputToFile)
            {
                ResultsWriter writer = new ResultsWriter();
                writer.WriteResults(message, -1);
                writer.Close();
            }
        }
    }
}
