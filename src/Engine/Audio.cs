using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;

namespace Dortatra.Engine
{
    /// <summary>
    /// Plays sounds from content/sfx and loops one music track from content/music, each a .wav
    /// file loaded once by name.
    /// </summary>
    public static class Audio
    {
        static Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect>();
        static SoundEffectInstance music;

        static SoundEffect Load(string folder, string name)
        {
            string key = folder + "/" + name;
            SoundEffect effect;
            if (!sounds.TryGetValue(key, out effect))
            {
                effect = SoundEffect.FromFile(StorageContainer.TitleLocation + "/content/" + key + ".wav");
                sounds.Add(key, effect);
            }
            return effect;
        }

        public static void PlaySound(string name)
        {
            PlaySound(name, 1.0f);
        }

        /// <summary>
        /// Volume runs from 0 (silent) to 1 (full).
        /// </summary>
        public static void PlaySound(string name, float volume)
        {
            Load("sfx", name).Play(volume, 0.0f, 0.0f);
        }

        /// <summary>
        /// Stops the music that played before and loops the named track.
        /// </summary>
        public static void PlayMusic(string name)
        {
            StopMusic();
            music = Load("music", name).CreateInstance();
            music.IsLooped = true;
            music.Play();
        }

        public static void StopMusic()
        {
            if (music != null)
            {
                music.Stop();
                music.Dispose();
                music = null;
            }
        }
    }
}
