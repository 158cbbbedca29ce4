// Stand-in for the natives that Module1 declares and that the native side of this library, and
// the C runtime it was linked with, provided: the pointer encoding and unload registration that
// the module start uses, and the constructors, reference counting and factories of the stand-in
// engine's objects (stubs/irrklang.cs).
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    private static readonly long pointerCookie = new Random().Next() | 1;
    public static partial void* _encode_pointer(void* pointer)
    {
        return (void*)((long)(pointer) ^ pointerCookie);
    }
    public static partial void* _decode_pointer(void* pointer)
    {
        return (void*)((long)(pointer) ^ pointerCookie);
    }
    public static partial void RegisterModuleUninitializer(EventHandler handler)
    {
        AppDomain.CurrentDomain.DomainUnload += handler;
        AppDomain.CurrentDomain.ProcessExit += handler;
    }
    /// <summary>
    /// The drivers this OS could have; the engine and the recorder refuse the others, as the native
    /// engine does on Linux.
    /// </summary>
    internal static bool IsDriverOfThisSystem(int driver)
    {
        return driver == (int)IrrKlang.SoundOutputDriver.AutoDetect || driver == (int)IrrKlang.SoundOutputDriver.NullDriver || driver == (int)IrrKlang.SoundOutputDriver.ALSA;
    }
    internal static void PrintDebugInfo(int options, string format, params object[] args)
    {
        if ((options & (int)IrrKlang.SoundEngineOptionFlag.PrintDebugInfoToStdOut) != 0)
        {
            Console.WriteLine("sound engine: " + string.Format(format, args));
        }
    }
    private static sbyte* CopyString(sbyte* text)
    {
        if (text == null)
        {
            return null;
        }
        int length = 0;
        while (text[length] != 0)
        {
            length++;
        }
        sbyte* copy = (sbyte*)(@new((uint)(length + 1)));
        Buffer.MemoryCopy(text, copy, length + 1, length + 1);
        return copy;
    }
    public static partial irrklang.ISoundEngine* CreateSoundEngine(int driver, int options, sbyte* deviceID, sbyte* reserved)
    {
        string device = (deviceID != null) ? new string(deviceID) : "default";
        if (!IsDriverOfThisSystem(driver))
        {
            PrintDebugInfo(options, "driver {0} is not available on this system", (IrrKlang.SoundOutputDriver)(driver));
            return null;
        }
        irrklang.ISoundEngine* engine = (irrklang.ISoundEngine*)(@new((uint)(sizeof(irrklang.ISoundEngine))));
        *engine = default(irrklang.ISoundEngine);
        ConstructRefCounted(&engine->RefCounted);
        engine->RefCounted.Kind = irrklang.IRefCounted.Engine;
        engine->Driver = driver;
        engine->Options = options;
        engine->Device = CopyString(deviceID);
        engine->ListsHandle = (int)(IntPtr)(GCHandle.Alloc(new irrklang.SoundEngineLists()));
        ConstructVector(&engine->ListenerLookDirection, 0f, 0f, 1f);
        ConstructVector(&engine->ListenerUpVector, 0f, 1f, 0f);
        PrintDebugInfo(options, "engine created with driver {0}, options {1}, device {2}", (IrrKlang.SoundOutputDriver)(driver), options, device);
        return engine;
    }
    public static partial irrklang.IAudioRecorder* CreateAudioRecorder(irrklang.ISoundEngine* engine, int driver, sbyte* deviceID, sbyte* reserved)
    {
        string device = (deviceID != null) ? new string(deviceID) : "default";
        if (!IsDriverOfThisSystem(driver))
        {
            PrintDebugInfo(engine->Options, "recording driver {0} is not available on this system", (IrrKlang.SoundOutputDriver)(driver));
            return null;
        }
        irrklang.IAudioRecorder* recorder = (irrklang.IAudioRecorder*)(@new((uint)(sizeof(irrklang.IAudioRecorder))));
        ConstructRefCounted(&recorder->RefCounted);
        recorder->RefCounted.Kind = irrklang.IRefCounted.Recorder;
        Grab(&engine->RefCounted);
        recorder->Engine = engine;
        recorder->Driver = driver;
        recorder->Device = CopyString(deviceID);
        PrintDebugInfo(engine->Options, "recorder created with driver {0}, device {1}", (IrrKlang.SoundOutputDriver)(driver), device);
        return recorder;
    }
    public static partial irrklang.IRefCounted* ConstructRefCounted(irrklang.IRefCounted* refCounted)
    {
        refCounted->ReferenceCounter = 1;
        refCounted->Kind = 0;
        return refCounted;
    }
    public static partial void DestroyRefCounted(irrklang.IRefCounted* refCounted)
    {
        *refCounted = default(irrklang.IRefCounted);
    }
    public static partial void Grab(irrklang.IRefCounted* refCounted)
    {
        refCounted->ReferenceCounter = refCounted->ReferenceCounter + 1;
    }
    /// <summary>
    /// Drops one reference; the last one releases what the object holds and frees it, and then
    /// gives true.
    /// </summary>
    public static partial bool Drop(irrklang.IRefCounted* refCounted)
    {
        refCounted->ReferenceCounter = refCounted->ReferenceCounter - 1;
        if (refCounted->ReferenceCounter > 0)
        {
            return false;
        }
        switch (refCounted->Kind)
        {
            case irrklang.IRefCounted.Engine:
                ((irrklang.ISoundEngine*)(refCounted))->release();
                break;
            case irrklang.IRefCounted.Sound:
                ((irrklang.ISound*)(refCounted))->release();
                break;
            case irrklang.IRefCounted.Source:
                ((irrklang.ISoundSource*)(refCounted))->release();
                break;
            case irrklang.IRefCounted.Recorder:
                ((irrklang.IAudioRecorder*)(refCounted))->release();
                break;
        }
        DestroyRefCounted(refCounted);
        delete(refCounted);
        return true;
    }
    public static partial irrklang.Vector3D* ConstructVector(irrklang.Vector3D* vector, float x, float y, float z)
    {
        vector->X = x;
        vector->Y = y;
        vector->Z = z;
        return vector;
    }
    public static partial irrklang.Vector3D* ConstructVector(irrklang.Vector3D* vector, irrklang.Vector3D* other)
    {
        *vector = *other;
        return vector;
    }
    // The interface parts of the forwarders hold nothing but the native layout's table slots, so
    // their constructors and destructors clear them; the stand-in has no virtual bases, so the
    // most-derived flag of the Init forms changes nothing.
    public static partial irrklang.ISoundStopEventReceiver* ConstructStopEventReceiver(irrklang.ISoundStopEventReceiver* receiver)
    {
        *receiver = default(irrklang.ISoundStopEventReceiver);
        return receiver;
    }
    public static partial void DestroyStopEventReceiver(irrklang.ISoundStopEventReceiver* receiver)
    {
        *receiver = default(irrklang.ISoundStopEventReceiver);
    }
    public static partial irrklang.IFileReader* InitFileReader(irrklang.IFileReader* reader, int mostDerived)
    {
        *reader = default(irrklang.IFileReader);
        return reader;
    }
    public static partial void DestroyFileReader(irrklang.IFileReader* reader)
    {
        *reader = default(irrklang.IFileReader);
    }
    public static partial irrklang.IFileFactory* InitFileFactory(irrklang.IFileFactory* factory, int mostDerived)
    {
        *factory = default(irrklang.IFileFactory);
        return factory;
    }
    public static partial void DestroyFileFactory(irrklang.IFileFactory* factory)
    {
        *factory = default(irrklang.IFileFactory);
    }
}
