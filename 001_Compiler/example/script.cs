// Example script for the Compiler: it is compiled from source when the Compiler starts, and its
// ExecMethod gets the settings of CompilerСonfig.txt as a serialised LibVars.
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ExecFile
{
    public class ExecClass
    {
        public void ExecMethod(byte[] settings)
        {
            LibVars.LibVars Vars = (LibVars.LibVars)new BinaryFormatter().Deserialize(new MemoryStream(settings));
            foreach (var pair in Vars.Vars)
                Console.WriteLine("{0}={1}", pair.Key, pair.Value.Value);

            Exec.Exec Command = new Exec.Exec(Vars.Get("Command"), Vars.Get("Arguments"));
            Command.WaitForExit = true;
            Command.Run();
            Console.WriteLine("{0} {1}:{2}{3}", Vars.Get("Command"), Vars.Get("Arguments"), Command.OutPut.TrimEnd(), Command.Logs);
        }
    }
}
