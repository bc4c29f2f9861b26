// Stand-in for LORBEREX.exe, the LanraDex program that WB_Console drives:
// it only reports the generation it is asked for.
using System;

namespace LORBEREX
{
    class Program
    {
        static int Main(string[] args)
        {
            WB_CommandLine.WB_CommandLine cli = new WB_CommandLine.WB_CommandLine(args);
            if (!cli.verifyCli)
            {
                Console.Error.WriteLine("LORBEREX: bad arguments.");
                return 1;
            }

            Console.WriteLine("LORBEREX: {0} from {1}", cli.generateDefined ? "generate" : "generate_dev", cli.getFileName ?? "no file");
            return 0;
        }
    }
}
