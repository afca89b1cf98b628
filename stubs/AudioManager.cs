// Stand-in for the sound manager (not the real one): there is no sound device here, so the track and
// its volume are written to standard output.
using System;

public static class AudioManager
{
    public static void PlayMusic(string name, float volume)
    {
        Console.WriteLine("Music: " + name + " at volume " + volume);
    }
}
