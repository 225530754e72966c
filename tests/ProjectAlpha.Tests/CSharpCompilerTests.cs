/*
 * xUnit tests that drive CSharpCompiler through single-source and multi-source compilation into a
 * fresh temporary folder. They check the success flag, the error and warning lists, and the output
 * file named from NameOfAssembly. Two tests compile twice on one instance, expecting results to
 * reflect only the latest call.
 */
using System.IO;
using CSharpCompliler;
using Xunit;

namespace ProjectAlpha.Tests
{
    public class CSharpCompilerTests
    {
        private static CSharpCompiler NewCompiler(CSharpCompiler.OutputType output)
        {
            // A random folder per call keeps tests from seeing each other's output files.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            CSharpCompiler compiler = new CSharpCompiler();
            compiler.Output = output;
            compiler.Path = folder;
            compiler.NameOfAssembly = "test";
            return compiler;
        }

        [Fact]
        public void CompileCodeBuildsAnExe()
        {
            CSharpCompiler compiler = NewCompiler(CSharpCompiler.OutputType.EXE);
            compiler.SourceCode = "class P { static void Main() { System.Console.WriteLine(1); } }";
            compiler.CompileCode();
            Assert.True(compiler.SuccessfullCompilation);
            Assert.Empty(compiler.CompilerErrors);
            // The expected name is NameOfAssembly "test" plus the ".exe" extension picked by the
            // EXE output type.
            Assert.True(File.Exists(Path.Combine(compiler.Path, "test.exe")));
        }

        [Fact]
        public void CompileCodeSucceedsAndReportsAWarning()
        {
            CSharpCompiler compiler = NewCompiler(CSharpCompiler.OutputType.EXE);
            compiler.SourceCode = "class P { static void Main() { int unused; } }";
            compiler.CompileCode();
            // After this second compile exactly one warning must remain, so warnings from the
            // first call must not pile up in the list.
            compiler.CompileCode();
            Assert.True(compiler.SuccessfullCompilation);
            Assert.Empty(compiler.CompilerErrors);
            string warning = Assert.Single(compiler.CompilerWarnings);
            // Messages must start with "Line: " and carry the diagnostic code; CS0168 is the
            // warning for a declared but unused local.
            Assert.StartsWith("Line: ", warning);
            Assert.Contains("CS0168", warning);
        }

        [Fact]
        public void CompileMultipleCodeFilesBuildsOneDll()
        {
            CSharpCompiler compiler = NewCompiler(CSharpCompiler.OutputType.DLL);
            // B calls A.One, so this passes only if both sources are built into one assembly.
            compiler.SourceCodes = new string[] { "public class A { public static int One() { return 1; } }", "public class B { public int Two() { return A.One() + 1; } }" };
            compiler.CompileMultipleCodeFiles();
            Assert.True(compiler.SuccessfullCompilation);
            Assert.True(File.Exists(Path.Combine(compiler.Path, "test.dll")));
        }

        [Fact]
        public void CompileMultipleCodeFilesReportsATypeError()
        {
            CSharpCompiler compiler = NewCompiler(CSharpCompiler.OutputType.DLL);
            compiler.SourceCodes = new string[] { "public class A { }" };
            compiler.CompileMultipleCodeFiles();
            // The first, clean compile leaves the flag true; this one must turn it false.
            compiler.SourceCodes = new string[] { "public class A { }", "public class B { void M() { int x = \"s\"; } }" };
            compiler.CompileMultipleCodeFiles();
            Assert.False(compiler.SuccessfullCompilation);
            // CS0029 is the error for assigning a string to an int without a conversion.
            Assert.Contains(compiler.CompilerErrors, e => e.StartsWith("Line: ") && e.Contains("CS0029"));
        }
    }
}
