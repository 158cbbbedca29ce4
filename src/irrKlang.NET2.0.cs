/*
 * Starts and stops a mixed native and managed audio module, and lets native sound objects reach
 * managed ones. InitializeModule builds a language support whose message root records the current
 * stage, then Initialize counts the domain in domainCount and runs InitializeStages.
 * InitializeStages sets up a process-wide exit list through EnterDefaultDomain and _initatexit_m,
 * then a per-domain list through _initatexit_app_domain, and registers DomainUnload last. On
 * unload the domain's list runs, and the process-wide list runs only when the last counted domain
 * leaves; both lists share one reference-counted Monitor lock. The rest bridges native objects to
 * managed ones through four-byte roots holding GCHandles, with forwarders that route stream reads,
 * file opening and stop events into managed code.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
internal unsafe partial class Module1
{
    /// <summary>
    /// The exit-list code stores each list block through this and reads it back through
    /// _decode_pointer, so the two must undo each other exactly; RunExitList also decodes every
    /// entry before calling it.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static partial void* _encode_pointer(void* pointer);
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static partial void* _decode_pointer(void* pointer);
    [DllImport("MSVCR80.dll", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static extern void* _encoded_null();
    /// <summary>
    /// DomainUnload sets this to 1 with Interlocked.Exchange, so the unload work in a domain runs
    /// at most once; ResetUninitialized puts it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int uninitialized = 0;
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State vtablesState = CrtImplementationDetails.Progress.State.NotStarted;
    /// <summary>
    /// InitializeStages records here whether the current AppDomain is the default one.
    /// </summary>
    [FixedAddressValueType]
    internal static bool isDefaultDomain = false;
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State nativeState = CrtImplementationDetails.Progress.State.NotStarted;
    /// <summary>
    /// Set to 1 only as the last step of InitializeStages, and DomainUnload does nothing while it
    /// is 0, so a domain whose start-up stopped part way is not torn down by the unload event.
    /// </summary>
    [FixedAddressValueType]
    internal static int initialized = 0;
    /// <summary>
    /// EnterDefaultDomain sets Started before _initatexit_m and Finished after it, so a throw from
    /// that call leaves the state at Started.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State perProcessState = CrtImplementationDetails.Progress.State.NotStarted;
    /// <summary>
    /// Moves from Started to Finished around _initatexit_app_domain in InitializeStages; a throw
    /// there leaves it at Started.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State perAppDomainState = CrtImplementationDetails.Progress.State.NotStarted;
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* _getFiberPtrId();
    [DllImport("MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_amsg_exit", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int p0);
    /// <summary>
    /// Capacity in entries of the per-domain exit list. It is 32 once _initatexit_app_domain has
    /// allocated its 128-byte block (128 / 4 = 32 four-byte pointers), and 0 before that or after
    /// _app_exit_callback has run the list; 0 is what tells _app_exit_callback there is nothing to
    /// run.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain = 0;
    /// <summary>
    /// Encoded start of the per-domain list block. The end below is one past the newest entry; both
    /// start out equal, so an empty list runs no entries.
    /// </summary>
    [FixedAddressValueType]
    internal static void** __onexitbegin_app_domain = null;
    [FixedAddressValueType]
    internal static void** __onexitend_app_domain = null;
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();
    /// <summary>
    /// Raw pointer form of the GCHandle to the object that the lock methods pass to Monitor; null
    /// while no lock exists.
    /// </summary>
    [FixedAddressValueType]
    internal static void* lockHandle = null;
    /// <summary>
    /// Number of holders of the lock. Each InitializeLock call adds one, each exit callback that
    /// runs a list removes one through ReleaseLock, and the handle is freed when the count reaches
    /// 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int lockRefCount = 0;
    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "Sleep", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint p0);
    /// <summary>
    /// Initialize calls this after Cleanup to report a failed start-up, passing the message the
    /// failing stage stored and the exception that caused it.
    /// </summary>
    [DllImport("msvcm80.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ThrowModuleLoadException", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string p0, Exception p1);
    [DllImport("msvcm80.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ThrowModuleLoadException", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string p0);
    [DllImport("msvcm80.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "RaiseModuleFailure", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void RaiseModuleFailure();
    /// <summary>
    /// Cleanup calls this when undoing a failed start-up itself throws, passing the load failure
    /// together with the teardown failure.
    /// </summary>
    [DllImport("msvcm80.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ThrowNestedModuleLoadException", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowNestedModuleLoadException(Exception p0, Exception p1);
    /// <summary>
    /// InitializeUninitializer hands DomainUnload to this so the domain's exit lists run when the
    /// domain unloads.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static partial void RegisterModuleUninitializer(EventHandler handler);
    /// <summary>
    /// UninitializeDefaultDomain calls this only while initializedNative is set, and then marks the
    /// native start-up as uninitialized.
    /// </summary>
    [DllImport("MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_cexit", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();
    [DllImport("MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "terminate", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void terminate();
    [DllImport("MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__FrameUnwindFilter", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
    [DllImport("MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxQueryExceptionSize", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxQueryExceptionSize();
    [DllImport("MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxDetectRethrow", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxDetectRethrow(void* p0);
    [DllImport("MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxUnregisterExceptionObject", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void __CxxUnregisterExceptionObject(void* p0, int p1);
    [DllImport("MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxExceptionFilter", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
    [DllImport("MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxRegisterExceptionObject", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxRegisterExceptionObject(void* p0, void* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool ConvertWideString(char* p0, sbyte* p1, int p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static partial irrklang.IAudioRecorder* CreateAudioRecorder(irrklang.ISoundEngine* engine, int driver, sbyte* deviceID, sbyte* reserved);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* DeleteRefCounted(irrklang.IRefCounted* p0, uint p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static partial void DestroyFileReader(irrklang.IFileReader* reader);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* DeleteFileReader(irrklang.IFileReader* p0, uint p1);
    /// <summary>
    /// ConstructStreamForwarder passes 0 here, after it has built the refcounted part itself when
    /// its own mostDerived is nonzero.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static partial irrklang.IFileReader* InitFileReader(irrklang.IFileReader* reader, int mostDerived);
    [DllImport("libc", CallingConvention = CallingConvention.Cdecl, EntryPoint = "malloc", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* @new(uint p0);
    [DllImport("libc", CallingConvention = CallingConvention.Cdecl, EntryPoint = "free", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void delete(void* p0);
    [DllImport("MSVCR80.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_purecall", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int _purecall();
    /// <summary>
    /// A second binding of free, with the same pairing rule as delete.
    /// </summary>
    [DllImport("libc", CallingConvention = CallingConvention.Cdecl, EntryPoint = "free", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void FreeMemory(void* p0);
    /// <summary>
    /// ConstructStreamForwarder builds this part 28 bytes into the forwarder, and
    /// DestroyStreamForwarder hands the same address to DestroyRefCounted.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static partial irrklang.IRefCounted* ConstructRefCounted(irrklang.IRefCounted* refCounted);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static partial void DestroyRefCounted(irrklang.IRefCounted* refCounted);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static partial void DestroyFileFactory(irrklang.IFileFactory* factory);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* DeleteFileFactory(irrklang.IFileFactory* p0, uint p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static partial irrklang.IFileFactory* InitFileFactory(irrklang.IFileFactory* factory, int mostDerived);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static partial irrklang.ISoundEngine* CreateSoundEngine(int driver, int options, sbyte* deviceID, sbyte* reserved);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static partial void DestroyStopEventReceiver(irrklang.ISoundStopEventReceiver* receiver);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* DeleteStopEventReceiver(irrklang.ISoundStopEventReceiver* p0, uint p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static partial irrklang.ISoundStopEventReceiver* ConstructStopEventReceiver(irrklang.ISoundStopEventReceiver* receiver);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static partial irrklang.Vector3D* ConstructVector(irrklang.Vector3D* vector, float x, float y, float z);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static partial irrklang.Vector3D* ConstructVector(irrklang.Vector3D* vector, irrklang.Vector3D* other);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern irrklang.ISoundDeviceList* CreateSoundDeviceList(int p0, sbyte* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern irrklang.ISoundDeviceList* CreateRecorderDeviceList(int p0, sbyte* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static partial void Grab(irrklang.IRefCounted* refCounted);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static partial bool Drop(irrklang.IRefCounted* refCounted);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int GetSampleSize(irrklang.SAudioStreamFormat* p0);
    /// <summary>
    /// __native_dllmain_reason starts at uint.MaxValue, which stands for no DllMain call under way;
    /// any other value counts as inside DllMain.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInDllMain()
    {
        return (__native_dllmain_reason != uint.MaxValue) ? true : false;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInProcessAttach()
    {
        // 1 is the DllMain reason for process attach.
        return ((uint)__native_dllmain_reason == 1) ? true : false;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInProcessDetach()
    {
        // 0 is the DllMain reason for process detach.
        return (__native_dllmain_reason == 0U) ? true : false;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInVcclrit()
    {
        // Uses the same uint.MaxValue sentinel, on the vcclrit reason.
        return (__native_vcclrit_reason != uint.MaxValue) ? true : false;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSafeForManagedCode()
    {
        // Managed code may run outside DllMain, under a vcclrit reason, or inside DllMain for a
        // reason other than attach or detach. Example: with reason 1 and vcclrit at uint.MaxValue,
        // this is !true || false || (false && …), which is false.
        return (!IsInDllMain() || IsInVcclrit() || (!IsInProcessAttach() && !IsInProcessDetach())) ? true : false;
    }
    internal static int DoNothing(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization()
    {
        // With HasPerProcessWork fixed at true and StartsNativeRuntime at false, this comes down
        // to !initializedPerProcess. It is true on the first load, false once EnterDefaultDomain
        // has built its list, and true again after UninitializeDefaultDomain clears the flag.
        return ((HasPerProcessWork() && !initializedPerProcess) || (StartsNativeRuntime() && !initializedNativeFromCctor && __native_startup_state == __enative_startup_state.__uninitialized)) ? true : false;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsUninitialization()
    {
        // Only a process that has gone through EnterDefaultDomain has process-wide work to tear
        // down.
        return enteredDefaultDomain;
    }
    /// <summary>
    /// Each Reset method puts a single field back to its declared start value and touches nothing
    /// else.
    /// </summary>
    internal static void ResetInitialized()
    {
        initialized = 0;
    }
    internal static void ResetUninitialized()
    {
        uninitialized = 0;
    }
    internal static void ResetIsDefaultDomain()
    {
        isDefaultDomain = false;
    }
    internal static void ResetPerProcessState()
    {
        perProcessState = CrtImplementationDetails.Progress.State.NotStarted;
    }
    internal static void ResetNativeState()
    {
        nativeState = CrtImplementationDetails.Progress.State.NotStarted;
    }
    internal static void ResetPerAppDomainState()
    {
        perAppDomainState = CrtImplementationDetails.Progress.State.NotStarted;
    }
    internal static void ResetVtablesState()
    {
        vtablesState = CrtImplementationDetails.Progress.State.NotStarted;
    }
    /// <summary>
    /// The message is set before the work, so if EnterDefaultDomain throws, Initialize reports this
    /// text.
    /// </summary>
    internal static unsafe void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* support)
    {
        SetMessage((MessageRoot*)(support), "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        EnterDefaultDomain();
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void InitializeUninitializer(CrtImplementationDetails.LanguageSupport* support)
    {
        SetMessage((MessageRoot*)(support), "The C++ module failed to load during registration for the unload events.\n");
        // DomainUnload is registered only after both exit lists exist. Until initialized is set to
        // 1 right after this, a raised unload event still does nothing.
        RegisterModuleUninitializer(DomainUnload);
    }
    internal static void UninitializeAppDomain()
    {
        // Runs this domain's exit list; Cleanup uses it when undoing a failed start-up.
        _app_exit_callback();
    }
    internal static unsafe int UninitializeDefaultDomain(void* cookie)
    {
        // The process-wide list runs first. initializedPerProcess is then cleared so
        // NeedsInitialization asks for the work again on a later load. The native runtime is shut
        // down only if initializedNative is set. The cookie is not read, and the result is always
        // 0.
        _exit_callback();
        initializedPerProcess = false;
        if (initializedNative)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            initializedNative = false;
        };
        initializedNativeFromCctor = false;
        return 0;
    }
    /// <summary>
    /// The handler that InitializeUninitializer registers for the domain's unload; it runs the
    /// per-domain list and, for the last domain, the process-wide teardown.
    /// </summary>
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void DomainUnload(object source, EventArgs arguments)
    {
        // The Exchange lets only the first unload event in a domain do the work; a later or
        // concurrent call sees 1 and returns.
        if ((initialized != 0) && (System.Threading.Interlocked.Exchange(ref uninitialized, 1) == 0))
        {
            // Only the decrement that reaches 0 belongs to the last domain. Example: with two
            // domains loaded the count is 2; the first unload takes it to 1 and runs only its own
            // list, and the second takes it to 0 and also calls LeaveDefaultDomain.
            bool lastDomain = System.Threading.Interlocked.Decrement(ref domainCount) == 0;
            _app_exit_callback();
            if (lastDomain)
            {
                LeaveDefaultDomain();
            };
        };
    }
    /// <summary>
    /// Undoes a failed Initialize in the same way as DomainUnload, but without the initialized
    /// check. The first catch passes both exceptions on; the second catches throws that are not
    /// Exception objects and passes null as the second.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Cleanup(CrtImplementationDetails.LanguageSupport* support, Exception innerException)
    {
        try
        {
            if (System.Threading.Interlocked.Decrement(ref domainCount) == 0)
            {
                UninitializeAppDomain();
                LeaveDefaultDomain();
            }
            else
            {
                UninitializeAppDomain();
            };
        }
        catch (Exception exception)
        {
            ThrowNestedModuleLoadException(innerException, exception);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, default(Exception));
        };
    }
    /// <summary>
    /// Counts this domain in domainCount and runs the stages. On any failure it undoes the count
    /// through Cleanup, then reports the message last stored in the support.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Initialize(CrtImplementationDetails.LanguageSupport* support)
    {
        bool counted = false;
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetMessage((MessageRoot*)(support), "The C++ module failed to load.\n");
            // The increment sits in the finally of a constrained region, where a thread abort is
            // not delivered, so the count and the counted flag change together; the handlers rely
            // on counted to know whether there is a count to undo.
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                System.Threading.Interlocked.Increment(ref domainCount);
                counted = true;
            };
            InitializeStages(support);
        }
        catch (Exception exception)
        {
            if (counted)
            {
                Cleanup(support, exception);
            };
            // The message is whichever stage text SetMessage stored last, so it names the stage
            // that failed.
            ThrowModuleLoadException(GetMessage((MessageRoot*)(support)), exception);
        }
        catch
        {
            if (counted)
            {
                Cleanup(support, default(Exception));
            };
            ThrowModuleLoadException(GetMessage((MessageRoot*)(support)), default(Exception));
        };
    }
    /// <summary>
    /// The support's first four bytes are its message root. Constructing the support allocates that
    /// handle and destroying it frees the handle, which is why InitializeModule pairs the two in
    /// try/finally.
    /// </summary>
    internal static unsafe CrtImplementationDetails.LanguageSupport* ConstructLanguageSupport(CrtImplementationDetails.LanguageSupport* support)
    {
        ConstructMessageRoot((MessageRoot*)(support));
        return support;
    }
    internal static unsafe void DestroyLanguageSupport(CrtImplementationDetails.LanguageSupport* support)
    {
        DestroyMessageRoot((MessageRoot*)(support));
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe MessageRoot* ConstructMessageRoot(MessageRoot* root)
    {
        // Allocates a normal GCHandle with no target yet and stores its value as an int in the
        // root's four bytes. SetMessage later changes the target in place.
        System.IntPtr handle = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *((int*)(root)) = (int)handle.ToPointer();
        return root;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void DestroyMessageRoot(MessageRoot* root)
    {
        // Rebuilds the GCHandle from the stored int, frees it and zeroes the slot; the root must
        // not be read after this.
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        handle.Free();
        *((int*)(root)) = 0;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe MessageRoot* SetMessage(MessageRoot* root, string t)
    {
        // Changes the target of the existing handle instead of allocating a new one, so repeated
        // calls keep a single handle and the last string wins.
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        handle.Target = t;
        return root;
    }
    internal static unsafe string GetMessage(MessageRoot* root)
    {
        // Gives null until a message has been set, because the handle was allocated with a null
        // target.
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        return (string)((handle.Target));
    }
    /// <summary>
    /// The handle comes back boxed as a ValueType so that null can mean no lock; callers unbox it
    /// with a GCHandle cast.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe System.ValueType GetLockHandle()
    {
        if (lockHandle != null)
        {
            System.IntPtr pointer = (System.IntPtr)(lockHandle);
            System.ValueType handle = (System.ValueType)(System.Runtime.InteropServices.GCHandle.FromIntPtr(pointer));
            return handle;
        };
        return null;
    }
    /// <summary>
    /// Points the lock at value through a newly allocated handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void SetLockObject(object value)
    {
        lockHandle = null;
        SetLockHandle(value);
    }
    [System.Diagnostics.DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        // True only when a handle exists and its target is not null.
        return (GetLockObject() != null) ? true : false;
    }
    /// <summary>
    /// The first holder creates the lock object and sets the count to 0 before the increment, so
    /// after that first call lockRefCount is 1; later callers only increment.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void AddLockRef()
    {
        if (!(IsLockInitialized()))
        {
            object o = new object();
            lockHandle = null;
            SetLockHandle(o);
            lockRefCount = 0;
        }
        lockRefCount = (lockRefCount + 1);
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static void RemoveLockRef()
    {
        // When the count reaches 0 the handle is freed and IsLockInitialized turns false, so the
        // next AddLockRef builds a fresh lock.
        lockRefCount = (lockRefCount - 1);
        if (lockRefCount == 0)
        {
            FreeLockHandle();
        }
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static void EnterLock()
    {
        // Needs an initialized lock; without one, GetLockObject gives null and Monitor.Enter
        // throws ArgumentNullException.
        System.Threading.Monitor.Enter(GetLockObject());
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static void ExitLock()
    {
        System.Threading.Monitor.Exit(GetLockObject());
    }
    [System.Diagnostics.DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        // Unlike EnterLock, this does nothing and returns false when there is no lock. A true
        // result must be matched by ExitLock or TryExitLock.
        bool flag = false;
        if (IsLockInitialized())
        {
            System.Threading.Monitor.Enter(GetLockObject());
            flag = true;
        };
        return flag;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool flag = false;
        if (IsLockInitialized())
        {
            System.Threading.Monitor.Exit(GetLockObject());
            flag = true;
        };
        return flag;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeLock()
    {
        // Adds a reference and reports whether the lock now exists; the exit-list setups go ahead
        // only when this is true.
        AddLockRef();
        return IsLockInitialized();
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static void ReleaseLock()
    {
        // Same steps as RemoveLockRef; the exit callbacks use this one to give back the reference
        // taken at setup.
        lockRefCount = (lockRefCount - 1);
        if (lockRefCount == 0)
        {
            FreeLockHandle();
        }
    }
    /// <summary>
    /// Allocates a 128-byte block, room for 32 four-byte encoded entries, and stores it encoded as
    /// both begin and end, which makes an empty list. Returns 1 on success and 0 if the lock did
    /// not come up. AllocHGlobal throws instead of returning null, so a failed allocation reaches
    /// Initialize's handlers.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        bool expected = true;
        int result = 0;
        if (InitializeLock() == expected)
        {
            System.IntPtr memory = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
            void* block = (void*)(memory.ToPointer());
            __onexitbegin_m = (void**)_encode_pointer(block);
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32;
            result = 1;
        }
        return ((int)(result));
    }
    /// <summary>
    /// Per-domain counterpart of _initatexit_m, paired with _app_exit_callback. Its result is 1
    /// even when InitializeLock gives false; in that case the size stays 0 and _app_exit_callback
    /// later skips the list.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        bool expected = true;
        int result = 0;
        if (InitializeLock() == expected)
        {
            System.IntPtr memory = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
            void* block = (void*)(memory.ToPointer());
            __onexitbegin_app_domain = (void**)_encode_pointer(block);
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32;
        }
        result = 1;
        return ((int)(result));
    }
    /// <summary>
    /// Finds this module through ThisModule, a type declared in it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static System.ModuleHandle GetThisModuleHandle()
    {
        System.Type moduleType = typeof(CrtImplementationDetails.ThisModule);
        System.Reflection.Module module = moduleType.Module;
        return module.ModuleHandle;
    }
    /// <summary>
    /// The incoming value must be a metadata method token of this module, not an address. It is
    /// resolved to a method handle, and the method's native entry point is returned.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        System.ModuleHandle module = GetThisModuleHandle();
        System.RuntimeMethodHandle method = module.ResolveMethodHandle((int)(void*)methodToken);
        System.IntPtr pointer = method.GetFunctionPointer();
        return (delegate*<void*>)pointer.ToPointer();
    }
    /// <summary>
    /// Passes the address 28 bytes in, the refcounted part, because DestroyStreamForwarderParts
    /// steps back 28 bytes to reach the forwarder. The parts are torn down before the refcounted
    /// base.
    /// </summary>
    internal static unsafe void DestroyStreamForwarder(IrrKlang.StreamForwarder* forwarder)
    {
        IrrKlang.StreamForwarder* baseObject = (IrrKlang.StreamForwarder*)((sbyte*)(forwarder) + 28);
        DestroyStreamForwarderParts(baseObject);
        DestroyRefCounted((irrklang.IRefCounted*)(baseObject));
    }
    /// <summary>
    /// Native code calls this through the factory forwarder. The managed IFileFactory comes from
    /// the root at +8 and is asked to open the file by name; a null stream gives a null reader.
    /// </summary>
    internal static unsafe irrklang.IFileReader* CreateFileReader(IrrKlang.FileFactoryForwarder* factory, sbyte* filename)
    {
        int value = *((int*)((sbyte*)(factory) + 8));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        string name = new(filename);
        IrrKlang.IFileFactory fileFactory = (IrrKlang.IFileFactory)((handle.Target));
        System.IO.Stream stream = ((IrrKlang.IFileFactory)(fileFactory)).openFile(name);
        if (stream != null)
        {
            // Allocates 36 bytes, the StreamForwarder size. If malloc returns null, reader stays
            // null and null is returned. If the constructor throws, constructed stays false and
            // the finally frees the block before the exception continues.
            IrrKlang.StreamForwarder* memory = (IrrKlang.StreamForwarder*)(@new((uint)36));
            IrrKlang.StreamForwarder* reader = null;
            bool constructed = false;
            try
            {
                if (memory != null)
                {
                    reader = ConstructStreamForwarder(memory, stream, filename, 1);
                }
                constructed = true;
            }
            finally
            {
                if (!(constructed))
                {
                    delete((void*)(memory));
                }
            };
            return ((irrklang.IFileReader*)(reader));
        };
        return null;
    }
    /// <summary>
    /// Returns false if the stream root is empty, the stream cannot seek, or Seek throws, and true
    /// otherwise. relativeMovement picks Current over Begin. Example: from position 100, finalPos
    /// -20 with relativeMovement true lands at 80, and with it false Seek gets -20 from Begin and
    /// throws, giving false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SeekStream(IrrKlang.StreamForwarder* forwarder, int finalPos, [MarshalAs(UnmanagedType.U1)] bool relativeMovement)
    {
        StreamRoot* streamRoot = (StreamRoot*)((sbyte*)(forwarder) + 8);
        int value = *((int*)(streamRoot));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        object target = (handle.Target);
        if (target != null)
        {
            int streamValue = *((int*)(streamRoot));
            System.IntPtr streamPointer = new(streamValue);
            System.Runtime.InteropServices.GCHandle streamHandle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)streamPointer);
            bool canSeek = (((System.IO.Stream)(streamHandle.Target)).CanSeek ? true : false);
            if (canSeek)
            {
                try
                {
                    System.IO.SeekOrigin origin;
                    if (!(relativeMovement))
                    {
                        origin = System.IO.SeekOrigin.Begin;
                    }
                    else
                    {
                        origin = System.IO.SeekOrigin.Current;
                    }
                    GetStreamTarget(streamRoot).Seek(finalPos, origin);
                }
                catch (Exception)
                {
                    return false;
                }
                return true;
            }
        };
        return false;
    }
    internal static unsafe int ReadStream(IrrKlang.StreamForwarder* forwarder, void* buffer, int sizeToRead)
    {
        // Reads up to sizeToRead bytes of the stream at offset 8 into the native buffer and gives
        // the count read; -1 means the stream threw and 0 that it is null or at its end.
        StreamRoot* streamRoot = (StreamRoot*)((sbyte*)(forwarder) + 8);
        System.IO.Stream stream = GetStream(streamRoot);
        if (stream != null)
        {
            try
            {
                // A managed buffer of sizeToRead bytes is filled first, and only the count read is
                // copied out, so the native buffer past that count is left unchanged. A negative
                // sizeToRead makes the array allocation throw, which gives -1.
                byte[] data = new byte[sizeToRead];
                int read = stream.Read(data, 0, sizeToRead);
                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)(buffer), read);
                return read;
            }
            catch (Exception)
            {
                return -1;
            }
        };
        return 0;
    }
    /// <summary>
    /// Returns -1 if Length throws (a stream without length support throws NotSupportedException)
    /// and 0 if the root is empty. The unchecked cast keeps the low 32 bits of the long Length, so
    /// 4,294,967,396 (2^32 + 100) comes out as 100.
    /// </summary>
    internal static unsafe int GetStreamSize(IrrKlang.StreamForwarder* forwarder)
    {
        try
        {
            StreamRoot* streamRoot = (StreamRoot*)((sbyte*)(forwarder) + 8);
            System.IO.Stream stream = GetStream(streamRoot);
            if (stream != null)
            {
                int size = unchecked((int)(GetStreamTarget(streamRoot).Length));
                return size;
            }
        }
        catch (Exception)
        {
            return -1;
        }
        return 0;
    }
    /// <summary>
    /// Follows the same rules as GetStreamSize, applied to Position.
    /// </summary>
    internal static unsafe int GetStreamPosition(IrrKlang.StreamForwarder* forwarder)
    {
        try
        {
            StreamRoot* streamRoot = (StreamRoot*)((sbyte*)(forwarder) + 8);
            System.IO.Stream stream = GetStream(streamRoot);
            if (stream != null)
            {
                int position = unchecked((int)(GetStreamTarget(streamRoot).Position));
                return position;
            }
        }
        catch (Exception)
        {
            return -1;
        }
        return 0;
    }
    /// <summary>
    /// Returns the text pointer of the name string at +12, the copy that ConstructStreamForwarder
    /// made. The forwarder keeps ownership of it, and DestroyStreamForwarderParts frees it.
    /// </summary>
    internal static unsafe sbyte* GetStreamFileName(IrrKlang.StreamForwarder* forwarder)
    {
        return (sbyte*)(*((int*)((sbyte*)(forwarder) + 12)));
    }
    /// <summary>
    /// Gives null if the root's handle has no target.
    /// </summary>
    internal static unsafe IrrKlang.IFileFactory GetFileFactory(FileFactoryRoot* root)
    {
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        IrrKlang.IFileFactory fileFactory = (IrrKlang.IFileFactory)(handle.Target);
        return fileFactory;
    }
    /// <summary>
    /// The handle keeps the stream reachable while native code holds the forwarder;
    /// DestroyStreamRoot frees it.
    /// </summary>
    internal static unsafe StreamRoot* ConstructStreamRoot(StreamRoot* root, System.IO.Stream t)
    {
        System.IntPtr handle = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)t);
        *((int*)(root)) = (int)handle.ToPointer();
        return root;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void DestroyStreamRoot(StreamRoot* root)
    {
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        handle.Free();
        *((int*)(root)) = 0;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe StreamRoot* SetStream(StreamRoot* root, System.IO.Stream t)
    {
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        handle.Target = t;
        return root;
    }
    /// <summary>
    /// GetStream and GetStreamTarget do the same lookup, and each gives null after SetStream(root,
    /// null).
    /// </summary>
    internal static unsafe System.IO.Stream GetStream(StreamRoot* root)
    {
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        return (System.IO.Stream)((handle.Target));
    }
    internal static unsafe System.IO.Stream GetStreamTarget(StreamRoot* root)
    {
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        return (System.IO.Stream)((handle.Target));
    }
    /// <summary>
    /// A NativeString's first four bytes hold its text pointer.
    /// </summary>
    internal static unsafe sbyte* GetStringPointer(irrklang.NativeString* text)
    {
        return (sbyte*)(*((int*)(text)));
    }
    /// <summary>
    /// The allocator argument is not read. Memory comes from malloc and must be released with
    /// Deallocate.
    /// </summary>
    internal static unsafe void* Allocate(irrklang.NativeStringAllocator* allocator, uint cnt)
    {
        return @new((uint)(cnt));
    }
    internal static unsafe void Deallocate(irrklang.NativeStringAllocator* allocator, void* ptr)
    {
        delete(ptr);
    }
    /// <summary>
    /// The receiver, sound, object and file-factory roots below share the stream root's life cycle.
    /// Construct allocates a handle to the object, Set replaces its target in place, Get reads it
    /// back, and Destroy frees the handle and zeroes the slot.
    /// </summary>
    internal static unsafe FileFactoryRoot* ConstructFileFactoryRoot(FileFactoryRoot* root, IrrKlang.IFileFactory t)
    {
        System.IntPtr handle = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)t);
        *((int*)(root)) = (int)handle.ToPointer();
        return root;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void DestroyFileFactoryRoot(FileFactoryRoot* root)
    {
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        handle.Free();
        *((int*)(root)) = 0;
    }
    /// <summary>
    /// Runs when native code reports that a sound stopped. If the receiver root at +4 has no
    /// target, nothing happens. Otherwise the user data at +12, the sound at +8 and the receiver at
    /// +4 are read and the receiver is called. After the call all three targets are set to null,
    /// but the handles stay allocated.
    /// </summary>
    internal static unsafe void OnSoundStopped(IrrKlang.EventForwarder* forwarder, irrklang.ISound* sound, int reason, void* userData)
    {
        int receiverValue = *((int*)((sbyte*)(forwarder) + 4));
        System.IntPtr receiverPointer = new(receiverValue);
        System.Runtime.InteropServices.GCHandle receiverHandle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)receiverPointer);
        object t = (receiverHandle.Target);
        if (t != null)
        {
            int userDataValue = *((int*)((sbyte*)(forwarder) + 12));
            System.IntPtr userDataPointer = new(userDataValue);
            System.Runtime.InteropServices.GCHandle userDataHandle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)userDataPointer);
            object managedUserData = (userDataHandle.Target);
            int soundValue = *((int*)((sbyte*)(forwarder) + 8));
            System.IntPtr soundPointer = new(soundValue);
            System.Runtime.InteropServices.GCHandle soundHandle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)soundPointer);
            IrrKlang.ISound managedSound = (IrrKlang.ISound)((soundHandle.Target));
            int callValue = *((int*)((sbyte*)(forwarder) + 4));
            System.IntPtr callPointer = new(callValue);
            System.Runtime.InteropServices.GCHandle callHandle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)callPointer);
            IrrKlang.ISoundStopEventReceiver receiver = (IrrKlang.ISoundStopEventReceiver)((callHandle.Target));
            ((IrrKlang.ISoundStopEventReceiver)(receiver)).OnSoundStopped(managedSound, (IrrKlang.StopEventCause)(reason), (object)managedUserData);
            // Because the targets are cleared, a second stop event on the same forwarder finds no
            // receiver and returns at once. If the receiver throws, these clearing steps do not
            // run.
            int clearReceiverValue = *((int*)((sbyte*)(forwarder) + 4));
            System.IntPtr clearReceiverPointer = new(clearReceiverValue);
            System.Runtime.InteropServices.GCHandle clearReceiverHandle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)clearReceiverPointer);
            clearReceiverHandle.Target = null;
            int clearSoundValue = *((int*)((sbyte*)(forwarder) + 8));
            System.IntPtr clearSoundPointer = new(clearSoundValue);
            System.Runtime.InteropServices.GCHandle clearSoundHandle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)clearSoundPointer);
            clearSoundHandle.Target = null;
            int clearUserDataValue = *((int*)((sbyte*)(forwarder) + 12));
            System.IntPtr clearUserDataPointer = new(clearUserDataValue);
            System.Runtime.InteropServices.GCHandle clearUserDataHandle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)clearUserDataPointer);
            clearUserDataHandle.Target = null;
        };
    }
    internal static unsafe ReceiverRoot* ConstructReceiverRoot(ReceiverRoot* root, IrrKlang.ISoundStopEventReceiver t)
    {
        System.IntPtr handle = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)t);
        *((int*)(root)) = (int)handle.ToPointer();
        return root;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void DestroyReceiverRoot(ReceiverRoot* root)
    {
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        handle.Free();
        *((int*)(root)) = 0;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ReceiverRoot* SetReceiver(ReceiverRoot* root, IrrKlang.ISoundStopEventReceiver t)
    {
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        handle.Target = t;
        return root;
    }
    internal static unsafe IrrKlang.ISoundStopEventReceiver GetReceiver(ReceiverRoot* root)
    {
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        IrrKlang.ISoundStopEventReceiver receiver = (IrrKlang.ISoundStopEventReceiver)((handle.Target));
        return receiver;
    }
    /// <summary>
    /// Does the same lookup as GetReceiver.
    /// </summary>
    internal static unsafe IrrKlang.ISoundStopEventReceiver GetReceiverTarget(ReceiverRoot* root)
    {
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        IrrKlang.ISoundStopEventReceiver receiver = (IrrKlang.ISoundStopEventReceiver)(handle.Target);
        return receiver;
    }
    internal static unsafe SoundRoot* ConstructSoundRoot(SoundRoot* root, IrrKlang.ISound t)
    {
        System.IntPtr handle = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)t);
        *((int*)(root)) = (int)handle.ToPointer();
        return root;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void DestroySoundRoot(SoundRoot* root)
    {
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        handle.Free();
        *((int*)(root)) = 0;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe SoundRoot* SetSound(SoundRoot* root, IrrKlang.ISound t)
    {
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        handle.Target = t;
        return root;
    }
    internal static unsafe IrrKlang.ISound GetSound(SoundRoot* root)
    {
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        return (IrrKlang.ISound)((handle.Target));
    }
    /// <summary>
    /// Holds user data, which may be any object or null; GCHandle.Alloc accepts null, and GetObject
    /// then gives null.
    /// </summary>
    internal static unsafe ObjectRoot* ConstructObjectRoot(ObjectRoot* root, object t)
    {
        System.IntPtr handle = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(t);
        *((int*)(root)) = (int)handle.ToPointer();
        return root;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void DestroyObjectRoot(ObjectRoot* root)
    {
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        handle.Free();
        *((int*)(root)) = 0;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ObjectRoot* SetObject(ObjectRoot* root, object t)
    {
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        handle.Target = t;
        return root;
    }
    internal static unsafe object GetObject(ObjectRoot* root)
    {
        int value = *((int*)(root));
        System.IntPtr pointer = new(value);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)((System.IntPtr)pointer);
        return (handle.Target);
    }
    /// <summary>
    /// Set once EnterDefaultDomain has built the process-wide list, and cleared by
    /// UninitializeDefaultDomain; NeedsInitialization tests it.
    /// </summary>
    [FixedAddressValueType]
    internal static bool initializedPerProcess = false;
    /// <summary>
    /// Set by EnterDefaultDomain; LeaveDefaultDomain tears down only while it is set.
    /// </summary>
    [FixedAddressValueType]
    internal static bool enteredDefaultDomain = false;
    /// <summary>
    /// Cleared by UninitializeDefaultDomain together with the native start-up flags.
    /// </summary>
    [FixedAddressValueType]
    internal static bool initializedNativeFromCctor = false;
    [FixedAddressValueType]
    internal static bool initializedNative = false;
    /// <summary>
    /// Number of domains whose Initialize has counted itself. Initialize increments it, and
    /// DomainUnload or Cleanup decrements it; the decrement to 0 triggers the process-wide
    /// teardown.
    /// </summary>
    [FixedAddressValueType]
    internal static int domainCount = 0;
    /// <summary>
    /// 32 while the process-wide list exists and 0 otherwise. _exit_callback runs the list only
    /// when this is nonzero, so a second call does nothing.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size = 0;
    [FixedAddressValueType]
    internal static void** __onexitbegin_m = null;
    [FixedAddressValueType]
    internal static void** __onexitend_m = null;
    /// <summary>
    /// Put back to __uninitialized when the native runtime is shut down; NeedsInitialization reads
    /// it only when StartsNativeRuntime is true.
    /// </summary>
    [FixedAddressValueType]
    internal static __enative_startup_state __native_startup_state = __enative_startup_state.__uninitialized;
    /// <summary>
    /// uint.MaxValue means no DllMain reason is active; IsInDllMain and the methods after it test
    /// this value.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __native_dllmain_reason = uint.MaxValue;
    [FixedAddressValueType]
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    /// <summary>
    /// The assembly's start: runs once when it loads, with a language support whose message root
    /// names the stage that fails.
    /// </summary>
    [ModuleInitializer]
    internal static unsafe void InitializeModule()
    {
        // The support lives on this stack frame. ConstructLanguageSupport allocates its message
        // handle, and the finally frees it whether Initialize returns or throws its module load
        // exception.
        CrtImplementationDetails.LanguageSupport support;
        ConstructLanguageSupport(&support);
        try
        {
            Initialize(&support);
        }
        finally
        {
            DestroyLanguageSupport(&support);
        };
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void InitializeStages(CrtImplementationDetails.LanguageSupport* support)
    {
        // The stages run in order: the default domain's process-wide start, this domain's exit
        // list, then the registration for the unload events.
        isDefaultDomain = System.AppDomain.CurrentDomain.IsDefaultAppDomain();
        // Runs only when the process-wide part is still missing; on a later load with
        // initializedPerProcess already true it is skipped.
        if (NeedsInitialization())
        {
            InitializeDefaultAppDomain(support);
        };
        SetMessage((MessageRoot*)(support), "The C++ module failed to load during appdomain initialization.\n");
        // Started before and Finished after, so a throw from _initatexit_app_domain leaves the
        // state at Started.
        perAppDomainState = CrtImplementationDetails.Progress.State.Started;
        _initatexit_app_domain();
        perAppDomainState = CrtImplementationDetails.Progress.State.Finished;
        InitializeUninitializer(support);
        // Set last, so DomainUnload only tears down a domain whose stages all finished.
        initialized = 1;
    }
    internal static void EnterDefaultDomain()
    {
        // Entering marks the process-wide part for teardown at the last unload; its exit list is
        // set up once.
        enteredDefaultDomain = true;
        if (HasPerProcessWork() && !initializedPerProcess)
        {
            perProcessState = CrtImplementationDetails.Progress.State.Started;
            _initatexit_m();
            perProcessState = CrtImplementationDetails.Progress.State.Finished;
            initializedPerProcess = true;
        };
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasPerProcessWork()
    {
        // The module has process-wide work: the exit list that _initatexit_m sets up.
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool StartsNativeRuntime()
    {
        // The native runtime the module was linked with is not started from managed code here.
        return false;
    }
    /// <summary>
    /// Called for the last domain only, by DomainUnload or by Cleanup.
    /// </summary>
    internal static unsafe void LeaveDefaultDomain()
    {
        if (NeedsUninitialization())
        {
            UninitializeDefaultDomain(null);
        };
    }
    /// <summary>
    /// Stores the handle as a raw pointer through GCHandle.ToIntPtr, and GetLockHandle turns it
    /// back with FromIntPtr, so the two must be used as a pair.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void SetLockHandle(object value)
    {
        System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(value);
        lockHandle = System.Runtime.InteropServices.GCHandle.ToIntPtr(handle).ToPointer();
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static object GetLockObject()
    {
        System.ValueType handle = GetLockHandle();
        // Gives null when no handle exists.
        return (handle != null) ? ((System.Runtime.InteropServices.GCHandle)(handle)).Target : null;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeLockHandle()
    {
        // Frees the handle and sets the pointer to null, so IsLockInitialized turns false and a
        // second call finds null and does nothing.
        System.ValueType handle = GetLockHandle();
        if (handle != null)
        {
            ((System.Runtime.InteropServices.GCHandle)(handle)).Free();
            lockHandle = null;
        };
    }
    /// <summary>
    /// Runs the process-wide list, clears its fields and releases the lock reference that
    /// _initatexit_m took. A second call sees size 0 and returns.
    /// </summary>
    internal static unsafe void _exit_callback()
    {
        if (__exit_list_size != 0)
        {
            RunExitList(__onexitbegin_m, __onexitend_m);
            __onexitbegin_m = null;
            __onexitend_m = null;
            __exit_list_size = 0;
            ReleaseLock();
        };
    }
    /// <summary>
    /// Per-domain counterpart of _exit_callback, with the same clearing and lock release.
    /// </summary>
    internal static unsafe void _app_exit_callback()
    {
        if (__exit_list_size_app_domain != 0)
        {
            RunExitList(__onexitbegin_app_domain, __onexitend_app_domain);
            __onexitbegin_app_domain = null;
            __onexitend_app_domain = null;
            __exit_list_size_app_domain = 0;
            ReleaseLock();
        };
    }
    internal static unsafe void RunExitList(void** encodedBegin, void** encodedEnd)
    {
        // The list and its entries are stored encoded; the newest entry runs first, and the block
        // from _initatexit_m or _initatexit_app_domain is freed after the last. The lists are
        // typed void** as Mono cannot load a pointer to a function pointer type.
        void** begin = (void**)_decode_pointer(encodedBegin);
        void** end = (void**)_decode_pointer(encodedEnd);
        if (begin != null)
        {
            // The pre-decrement steps back from one past the newest entry, so entries run newest
            // first and the loop stops after begin. Example: with end at begin + 3, entries 2, 1
            // and 0 run in that order; with end equal to begin, none run.
            while (--end >= begin)
            {
                delegate*<void> function = (delegate*<void>)_decode_pointer(*end);
                // Entries that decode to null are skipped.
                if (function != null)
                {
                    function();
                }
            }
            // The block is freed only when begin is not null, and only after every entry has run.
            // The caller then clears its begin, end and size fields.
            System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)(begin));
        };
    }
    internal static unsafe IrrKlang.StreamForwarder* ConstructStreamForwarder(IrrKlang.StreamForwarder* forwarder, System.IO.Stream stream, sbyte* filename, int mostDerived)
    {
        // Only the most derived constructor makes the shared refcounted part at +28; the reader
        // part, the stream root at +8 and a copy of the file name in the string at +12 follow.
        if (mostDerived != 0)
        {
            ConstructRefCounted((irrklang.IRefCounted*)((sbyte*)(forwarder) + 28));
        }
        InitFileReader((irrklang.IFileReader*)(forwarder), 0);
        ConstructStreamRoot((StreamRoot*)((sbyte*)(forwarder) + 8), stream);
        irrklang.NativeString* name = (irrklang.NativeString*)((sbyte*)(forwarder) + 12);
        // The length excludes the terminator, while length + 1 bytes are allocated and copied so
        // the copy keeps it. Example: "a.wav" gives length 5, a 6-byte block, and Length 5.
        int length = 0;
        while (filename[length] != 0)
        {
            length++;
        }
        name->Text = (sbyte*)(Allocate(null, (uint)(length + 1)));
        System.Buffer.MemoryCopy(filename, name->Text, length + 1, length + 1);
        name->Length = length;
        return forwarder;
    }
    internal static unsafe void DestroyStreamForwarderParts(IrrKlang.StreamForwarder* refCounted)
    {
        // Called, as DestroyStreamForwarder does, with the refcounted part at +28; the forwarder
        // that ConstructStreamForwarder filled starts 28 bytes before it.
        IrrKlang.StreamForwarder* forwarder = (IrrKlang.StreamForwarder*)((sbyte*)(refCounted) - 28);
        irrklang.NativeString* name = (irrklang.NativeString*)((sbyte*)(forwarder) + 12);
        // Teardown runs in reverse order of construction: the name copy, then the stream root,
        // then the reader part. The refcounted part is left to the caller.
        Deallocate(null, name->Text);
        name->Text = null;
        DestroyStreamRoot((StreamRoot*)((sbyte*)(forwarder) + 8));
        DestroyFileReader((irrklang.IFileReader*)(forwarder));
    }
}
namespace CrtImplementationDetails
{
    /// <summary>
    /// Progress of a start-up stage: NotStarted before it, Started while it runs, Finished after
    /// it; a stage that threw stays at Started.
    /// </summary>
    internal class Progress
    {
        internal enum State
        {
            NotStarted = 0,
            Started = 1,
            Finished = 2
        }
    }
    /// <summary>
    /// Holds the message root in its first four bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct LanguageSupport
    {
    }
    /// <summary>
    /// An empty type used only to locate this module in GetThisModuleHandle.
    /// </summary>
    internal class ThisModule
    {
    }
}
// One-slot roots: four bytes of native memory holding a GC handle to one managed object, the
// start-up message, a receiver, a sound, user data, a file factory or a stream.
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct MessageRoot
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ReceiverRoot
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct SoundRoot
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ObjectRoot
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct FileFactoryRoot
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct StreamRoot
{
}
/// <summary>
/// A 16-byte block passed by pointer to __FrameUnwindFilter; its fields are not read here.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _EXCEPTION_POINTERS
{
}
/// <summary>
/// Native start-up progress. UninitializeDefaultDomain puts it back to __uninitialized, and
/// NeedsInitialization compares against that value.
/// </summary>
internal enum __enative_startup_state : int
{
    __uninitialized = 0,
    __initializing = 1,
    __initialized = 2
}
namespace IrrKlang
{
    /// <summary>
    /// The native stop event receiver that carries the event to a managed receiver: the receiver
    /// part at +0, then the receiver root at +4, the sound root at +8 and the user-data root at
    /// +12.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct EventForwarder
    {
    }
    /// <summary>
    /// The native file reader over a managed stream: the reader part at +0, the stream root at +8,
    /// the file name (irrklang.NativeString) at +12 and the refcounted part at +28.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 36)]
    internal struct StreamForwarder
    {
    }
    /// <summary>
    /// The native file factory over a managed IFileFactory: the factory part at +0 and the
    /// factory root at +8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct FileFactoryForwarder
    {
    }
}
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Marks the method that runs when the module loads; net48 does not declare it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
