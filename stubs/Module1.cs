// Stand-in for the natives that Module1 declares and that the native side of this library, and
// the C runtime it was linked with, provided: the pointer encoding and unload registration that
// the module start uses, and the constructors, reference counting and factories of the stand-in
// engine's objects (stubs/irrklang.cs).
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    private static readonly long pointerCookie = new Random().Next() | 1;
    public static partial void* _encode_pointer(void* p0)
    {
        return (void*)((long)(p0) ^ pointerCookie);
    }
    public static partial void* _decode_pointer(void* p0)
    {
        return (void*)((long)(p0) ^ pointerCookie);
    }
    public static partial void RegisterModuleUninitializer(EventHandler p0)
    {
        AppDomain.CurrentDomain.DomainUnload += p0;
        AppDomain.CurrentDomain.ProcessExit += p0;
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
    public static partial irrklang.ISoundEngine* CreateSoundEngine(int p0, int p1, sbyte* p2, sbyte* p3)
    {
        string device = (p2 != null) ? new string(p2) : "default";
        if (!IsDriverOfThisSystem(p0))
        {
            PrintDebugInfo(p1, "driver {0} is not available on this system", (IrrKlang.SoundOutputDriver)(p0));
            return null;
        }
        irrklang.ISoundEngine* engine = (irrklang.ISoundEngine*)(@new((uint)(sizeof(irrklang.ISoundEngine))));
        *engine = default(irrklang.ISoundEngine);
        ConstructRefCounted(&engine->RefCounted);
        engine->RefCounted.Kind = irrklang.IRefCounted.Engine;
        engine->Driver = p0;
        engine->Options = p1;
        engine->Device = CopyString(p2);
        engine->Lists = (int)(IntPtr)(GCHandle.Alloc(new irrklang.SoundEngineLists()));
        ConstructVector(&engine->ListenerLookDirection, 0f, 0f, 1f);
        ConstructVector(&engine->ListenerUpVector, 0f, 1f, 0f);
        PrintDebugInfo(p1, "engine created with driver {0}, options {1}, device {2}", (IrrKlang.SoundOutputDriver)(p0), p1, device);
        return engine;
    }
    public static partial irrklang.IAudioRecorder* CreateAudioRecorder(irrklang.ISoundEngine* p0, int p1, sbyte* p2, sbyte* p3)
    {
        string device = (p2 != null) ? new string(p2) : "default";
        if (!IsDriverOfThisSystem(p1))
        {
            PrintDebugInfo(p0->Options, "recording driver {0} is not available on this system", (IrrKlang.SoundOutputDriver)(p1));
            return null;
        }
        irrklang.IAudioRecorder* recorder = (irrklang.IAudioRecorder*)(@new((uint)(sizeof(irrklang.IAudioRecorder))));
        ConstructRefCounted(&recorder->RefCounted);
        recorder->RefCounted.Kind = irrklang.IRefCounted.Recorder;
        Grab(&p0->RefCounted);
        recorder->Engine = p0;
        recorder->Driver = p1;
        recorder->Device = CopyString(p2);
        PrintDebugInfo(p0->Options, "recorder created with driver {0}, device {1}", (IrrKlang.SoundOutputDriver)(p1), device);
        return recorder;
    }
    public static partial irrklang.IRefCounted* ConstructRefCounted(irrklang.IRefCounted* p0)
    {
        p0->ReferenceCounter = 1;
        p0->Kind = 0;
        return p0;
    }
    public static partial void DestroyRefCounted(irrklang.IRefCounted* p0)
    {
        *p0 = default(irrklang.IRefCounted);
    }
    public static partial void Grab(irrklang.IRefCounted* p0)
    {
        p0->ReferenceCounter = p0->ReferenceCounter + 1;
    }
    /// <summary>
    /// Drops one reference; the last one releases what the object holds and frees it, and then
    /// gives true.
    /// </summary>
    public static partial bool Drop(irrklang.IRefCounted* p0)
    {
        p0->ReferenceCounter = p0->ReferenceCounter - 1;
        if (p0->ReferenceCounter > 0)
        {
            return false;
        }
        switch (p0->Kind)
        {
            case irrklang.IRefCounted.Engine:
                ((irrklang.ISoundEngine*)(p0))->release();
                break;
            case irrklang.IRefCounted.Sound:
                ((irrklang.ISound*)(p0))->release();
                break;
            case irrklang.IRefCounted.Source:
                ((irrklang.ISoundSource*)(p0))->release();
                break;
            case irrklang.IRefCounted.Recorder:
                ((irrklang.IAudioRecorder*)(p0))->release();
                break;
        }
        DestroyRefCounted(p0);
        delete(p0);
        return true;
    }
    public static partial irrklang.Vector3D* ConstructVector(irrklang.Vector3D* p0, float p1, float p2, float p3)
    {
        p0->X = p1;
        p0->Y = p2;
        p0->Z = p3;
        return p0;
    }
    public static partial irrklang.Vector3D* ConstructVector(irrklang.Vector3D* p0, irrklang.Vector3D* p1)
    {
        *p0 = *p1;
        return p0;
    }
    // The interface parts of the forwarders hold nothing but the native layout's table slots, so
    // their constructors and destructors clear them; the stand-in has no virtual bases, so the
    // most-derived flag of the Init forms changes nothing.
    public static partial irrklang.ISoundStopEventReceiver* ConstructStopEventReceiver(irrklang.ISoundStopEventReceiver* p0)
    {
        *p0 = default(irrklang.ISoundStopEventReceiver);
        return p0;
    }
    public static partial void DestroyStopEventReceiver(irrklang.ISoundStopEventReceiver* p0)
    {
        *p0 = default(irrklang.ISoundStopEventReceiver);
    }
    public static partial irrklang.IFileReader* InitFileReader(irrklang.IFileReader* p0, int p1)
    {
        *p0 = default(irrklang.IFileReader);
        return p0;
    }
    public static partial void DestroyFileReader(irrklang.IFileReader* p0)
    {
        *p0 = default(irrklang.IFileReader);
    }
    public static partial irrklang.IFileFactory* InitFileFactory(irrklang.IFileFactory* p0, int p1)
    {
        *p0 = default(irrklang.IFileFactory);
        return p0;
    }
    public static partial void DestroyFileFactory(irrklang.IFileFactory* p0)
    {
        *p0 = default(irrklang.IFileFactory);
    }
}
