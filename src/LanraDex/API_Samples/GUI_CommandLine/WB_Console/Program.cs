/*
 * Parses the command-line arguments with WB_CommandLine and, based on the parsed flags, prints
 * product versions, prints help, or runs an external generator executable with arguments rebuilt
 * from the parsed command. Main checks verifyCli first, and only a verified command reaches
 * processCli. The generator's standard output and error are relayed line by line to the console
 * through OutputHandler. The child's exit code becomes this program's exit code, and -1 marks bad
 * arguments, a missing input file or a failed launch.
 */
using System;
using WB_CommandLine;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Reflection;

namespace WB_Console
{
    class Program
    {
        static void Main(string[] args)
        {
            // Parse the command.
            WB_CommandLine.WB_CommandLine cli = new WB_CommandLine.WB_CommandLine(args);
            if (cli.verifyCli)
            {
                processCli(cli);
            }
            else
            {
                consoleMsg(string.Format("\nCommandLine: bad arguments.\n\n"));
                consoleMsg(cli.showHelp(Assembly.GetExecutingAssembly().GetName().Name));
                // Setting -1 after printing help lets calling scripts tell an argument error from
                // a help request, which exits with 0.
                Environment.ExitCode = -1;
            }
        }

        private static void consoleMsg(string description)
        {
            Console.WriteLine(description);
        }

        /// <summary>
        /// compute the exe or dll version
        /// </summary>
        /// <param name="name">the name of the file</param>
        /// <returns>a string with the name and the version</returns>
        internal static string getVersion(string name)
        {
            FileVersionInfo fvi;
            try
            {
                // The file is looked up in the directory of the running assembly, not the current
                // working directory.
                string mainExe = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), name);
                fvi = FileVersionInfo.GetVersionInfo(mainExe);
            }
            catch (Exception)
            {
                // Any failure, such as a missing file, yields an empty string, so the version
                // listing shows a blank line instead of stopping.
                return "";
            }

            // {0,-15} pads the product name to 15 characters, left-aligned, so the version numbers
            // line up in a column.
            return string.Format("{0,-15} - Version {1}", fvi.ProductName, fvi.ProductVersion);
        }

        private static void processCli(WB_CommandLine.WB_CommandLine cli)
        {
            // specific treatment for version
            if (cli.getVersion)
            {
                StringBuilder resultStr = new StringBuilder();
                // Each lookup is independent: a missing file only blanks its own line, and the
                // exit code is still 0.
                resultStr.AppendLine(getVersion("WB_Console.exe"));
                resultStr.AppendLine(getVersion("WB_CommandLine.dll"));
                resultStr.AppendLine(getVersion("LORBEREX.exe"));
                consoleMsg(resultStr.ToString());
                Environment.ExitCode = 0;
            }
            else if (cli.helpDefined || (!cli.generateDefined && !cli.generate_devDefined))
            {
                // Help is also shown when neither generate option is given, since there is then
                // nothing to run.
                consoleMsg(cli.showHelp(Assembly.GetExecutingAssembly().GetName().Name));
                Environment.ExitCode = 0;
            }
            else
            {
                // The existence check runs only when a file name was parsed; an empty name skips
                // it and generation goes ahead.
                if (!string.IsNullOrEmpty(cli.getFileName))
                {
                    if (!File.Exists(cli.getFileName))
                    {
                        consoleMsg(string.Format("The file {0} does not exist.", cli.getFileName));
                        Environment.ExitCode = -1;
                        return;
                    }
                }

                int generateCode = 0;
                Process process = new Process();
                try
                {
                    process.StartInfo.FileName = cli.executableName;
                    process.StartInfo.Arguments = cli.inString();
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    // UseShellExecute must be false for the output and error streams to be
                    // redirected.
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;

                    // redirect output
                    process.OutputDataReceived += OutputHandler;

                    // redirect error
                    process.ErrorDataReceived += OutputHandler;

                    process.Start();

                    // start the Asynchronous reading operations.
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();

                    // wait until the process finishes
                    process.WaitForExit();

                    // WaitForExit without a timeout also waits for the asynchronous readers to
                    // reach end of stream, so all output is printed before the exit code is read.
                    generateCode = process.ExitCode;
                }
                catch (Exception)
                {
                    // A launch or wait exception, such as an executable that cannot be found, is
                    // reported the same way as a failed generation.
                    generateCode = -1;
                }
                finally
                {
                    // unsubscribe the output/errors stream
                    process.OutputDataReceived -= OutputHandler;
                    process.ErrorDataReceived -= OutputHandler;
                }

                if (generateCode == 0)
                {
                    consoleMsg("Generation OK");
                }
                else
                {
                    consoleMsg("Generation with error.");
                }

                Environment.ExitCode = generateCode;
            }
        }

        /// <summary>
        /// Both streams share this handler, so error lines are written to standard output,
        /// interleaved in arrival order.
        /// </summary>
        static void OutputHandler(object sender, DataReceivedEventArgs e)
        {
            // Data is null when a redirected stream closes, so that event is skipped rather than
            // printed as an empty line.
            if (e.Data != null)
            {
                consoleMsg(e.Data);
            }
        }

    }


}
