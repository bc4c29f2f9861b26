using System.IO;

namespace WB_CommandLine
{
    /// <summary>
    /// parse the command line of WB_Console and LORBEREX
    /// </summary>
    public class WB_CommandLine
    {
        /// <summary>
        /// starts true and each bad argument clears it; flags set before a bad argument stay set.
        /// No arguments at all is valid, with every flag false.
        /// </summary>
        public bool verifyCli = true;
        public bool helpDefined;
        public bool getVersion;
        public bool generateDefined;
        public bool generate_devDefined;
        public string getFileName;

        /// <summary>
        /// the LORBEREX.exe beside this library
        /// </summary>
        public string executableName = Path.Combine(Path.GetDirectoryName(typeof(WB_CommandLine).Assembly.Location), "LORBEREX.exe");

        /// <summary>
        /// parse the arguments, options start with - or /
        /// </summary>
        /// <param name="args">the command line arguments</param>
        public WB_CommandLine(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                // an argument of one character, or one not starting with - or /, maps to "" and
                // lands in default. Matching is case-sensitive, so "-Help" is rejected too.
                switch (arg.Length > 1 && (arg[0] == '-' || arg[0] == '/') ? arg.Substring(1) : "")
                {
                    case "help":
                        helpDefined = true;
                        break;
                    case "version":
                        getVersion = true;
                        break;
                    case "generate":
                        generateDefined = true;
                        break;
                    case "generate_dev":
                        generate_devDefined = true;
                        break;
                    case "file":
                        // takes the next argument as the name even if it starts with - or /. A
                        // trailing -file with no name makes the line invalid; a repeated -file
                        // keeps the last name.
                        if (++i < args.Length)
                        {
                            getFileName = args[i];
                        }
                        else
                        {
                            verifyCli = false;
                        }
                        break;
                    default:
                        verifyCli = false;
                        break;
                }
            }

            // the two generate options exclude each other, but giving neither is allowed.
            if (generateDefined && generate_devDefined)
            {
                verifyCli = false;
            }
        }

        /// <summary>
        /// the arguments handed on to LORBEREX
        /// </summary>
        /// <returns>the generate option and the file</returns>
        public string inString()
        {
            // with neither flag set this falls back to -generate_dev. For example, generateDefined
            // with the file a b.txt gives: -generate -file "a b.txt"
            string result = generateDefined ? "-generate" : "-generate_dev";
            if (!string.IsNullOrEmpty(getFileName))
            {
                // the quotes keep a name with spaces as one argument for LORBEREX.
                result += string.Format(" -file \"{0}\"", getFileName);
            }

            return result;
        }

        /// <summary>
        /// the usage text
        /// </summary>
        /// <param name="name">the name of the program</param>
        /// <returns>the usage of each option</returns>
        public string showHelp(string name)
        {
            return string.Format("Usage: {0} [-help] [-version] [-generate | -generate_dev] [-file <name>]\n" +
                "  -help          show this help\n" +
                "  -version       show the versions\n" +
                "  -generate      generate with LORBEREX\n" +
                "  -generate_dev  generate the development version with LORBEREX\n" +
                "  -file <name>   the file to generate from", name);
        }
    }
}
