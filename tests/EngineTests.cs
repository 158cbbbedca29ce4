/*
 * Checks the wrapper against the native engine stub by reaching into its structs. Each test gets a
 * fresh null-driver engine and a temporary file holding five known bytes, and Dispose removes
 * both. LastSound and Data read the stub's sound list and a source's stored bytes, so assertions
 * can see flags, positions and data that the wrapper does not return. Parallel runs are off for
 * the whole assembly, so test classes run one after another.
 */
using System;
using System.IO;
using IrrKlang;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public unsafe class EngineTests : IDisposable
{
	private readonly string file = Path.GetTempFileName();
	private readonly byte[] bytes = { 1, 2, 3, 4, 5 };
	private readonly ISoundEngine engine = new ISoundEngine(SoundOutputDriver.NullDriver, SoundEngineOptionFlag.MultiThreaded, null);

	public EngineTests()
	{
		File.WriteAllBytes(this.file, this.bytes);
	}

	public void Dispose()
	{
		this.engine.Destroy();
		File.Delete(this.file);
	}

	// The native sound that the engine played last.
	internal static irrklang.ISound* LastSound(ISoundEngine engine)
	{
		// Relies on the stub appending each played sound to this list; with no sound played yet,
		// the index is -1 and the list access throws.
		System.Collections.Generic.List<IntPtr> sounds = engine.internalGetNativeEngine()->Lists.Sounds;
		return (irrklang.ISound*)sounds[sounds.Count - 1];
	}

	private static byte[] Data(ISoundSource source)
	{
		irrklang.ISoundSource* native = source.getNativeSoundSource();
		byte[] data = new byte[native->Size];
		for (int i = 0; i < data.Length; i++)
		{
			data[i] = native->Data[i];
		}
		return data;
	}

	[Fact]
	public void EngineIsMadeForDriversOfThisSystemAndRefusesOthers()
	{
		Assert.True(this.engine.internalGetNativeEngine() != null);
		// DirectSound is not a driver the stub accepts, so the native create gives null; Throws
		// checks the exact type, so the wrapper must throw plain Exception.
		Assert.Throws<Exception>(() => new ISoundEngine(SoundOutputDriver.DirectSound, SoundEngineOptionFlag.DefaultOptions, null));
	}

	[Fact]
	public void Play2DGivesASoundOrNullForAFileThatCannotBeLoaded()
	{
		Assert.NotNull(this.engine.Play2D(this.file, true, true));
		irrklang.ISound* sound = LastSound(this.engine);
		Assert.True(sound->Looped && sound->Paused && !sound->Is3D);
		// A name that no factory serves and no file has loads no source, so no sound is made.
		Assert.Null(this.engine.Play2D(this.file + ".missing"));
	}

	[Fact]
	public void Play3DPlaysAtThePositionGiven()
	{
		Assert.NotNull(this.engine.Play3D(this.file, 1f, 2f, 3f));
		irrklang.ISound* floats = LastSound(this.engine);
		Assert.NotNull(this.engine.Play3D(this.file, new Vector3D { X = 4f, Y = 5f, Z = 6f }, true, false, StreamMode.AutoDetect));
		irrklang.ISound* vector = LastSound(this.engine);
		Assert.Equal(new[] { 1f, 2f, 3f }, new[] { floats->Position.X, floats->Position.Y, floats->Position.Z });
		Assert.Equal(new[] { 4f, 5f, 6f }, new[] { vector->Position.X, vector->Position.Y, vector->Position.Z });
		Assert.True(floats->Is3D && vector->Is3D && vector->Looped);
	}

	[Fact]
	public void SetListenerPositionSetsTheFourVectorsWithDefaultVelocityAndUp()
	{
		irrklang.ISoundEngine* native = this.engine.internalGetNativeEngine();
		this.engine.SetListenerPosition(new Vector3D { X = 1f }, new Vector3D { Y = 1f }, new Vector3D { Z = 3f }, new Vector3D { X = -1f });
		Assert.Equal(new[] { 1f, 1f, 3f, -1f }, new[] { native->ListenerPosition.X, native->ListenerLookDirection.Y, native->ListenerVelocity.Z, native->ListenerUpVector.X });
		// The six-float form resets velocity and up: velocity Z goes from 3 to 0 and up Y from 0
		// to 1, while the look direction becomes (0, 0, 1).
		this.engine.SetListenerPosition(7f, 8f, 9f, 0f, 0f, 1f);
		Assert.Equal(new[] { 7f, 8f, 9f, 1f, 0f, 1f }, new[] { native->ListenerPosition.X, native->ListenerPosition.Y, native->ListenerPosition.Z, native->ListenerLookDirection.Z, native->ListenerVelocity.Z, native->ListenerUpVector.Y });
	}

	[Fact]
	public void SourcesFromAFileAreKeptByNameOnce()
	{
		ISoundSource source = this.engine.AddSoundSourceFromFile(this.file);
		Assert.Equal(this.bytes, Data(source));
		// The name is already kept, so a second add gives null even with another stream mode.
		Assert.Null(this.engine.AddSoundSourceFromFile(this.file, StreamMode.NoStreaming));
		Assert.True(this.engine.GetSoundSource(this.file).getNativeSoundSource() == source.getNativeSoundSource());
		Assert.Null(this.engine.GetSoundSource(this.file + ".missing"));
		// Without addIfNotFound the lookup never tries to load.
		Assert.Null(this.engine.GetSoundSource("never-added", false));
	}

	[Fact]
	public void GetSoundSourceAddsAnExistingFileWhenAbsent()
	{
		Assert.Equal(this.bytes, Data(this.engine.GetSoundSource(this.file)));
	}

	[Fact]
	public void StreamBytesArePlayedByTheirName()
	{
		ISoundSource source = this.engine.AddSoundSourceFromIOStream(new MemoryStream(new byte[] { 9, 8, 7 }), "from-stream");
		Assert.Equal(new byte[] { 9, 8, 7 }, Data(source));
		Assert.NotNull(this.engine.Play2D("from-stream"));
		// The name is taken, so these other bytes are not added.
		Assert.Null(this.engine.AddSoundSourceFromIOStream(new MemoryStream(this.bytes), "from-stream"));
	}

	[Fact]
	public void NullOrUnreadableStreamGivesNull()
	{
		MemoryStream closed = new MemoryStream(this.bytes);
		closed.Dispose();
		Assert.Null(this.engine.AddSoundSourceFromIOStream(null, "a"));
		Assert.Null(this.engine.AddSoundSourceFromIOStream(closed, "b"));
	}

	[Fact]
	public void AudioFormatSizes()
	{
		AudioFormat stereo = new AudioFormat { ChannelCount = 2, FrameCount = 44100, SampleRate = 44100, Format = SampleFormat.Signed16Bit };
		AudioFormat mono = new AudioFormat { ChannelCount = 1, FrameCount = 100, SampleRate = 8000, Format = SampleFormat.Unsigned8Bit };
		// Sizes multiply out: 16-bit gives 2 bytes a sample, 2 channels make a 4-byte frame, and 4
		// times 44100 frames, or 44100 frames a second, gives 176400; 8-bit mono is 1 byte a
		// frame, so 100 frames make 100 bytes and 8000 Hz makes 8000 bytes a second.
		Assert.Equal(new[] { 2, 4, 176400, 176400 }, new[] { stereo.SampleSize, stereo.FrameSize, stereo.SampleDataSize, stereo.BytesPerSecond });
		Assert.Equal(new[] { 1, 1, 100, 8000 }, new[] { mono.SampleSize, mono.FrameSize, mono.SampleDataSize, mono.BytesPerSecond });
	}
}
