// Stand-in for the C++/CLI runtime's module bookkeeping (namespace CrtImplementationDetails and
// its globals) that the decompiled module start-up code in Module1.Runtime.cs names.
using System;
using System.Runtime.InteropServices;

namespace CrtImplementationDetails
{
    internal static class Progress
    {
        internal enum State { Idle, Started, Completed }
    }

    /// <summary>Runs its handlers when the application domain unloads or the process exits.</summary>
    internal sealed class ModuleUninitializer
    {
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        internal void AddHandler(EventHandler handler)
        {
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }
    }

    internal class ModuleLoadException : Exception
    {
        internal ModuleLoadException(string message) : base(message) { }
        internal ModuleLoadException(string message, Exception inner) : base(message, inner) { }
    }

    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        internal ModuleLoadExceptionHandlerException(string message, Exception inner, Exception nested)
            : base(message, inner)
        {
            NestedException = nested;
        }

        internal Exception NestedException { get; }
    }

    /// <summary>Native holder of one GCHandle slot (see Module1.AllocHandle).</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct LanguageSupport { }
}

/// <summary>A gcroot: one 4-byte GCHandle slot.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct gcroot { }

[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _GUID { }
