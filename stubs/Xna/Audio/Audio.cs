// Stand-in for the XNA Framework's audio (Microsoft.Xna.Framework.Audio: AudioEngine, WaveBank,
// SoundBank, Cue), which no registry serves and whose sound banks this project lacks. It is a
// device that reads no file: Cue.Play and Cue.Stop print "cue <name> play|stop" and IsPlaying
// follows them.
using System;

namespace Microsoft.Xna.Framework.Audio
{
    public class AudioEngine
    {
        public AudioEngine(string settingsFile)
        {
        }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
        }
    }

    public class SoundBank
    {
        public SoundBank(AudioEngine audioEngine, string filename)
        {
        }

        public Cue GetCue(string name)
        {
            return new Cue(name);
        }
    }

    public enum AudioStopOptions
    {
        AsAuthored,
        Immediate,
    }

    public class Cue
    {
        string _name;
        bool _isPlaying;

        internal Cue(string name)
        {
            _name = name;
        }

        public bool IsPlaying
        {
            get { return _isPlaying; }
        }

        public void Play()
        {
            _isPlaying = true;
            Console.WriteLine("cue " + _name + " play");
        }

        public void Stop(AudioStopOptions options)
        {
            _isPlaying = false;
            Console.WriteLine("cue " + _name + " stop");
        }
    }
}
