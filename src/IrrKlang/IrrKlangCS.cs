/*
 * Wraps native sound-engine objects in managed classes. Each wrapper holds a raw native pointer
 * and releases it through Module1.Drop, either in Destroy, which first suppresses the finalizer,
 * or in the finalizer itself. ReleaseNative nulls the pointer, so a second release does nothing.
 * ISoundEngine is where the flow starts: its constructor creates the native engine, and its play
 * and add methods copy names into ANSI buffers, call the native engine and wrap any non-null
 * result. ISound and ISoundSource call Module1.Grab on the object they wrap and keep the engine
 * pointer. Stop events and file factories reach managed interfaces through native forwarder blocks
 * allocated with Module1.@new.
 */
using System;
using System.Runtime.InteropServices;

namespace IrrKlang
{
	public partial class ISoundEffectControl
	{
		/// <summary>
		/// Dropped in ReleaseNative and then set to null, and that null check is what keeps a
		/// repeated release from dropping twice.
		/// </summary>
		private unsafe irrklang.ISound* NativeSound;
		private unsafe irrklang.ISoundEngine* NativeEngine;
		/// <summary>
		/// GC.SuppressFinalize comes first, so after an explicit Destroy the finalizer never runs
		/// ReleaseNative again; calling Destroy twice is harmless because the pointer is already
		/// null.
		/// </summary>
		public void Destroy()
		{
			GC.SuppressFinalize(this);
			this.ReleaseNative();
		}
		~ISoundEffectControl()
		{
			this.ReleaseNative();
		}
		private unsafe void ReleaseNative()
		{
			if (this.NativeSound != null)
			{
				Module1.Drop((irrklang.IRefCounted*)this.NativeSound);
				this.NativeSound = null;
			}
		}
	}
	public partial class ISound : IDisposable
	{
		/// <summary>
		/// Forwarder block for stop events, owned by this wrapper and null while no receiver is
		/// set; only setSoundStopEventReceiver creates or frees it.
		/// </summary>
		private unsafe EventForwarder* Forwarder;
		private unsafe irrklang.ISound* NativeSound;
		private unsafe irrklang.ISoundEngine* NativeEngine;
		private ISoundEffectControl Control;
		/// <summary>
		/// The Grab here balances the Drop in ReleaseNative, so this wrapper holds its own count on
		/// the native sound besides whatever the engine holds.
		/// </summary>
		internal unsafe ISound(irrklang.ISound* nativeSound, irrklang.ISoundEngine* nativeEngine)
		{
			this.NativeSound = nativeSound;
			this.NativeEngine = nativeEngine;
			Module1.Grab((irrklang.IRefCounted*)nativeSound);
		}
		~ISound()
		{
			this.ReleaseNative();
		}
		public virtual void Dispose()
		{
			this.Dispose(true);
		}
		/// <summary>
		/// Dispose(true) goes through Destroy, which also suppresses finalization; the false path
		/// only releases the native side.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.Destroy();
			}
			else
			{
				this.ReleaseNative();
			}
		}
		/// <summary>
		/// Registers the receiver with null as its userData.
		/// </summary>
		public void setSoundStopEventReceiver(ISoundStopEventReceiver reciever)
		{
			this.setSoundStopEventReceiver(reciever, null);
		}
		/// <summary>
		/// The receiver hears this ISound and userData when the sound stops. A new receiver
		/// replaces the one set before, and null removes it.
		/// </summary>
		public unsafe void setSoundStopEventReceiver(ISoundStopEventReceiver reciever, object userData)
		{
			// After release there is no native sound to attach to, so the call does nothing,
			// including for a null receiver.
			if (this.NativeSound == null)
			{
				return;
			}
			// The old block is kept aside and freed only after the native sound has been switched
			// to the new one (or to null), so the native side never points at freed memory.
			EventForwarder* previous = this.Forwarder;
			this.Forwarder = null;
			if (reciever != null)
			{
				// Block layout: the native receiver base at offset 0, then slots at byte offsets
				// 4, 8 and 12 holding the managed receiver, this ISound and userData; the destroy
				// calls below use the same offsets.
				EventForwarder* forwarder = (EventForwarder*)Module1.@new((uint)sizeof(EventForwarder));
				Module1.ConstructStopEventReceiver((irrklang.ISoundStopEventReceiver*)forwarder);
				Module1.ConstructReceiverRoot((ReceiverRoot*)((sbyte*)forwarder + 4), reciever);
				Module1.ConstructSoundRoot((SoundRoot*)((sbyte*)forwarder + 8), this);
				Module1.ConstructObjectRoot((ObjectRoot*)((sbyte*)forwarder + 12), userData);
				this.Forwarder = forwarder;
			}
			// A null receiver leaves Forwarder null, so this call also clears the native
			// registration.
			this.NativeSound->setSoundStopEventReceiver((irrklang.ISoundStopEventReceiver*)this.Forwarder, null);
			// Teardown runs in the reverse order of construction: the three slots first, then the
			// receiver base, then the memory.
			if (previous != null)
			{
				Module1.DestroyReceiverRoot((ReceiverRoot*)((sbyte*)previous + 4));
				Module1.DestroySoundRoot((SoundRoot*)((sbyte*)previous + 8));
				Module1.DestroyObjectRoot((ObjectRoot*)((sbyte*)previous + 12));
				Module1.DestroyStopEventReceiver((irrklang.ISoundStopEventReceiver*)previous);
				Module1.delete(previous);
			}
		}
		public void Destroy()
		{
			GC.SuppressFinalize(this);
			this.ReleaseNative();
		}
		private unsafe void ReleaseNative()
		{
			if (this.NativeSound != null)
			{
				// The receiver is detached before the Drop, while NativeSound is still valid; this
				// also frees any forwarder block.
				this.setSoundStopEventReceiver(null, null);
				Module1.Drop((irrklang.IRefCounted*)this.NativeSound);
				this.NativeSound = null;
			}
		}
	}
	/// <summary>
	/// Plain values with no native state; engine methods unpack the fields into native vectors
	/// through Module1.ConstructVector.
	/// </summary>
	public struct Vector3D
	{
		public float X;
		public float Y;
		public float Z;
	}
	public struct AudioFormat
	{
		public int ChannelCount;
		public int FrameCount;
		public int SampleRate;
		public SampleFormat Format;
		/// <summary>
		/// 1 byte for Unsigned8Bit and 2 for every other format; the other sizes below repeat this
		/// rule.
		/// </summary>
		public int SampleSize
		{
			get
			{
				int sampleSize;
				if (this.Format != SampleFormat.Unsigned8Bit)
				{
					sampleSize = 2;
				}
				else
				{
					sampleSize = 1;
				}
				return sampleSize;
			}
		}
		/// <summary>
		/// Bytes in one frame, one sample per channel: stereo Signed16Bit gives 2 × 2 = 4.
		/// </summary>
		public int FrameSize
		{
			get
			{
				int sampleSize;
				if (this.Format != SampleFormat.Unsigned8Bit)
				{
					sampleSize = 2;
				}
				else
				{
					sampleSize = 1;
				}
				return this.ChannelCount * sampleSize;
			}
		}
		/// <summary>
		/// Bytes in the whole buffer: 2 channels, 1000 frames, 16-bit gives 2 × 1000 × 2 = 4000.
		/// </summary>
		public int SampleDataSize
		{
			get
			{
				int sampleSize;
				if (this.Format != SampleFormat.Unsigned8Bit)
				{
					sampleSize = 2;
				}
				else
				{
					sampleSize = 1;
				}
				return this.ChannelCount * this.FrameCount * sampleSize;
			}
		}
		/// <summary>
		/// Stereo 16-bit at 44100 Hz gives 2 × 44100 × 2 = 176400 bytes per second.
		/// </summary>
		public int BytesPerSecond
		{
			get
			{
				int sampleSize;
				if (this.Format != SampleFormat.Unsigned8Bit)
				{
					sampleSize = 2;
				}
				else
				{
					sampleSize = 1;
				}
				return this.ChannelCount * this.SampleRate * sampleSize;
			}
		}
	}
	public partial class ISoundSource : IDisposable
	{
		private unsafe irrklang.ISoundSource* NativeSoundSource;
		private unsafe irrklang.ISoundEngine* NativeEngine;
		internal unsafe ISoundSource(irrklang.ISoundSource* nativeSoundSource, irrklang.ISoundEngine* nativeEngine)
		{
			this.NativeSoundSource = nativeSoundSource;
			this.NativeEngine = nativeEngine;
			// Balanced by the Drop in ReleaseNative.
			Module1.Grab((irrklang.IRefCounted*)nativeSoundSource);
		}
		~ISoundSource()
		{
			this.ReleaseNative();
		}
		public virtual void Dispose()
		{
			this.Dispose(true);
		}
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.Destroy();
			}
			else
			{
				this.ReleaseNative();
			}
		}
		/// <summary>
		/// Hands out the raw pointer without a Grab. It reads null once this wrapper has been
		/// released.
		/// </summary>
		public unsafe irrklang.ISoundSource* getNativeSoundSource()
		{
			return this.NativeSoundSource;
		}
		public void Destroy()
		{
			GC.SuppressFinalize(this);
			this.ReleaseNative();
		}
		private unsafe void ReleaseNative()
		{
			if (this.NativeSoundSource != null)
			{
				Module1.Drop((irrklang.IRefCounted*)this.NativeSoundSource);
				this.NativeSoundSource = null;
			}
		}
	}
	public partial class ISoundEngine
	{
		/// <summary>
		/// Shared with every ISound, ISoundSource and IAudioRecorder built from this engine; those
		/// copies keep the raw pointer.
		/// </summary>
		private unsafe irrklang.ISoundEngine* NativeEngine;
		public ISoundEngine(SoundOutputDriver driver, SoundEngineOptionFlag options, string deviceID)
		{
			this.createSoundEngine(driver, options, deviceID);
		}
		~ISoundEngine()
		{
			this.ReleaseNative();
		}
		/// <summary>
		/// deviceID may be null; a driver or device the native side refuses throws.
		/// </summary>
		private unsafe void createSoundEngine(SoundOutputDriver driver, SoundEngineOptionFlag options, string deviceID)
		{
			// StringToHGlobalAnsi turns a null deviceID into IntPtr.Zero; the buffer is freed
			// right after the call, whatever the result.
			IntPtr device = Marshal.StringToHGlobalAnsi(deviceID);
			this.NativeEngine = Module1.CreateSoundEngine((int)driver, (int)options, (sbyte*)device, null);
			Marshal.FreeHGlobal(device);
			if (this.NativeEngine == null)
			{
				throw new Exception("Could not create the sound engine with driver " + driver + ".");
			}
		}
		/// <summary>
		/// Core 2D overload that every shorter Play2D overload reaches; a null native result
		/// becomes a null return rather than an exception.
		/// </summary>
		public unsafe ISound Play2D(string soundFilename, [MarshalAs(UnmanagedType.U1)] bool playLooped, [MarshalAs(UnmanagedType.U1)] bool startPaused, StreamMode streamMode, [MarshalAs(UnmanagedType.U1)] bool enableSoundEffects)
		{
			IntPtr name = Marshal.StringToHGlobalAnsi(soundFilename);
			irrklang.ISound* sound = this.NativeEngine->play2D((sbyte*)name, playLooped, startPaused, (int)streamMode, enableSoundEffects);
			Marshal.FreeHGlobal(name);
			return (sound != null) ? new ISound(sound, this.NativeEngine) : null;
		}
		/// <summary>
		/// Shorter overloads fill in StreamMode.AutoDetect, no effects, and unlooped and unpaused
		/// play where those arguments are left out.
		/// </summary>
		public ISound Play2D(string soundFilename, [MarshalAs(UnmanagedType.U1)] bool playLooped, [MarshalAs(UnmanagedType.U1)] bool startPaused)
		{
			return this.Play2D(soundFilename, playLooped, startPaused, StreamMode.AutoDetect, false);
		}
		public ISound Play2D(string soundFilename, [MarshalAs(UnmanagedType.U1)] bool playLooped)
		{
			return this.Play2D(soundFilename, playLooped, false, StreamMode.AutoDetect, false);
		}
		public ISound Play2D(string soundFilename)
		{
			return this.Play2D(soundFilename, false, false, StreamMode.AutoDetect, false);
		}
		public ISound Play2D(string soundFilename, [MarshalAs(UnmanagedType.U1)] bool playLooped, [MarshalAs(UnmanagedType.U1)] bool startPaused, StreamMode streamMode)
		{
			return this.Play2D(soundFilename, playLooped, startPaused, streamMode, false);
		}
		public ISound Play3D(string soundFilename, float posX, float posY, float posZ)
		{
			return this.Play3D(soundFilename, posX, posY, posZ, false, false, StreamMode.AutoDetect, false);
		}
		public ISound Play3D(string soundFilename, float posX, float posY, float posZ, [MarshalAs(UnmanagedType.U1)] bool playLooped)
		{
			return this.Play3D(soundFilename, posX, posY, posZ, playLooped, false, StreamMode.AutoDetect, false);
		}
		public ISound Play3D(string soundFilename, float posX, float posY, float posZ, [MarshalAs(UnmanagedType.U1)] bool playLooped, [MarshalAs(UnmanagedType.U1)] bool startPaused)
		{
			return this.Play3D(soundFilename, posX, posY, posZ, playLooped, startPaused, StreamMode.AutoDetect, false);
		}
		public ISound Play3D(string soundFilename, float posX, float posY, float posZ, [MarshalAs(UnmanagedType.U1)] bool playLooped, [MarshalAs(UnmanagedType.U1)] bool startPaused, StreamMode streamMode)
		{
			return this.Play3D(soundFilename, posX, posY, posZ, playLooped, startPaused, streamMode, false);
		}
		/// <summary>
		/// Core 3D overload; the other Play3D overloads reach it with the defaults used by Play2D.
		/// </summary>
		public unsafe ISound Play3D(string soundFilename, float posX, float posY, float posZ, [MarshalAs(UnmanagedType.U1)] bool playLooped, [MarshalAs(UnmanagedType.U1)] bool startPaused, StreamMode streamMode, [MarshalAs(UnmanagedType.U1)] bool enableSoundEffects)
		{
			irrklang.Vector3D position;
			Module1.ConstructVector(&position, posX, posY, posZ);
			IntPtr name = Marshal.StringToHGlobalAnsi(soundFilename);
			irrklang.ISound* sound = this.NativeEngine->play3D((sbyte*)name, position, playLooped, startPaused, (int)streamMode, enableSoundEffects);
			Marshal.FreeHGlobal(name);
			return (sound != null) ? new ISound(sound, this.NativeEngine) : null;
		}
		/// <summary>
		/// Unpacks the managed vector into its three floats and forwards.
		/// </summary>
		public ISound Play3D(string soundFilename, Vector3D position, [MarshalAs(UnmanagedType.U1)] bool playLooped, [MarshalAs(UnmanagedType.U1)] bool startPaused, StreamMode streamMode, [MarshalAs(UnmanagedType.U1)] bool enableSoundEffects)
		{
			return this.Play3D(soundFilename, position.X, position.Y, position.Z, playLooped, startPaused, streamMode, enableSoundEffects);
		}
		public ISound Play3D(string soundFilename, Vector3D position, [MarshalAs(UnmanagedType.U1)] bool playLooped, [MarshalAs(UnmanagedType.U1)] bool startPaused, StreamMode streamMode)
		{
			return this.Play3D(soundFilename, position.X, position.Y, position.Z, playLooped, startPaused, streamMode, false);
		}
		/// <summary>
		/// Builds the four native vectors from twelve floats: position, look direction, velocity
		/// per second and up vector.
		/// </summary>
		public unsafe void SetListenerPosition(float posX, float posY, float posZ, float lookDirX, float lookDirY, float lookDirZ, float velPerSecX, float velPerSecY, float velPerSecZ, float upVectorX, float upVectorY, float upVectorZ)
		{
			irrklang.Vector3D pos;
			irrklang.Vector3D lookdir;
			irrklang.Vector3D velPerSecond;
			irrklang.Vector3D upVector;
			Module1.ConstructVector(&pos, posX, posY, posZ);
			Module1.ConstructVector(&lookdir, lookDirX, lookDirY, lookDirZ);
			Module1.ConstructVector(&velPerSecond, velPerSecX, velPerSecY, velPerSecZ);
			Module1.ConstructVector(&upVector, upVectorX, upVectorY, upVectorZ);
			this.NativeEngine->setListenerPosition(pos, lookdir, velPerSecond, upVector);
		}
		/// <summary>
		/// Short forms pass zero velocity and an up vector of (0, 1, 0).
		/// </summary>
		public void SetListenerPosition(float posX, float posY, float posZ, float lookDirX, float lookDirY, float lookDirZ)
		{
			this.SetListenerPosition(posX, posY, posZ, lookDirX, lookDirY, lookDirZ, 0f, 0f, 0f, 0f, 1f, 0f);
		}
		public void SetListenerPosition(Vector3D pos, Vector3D lookdir)
		{
			this.SetListenerPosition(pos.X, pos.Y, pos.Z, lookdir.X, lookdir.Y, lookdir.Z, 0f, 0f, 0f, 0f, 1f, 0f);
		}
		public void SetListenerPosition(Vector3D pos, Vector3D lookdir, Vector3D velPerSecond, Vector3D upVector)
		{
			this.SetListenerPosition(pos.X, pos.Y, pos.Z, lookdir.X, lookdir.Y, lookdir.Z, velPerSecond.X, velPerSecond.Y, velPerSecond.Z, upVector.X, upVector.Y, upVector.Z);
		}
		/// <summary>
		/// Gives null when the file can't be loaded or a source of that name was added before.
		/// </summary>
		public unsafe ISoundSource AddSoundSourceFromFile(string soundName, StreamMode streamMode, [MarshalAs(UnmanagedType.U1)] bool preload)
		{
			// Same marshal, call, free and wrap steps as Play2D; a null native source gives a null
			// return.
			IntPtr name = Marshal.StringToHGlobalAnsi(soundName);
			irrklang.ISoundSource* source = this.NativeEngine->addSoundSourceFromFile((sbyte*)name, (int)streamMode, preload);
			Marshal.FreeHGlobal(name);
			return (source != null) ? new ISoundSource(source, this.NativeEngine) : null;
		}
		/// <summary>
		/// The bytes are copied; a source of that name added before gives null.
		/// </summary>
		public unsafe ISoundSource AddSoundSourceFromMemory(byte[] soundData, string soundName)
		{
			IntPtr name = Marshal.StringToHGlobalAnsi(soundName);
			irrklang.ISoundSource* source;
			// The array is pinned only for the native call.
			fixed (byte* data = soundData)
			{
				source = this.NativeEngine->addSoundSourceFromMemory(data, soundData.Length, (sbyte*)name, true);
			}
			Marshal.FreeHGlobal(name);
			return (source != null) ? new ISoundSource(source, this.NativeEngine) : null;
		}
		public ISoundSource AddSoundSourceFromFile(string soundName)
		{
			return this.AddSoundSourceFromFile(soundName, StreamMode.AutoDetect, false);
		}
		public ISoundSource AddSoundSourceFromFile(string soundName, StreamMode streamMode)
		{
			return this.AddSoundSourceFromFile(soundName, streamMode, false);
		}
		/// <summary>
		/// A null stream or name, or an unreadable stream, gives null. Otherwise the whole stream,
		/// sized from stream.Length, is read into memory and passed to AddSoundSourceFromMemory.
		/// </summary>
		public ISoundSource AddSoundSourceFromIOStream(System.IO.Stream stream, string soundName)
		{
			if (stream != null && soundName != null)
			{
				if (!stream.CanRead)
				{
					return null;
				}
				byte[] array = new byte[(int)stream.Length];
				int offset = 0;
				// Read may return fewer bytes than asked, so the loop goes on until the array is
				// full or Read returns 0 or less.
				while (offset < array.Length)
				{
					int read = stream.Read(array, offset, array.Length - offset);
					if (read <= 0)
					{
						break;
					}
					offset += read;
				}
				return this.AddSoundSourceFromMemory(array, soundName);
			}
			return null;
		}
		/// <summary>
		/// Defaults addIfNotFound to true.
		/// </summary>
		public ISoundSource GetSoundSource(string soundName)
		{
			return this.GetSoundSource(soundName, true);
		}
		public unsafe ISoundSource GetSoundSource(string soundName, [MarshalAs(UnmanagedType.U1)] bool addIfNotFound)
		{
			IntPtr name = Marshal.StringToHGlobalAnsi(soundName);
			irrklang.ISoundSource* source = this.NativeEngine->getSoundSource((sbyte*)name, addIfNotFound);
			Marshal.FreeHGlobal(name);
			return (source != null) ? new ISoundSource(source, this.NativeEngine) : null;
		}
		/// <summary>
		/// The engine then opens sound files through fileFactory first, newest factory first; a
		/// null stream from openFile falls back to the file system. The engine keeps the factory
		/// until it is released.
		/// </summary>
		public unsafe void AddFileFactory(IFileFactory fileFactory)
		{
			// Block layout: the native factory base at offset 0 and the managed factory slot at
			// byte offset 8; this wrapper keeps no pointer to the block.
			FileFactoryForwarder* forwarder = (FileFactoryForwarder*)Module1.@new((uint)sizeof(FileFactoryForwarder));
			Module1.InitFileFactory((irrklang.IFileFactory*)forwarder, 1);
			Module1.ConstructFileFactoryRoot((FileFactoryRoot*)((sbyte*)forwarder + 8), fileFactory);
			this.NativeEngine->addFileFactory((irrklang.IFileFactory*)forwarder);
		}
		/// <summary>
		/// Lets IAudioRecorder reach the native engine.
		/// </summary>
		public unsafe irrklang.ISoundEngine* internalGetNativeEngine()
		{
			return this.NativeEngine;
		}
		private static void staticinit()
		{
		}
		public void Destroy()
		{
			GC.SuppressFinalize(this);
			this.ReleaseNative();
		}
		private unsafe void ReleaseNative()
		{
			if (this.NativeEngine != null)
			{
				Module1.Drop((irrklang.IRefCounted*)this.NativeEngine);
				this.NativeEngine = null;
			}
		}
	}
	public partial class IAudioRecorder
	{
		/// <summary>
		/// Dropped in ReleaseNative; the engine pointer beside it is a borrowed copy and is never
		/// dropped here.
		/// </summary>
		private unsafe irrklang.IAudioRecorder* NativeRecorder;
		private unsafe irrklang.ISoundEngine* NativeEngine;
		/// <summary>
		/// The shorter constructors pass a null deviceID and, when no driver is given, AutoDetect.
		/// </summary>
		public IAudioRecorder(ISoundEngine engine, SoundOutputDriver driver, string deviceID)
		{
			this.createAudioRecorder(engine, driver, deviceID);
		}
		public IAudioRecorder(ISoundEngine engine, SoundOutputDriver driver)
		{
			this.createAudioRecorder(engine, driver, null);
		}
		public IAudioRecorder(ISoundEngine engine)
		{
			this.createAudioRecorder(engine, SoundOutputDriver.AutoDetect, null);
		}
		~IAudioRecorder()
		{
			this.ReleaseNative();
		}
		private unsafe void createAudioRecorder(ISoundEngine engine, SoundOutputDriver driver, string deviceID)
		{
			// Copies the engine's pointer without a Grab, so this recorder adds no count to the
			// engine.
			this.NativeEngine = engine.internalGetNativeEngine();
			IntPtr device = Marshal.StringToHGlobalAnsi(deviceID);
			this.NativeRecorder = Module1.CreateAudioRecorder(this.NativeEngine, (int)driver, (sbyte*)device, null);
			Marshal.FreeHGlobal(device);
			// Same handling as engine creation: a null native result throws.
			if (this.NativeRecorder == null)
			{
				throw new Exception("Could not create the audio recorder with driver " + driver + ".");
			}
		}
		public void Destroy()
		{
			GC.SuppressFinalize(this);
			this.ReleaseNative();
		}
		private unsafe void ReleaseNative()
		{
			if (this.NativeRecorder != null)
			{
				Module1.Drop((irrklang.IRefCounted*)this.NativeRecorder);
				this.NativeRecorder = null;
			}
		}
	}
}
namespace IrrKlang
{
	public partial class ISoundDeviceList
	{
		/// <summary>
		/// Released with the same Drop-then-null pattern as the other wrappers.
		/// </summary>
		private unsafe irrklang.ISoundDeviceList* NativeList;
		~ISoundDeviceList()
		{
			this.ReleaseNative();
		}
		public void Destroy()
		{
			GC.SuppressFinalize(this);
			this.ReleaseNative();
		}
		private unsafe void ReleaseNative()
		{
			if (this.NativeList != null)
			{
				Module1.Drop((irrklang.IRefCounted*)this.NativeList);
				this.NativeList = null;
			}
		}
	}
	public interface IFileFactory
	{
		System.IO.Stream openFile(string filename);
	}
	/// <summary>
	/// Called with the ISound and userData stored in the forwarder block when they were registered.
	/// </summary>
	public interface ISoundStopEventReceiver
	{
		void OnSoundStopped(ISound sound, StopEventCause reason, object userData);
	}
	/// <summary>
	/// AudioFormat sizes Unsigned8Bit at 1 byte per sample and any other value at 2.
	/// </summary>
	public enum SampleFormat : int
	{
		Signed16Bit = 1,
		Unsigned8Bit = 0
	}
	public enum SoundDeviceListType : int
	{
		RecordingDevice = 1,
		PlaybackDevice = 0
	}
	public enum SoundEngineOptionFlag : int
	{
		/// <summary>
		/// 61 is MultiThreaded | LoadPlugins | Use3DBuffers | PrintDebugInfoIntoDebugger |
		/// PrintDebugInfoToStdOut (1 + 4 + 8 + 16 + 32); the values are distinct powers of two, so
		/// they combine with |.
		/// </summary>
		DefaultOptions = 61,
		LinearRolloff = 64,
		PrintDebugInfoToStdOut = 32,
		PrintDebugInfoIntoDebugger = 16,
		Use3DBuffers = 8,
		LoadPlugins = 4,
		MuteIfNotFocused = 2,
		MultiThreaded = 1
	}
	public enum SoundOutputDriver : int
	{
		/// <summary>
		/// Cast to int and passed unchanged to CreateSoundEngine and CreateAudioRecorder.
		/// </summary>
		NullDriver = 6,
		CoreAudio = 5,
		ALSA = 4,
		WinMM = 3,
		DirectSound = 2,
		DirectSound8 = 1,
		AutoDetect = 0
	}
	public enum StopEventCause : int
	{
		SoundStoppedBySourceRemoval = 2,
		SoundStoppedByUser = 1,
		SoundFinishedPlaying = 0
	}
	public enum StreamMode : int
	{
		/// <summary>
		/// Cast to int for the native calls; AutoDetect is the default in every overload that
		/// leaves the mode out.
		/// </summary>
		NoStreaming = 2,
		Streaming = 1,
		AutoDetect = 0
	}
}
