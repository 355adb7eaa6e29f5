using System;
using System.CodeDom.Compiler;

namespace Macro
{
    public class Macro
    {
        private Microsoft.CSharp.CSharpCodeProvider CSharpProvider;
        public System.CodeDom.Compiler.CompilerParameters CompilerParameters;
        private System.CodeDom.Compiler.CompilerResults Results;
        private string _ExecCode;
        private string _ExecClass;
        private string _ExecMethod;
              
        public bool Error
        {
            get
            {
                return _Error;
            }
        }

        public string Logs
        {
            get
            {
                // Reading the log clears it, so each set of compiler messages is returned once and
                // a second read gives an empty string.
                string lg = _Logs;
                _Logs = "";
                return lg;
            }
        }

        /// <summary>
        /// Set by Compile when the source has errors; warnings alone leave it false.
        /// </summary>
        bool _Error = false;
        string _Logs = "";

        public Macro(string ExecCode, string ExecClass, string ExecMethod)
        {
            _ExecCode = ExecCode;
            _ExecClass = ExecClass;
            _ExecMethod = ExecMethod;

            CSharpProvider = new Microsoft.CSharp.CSharpCodeProvider();

            // Build the parameters for source compilation.
            CompilerParameters = new System.CodeDom.Compiler.CompilerParameters();
            CompilerParameters.CompilerOptions = "/t:library";
            // The assembly is loaded into the current process rather than written to disk, so Run
            // reaches it only through Results.
            CompilerParameters.GenerateInMemory = true;
            CompilerParameters.IncludeDebugInformation = true;
        }

        public void Compile()
        {
            // Invoke compilation of the source code.
            Results = CSharpProvider.CompileAssemblyFromSource(CompilerParameters, _ExecCode);

            // Record any errors that were generated; warnings are logged too but are no errors.
            _Error = Results.Errors.HasErrors;
            if (Results.Errors.Count > 0)
            {

                foreach (CompilerError CompErr in Results.Errors)
                {
                    _Logs += string.Format("Line:{0}, Number: {1}, Error:{2}\n", CompErr.Line, CompErr.ErrorNumber, CompErr.ErrorText);
                }
            }
        }

        /// <summary>
        /// Call Compile first, because Run reads Results. The class name needs its namespace, and
        /// the method is found by name alone. Each inner array becomes one argument, so two byte
        /// arrays fill two parameters.
        /// </summary>
        public void Run(byte[][] arrParams)
        {
            // Create an instance of the class.
            System.Object Instance = Results.CompiledAssembly.CreateInstance(_ExecClass);

            // Invoke the entry method of the class.
            Results.CompiledAssembly.GetType(_ExecClass).GetMethod(_ExecMethod).Invoke(Instance, arrParams);
        }
    }
}
