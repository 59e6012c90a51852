using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.Threading;
using Nature.Numerics;
using Nature.Toolkit;



namespace Nature.Toolkit
{
    /// <summary>
    /// Defines a set of helper memebers to generate dynamic assembly objects from 
    /// different sources on demand.
    /// </summary>
    public static class DynamicAssemblyUtils
    {
        /// <summary>
        /// Compiled assemblies keyed by a hash of the sorted sources, so ["A","B"] and ["B","A"]
        /// share an entry. The compiler parameters are not part of the key.
        /// </summary>
        private static readonly Dictionary<Guid, Assembly> AssemblyVsSourceChecksum = new Dictionary<Guid, Assembly>();

        /// <summary>
        /// A thread holding the read lock cannot take the write lock while still inside it, which
        /// is why lookup and compile use two separate lock sections.
        /// </summary>
        private static readonly ReaderWriterLockSlim Locker = new ReaderWriterLockSlim();

        /// <summary>
        /// Returns the assembly object that has been compiled from the specified <see cref="string"/> array.
        /// </summary>
        public static Assembly GetBySourceCodes(CompilerParameters parameters, string[] sources)
        {
            // Get checksum hash value
            Guid checksum = Numerics.Utilities.CalcMD5Hash(sources.OrderBy(s => s));

            // First attemp to read assemblies to check if we have prepared the target assembly
            Locker.EnterReadLock();
            Assembly outline;
            try
            {
                outline = null;
                if (AssemblyVsSourceChecksum.TryGetValue(checksum, out outline))
                {
                    return outline;
                }
            }
            finally
            {
                Locker.ExitReadLock();
            }

            // We have to prepare the target assembly
            Locker.EnterWriteLock();
            try
            {
                // Another thread may have compiled the same sources between leaving the read lock
                // and entering the write lock, so the cache is checked again.
                outline = null;

                // Try attempting read again
                if (AssemblyVsSourceChecksum.TryGetValue(checksum, out outline))
                {
                    return outline;
                }

                // Prepare compiling using C# code provider
                CSharpCodeProvider codeProvider = new CSharpCodeProvider();

                // Compile the assembly
                CompilerResults results = codeProvider.CompileAssemblyFromSource(parameters, sources);
                // Compilation runs under the write lock, so all other lookups wait until it
                // finishes.
                codeProvider.Dispose();
                // A failed compilation is not cached; the next call with the same sources compiles
                // again.
                if (results.Errors.HasErrors)
                {
                    // Throw with all compiler errors if compilation failed.
                    StringBuilder errorMessage = new StringBuilder();
                    foreach (CompilerError error in results.Errors)
                    {
                        string message = string.Format("{0} {1} Line: {2} {3}", error.ErrorNumber, error.FileName, error.Line, error.ErrorText);
                        errorMessage.AppendLine(message);
                    }
                    throw new InvalidOperationException(errorMessage.ToString());
                }

                AssemblyVsSourceChecksum.Add(checksum, results.CompiledAssembly);

                // Return the compiled executable assembly
                return results.CompiledAssembly;
            }
            finally
            {
                Locker.ExitWriteLock();
            }
        }
    }
}
