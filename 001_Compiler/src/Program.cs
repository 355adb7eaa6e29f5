/*
 * Loads a configuration file that sits beside the running executable, compiles the source file it
 * names and, if there are no errors, runs the result with the serialized configuration as its only
 * parameter. Main stores the executable's directory as "ExecPatch" before loading, so the config
 * and log paths resolve relative to it. Configuration entries control compiler options, referenced
 * assemblies, debug information and logging. Compile errors are written to CompilerLog.txt through
 * Log.
 */
using System;
using System.Collections.Generic;

namespace Compiler
{
    class Program
    {
        static Serialize.Serialize Serialize = new Serialize.Serialize();
        static LibVars.LibVars Vars = new LibVars.LibVars();

        /// <summary>
        /// Дописывает message в файл CompilerLog.txt, если включено логирование
        /// </summary>
        static void Log(string message)
        {
            // Writes only when "Loging" is exactly "1"; AppendAllText creates the log if it does
            // not exist.
            if (Vars.Get("Loging", "value") == "1")
                System.IO.File.AppendAllText(Vars.Get("ExecPatch", "value") + "\\CompilerLog.txt", message + "\n");
        }

        static void Main(string[] args)
        {
            /////////////
            //Инициализация общих переменных
            //относительный путь к файлу конфигурации
            string ConfigFile = "\\CompilerСonfig.txt";
            // The first argument replaces the config file name and gets a leading backslash, so it
            // is still looked up in the executable's directory.
            if (args.Length > 0)
                ConfigFile = "\\" + args[0];
            string PatchRaw = System.Reflection.Assembly.GetExecutingAssembly().Location;
            int pos = PatchRaw.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            // Cuts off the file name and keeps the directory, e.g. "C:\bin\Compiler.exe" becomes
            // "C:\bin".
            PatchRaw = PatchRaw.Remove(pos);
            Vars.Set("ExecPatch", PatchRaw, "value");

            // If loading fails, the error is printed and nothing is compiled.
            if (!Vars.Load(Vars.Get("ExecPatch", "value") + ConfigFile))
            {
                Console.WriteLine(Vars.LastError);
                return;
            }
            Vars.Replace();
            
            byte[][] parameters = new byte[1][];
            // Serialized after Replace, so the compiled code receives the processed values.
            parameters[0] = Serialize.ToByte(Vars);

            /////////////
            //Запуск компилятора
            if (Vars.Get("ClearLog", "value") == "1")//стирания лога
                System.IO.File.Delete(Vars.Get("ExecPatch", "value") + "\\CompilerLog.txt");

            string code = System.IO.File.ReadAllText(Vars.Get("ExecFile", "value"));
            Macro.Macro Compile = new Macro.Macro(code, "ExecFile.ExecClass", "ExecMethod");
            // If there is no CompilerOptions entry, the output defaults to a library.
            if (Vars.Vars.ContainsKey("CompilerOptions"))
                Compile.CompilerParameters.CompilerOptions = Vars.Get("CompilerOptions","value");
            else
                Compile.CompilerParameters.CompilerOptions = "/t:library";
            // Temporary build files go to the executable's directory and are not kept.
            Compile.CompilerParameters.TempFiles = new System.CodeDom.Compiler.TempFileCollection(Vars.Get("ExecPatch","value"), false);

            if (Vars.Vars.ContainsKey("ReferencedAssemblies"))
            {
                // Entries are separated by the literal "[,]" and empty pieces are dropped, e.g.
                // "System.dll[,]System.Xml.dll" adds two references.
                var bufferReferencedAssemblies = Vars.Get("ReferencedAssemblies", "value").Split(new string[] { "[,]" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var item in bufferReferencedAssemblies)
                    Compile.CompilerParameters.ReferencedAssemblies.Add(item);
            }

            // Only the exact string "true" turns on debug information; "True" or "1" turns it off.
            if (Vars.Get("IncludeDebugInformation", "value") == "true")
                Compile.CompilerParameters.IncludeDebugInformation = true;
            else
                Compile.CompilerParameters.IncludeDebugInformation = false;

            Compile.Compile();

            if (Vars.Get("ReferencedAssembliesLoging", "value") == "1") //лог списка подключенных сборок
            {
                // Lists every assembly loaded in the current domain, not only the referenced ones.
                foreach (var item in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Log(string.Format("location: {0}", item.Location));
                }
            }

            if (Compile.Error)//ошибки при компиляции
            {
                Console.WriteLine("Во время компиляции обнаружены ошибки.");
                Console.WriteLine("Более подробная информация в файле CompilerLog.txt");
                Log(Compile.Logs);
            }
            else//успешная компиляция
            {
                // Reached only when compilation reported no errors.
                Compile.Run(parameters);
            }
        }
    }
}
