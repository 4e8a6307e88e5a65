/*
 * Evaluates an XPath expression against a platform, chosen by name or as the current default, and
 * prints the value found. Execute first validates the arguments, throwing CLIParameterException
 * for a wrong count or a missing xpath key. It then resolves the platform and calls
 * Platform.QueryXPath. The code QueryXPath returns is both recorded with the output and returned
 * as the exit code. With file output on, each argument failure is also written to the results file
 * before the throw.
 */
using System;
using System.Collections.Generic;
using System.Text;

using CLI.Core;
using PlatformManagement.Core;

namespace PM
{
    class QueryXPathValue : CLICommand
    {
        public override string Name
        {
            get
            {
                return "QueryXPathValue";
            }
        }

        public override string Alias
        {
            get
            {
                return "qxp";
            }
        }

        public override string HelpSummary
        {
            get
            {
                return "Get the value of a xpath";
            }
        }

        public override string Usage
        {
            get
            {
                return "QueryXPathValue -xpath=path [PlatformName]";
            }
        }

        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get
            {
                List<CLIUnnamedParameter> parms = new List<CLIUnnamedParameter>();

                parms.Add(new CLIUnnamedParameter("PlatformName",
                    "The name of the platform to get the include path."));

                return parms.ToArray();
            }
        }

        public override CLINamedParameter[] NamedParameters
        {
            get
            {
                List<CLINamedParameter> parms = new List<CLINamedParameter>();

                parms.Add(new CLINamedParameter("xpath", "x", "specify the xpath to query for value in the platform manifest"));

                return parms.ToArray();
            }
        }

        public override string Notes
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("PlatformName is optional. If it is not specified, the ");
                sb.Append("xpath is a named argument, value from the current default platform is listed");

                return sb.ToString();
            }
        }

        public override CLIFlag[] Flags
        {
            get
            {
                List<CLIFlag> flags = new List<CLIFlag>();

                flags.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file results.txt in folder PM under user's application data folder."));

                return flags.ToArray();
            }
        }
        public override int Execute(List<string> unnamedParameters,
            Dictionary<string, string> namedParameters, List<string> flags)
        {

            bool outputToFile = false;
            if (flags.Contains("OutputToFile") || flags.Contains("o"))
            {
                outputToFile = true;
            }

            string platformName = string.Empty;
            // More than two unnamed entries is rejected. Exactly two supplies the platform name,
            // and fewer leaves the name empty so the default is used.
            if (unnamedParameters.Count > 2)
            {
                // The failure is recorded in the results file first, because the throw ends
                // Execute before any result record is written.
                OutputHelper.WriteException("qxp can only take one unNamed parameter, platformName", null, outputToFile);
                throw new CLIParameterException("qxp can only take one unNamed parameter, platformName");
            }
            if (unnamedParameters.Count == 2)
            {
                platformName = unnamedParameters[1];
            }

            // Exactly one named parameter is required, so -xpath plus any other named argument
            // fails here even though the xpath key is present.
            if (namedParameters.Count != 1)
            {
                OutputHelper.WriteException("qxp must have exactly one named parameter: -xpath=path", null, outputToFile);
                throw new CLIParameterException("qxp must have exactly one named parameter: -xpath=path");
            }

            string xpath = string.Empty;
            // The long key is checked before the short alias x. A single named parameter under any
            // other key falls through to the throw below.
            if (namedParameters.ContainsKey("xpath"))
                xpath = namedParameters["xpath"];
            else if (namedParameters.ContainsKey("x"))
                xpath = namedParameters["x"];
            else
            {
                OutputHelper.WriteException("qxp must have exactly one named parameter: -xpath=path", null, outputToFile);
                throw new CLIParameterException("qxp must have exactly one named parameter: -xpath=path");
            }

            Platform platform = null;

            // Platform selection works as in the path commands: an empty name uses the first
            // platform with IsDefault set, otherwise GetPlatform must return non-null. Either
            // failure returns -1.
            if (string.IsNullOrEmpty(platformName))
            {
                foreach (Platform p in PlatformManager.GetPlatforms())
                {
                    if (p.IsDefault)
                    {
                        platform = p;
                        break;
                    }
                }

                if (platform == null)
                {
                    OutputHelper.WriteResults("A default platform is not defined. \\nPlease specify a platform by name or set the default.", -1, outputToFile);
                    return -1;
                }
            }
            else
            {
                platform = PlatformManager.GetPlatform(platformName);
                if (platform == null)
                {
                    string outputMessage = string.Format("Platform \"{0}\" does not exist.", platformName);
                    OutputHelper.WriteResults(outputMessage, -1, outputToFile);
                    return -1;
                }
            }

            string xpathvalue = string.Empty;
            // xpathvalue starts empty and is filled through the ref argument. It is printed
            // whatever retvalue is, so the output is whatever QueryXPath left in it, alongside the
            // same code.
            int retvalue = platform.QueryXPath(xpath, ref xpathvalue);
            OutputHelper.WriteResults(xpathvalue, retvalue, outputToFile);
            return retvalue;
        }

    }
}
