// Stand-in for the parts of Microsoft's C++ runtime that the decompiled module calls: operator
// new and delete, the bad_alloc thrower, the managed atexit tables and exit callbacks, and the
// mixed-mode start-up state (native start-up flags, default-domain bookkeeping, the lock object)
// that Module1.Runtime.cs reads and writes.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CrtImplementationDetails;

internal unsafe partial class Module1
{
    /// <summary>operator new: native heap memory; a zero-byte request still gets a unique block.</summary>
    internal static void* @new(uint size) => (void*)Marshal.AllocHGlobal((nint)(size == 0u ? 1u : size));

    /// <summary>operator delete: frees a block from @new; null is ignored.</summary>
    internal static void delete(void* p)
    {
        if (p != null)
        {
            Marshal.FreeHGlobal((IntPtr)p);
        }
    }

    /// <summary>Placement delete: the object lived in memory the caller owns, so nothing is freed.</summary>
    internal static void delete(void* p, void* place)
    {
    }

    /// <summary>Throws std::bad_alloc.</summary>
    internal static void ThrowBadAlloc() => throw new OutOfMemoryException("bad allocation");

    internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }

    /// <summary>The reason of the DllMain call in progress; uint.MaxValue when none is.</summary>
    internal static uint __native_dllmain_reason = uint.MaxValue;

    internal static __enative_startup_state __native_startup_state;

    // Per-domain state: whether this domain is the default one, initialized, uninitialized
    // (domainUninitialized is claimed once by OnDomainUnload), and the progress of the four
    // start-up stages.
    internal static bool isDefaultDomain;
    internal static int domainInitialized, domainUninitialized;
    internal static Progress.State vtablesProgress, nativeProgress, perProcessProgress, perAppDomainProgress;

    // Default-domain state: entered (needs uninitialization), per-process and native initializers
    // run, native start-up done by this module (so it runs _cexit), and the number of domains that
    // initialized the module.
    internal static bool defaultDomainEntered, perProcessInitialized, nativeInitialized, nativeStartedByModule;
    internal static int domainCount;

    // The lock object: lockHandle is its GCHandle (0 when none), lockRefCount its reference count.
    internal static nint lockHandle;
    internal static int lockRefCount;

    /// <summary>
    /// The module's initializer tables. The per-process table holds the dynamic initializers of
    /// the module's globals, each of which registers the global's exit-time destructor with
    /// _atexit_m. No natively compiled code is left, so the native table is empty. The entries
    /// are held as nint: Mono cannot load a field whose type is an array of function pointers.
    /// </summary>
    private static readonly nint[] perProcessInitializers =
    {
        (nint)(delegate*<void>)&RegisterExitHandler, (nint)(delegate*<void>)&RegisterCleanup1,
        (nint)(delegate*<void>)&RegisterCleanup2, (nint)(delegate*<void>)&RegisterCleanup3,
    };
    private static readonly nint[] nativeInitializers = { };

    // Exit functions registered with _atexit_m, run last-registered first.
    private static readonly List<nint> processExitTable = new List<nint>();
    private static readonly List<nint> domainExitTable = new List<nint>();

    /// <summary>
    /// Registers an exit function: in the default domain it runs when the module leaves the
    /// process (_exit_callback), in any other domain when that domain unloads (_app_exit_callback).
    /// </summary>
    internal static int _atexit_m(delegate*<void> func)
    {
        (AppDomain.CurrentDomain.IsDefaultAppDomain() ? processExitTable : domainExitTable).Add((nint)func);
        return 0;
    }

    private static void RunExitTable(List<nint> table)
    {
        // Removed before the call, so a function that registers another one cannot run twice.
        while (table.Count != 0)
        {
            delegate*<void> func = (delegate*<void>)table[table.Count - 1];
            table.RemoveAt(table.Count - 1);
            func();
        }
    }

    internal static void _exit_callback() => RunExitTable(processExitTable);

    internal static void _app_exit_callback() => RunExitTable(domainExitTable);

    /// <summary>The C runtime's exit work without ending the process: flush the standard streams.</summary>
    internal static void _cexit()
    {
        Console.Out.Flush();
        Console.Error.Flush();
    }

    private static void RunInitializers(nint[] table)
    {
        foreach (nint init in table)
        {
            ((delegate*<void>)init)();
        }
    }

    /// <summary>Whether the module has per-process initializers.</summary>
    internal static bool HasPerProcessInitializers() => perProcessInitializers.Length != 0;

    /// <summary>Whether the module has native initializers.</summary>
    internal static bool HasNativeInitializers() => nativeInitializers.Length != 0;

    /// <summary>
    /// Initializes the default domain's share of the module: native initializers (once per
    /// process), then the per-process ones. Marks the default domain as entered.
    /// </summary>
    internal static void RunDefaultDomainInitializers()
    {
        if (HasNativeInitializers() && !nativeInitialized)
        {
            nativeProgress = Progress.State.Started;
            if (__native_startup_state == __enative_startup_state.__uninitialized)
            {
                __native_startup_state = __enative_startup_state.__initializing;
                RunInitializers(nativeInitializers);
                __native_startup_state = __enative_startup_state.__initialized;
                nativeStartedByModule = true;
            }
            nativeInitialized = true;
            nativeProgress = Progress.State.Completed;
        }
        if (HasPerProcessInitializers() && !perProcessInitialized)
        {
            perProcessProgress = Progress.State.Started;
            RunInitializers(perProcessInitializers);
            perProcessInitialized = true;
            perProcessProgress = Progress.State.Completed;
        }
        defaultDomainEntered = true;
    }

    /// <summary>
    /// The module's start-up for the current domain (called by InitializeLanguageSupport).
    /// </summary>
    internal static void InitializeCurrentDomain(LanguageSupport* support)
    {
        isDefaultDomain = AppDomain.CurrentDomain.IsDefaultAppDomain();
        // The translation has no vtables to fix up.
        vtablesProgress = Progress.State.Completed;
        if (NeedsInitialization())
        {
            InitializeDefaultDomain(support);
        }
        // Nor any per-appdomain globals.
        perAppDomainProgress = Progress.State.Completed;
        domainInitialized = 1;
        RegisterUnloadEvents(support);
    }

    /// <summary>The last domain has left: tear down the default domain's share if it was entered.</summary>
    internal static void UninitializeDefaultDomain()
    {
        if (defaultDomainEntered)
        {
            DomainExitCallback(null);
        }
    }

    /// <summary>Stores the lock object behind a new GCHandle in lockHandle.</summary>
    internal static void AllocLockHandle(object value) => lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value));

    /// <summary>The lock object, or null when there is none.</summary>
    internal static object GetLockObject() => lockHandle != 0 ? GCHandle.FromIntPtr(lockHandle).Target : null;

    /// <summary>Releases the lock object's handle.</summary>
    internal static void FreeLockHandle()
    {
        if (lockHandle != 0)
        {
            GCHandle.FromIntPtr(lockHandle).Free();
            lockHandle = 0;
        }
    }

    // The exit-time destructors that the per-process initializers register (RegisterExitHandler,
    // RegisterCleanup1..3). The global objects they destroyed in the original module are not part
    // of the translation, so there is nothing left for them to release.
    internal static void ExitHandler()
    {
    }

    internal static void Cleanup1()
    {
    }

    internal static void Cleanup2()
    {
    }

    internal static void Cleanup3()
    {
    }
}
