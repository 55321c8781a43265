using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;

namespace VelbeTo
{
    /// <summary>
    /// Screen that owns every loaded sound. It plays one-shot effects, random grunts and splats,
    /// and a looping random music track, and it disposes of instances once they stop.
    /// </summary>
    public class GameAudio : GameScreen
    {
        #region Declarations
        SoundEffectInstance musicEffect = null;

        bool newsong = false;

        Dictionary<string, SoundEffect> soundEffects = new Dictionary<string, SoundEffect>();

        List<SoundEffect> grunts = new List<SoundEffect>();
        List<SoundEffect> splats = new List<SoundEffect>();
        List<SoundEffect> music = new List<SoundEffect>();

        //Active Sound effects current being played
        List<SoundEffectInstance> activeSoundEffects = new List<SoundEffectInstance>();
        #endregion

        #region Public Methods

        /// <summary>
        /// Constructs the Game Audio
        /// </summary>
        public GameAudio()
            : base()
        {
        }

        /// <summary>
        /// Loads the sound effects
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            LoadKey("Ak47Shot");
            LoadKey("M16");
            LoadKey("Mac10");
            LoadKey("MachineGunShot");
            LoadKey("SwordWhoosh");
            LoadKey("PistolShot");
            LoadKey("GunBoltclose");
            LoadKey("GunDryfire");
            LoadKey("Success");
            LoadKey("Lose");
            LoadKey("Rifle");
            LoadKey("GunLoading");
            LoadKey("Transition");
            LoadKey("Death");
            LoadKey("Orchestral");

            //grunts
            for (int i = 1; i < 8; i++)
            {
                grunts.Add(Content.Load<SoundEffect>("gameAudioFiles/soundeffects/Grunts/grunt" + i));
            }

            //splats
            for (int i = 0; i < 4; i++)
            {
                splats.Add(Content.Load<SoundEffect>("gameAudioFiles/soundeffects/Splats/splat" + i));
            }

            //music
            for (int i = 0; i < 9; i++)
            {
                music.Add(Content.Load<SoundEffect>("gameAudioFiles/Music/music" + i));
            }

            // The same handler method is attached here and detached in UnloadContent. Delegates to
            // the same method on the same instance compare equal, so the removal works.
            MediaPlayer.ActiveSongChanged += new EventHandler<EventArgs>(MediaPlayer_ActiveSongChanged);
        }

        /// <summary>
        /// Load Key: Loads a single sound effect under the given key
        /// </summary>
        /// <param name="key"></param>
        private void LoadKey(string key)
        {
            // Each key can be loaded only once. Dictionary.Add throws on a duplicate key.
            soundEffects.Add(key, Content.Load<SoundEffect>("gameAudioFiles/soundeffects//" + key));
        }

        /// <summary>
        /// UnloadContent: Unloads the Sound effects from the memory
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();

            foreach (SoundEffect effect in soundEffects.Values)
            {
                effect.Dispose();
            }

            foreach (SoundEffect musicSong in music)
            {
                musicSong.Dispose();
            }
            MediaPlayer.ActiveSongChanged -= new EventHandler<EventArgs>(MediaPlayer_ActiveSongChanged);
        }

        /// <summary>
        /// Update: Current songs being played are then Updated in the Game Audio
        /// </summary>
        /// <param name="gametime"></param>
        public override void Update(GameTime gametime)
        {
            base.Update(gametime);

           if (musicEffect != null)
            {
                if (musicEffect.State == SoundState.Playing)
                {
                    musicEffect.Volume = ScreenManager.MusicVolume / 100.0f;
                }
                else if (musicEffect.State == SoundState.Stopped)
                {
                    // When a track ends, a new random one is started. Music therefore plays only
                    // after something first calls PlaySound("Song").
                    PlaySound("Song");
                }
            }

            //disposes of sound effects that have been already played
            for (int i = activeSoundEffects.Count - 1; i >= 0; --i)
            {
                if (activeSoundEffects[i].State == SoundState.Stopped)
                {
                    activeSoundEffects[i].Dispose();
                    activeSoundEffects.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// ClearAudio: Clears the current active sound effects when requested as well as music
        /// </summary>
        public void ClearAudio()
        {
            for (int i = 0; i < activeSoundEffects.Count; ++i)
            {
                activeSoundEffects[i].Dispose();
            }

            activeSoundEffects.Clear();

            // Music is stopped, disposed and dropped, so Update starts no new track until
            // PlaySound("Song") is called again.
            if (musicEffect != null && !musicEffect.IsDisposed)
            {
                musicEffect.Stop();
                musicEffect.Dispose();
            }
            musicEffect = null;
        }

        /// <summary>
        /// MediaPlayer_ActiveSongChanged: Resets the new song flag
        /// </summary>
        private void MediaPlayer_ActiveSongChanged(object sender, EventArgs e)
        {
            newsong = false;
        }

        /// <summary>
        /// PlaySound: Plays a specific sound effect for a certain event in a game or music
        /// </summary>
        /// <param name="name"></param>
        public void PlaySound(string name)
        {
            SoundEffectInstance effect;

            if (name == "Grunt")
            {
                // Random.Next(count) returns 0..count−1, so any loaded grunt can be chosen. This
                // throws if the list is empty, which happens before LoadContent.
                effect = grunts[RandomHelper.Random.Next(grunts.Count)].CreateInstance();
            }
            else if (name == "Splat")
            {
                effect = splats[RandomHelper.Random.Next(splats.Count)].CreateInstance();
            }
            else if (name == "Song")
            {
                // Music is tracked separately from activeSoundEffects, so the per-frame cleanup
                // never disposes it. The previous track is disposed here as it is replaced.
                effect = music[RandomHelper.Random.Next(music.Count)].CreateInstance();
                effect.Play();
                effect.Volume = ScreenManager.MusicVolume / 100.0f;

                if (musicEffect != null)
                {
                    if (!musicEffect.IsDisposed)
                    {
                        musicEffect.Dispose();
                    }
                }

                musicEffect = effect;

                return;
            }
            else
            {
                // An unknown name throws KeyNotFoundException, because only keys loaded in
                // LoadContent exist.
                effect = soundEffects[name].CreateInstance();
            }

            effect.Play();
            effect.Volume = ScreenManager.SoundEffectsVolume / 100.0f;
            // Kept so that Update can dispose of the instance once it stops, and ClearAudio can
            // dispose of it early.
            activeSoundEffects.Add(effect);
        }
        #endregion
    }
}
