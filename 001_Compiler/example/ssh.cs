// Example script for the Compiler with the Ssh library: uploads a file to the server named in the
// config and runs a command there.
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
            Ssh.Ssh Server = new Ssh.Ssh(Vars.Get("Host"), int.Parse(Vars.Get("Port")), Vars.Get("User"), Vars.Get("Password"));
            Console.WriteLine("upload {0}: {1}", Vars.Get("UploadFile"), Server.UploadFile(Vars.Get("UploadFile"), Vars.Get("RemoteFile")));
            Console.WriteLine("command {0}: {1}", Vars.Get("Command"), Server.ExecCommand(Vars.Get("Command")));
            Console.Write(Server.Result);
        }
    }
}
