/*
 * Compiles C# source files named on the command line with CSharpCompiler and prints the outcome.
 * The arguments are, in order, the output kind, the output folder and the assembly name, followed
 * by any number of source paths. One source goes through CompileCode and any other count through
 * CompileMultipleCodeFiles. Errors, warnings and the success flag are printed after compiling.
 */
using System;
using System.IO;
using System.Linq;
using CSharpCompliler;

namespace Compile
{
    class Program
    {
        static void Main(string[] args)
        {
            CSharpCompiler compiler = new CSharpCompiler();
            // Any first argument other than exactly "exe" selects a DLL.
            compiler.Output = args[0] == "exe" ? CSharpCompiler.OutputType.EXE : CSharpCompiler.OutputType.DLL;
            compiler.Path = args[1];
            compiler.NameOfAssembly = args[2];
            string[] files = args.Skip(3).Select(File.ReadAllText).ToArray();
            // With no source paths the else branch runs with an empty array.
            if (files.Length == 1)
            {
                compiler.SourceCode = files[0];
                compiler.CompileCode();
            }
            else
            {
                compiler.SourceCodes = files;
                compiler.CompileMultipleCodeFiles();
            }
            foreach (string error in compiler.CompilerErrors)
            {
                Console.WriteLine(error);
            }
            foreach (string warning in compiler.CompilerWarnings)
            {
                Console.WriteLine(warning);
            }
            Console.WriteLine(compiler.SuccessfullCompilation);
        }
    }
}
