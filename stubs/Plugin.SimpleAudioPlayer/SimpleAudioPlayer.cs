// Stands in for Plugin.SimpleAudioPlayer: plays a sound file from the app's assets. There is no
// speaker here, so each sound played is written to the console.
using System;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer
    {
        void Load(string fileName);

        void Play();
    }

    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer Current { get; } = new SimpleAudioPlayerImplementation();
    }

    class SimpleAudioPlayerImplementation : ISimpleAudioPlayer
    {
        string loaded;

        public void Load(string fileName)
        {
            loaded = fileName;
        }

        public void Play()
        {
            if (loaded != null)
            {
                Console.WriteLine("[sound: " + loaded + "]");
            }
        }
    }
}
