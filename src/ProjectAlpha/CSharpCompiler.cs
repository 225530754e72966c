/*
 * Compiles C# source text into a DLL or EXE on disk through the CodeDom C# provider and keeps the
 * compiler's messages for later reading. Callers set the output kind, folder path and assembly
 * name, supply source text, then call one of the two compile methods. CompileCode reads
 * SourceCode, while CompileMultipleCodeFiles reads SourceCodes. Each compile call clears the
 * success flag and both message lists first, so the results describe only the latest call.
 */
using System.Collections.Generic;
using System.Linq;
using System.CodeDom.Compiler;

namespace CSharpCompliler
{
    public class CSharpCompiler
    {
        private string code;
        private string name;
        private string filepath;
        private OutputType output;

        public string SourceCode
        {
            get
            {
                return code;
            }
            set
            {
                code = value;
            }
        }

        /// <summary>
        /// Backed by the sources field declared below, which starts as null; only
        /// CompileMultipleCodeFiles reads it.
        /// </summary>
        public string[] SourceCodes
        {
            get
            {
                return sources;
            }
            set
            {
                sources = value;
            }
        }
        /// <summary>
        /// Stays false until a compile call finishes with no errors; each call sets it back to
        /// false before compiling.
        /// </summary>
        private bool successfull = false;
        private List<string> errors = new List<string>();
        private List<string> warnings = new List<string>();
        private string[] sources = null;

        /// <summary>
        /// ToArray gives a new array each time, so callers cannot change the stored list through
        /// it.
        /// </summary>
        public string[] CompilerErrors
        {
            get
            {
                return errors.ToArray();
            }
        }

        public string[] CompilerWarnings
        {
            get
            {
                return warnings.ToArray();
            }
        }

        public OutputType Output
        {
            get { return output; }
            set { output = value; }
        }

        /// <summary>
        /// Used as the output folder; the assembly path is this value, the platform separator,
        /// NameOfAssembly and the extension.
        /// </summary>
        public string Path
        {
            get
            {
                return filepath;
            }
            set
            {
                filepath = value;
            }
        }

        public string NameOfAssembly
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }


        public bool SuccessfullCompilation
        {
            get
            {
                return successfull;
            }
        }

        /// <summary>
        /// Compiles every string in SourceCodes into one assembly, so code in one string can use
        /// types declared in another.
        /// </summary>
        public void CompileMultipleCodeFiles()
        {
            successfull = false;
            errors.Clear();
            warnings.Clear();
            using (Microsoft.CSharp.CSharpCodeProvider cs = new Microsoft.CSharp.CSharpCodeProvider())
            {
                ICodeCompiler comp = cs.CreateCompiler();
                System.CodeDom.Compiler.CompilerParameters parameters = new CompilerParameters();
                if (Output == OutputType.DLL)
                {
                    parameters.GenerateExecutable = false;
                    // For example, Path "out", NameOfAssembly "Tool" and Output DLL give "out" +
                    // separator + "Tool.dll".
                    parameters.OutputAssembly = filepath + System.IO.Path.DirectorySeparatorChar + NameOfAssembly + ".dll";
                }
                else if (Output == OutputType.EXE)
                {
                    parameters.GenerateExecutable = true;
                    parameters.OutputAssembly = filepath + System.IO.Path.DirectorySeparatorChar + NameOfAssembly + ".exe";
                }
                // The batch call treats each array element as a separate source text.
                CompilerResults results = comp.CompileAssemblyFromSourceBatch(parameters, SourceCodes);
                CompilerErrorCollection col = results.Errors;

                // Each message goes into exactly one list, chosen by IsWarning, formatted as line,
                // number and text.
                foreach (CompilerError ce in col)
                {
                    if (ce.IsWarning)
                    {
                        warnings.Add("Line: " + ce.Line.ToString() + " Warning Number: " + ce.ErrorNumber + " Warning Message: " + ce.ErrorText);
                    }
                    else if(!ce.IsWarning)
                    {
                        errors.Add("Line: " + ce.Line.ToString() + " Error Number: " + ce.ErrorNumber + " Error Message: " + ce.ErrorText);
                    }
                }

                // if the amount of errors is 0 that means the program most likely compiled fine
                if (!col.HasErrors)
                {
                    // HasErrors ignores warnings, so a build with only warnings still counts as
                    // successful.
                    successfull = true;
                }
            }
        }

        /// <summary>
        /// Same steps as CompileMultipleCodeFiles, but compiles the single SourceCode string.
        /// </summary>
        public void CompileCode()
        {
            successfull = false;
            errors.Clear();
            warnings.Clear();
            using (Microsoft.CSharp.CSharpCodeProvider cs = new Microsoft.CSharp.CSharpCodeProvider())
            {
                ICodeCompiler comp = cs.CreateCompiler();
                System.CodeDom.Compiler.CompilerParameters parameters = new CompilerParameters();
                if(Output == OutputType.DLL)
                {
                    parameters.GenerateExecutable = false;
                    parameters.OutputAssembly = filepath + System.IO.Path.DirectorySeparatorChar + NameOfAssembly + ".dll";
                }
                else if(Output == OutputType.EXE)
                {
                    parameters.GenerateExecutable = true;
                    parameters.OutputAssembly = filepath + System.IO.Path.DirectorySeparatorChar + NameOfAssembly + ".exe";
                }
                // Line numbers in the stored messages refer to lines within SourceCode.
                CompilerResults results = comp.CompileAssemblyFromSource(parameters, SourceCode);
                CompilerErrorCollection col = results.Errors;
               
                foreach(CompilerError ce in col)
                {
                    if(ce.IsWarning)
                    {
                        warnings.Add("Line: " + ce.Line.ToString() + " Warning Number: " + ce.ErrorNumber + " Warning Message: " + ce.ErrorText);
                    }
                    else if(!ce.IsWarning)
                    {
                        errors.Add("Line: " + ce.Line.ToString() + " Error Number: " + ce.ErrorNumber + " Error Message: " + ce.ErrorText);
                    }
                }

                // if the amount of errors is 0 that means the program most likely compiled fine
                if (!col.HasErrors)
                {
                    successfull = true;
                }
            }
        }

        /// <summary>
        /// Chooses between a library (.dll, GenerateExecutable false) and a program (.exe,
        /// GenerateExecutable true).
        /// </summary>
        public enum OutputType
        {
            DLL,
            EXE
        }
    }
}
