/*
 * Runs WB_Console.exe as a child process and checks its exit code and standard output for help,
 * version, argument errors and generation through LORBEREX. The run helper starts it from the test
 * output folder or from a given folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class WB_ConsoleTests
{
    static readonly string bin = AppDomain.CurrentDomain.BaseDirectory;

    static (int, string) run(string args, string folder = null)
    {
        Process process = new Process();
        process.StartInfo.FileName = Path.Combine(folder ?? bin, "WB_Console.exe");
        process.StartInfo.Arguments = args;
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.RedirectStandardOutput = true;
        process.Start();
        // Output is read to the end before waiting, so a full output pipe cannot block the child
        // while the test waits for it to exit. Only standard output is redirected, so nothing
        // written to standard error is seen by the assertions.
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return (process.ExitCode, output);
    }

    [Fact]
    public void help()
    {
        var (code, output) = run("-help");
        Assert.Equal(0, code);
        Assert.StartsWith("Usage: WB_Console [-help]", output);
    }

    [Fact]
    public void badArguments()
    {
        var (code, output) = run("-nonsense");
        Assert.Equal(255, code);
        Assert.Contains("CommandLine: bad arguments.\n\n\nUsage: WB_Console", output);
    }

    [Fact]
    public void version()
    {
        string output = run("-version").Item2;
        Assert.Contains("WB_Console      - Version 1.0.0", output);
        Assert.Contains("WB_CommandLine  - Version 1.0.0", output);
        Assert.Contains("LORBEREX        - Version 1.0.0", output);
    }

    /// <summary>
    /// An argument without a leading - or / hits the default case of WB_CommandLine, and so does
    /// -file with no name after it. -generate and -generate_dev together are also rejected.
    /// </summary>
    [Theory]
    [InlineData("nonsense", 255, "CommandLine: bad arguments.")]
    [InlineData("-file", 255, "CommandLine: bad arguments.")]
    [InlineData("-generate -generate_dev", 255, "CommandLine: bad arguments.")]
    [InlineData("/help", 0, "Usage: WB_Console")]
    [InlineData("-generate -file nothere.txt", 255, "The file nothere.txt does not exist.")]
    [InlineData("-generate_dev", 0, "LORBEREX: generate_dev from no file\nGeneration OK")]
    public void commandLineRules(string args, int expectedCode, string expected)
    {
        var (code, output) = run(args);
        Assert.Equal(expectedCode, code);
        Assert.Contains(expected, output);
    }

    [Fact]
    public void generateFromFile()
    {
        // The space in the file name checks that inString quotes the path, so LORBEREX receives it
        // as one argument.
        string file = Path.Combine(Path.GetTempPath(), "WB Console.txt");
        File.WriteAllText(file, "");
        var (code, output) = run("-generate -file \"" + file + "\"");
        Assert.Equal(0, code);
        Assert.Contains("LORBEREX: generate from " + file + "\nGeneration OK", output);
    }

    [Fact]
    public void missingLorberex()
    {
        // The random folder holds no LORBEREX.exe, while executableName looks for it beside
        // WB_CommandLine.dll.
        string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        foreach (string name in new[] { "WB_Console.exe", "WB_CommandLine.dll" })
        {
            File.Copy(Path.Combine(bin, name), Path.Combine(folder, name));
        }

        var (code, output) = run("-generate", folder);
        Assert.NotEqual(0, code);
        Assert.Contains("Generation with error.", output);
    }
}
