/*
 * Builds one engine with the default driver and options, then adds and plays the sound file named
 * by the only argument in each way the library offers. A stop receiver is fitted to one 2D sound,
 * and a memory file factory serves a name that no file has. A recorder is made and destroyed
 * before the engine, so destroying the engine is what ends the sound.
 */
using System;
using System.IO;
using IrrKlang;

// Calls the library on one sound file and prints what each call returned; the engine's own lines
// come from its PrintDebugInfoToStdOut option.
class StopReceiver : ISoundStopEventReceiver
{
    public void OnSoundStopped(ISound sound, StopEventCause reason, object userData)
    {
        Console.WriteLine("receiver heard: " + reason + ", user data \"" + userData + "\"");
    }
}

class MemoryFileFactory : IFileFactory
{
    private readonly byte[] data;
    public MemoryFileFactory(byte[] data)
    {
        this.data = data;
    }
    /// <summary>
    /// Serves the file's bytes under one fixed name only; a null for any other name lets the engine
    /// look further, so Play2D of the real file still reads it from disk.
    /// </summary>
    public Stream openFile(string filename)
    {
        return filename == "only-in-factory.wav" ? new MemoryStream(this.data) : null;
    }
}

static class Program
{
    static void Show(string call, object result)
    {
        Console.WriteLine(call + " -> " + (result == null ? "null" : result.GetType().Name));
    }

    static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.WriteLine("usage: Example <sound file>");
            return 1;
        }
        string file = args[0];
        ISoundEngine engine = new ISoundEngine(SoundOutputDriver.AutoDetect, SoundEngineOptionFlag.DefaultOptions, null);
        Show("AddSoundSourceFromFile", engine.AddSoundSourceFromFile(file));
        // The engine keeps one source per name, so adding the same file again gives null.
        Show("AddSoundSourceFromFile, same name", engine.AddSoundSourceFromFile(file));
        Show("GetSoundSource", engine.GetSoundSource(file));
        using (FileStream stream = File.OpenRead(file))
        {
            Show("AddSoundSourceFromIOStream", engine.AddSoundSourceFromIOStream(stream, "from-stream"));
        }
        Show("Play2D(\"from-stream\")", engine.Play2D("from-stream"));
        ISound sound = engine.Play2D(file);
        Show("Play2D", sound);
        sound.setSoundStopEventReceiver(new StopReceiver(), "my data");
        Show("Play3D, floats", engine.Play3D(file, 1f, 2f, 3f));
        Show("Play3D, Vector3D", engine.Play3D(file, new Vector3D { X = 4f, Y = 5f, Z = 6f }, false, false, StreamMode.AutoDetect));
        engine.SetListenerPosition(new Vector3D { X = 1f }, new Vector3D { Z = 1f }, new Vector3D { X = 2f }, new Vector3D { Y = 1f });
        Show("Play2D, missing file", engine.Play2D("no-such-file.wav"));
        engine.AddFileFactory(new MemoryFileFactory(File.ReadAllBytes(file)));
        Show("Play2D through the file factory", engine.Play2D("only-in-factory.wav"));
        IAudioRecorder recorder = new IAudioRecorder(engine);
        Show("new IAudioRecorder", recorder);
        // The recorder holds a reference on the engine; destroying it first lets the engine's
        // Destroy free it, which stops the sounds and makes the receiver print.
        recorder.Destroy();
        Console.WriteLine("destroying the engine");
        engine.Destroy();
        return 0;
    }
}
