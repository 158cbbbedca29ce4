/*
 * Tests when native objects are released and when stop receivers are told. The temporary file is
 * empty, which is enough for the stub engine to load and play. Each test destroys its own engine,
 * so Dispose only deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IrrKlang;
using Xunit;

public class Receiver : ISoundStopEventReceiver
{
	public readonly List<Tuple<ISound, StopEventCause, object>> Heard = new List<Tuple<ISound, StopEventCause, object>>();
	public void OnSoundStopped(ISound sound, StopEventCause reason, object userData)
	{
		this.Heard.Add(Tuple.Create(sound, reason, userData));
	}
}

public unsafe class LifetimeTests : IDisposable
{
	private readonly string file = Path.GetTempFileName();
	private readonly ISoundEngine engine = new ISoundEngine(SoundOutputDriver.AutoDetect, SoundEngineOptionFlag.MultiThreaded, null);
	private readonly Receiver receiver = new Receiver();

	public void Dispose()
	{
		File.Delete(this.file);
	}

	[Fact]
	public void ReleasingTheEngineTellsTheReceiverOnceWithTheSameSoundAndUserData()
	{
		ISound sound = this.engine.Play2D(this.file);
		sound.setSoundStopEventReceiver(this.receiver, "user data");
		this.engine.Destroy();
		// The second Destroy must do nothing; the receiver hears one stop, with the very wrapper
		// sound and user data it was given.
		this.engine.Destroy();
		Assert.Equal(new[] { Tuple.Create(sound, StopEventCause.SoundStoppedByUser, (object)"user data") }, this.receiver.Heard);
	}

	[Fact]
	public void AReplacedRemovedOrDisposedReceiverHearsNothing()
	{
		Receiver second = new Receiver();
		ISound replaced = this.engine.Play2D(this.file);
		ISound removed = this.engine.Play2D(this.file);
		ISound disposed = this.engine.Play2D(this.file);
		replaced.setSoundStopEventReceiver(this.receiver);
		replaced.setSoundStopEventReceiver(second, 2);
		removed.setSoundStopEventReceiver(this.receiver);
		removed.setSoundStopEventReceiver(null);
		disposed.setSoundStopEventReceiver(this.receiver);
		disposed.Dispose();
		this.engine.Destroy();
		Assert.Empty(this.receiver.Heard);
		// Only the receiver set last hears a stop; clearing it or disposing the sound leaves
		// nothing to tell.
		Assert.Equal(new[] { Tuple.Create(replaced, StopEventCause.SoundStoppedByUser, (object)2) }, second.Heard);
	}

	[Fact]
	public void ARecorderKeepsItsEngineAliveUntilItIsReleased()
	{
		this.engine.Play2D(this.file).setSoundStopEventReceiver(this.receiver);
		IAudioRecorder recorder = new IAudioRecorder(this.engine, SoundOutputDriver.ALSA, "hw:0");
		Assert.Throws<Exception>(() => new IAudioRecorder(this.engine, SoundOutputDriver.WinMM));
		// The recorder's reference keeps the native engine alive, so this Destroy stops nothing.
		// The recorder's first Destroy lets the engine go and its sound stop, and the second does
		// nothing.
		this.engine.Destroy();
		Assert.Empty(this.receiver.Heard);
		recorder.Destroy();
		recorder.Destroy();
		Assert.Single(this.receiver.Heard);
	}

	[Fact]
	public void DestroyAndDisposeReleaseTheNativeObjectOnce()
	{
		ISound sound = this.engine.Play2D(this.file);
		ISoundSource source = this.engine.GetSoundSource(this.file);
		irrklang.ISound* nativeSound = EngineTests.LastSound(this.engine);
		irrklang.ISoundSource* nativeSource = source.getNativeSoundSource();
		// The sound is held by the engine's list and the wrapper; the source by the engine, the
		// sound and the wrapper. Calling both Destroy and Dispose drops each only once, 2 to 1 and
		// 3 to 2.
		Assert.Equal(new[] { 2, 3 }, new[] { nativeSound->RefCounted.ReferenceCounter, nativeSource->RefCounted.ReferenceCounter });
		sound.Destroy();
		sound.Dispose();
		source.Dispose();
		source.Destroy();
		Assert.Equal(new[] { 1, 2 }, new[] { nativeSound->RefCounted.ReferenceCounter, nativeSource->RefCounted.ReferenceCounter });
		this.engine.Destroy();
	}
}
