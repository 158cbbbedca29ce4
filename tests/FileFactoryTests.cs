/*
 * Tests how the engine resolves names through file factories. Factory records each name it is
 * asked for and answers with the stream its Open delegate picks, null by default. The two stream
 * types fail on seeking and on reading. SourceSize reads the stored byte count of a named source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IrrKlang;
using Xunit;

public class FileFactoryTests : IDisposable
{
	private class Factory : IFileFactory
	{
		public readonly List<string> Opened = new List<string>();
		public Func<string, Stream> Open = name => null;
		public Stream openFile(string filename)
		{
			this.Opened.Add(filename);
			return this.Open(filename);
		}
	}

	private class NonSeekableStream : MemoryStream
	{
		public NonSeekableStream(byte[] data) : base(data)
		{
		}
		public override bool CanSeek => false;
	}

	private class ThrowingStream : MemoryStream
	{
		public ThrowingStream(byte[] data) : base(data)
		{
		}
		public override int Read(byte[] buffer, int offset, int count)
		{
			throw new IOException("read failed");
		}
	}

	private readonly string file = Path.GetTempFileName();
	private readonly ISoundEngine engine = new ISoundEngine(SoundOutputDriver.AutoDetect, SoundEngineOptionFlag.MultiThreaded, null);

	public void Dispose()
	{
		this.engine.Destroy();
		File.Delete(this.file);
	}

	private unsafe int SourceSize(string name)
	{
		return this.engine.GetSoundSource(name, false).getNativeSoundSource()->Size;
	}

	[Fact]
	public void TheNewestFactoryServesANameThatNoFileHas()
	{
		Factory older = new Factory { Open = name => new MemoryStream(new byte[3]) };
		Factory newer = new Factory { Open = name => new MemoryStream(new byte[7]) };
		this.engine.AddFileFactory(older);
		this.engine.AddFileFactory(newer);
		Assert.NotNull(this.engine.Play2D("only-in-factory.wav"));
		// Factories are tried newest first and the first stream wins, so the older one is never
		// asked.
		Assert.Equal(new[] { "only-in-factory.wav" }, newer.Opened);
		Assert.Empty(older.Opened);
		Assert.Equal(7, this.SourceSize("only-in-factory.wav"));
	}

	[Fact]
	public void ANullStreamFallsBackToTheFileAndABadStreamGivesNull()
	{
		File.WriteAllBytes(this.file, new byte[5]);
		Factory factory = new Factory();
		this.engine.AddFileFactory(factory);
		// The factory's null sends the name on to the file system, which holds five bytes.
		Assert.NotNull(this.engine.Play2D(this.file));
		Assert.Equal(5, this.SourceSize(this.file));
		factory.Open = name => new NonSeekableStream(new byte[4]);
		// A stream that can't seek or that throws on read gives no source, and so no sound.
		Assert.Null(this.engine.Play2D("non-seekable.wav"));
		factory.Open = name => new ThrowingStream(new byte[4]);
		Assert.Null(this.engine.Play2D("throwing.wav"));
	}
}
