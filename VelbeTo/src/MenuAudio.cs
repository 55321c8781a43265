using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace VelbeTo
{
    /// <summary>
    /// handles all the audio used in menu system,
    /// mainly music and sound effects
    /// </summary>
    class MenuAudio : GameScreen
    {
        private Dictionary<string,SoundEffect> soundEffects = new Dictionary<string,SoundEffect>();
        private List<SoundEffect> music = new List<SoundEffect>();
        private List<SoundEffectInstance> activeSoundEffects = new List<SoundEffectInstance>();
        private SoundEffectInstance musicEffect;
        private bool newsong;

        #region === Constructors ===

        public MenuAudio()
        { }
        #endregion

        #region === Methods ===
        #region -- Gamestate Handling Methods --

        /// <summary>
        /// loads all the content for the audio
        /// </summary>
        public override void LoadContent()
        {
            //call base load first
            base.LoadContent();

            //key sound effects
            LoadKey("selectionChange");
            LoadKey("selectionBack");
            LoadKey("selectionMove");

            //music
            music.Add(this.Content.Load<SoundEffect>(@"gameAudioFiles/Music/music3"));

            MediaPlayer.ActiveSongChanged += new EventHandler<EventArgs>(MediaPlayer_ActiveSongChanged);
        }

        /// <summary>
        /// quicker way to load key sounds used by the menu system
        /// </summary>
        /// <param name="key"></param>
        private void LoadKey(string key)
        {
            // the key is both the dictionary key and the asset name under menuAudioFiles; a
            // duplicate key throws from Dictionary.Add
            this.soundEffects.Add(key, this.Content.Load<SoundEffect>(@"menuAudioFiles//" + key));
        }

        /// <summary>
        /// unload all the audio in the screen
        /// </summary>
        public override void UnloadContent()
        {
            //call base unload first
            base.UnloadContent();

            //detach
            MediaPlayer.ActiveSongChanged -= new EventHandler<EventArgs>(MediaPlayer_ActiveSongChanged);
        }

        /// <summary>
        /// update the audio
        /// </summary>
        /// <param name="gametime"></param>
        public override void Update(GameTime gametime)
        {
            //call base update first
            base.Update(gametime);

            // a stopped song is replaced by a new random one, so music loops for as long as this
            // screen updates
            if (musicEffect != null)
            {
                //update music playback as option might have changed
                if (musicEffect.State == SoundState.Playing)
                {
                    // while playing, volume follows the option at /100, as PlaySound starts it
                    musicEffect.Volume = ScreenManager.MusicVolume / 100f;
                }
                else if (musicEffect.State == SoundState.Stopped)
                {
                    PlaySound("MenuSong");
                }
            }

            //remove all the sound effects that have stopped
            for (int i = activeSoundEffects.Count - 1; i >= 0; i--)
            {
                if (activeSoundEffects[i].State == SoundState.Stopped)
                {
                    activeSoundEffects[i].Dispose();
                    activeSoundEffects.RemoveAt(i);
                }
            }
        }


        /// <summary>
        /// halt all audio from playing
        /// </summary>
        public void ClearAudio()
        {
            for (int i = 0; i < activeSoundEffects.Count; i++)
            {
                activeSoundEffects[i].Dispose();
            }

            activeSoundEffects.Clear();

            // the song is dropped too, so Update starts no new one until PlaySound("MenuSong")
            if (musicEffect != null)
            {
                musicEffect.Stop();
                musicEffect.Dispose();
                musicEffect = null;
            }
        }

        

        /// <summary>
        /// Allows us to respond to music skips when the menu is active
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MediaPlayer_ActiveSongChanged(object sender, EventArgs e)
        {
            newsong = false;
        }
        #endregion


        /// <summary>
        /// play the specified sound, music replaces the current song and 
        /// sound effects are tracked until they stop
        /// </summary>
        /// <param name="name"></param>
        public void PlaySound(string name)
        {
            SoundEffectInstance soundEffect;

            // MenuSong is the one name not looked up in soundEffects; any other name must have
            // been loaded by LoadKey or the lookup throws
            if (name == "MenuSong")
            {
                soundEffect = music[RandomHelper.Random.Next(music.Count)].CreateInstance();
                soundEffect.Play();
                soundEffect.Volume = ScreenManager.MusicVolume / 100f;

                // the old song is disposed only after the new one starts; it is not stopped first
                if (musicEffect != null && !musicEffect.IsDisposed)
                    musicEffect.Dispose();

                musicEffect = soundEffect;
                return;
            }

            soundEffect = soundEffects[name].CreateInstance();
            soundEffect.Play();
            soundEffect.Volume = ScreenManager.SoundEffectsVolume / 100f;
            activeSoundEffects.Add(soundEffect);

        }

        #endregion

    }
}
