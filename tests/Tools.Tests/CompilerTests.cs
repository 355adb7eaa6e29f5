/*
 * Builds a throwaway folder holding Compiler.exe, three libraries, a script and a settings file,
 * then runs the compiler with mono and inspects what it prints and logs. Folder writes the
 * settings and returns the folder, and Run starts the process there and returns its standard
 * output after it exits. One test expects the script to receive the settings, with placeholders
 * filled, as a LibVars object serialized into its byte argument. The other expects a script that
 * does not compile to print nothing of its own and to leave errors in CompilerLog.txt.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tools.Tests
{
    /// <summary>Runs Compiler.exe under mono in a folder of its own, as a user starts it.</summary>
    public class CompilerTests
    {
        static string Folder(string script)
        {
            string dir = Path.Combine(Path.GetTempPath(), "compiler-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string file in new[] { "Compiler.exe", "LibVars.dll", "Macro.dll", "Exec.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(dir, file));
            File.WriteAllText(Path.Combine(dir, "script.cs"), script);
            // Each record reads Name[=]value[n], with [,] between list items, [//] before a
            // comment and [#Name#] as a placeholder; ExecPatch is not set here and is expected to
            // become the run folder.
            File.WriteAllText(Path.Combine(dir, "CompilerСonfig.txt"),
                "ExecFile[=][#ExecPatch#]/script.cs[n]\nReferencedAssemblies[=][#ExecPatch#]/LibVars.dll[,]System.dll[,][n]\n" +
                "Loging[=]1[n]\nClearLog[=]1[n]\nGreeting[=]hi [#Who#][//]note[n]\nWho[=]there[n]\n");
            return dir;
        }

        static string Run(string dir)
        {
            var start = new ProcessStartInfo("mono", "Compiler.exe") { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true };
            // MONO_IOMAP=all asks mono to tolerate Windows-style path case and separators in the
            // tool.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(start))
            {
                // Reading all output before waiting keeps the child from blocking on a full output
                // pipe.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void ScriptGetsTheSettingsWithPlaceholdersReplaced()
        {
            string dir = Folder(@"using System; using System.IO; using System.Runtime.Serialization.Formatters.Binary;
namespace ExecFile { public class ExecClass { public void ExecMethod(byte[] b) {
  var v = (LibVars.LibVars)new BinaryFormatter().Deserialize(new MemoryStream(b));
  Console.WriteLine(""got "" + v.Get(""Greeting"") + "" / "" + v.Get(""Greeting"", ""comment"") + "" / "" + v.Get(""ExecPatch""));
} } }");
            // Greeting "hi [#Who#]" with Who "there" gives "hi there", its comment is "note", and
            // ExecPatch is expected to equal the folder made above.
            Assert.Contains("got hi there / note / " + dir, Run(dir));
        }

        [Fact]
        public void ScriptThatDoesNotCompileRunsNothingAndIsLogged()
        {
            string dir = Folder("namespace ExecFile { public class ExecClass { public void ExecMethod(byte[] b) { System.Console.WriteLine(\"ran\"); nope } } }");
            string output = Run(dir);
            Assert.DoesNotContain("ran", output);
            // The compiler is expected to name its log file in its output when compiling fails.
            Assert.Contains("CompilerLog.txt", output);
            Assert.Contains("Error:", File.ReadAllText(Path.Combine(dir, "CompilerLog.txt")));
        }
    }
}
