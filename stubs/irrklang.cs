// Stand-in for the native sound engine that this library wraps, which is not part of it: the
// engine's objects as unmanaged structs in native memory, with the methods that the wrapper calls.
// There is no device, no decoding and no clock: a sound plays until it is stopped, and releasing
// the engine stops every sound it plays.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace irrklang
{
    /// <summary>
    /// The reference count that each native object starts with; Kind tells Drop which object it
    /// heads, as the stand-in has no vtables.
    /// </summary>
    public struct IRefCounted
    {
        internal const int Engine = 1;
        internal const int Sound = 2;
        internal const int Source = 3;
        internal const int Recorder = 4;
        internal int ReferenceCounter;
        internal int Kind;
    }
    public struct Vector3D
    {
        public float X;
        public float Y;
        public float Z;
    }
    /// <summary>
    /// A native string: its characters, allocated with Module1.Allocate, and its length.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    public unsafe struct NativeString
    {
        internal sbyte* Text;
        internal int Length;
    }
    /// <summary>
    /// The allocator of NativeString; it has no state.
    /// </summary>
    public struct NativeStringAllocator
    {
    }
    // The interface parts that the forwarders start with: the table and base-offset slots of the
    // native layout, which the stand-in, having no vtables, only clears.
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct IFileReader
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct IFileFactory
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    public struct ISoundStopEventReceiver
    {
    }
    public struct SAudioStreamFormat
    {
        public int ChannelCount;
        public int FrameCount;
        public int SampleRate;
        public int SampleFormat;
    }
    public struct ISoundDeviceList
    {
        internal IRefCounted RefCounted;
    }
    /// <summary>
    /// Sound data by name; the engine holds one reference on each source it keeps.
    /// </summary>
    public unsafe struct ISoundSource
    {
        internal IRefCounted RefCounted;
        internal byte* Data;
        internal int Size;
        internal int StreamMode;
        internal void release()
        {
            Module1.delete(this.Data);
        }
    }
    public unsafe struct ISound
    {
        internal IRefCounted RefCounted;
        internal ISoundSource* Source;
        internal ISoundStopEventReceiver* Receiver;
        internal void* UserData;
        internal Vector3D Position;
        internal int StreamMode;
        internal bool Is3D;
        internal bool Looped;
        internal bool Paused;
        internal bool SoundEffects;
        internal bool Stopped;
        internal void setSoundStopEventReceiver(ISoundStopEventReceiver* receiver, void* userData)
        {
            this.Receiver = receiver;
            this.UserData = userData;
        }
        /// <summary>
        /// Stops the sound once and tells its receiver, if it has one, why.
        /// </summary>
        internal void stop(int cause)
        {
            if (!this.Stopped)
            {
                this.Stopped = true;
                if (this.Receiver != null)
                {
                    fixed (ISound* self = &this)
                    {
                        Module1.OnSoundStopped((IrrKlang.EventForwarder*)(this.Receiver), self, cause, this.UserData);
                    }
                }
            }
        }
        internal void release()
        {
            Module1.Drop(&this.Source->RefCounted);
        }
    }
    public unsafe struct IAudioRecorder
    {
        internal IRefCounted RefCounted;
        internal ISoundEngine* Engine;
        internal int Driver;
        internal sbyte* Device;
        internal void release()
        {
            Module1.Drop(&this.Engine->RefCounted);
            Module1.delete(this.Device);
        }
    }
    /// <summary>
    /// What an engine keeps that does not fit a struct: its sources by name, the sounds it plays
    /// and its file factories, newest last. The engine holds it through a GC handle.
    /// </summary>
    internal sealed class SoundEngineLists
    {
        internal readonly Dictionary<string, IntPtr> Sources = new Dictionary<string, IntPtr>();
        internal readonly List<IntPtr> Sounds = new List<IntPtr>();
        internal readonly List<IntPtr> FileFactories = new List<IntPtr>();
    }
    public unsafe struct ISoundEngine
    {
        internal IRefCounted RefCounted;
        internal int Driver;
        internal int Options;
        internal sbyte* Device;
        internal int ListsHandle;
        internal Vector3D ListenerPosition;
        internal Vector3D ListenerLookDirection;
        internal Vector3D ListenerVelocity;
        internal Vector3D ListenerUpVector;
        internal SoundEngineLists Lists
        {
            get
            {
                return (SoundEngineLists)(GCHandle.FromIntPtr(new IntPtr(this.ListsHandle)).Target);
            }
        }
        /// <summary>
        /// This stub takes no track flag and gives the new sound whenever the name loads, while
        /// irrKlang's play2D and play3D take one and give a sound only when tracking, starting
        /// paused or sound effects are asked for.
        /// </summary>
        internal ISound* play2D(sbyte* soundFileName, bool playLooped, bool startPaused, int streamMode, bool enableSoundEffects)
        {
            this.Print("play2D(\"{0}\", looped {1}, paused {2}, stream mode {3}, effects {4})", new string(soundFileName), playLooped, startPaused, streamMode, enableSoundEffects);
            return this.play(soundFileName, null, playLooped, startPaused, streamMode, enableSoundEffects);
        }
        internal ISound* play3D(sbyte* soundFileName, Vector3D position, bool playLooped, bool startPaused, int streamMode, bool enableSoundEffects)
        {
            this.Print("play3D(\"{0}\", position ({1}, {2}, {3}), looped {4}, paused {5}, stream mode {6}, effects {7})", new string(soundFileName), position.X, position.Y, position.Z, playLooped, startPaused, streamMode, enableSoundEffects);
            return this.play(soundFileName, &position, playLooped, startPaused, streamMode, enableSoundEffects);
        }
        internal void setListenerPosition(Vector3D pos, Vector3D lookdir, Vector3D velPerSecond, Vector3D upVector)
        {
            this.Print("setListenerPosition(position ({0}, {1}, {2}), look direction ({3}, {4}, {5}), velocity ({6}, {7}, {8}), up ({9}, {10}, {11}))", pos.X, pos.Y, pos.Z, lookdir.X, lookdir.Y, lookdir.Z, velPerSecond.X, velPerSecond.Y, velPerSecond.Z, upVector.X, upVector.Y, upVector.Z);
            fixed (ISoundEngine* self = &this)
            {
                Module1.ConstructVector(&self->ListenerPosition, &pos);
                Module1.ConstructVector(&self->ListenerLookDirection, &lookdir);
                Module1.ConstructVector(&self->ListenerVelocity, &velPerSecond);
                Module1.ConstructVector(&self->ListenerUpVector, &upVector);
            }
        }
        internal ISoundSource* addSoundSourceFromFile(sbyte* fileName, int streamMode, bool preload)
        {
            string name = new string(fileName);
            this.Print("addSoundSourceFromFile(\"{0}\", stream mode {1}, preload {2})", name, streamMode, preload);
            // The stub ignores preload and reads the whole file into memory whatever the stream
            // mode, where irrKlang can stream a sound from its file.
            return this.Lists.Sources.ContainsKey(name) ? null : this.load(fileName, streamMode);
        }
        internal ISoundSource* addSoundSourceFromMemory(void* memory, int sizeInBytes, sbyte* soundName, bool copyMemory)
        {
            string name = new string(soundName);
            this.Print("addSoundSourceFromMemory({0} bytes, \"{1}\", copy {2})", sizeInBytes, name, copyMemory);
            // copyMemory is ignored and the bytes are always copied; in irrKlang, false makes the
            // source use the caller's block, which must then stay valid as long as the source
            // does.
            return this.Lists.Sources.ContainsKey(name) ? null : this.addSource(name, (byte*)(memory), sizeInBytes, 0);
        }
        internal ISoundSource* getSoundSource(sbyte* soundName, bool addIfNotFound)
        {
            this.Print("getSoundSource(\"{0}\", add if not found {1})", new string(soundName), addIfNotFound);
            return this.findSource(soundName, addIfNotFound);
        }
        internal void addFileFactory(IFileFactory* fileFactory)
        {
            this.Print("addFileFactory()");
            this.Lists.FileFactories.Add((IntPtr)(fileFactory));
        }
        /// <summary>
        /// Stops every sound the engine plays, telling each receiver, and lets go of its sounds,
        /// sources and file factories.
        /// </summary>
        internal void release()
        {
            SoundEngineLists lists = this.Lists;
            this.Print("released: stops {0} sounds", lists.Sounds.Count);
            foreach (IntPtr sound in lists.Sounds)
            {
                ((ISound*)(sound))->stop((int)(IrrKlang.StopEventCause.SoundStoppedByUser));
                Module1.Drop(&((ISound*)(sound))->RefCounted);
            }
            foreach (IntPtr source in lists.Sources.Values)
            {
                Module1.Drop(&((ISoundSource*)(source))->RefCounted);
            }
            foreach (IntPtr factory in lists.FileFactories)
            {
                Module1.DestroyFileFactoryRoot((FileFactoryRoot*)((sbyte*)(factory) + 8));
                Module1.DestroyFileFactory((IFileFactory*)(factory));
                Module1.delete((void*)(factory));
            }
            GCHandle.FromIntPtr(new IntPtr(this.ListsHandle)).Free();
            Module1.delete(this.Device);
        }
        private ISound* play(sbyte* soundFileName, Vector3D* position, bool playLooped, bool startPaused, int streamMode, bool enableSoundEffects)
        {
            ISoundSource* source = this.findSource(soundFileName, true);
            if (source == null)
            {
                return null;
            }
            ISound* sound = (ISound*)(Module1.@new((uint)(sizeof(ISound))));
            *sound = default(ISound);
            Module1.ConstructRefCounted(&sound->RefCounted);
            sound->RefCounted.Kind = IRefCounted.Sound;
            Module1.Grab(&source->RefCounted);
            sound->Source = source;
            if (position != null)
            {
                Module1.ConstructVector(&sound->Position, position);
            }
            else
            {
                Module1.ConstructVector(&sound->Position, 0f, 0f, 0f);
            }
            sound->Is3D = position != null;
            sound->Looped = playLooped;
            sound->Paused = startPaused;
            sound->StreamMode = streamMode;
            sound->SoundEffects = enableSoundEffects;
            this.Lists.Sounds.Add((IntPtr)(sound));
            return sound;
        }
        private ISoundSource* findSource(sbyte* soundName, bool addIfNotFound)
        {
            IntPtr source;
            if (this.Lists.Sources.TryGetValue(new string(soundName), out source))
            {
                return (ISoundSource*)(source);
            }
            return addIfNotFound ? this.load(soundName, 0) : null;
        }
        /// <summary>
        /// Loads a name through the file factories, newest first, else from the file system. A
        /// factory that gives no reader passes the name on; one whose stream can't be read in
        /// full gives null.
        /// </summary>
        private ISoundSource* load(sbyte* soundName, int streamMode)
        {
            string name = new string(soundName);
            List<IntPtr> factories = this.Lists.FileFactories;
            for (int i = factories.Count - 1; i >= 0; i--)
            {
                IrrKlang.StreamForwarder* reader = (IrrKlang.StreamForwarder*)(Module1.CreateFileReader((IrrKlang.FileFactoryForwarder*)(factories[i]), soundName));
                if (reader != null)
                {
                    int size = Module1.GetStreamSize(reader);
                    byte* data = (size >= 0) ? (byte*)(Module1.@new((uint)(size))) : null;
                    int read = 0;
                    while (read < size)
                    {
                        int count = Module1.ReadStream(reader, data + read, size - read);
                        if (count <= 0)
                        {
                            break;
                        }
                        read += count;
                    }
                    bool seeked = Module1.SeekStream(reader, 0, false);
                    Module1.DestroyStreamForwarder(reader);
                    Module1.delete(reader);
                    this.Print("read {0} of {1} bytes of \"{2}\" through a file factory", read, size, name);
                    ISoundSource* source = (size >= 0 && read == size && seeked) ? this.addSource(name, data, size, streamMode) : null;
                    Module1.delete(data);
                    return source;
                }
            }
            if (!System.IO.File.Exists(name))
            {
                this.Print("could not load \"{0}\"", name);
                return null;
            }
            byte[] bytes = System.IO.File.ReadAllBytes(name);
            this.Print("read {0} bytes of \"{1}\" from the file system", bytes.Length, name);
            fixed (byte* file = bytes)
            {
                return this.addSource(name, file, bytes.Length, streamMode);
            }
        }
        private ISoundSource* addSource(string name, byte* data, int size, int streamMode)
        {
            ISoundSource* source = (ISoundSource*)(Module1.@new((uint)(sizeof(ISoundSource))));
            Module1.ConstructRefCounted(&source->RefCounted);
            source->RefCounted.Kind = IRefCounted.Source;
            source->Data = (byte*)(Module1.@new((uint)(size)));
            Buffer.MemoryCopy(data, source->Data, size, size);
            source->Size = size;
            source->StreamMode = streamMode;
            this.Lists.Sources.Add(name, (IntPtr)(source));
            return source;
        }
        private void Print(string format, params object[] args)
        {
            Module1.PrintDebugInfo(this.Options, format, args);
        }
    }
}
