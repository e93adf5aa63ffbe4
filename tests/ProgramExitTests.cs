/*
 * Compiles a small C# driver at run time with CodeDom into ExitDriver.exe beside Probe_API.exe,
 * runs it under mono, and expects that closing the scan screen ends the process with exit code 0
 * within a minute.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using Microsoft.CSharp;
using Xunit;

namespace Probe_API.Tests
{
    /// <summary>
    /// Closing the scan screen ends the whole process, so it runs in a process of its own: a
    /// small driver starts an exam as a user would and closes the scan screen.
    /// </summary>
    public class ProgramExitTests
    {
        /// <summary>
        /// Application.Run() without a form returns only once the message loop is told to exit; if
        /// it returns without the process having ended, Environment.Exit(3) leaves a non-zero code
        /// and the test fails. The timer gives the scan screen 3 s to open before closing it.
        /// </summary>
        const string driverSource = @"
using System;
using System.Linq;
using System.Windows.Forms;
static class Driver
{
    [STAThread]
    static void Main()
    {
        Probe_API.DeviceConnActivity connection = new Probe_API.DeviceConnActivity();
        connection.Show();
        ((Button)connection.Controls.Find(""button_start"", true)[0]).PerformClick();
        Timer timer = new Timer { Interval = 3000 };
        timer.Tick += (s, e) => Application.OpenForms.OfType<Probe_API.MainActivity2>().First().Close();
        timer.Start();
        Application.Run();
        Environment.Exit(3);
    }
}";

        [Fact]
        public void ClosingTheScanScreenEndsTheProgram()
        {
            string folder = Path.GetDirectoryName(typeof(MainActivity2).Assembly.Location);
            string driver = Path.Combine(folder, "ExitDriver.exe");
            // The driver references Probe_API.exe from the test output folder, which is also the
            // working directory it runs in.
            CompilerParameters options = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Windows.Forms.dll", Path.Combine(folder, "Probe_API.exe") }, driver);
            options.GenerateExecutable = true;
            CompilerResults compiled = new CSharpCodeProvider().CompileAssemblyFromSource(options, driverSource);
            Assert.False(compiled.Errors.HasErrors);

            ProcessStartInfo start = new ProcessStartInfo("mono", driver) { WorkingDirectory = folder, UseShellExecute = false };
            using (Process process = Process.Start(start))
            {
                bool ended = process.WaitForExit(60000);
                if (!ended)
                {
                    // Kill the hung driver so it does not outlive the test run.
                    process.Kill();
                }
                Assert.True(ended, "the program kept running after its scan screen closed");
                Assert.Equal(0, process.ExitCode);
            }
        }
    }
}
