/*
 * Covers two wrappers: Macro, which compiles C# source and calls a named method of a named class,
 * and Exec, which starts an external program. Both are expected to report trouble through Logs
 * instead of throwing, and the tests expect Logs and OutPut to give their text on one read and
 * read as empty on the next.
 */
using System;
using Xunit;

namespace Tools.Tests
{
    public class MacroTests
    {
        [Fact]
        public void CompilesAndRunsTheEntryMethodDespiteAWarning()
        {
            // The unused local only raises a warning; Run passes each array as a separate
            // argument, so 2 + 3 bytes store 5 in the AppDomain data.
            var macro = new Macro.Macro(
                "namespace N { public class C { public void M(byte[] a, byte[] b) { int unused = 1; System.AppDomain.CurrentDomain.SetData(\"macro\", a.Length + b.Length); } } }",
                "N.C", "M");
            macro.Compile();
            Assert.False(macro.Error);
            macro.Run(new byte[][] { new byte[2], new byte[3] });
            Assert.Equal(5, AppDomain.CurrentDomain.GetData("macro"));
        }

        [Fact]
        public void CompileErrorSetsErrorAndLogsOnce()
        {
            var macro = new Macro.Macro("namespace N { public class C { public void M() { undefined(); } } }", "N.C", "M");
            macro.Compile();
            Assert.True(macro.Error);
            Assert.Contains("CS0103", macro.Logs);
            // The second read is expected to be empty, so the error text comes out only once.
            Assert.Equal("", macro.Logs);
        }
    }

    public class ExecTests
    {
        [Fact]
        public void WaitForExitThenOutPutHoldsTheOutput()
        {
            // The second argument holds the program's arguments as one string.
            var exec = new Exec.Exec("echo", "hello exec");
            exec.WaitForExit = true;
            exec.Run();
            Assert.True(exec.HasExited);
            Assert.Contains("hello exec", exec.OutPut);
            // Reading OutPut a second time is expected to find the text already taken.
            Assert.DoesNotContain("hello exec", exec.OutPut);
            Assert.Equal("", exec.Logs);
        }

        [Fact]
        public void WorkingDirectoryIsUsed()
        {
            var exec = new Exec.Exec("pwd");
            exec.WorkingDirectory = "/tmp";
            exec.WaitForExit = true;
            exec.Run();
            Assert.Contains("/tmp", exec.OutPut);
        }

        [Fact]
        public void MissingProgramFillsLogs()
        {
            var exec = new Exec.Exec("no_such_program_xyz");
            exec.WaitForExit = true;
            exec.Run();
            Assert.Contains("no_such_program_xyz", exec.Logs);
            // A program that cannot start leaves its name in Logs and produces no output.
            Assert.Equal("", exec.OutPut);
        }
    }
}
