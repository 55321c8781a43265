using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System;
using System.Threading;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;

namespace VelbeTo
{
    /// <summary>
    /// This class has all the internal stuff for dealing with save data.  Is a
    /// separate class from the Screen and the PlayerTag so it can be moved
    /// off of another thread.  This is a relatively small feature and it
    /// involves lots of previously described threading so I've mostly combined
    /// the doSome and drawSome functionality.
    /// </summary>
    public class SaveData
    {
        ScreenManager screenManager;

        object stateobj;

        volatile bool saveComplete;
        volatile bool loadComplete;
        volatile bool completing;
        /// <summary>
        /// All the player tags to save.
        /// </summary>
        List<SignedInGamer> saveGamers;
        List<SignedInGamer> loadGamers;

        /// <summary>
        /// Used to turn off the warning screen when done.
        /// </summary>
        AbstractPopupScreen warningScreen;

        /// <summary>
        /// Used to turn back on.
        /// </summary>
        GameScreen activeScreen;

        /// <summary>
        /// We don't want to do anything related to the XNA api on the main thread!
        /// </summary>
        Thread backgroundThread;

        /// <summary>
        /// If the device or profile is not available we try sending the wait message and
        /// an accept/cancel message box.  If the user cancels the save we cancel the 
        /// current save and we want to keep loading other stuff, not just for this item like
        /// the thread could.
        /// </summary>
        SaveData pausedData;

        /// <summary>
        /// Start the thread going.
        /// </summary>
        public static SaveData LoadSaving(List<SignedInGamer> gamers, AbstractPopupScreen warningScreen, ScreenManager screenManager)
        {
            SaveData returnValue = new SaveData();
            returnValue.screenManager = screenManager;
            returnValue.saveGamers = gamers;
            SaveGameWarning screen = (SaveGameWarning)warningScreen;
            returnValue.warningScreen = warningScreen;

            warningScreen.CurrentManager.AddScreen(warningScreen);

            screen.Message = Strings.AutoSaving;

            returnValue.backgroundThread = new Thread(returnValue.DoSaveData);
            returnValue.backgroundThread.Start();

            return returnValue;
        }

        private void DoSaveData()
        {
            foreach (SignedInGamer gamer in saveGamers)
            {
                PlayerTag playerTag = (PlayerTag)gamer.Tag;
                saveComplete = false;

                // Need to prompt for input.
                if (playerTag.Device == null || !playerTag.Device.IsConnected)
                {
                    // Guide.BeginShowStorageDeviceSelector throws if another Guide dialog is
                    // already up, so this spins until the Guide is free before asking.
                    while (Guide.IsVisible) { } // make sure it's not in use, just in case
                    stateobj = gamer;
                    Guide.BeginShowStorageDeviceSelector(gamer.PlayerIndex, 
                        new AsyncCallback(GetStorageDeviceSave), stateobj);
                }
                else
                {
                    SendSavePacket(gamer);
                }
                // don't go to the next player until this one is done.
                while (!saveComplete) { }
            }

            // Runs only after every gamer in saveGamers has finished, so closing the notice and
            // setting completing marks the whole batch as done.
            warningScreen.TheCurrentScreenState = CurrentScreenState.Closing;
            warningScreen.transitionMovementPercent = 0f;
            // A load waiting on this object reads completing to know that the replacement save is
            // over.
            completing = true;
        }
        /// <summary>
        /// Only now save the device.
        /// </summary>
        /// <param name="result"></param>
        private void GetStorageDeviceSave(IAsyncResult result)
        {
            // AsyncState carries the gamer passed as stateobj when the selector was opened, which
            // is how a callback knows whose device was picked.
            SignedInGamer gamer = (SignedInGamer)result.AsyncState;
            PlayerTag playerTag = (PlayerTag)gamer.Tag;
            // The chosen device is stored on the tag, so later saves and loads for this gamer skip
            // the selector while it stays connected.
            playerTag.Device = Guide.EndShowStorageDeviceSelector(result);

            SendSavePacket(gamer);
        }

        private void SendSavePacket(SignedInGamer gamer)
        {
            StorageContainer container = null;
            PlayerTag playerTag = (PlayerTag)gamer.Tag;

            FileStream stream = null;
            try
            {
                container = playerTag.Device.OpenContainer("BloodOnTheDanceFloor");
                string filename = Path.Combine(container.Path, "profile.svr");
                // FileMode.Create truncates an existing profile, so a failure partway through
                // serializing can leave a partial file behind.
                stream = File.Open(filename, FileMode.Create); // overrides any other file

                XmlSerializer serializer = new XmlSerializer(typeof(PlayerTag.SaveThisData));
                serializer.Serialize(stream, playerTag.saveData);

                stream.Close();

                container.Dispose();
                // if you get here we're done.  Otherwise do an error.
                saveComplete = true;
            }
            catch
            {
                if (stream != null)
                {
                    stream.Close();
                }

                if (container != null)
                {
                    container.Dispose();
                }

                MessageAcceptBox screen = MessageAcceptBox.CreateMessageBox(Strings.SaveError, true, true, screenManager, gamer.PlayerIndex, true);
                // The notice is closed while the message box is up, and each button adds it back
                // before work goes on.
                warningScreen.TheCurrentScreenState = CurrentScreenState.Closing;
                warningScreen.transitionMovementPercent = 0f;
                screen.Accepted += (object sender, PlayerIndexEventArgs playerIndexEventArgs) =>
                {
                    // Accept and cancel both count as done, so this player's profile stays unsaved
                    // and the loop moves to the next gamer.
                    saveComplete = true;
                    warningScreen.CurrentManager.AddScreen(warningScreen);
                };
                screen.Cancelled += (object sender, PlayerIndexEventArgs playerIndexEventArgs) =>
                {
                    saveComplete = true;
                    warningScreen.CurrentManager.AddScreen(warningScreen);
                };
                // Retry leaves saveComplete false; the waiting loop keeps spinning until the newly
                // chosen device's save finishes or fails again.
                screen.Retry += (object sender, PlayerIndexEventArgs playerIndexEventArgs) =>
                {
                    warningScreen.CurrentManager.AddScreen(warningScreen);
                    // Clearing the device means a later save for this gamer prompts again instead
                    // of reusing the device that failed.
                    playerTag.Device = null;
                    stateobj = gamer;
                    Guide.BeginShowStorageDeviceSelector(gamer.PlayerIndex, 
                        new AsyncCallback(GetStorageDeviceSave), stateobj);
                };
            }
        }

        /// <summary>
        /// Start the thread going.
        /// </summary>
        public static void LoadLoading(List<SignedInGamer> gamers, AbstractPopupScreen warningScreen,
            ScreenManager screenManager, GameScreen activeScreen)
        {
            SaveData loader = new SaveData();
            loader.screenManager = screenManager;
            loader.loadGamers = gamers;
            loader.activeScreen = activeScreen;
            loader.warningScreen = warningScreen;

            warningScreen.CurrentManager.AddScreen(warningScreen);

            SaveGameWarning screen = (SaveGameWarning)warningScreen;
            screen.Message = Strings.Loading;

            loader.backgroundThread = new Thread(loader.LoadDataFromDevice);
            loader.backgroundThread.Start();
        }
        private void LoadDataFromDevice()
        {
            // A for loop is used because the cancel handlers empty loadGamers from another thread;
            // after that, Count is zero and the loop stops once the current wait ends.
            for (int i = 0; i < loadGamers.Count; i++)
            {
                PlayerTag playerTag = (PlayerTag)loadGamers[i].Tag;
                loadComplete = false;
                // Need to prompt for input.
                if (playerTag.Device == null || !playerTag.Device.IsConnected)
                {
                    while (Guide.IsVisible) { } // make sure it's not in use, just in case
                    stateobj = loadGamers[i];
                    Guide.BeginShowStorageDeviceSelector(loadGamers[i].PlayerIndex, 
                        new AsyncCallback(GetStorageDeviceLoad), stateobj);
                }
                else
                {
                    DoLoadData(loadGamers[i]);
                }

                // Two ways out: a plain load that finishes, or a replacement save started from an
                // error box that reports completing. While pausedData is set, loadComplete is
                // ignored.
                while (true)
                {
                    if (pausedData != null)
                    {
                        // if the user wanted to cancel the load and save a new one this counts as done.
                        if (pausedData.completing)
                        {
                            // Cleared so the next gamer waits on its own load and not on this
                            // finished save.
                            pausedData = null;
                            break;
                        }
                    }
                    else if (loadComplete)
                    {
                        break;
                    }
                }
                // don't go to the next player until this one is done.
            }

            warningScreen.TheCurrentScreenState = CurrentScreenState.Closing;
            
            completing = true;

            if (activeScreen != null && activeScreen.TheCurrentScreenState != CurrentScreenState.Closing)
            {
                // Brings the screen that was open before the load back into use once every player
                // is handled, unless it was closed meanwhile (the menu went on to the lobby).
                activeScreen.TheCurrentScreenState = CurrentScreenState.Active;
            }
        }

        /// <summary>
        /// Only now load the data.
        /// </summary>
        /// <param name="result"></param>
        private void GetStorageDeviceLoad(IAsyncResult result)
        {
            SignedInGamer gamer = (SignedInGamer)result.AsyncState;
            PlayerTag playerTag = (PlayerTag)gamer.Tag;
            playerTag.Device = Guide.EndShowStorageDeviceSelector(result);

            DoLoadData(gamer);
        }

        private void DoLoadData(SignedInGamer gamer)
        {
            StorageContainer container = null;
            PlayerTag playerTag = (PlayerTag)gamer.Tag;
            try
            {
                container = playerTag.Device.OpenContainer("BloodOnTheDanceFloor");
                string filename = Path.Combine(container.Path, "profile.svr");

                // If the file doesn't exist, don't do it!
                if (!File.Exists(filename))
                {
                    // A missing profile is thrown as an exception so it takes the same error path
                    // as a device that cannot be opened.
                    throw new StorageDeviceNotConnectedException("Profile Not Found");
                }
            }
            catch
            {
                if (container != null)
                {
                    container.Dispose();
                }

                // Reached when the device or the profile file cannot be had; the message is the
                // gamer's name followed by the not-found text.
                MessageAcceptBox screen = MessageAcceptBox.CreateMessageBox(gamer.Gamertag + Strings.FileNotFound, true, true, screenManager, gamer.PlayerIndex, true);
                warningScreen.TheCurrentScreenState = CurrentScreenState.Closing;
                screen.Accepted += (object sender, PlayerIndexEventArgs playerIndexEventArgs) =>
                {
                    // Accepting starts a save of this gamer's current data, which creates a new
                    // profile file, and the load loop then waits on that save through pausedData.
                    List<SignedInGamer> gamersToSave = new List<SignedInGamer>();
                    gamersToSave.Add(gamer);
                    pausedData = SaveData.LoadSaving(gamersToSave, warningScreen, screenManager);
                };
                screen.Cancelled += (object sender, PlayerIndexEventArgs playerIndexEventArgs) =>
                {
                    // Removing every gamer stops the outer load loop after this wait, and the
                    // forced menu load takes over.
                    for (int i = loadGamers.Count - 1; i >= 0; i--)
                    {
                        loadGamers.Remove(loadGamers[i]);
                    }
                    loadComplete = true;
                    screenManager.SkipEntryScreen = true;
                    screenManager.ForceLoadMenu();
                };
                screen.Retry += (object sender, PlayerIndexEventArgs playerIndexEventArgs) =>
                {
                    warningScreen.CurrentManager.AddScreen(warningScreen);
                    playerTag.Device = null;
                    stateobj = gamer;
                    Guide.BeginShowStorageDeviceSelector(gamer.PlayerIndex, 
                        new AsyncCallback(GetStorageDeviceLoad), stateobj);
                };
                // Without this return the read below would run with a container that failed or was
                // already disposed.
                return;
            }

            FileStream readStream = null;
            try
            {
                // Reached only when the existence check passed, so the same container path is
                // opened again for reading.
                readStream = File.Open(Path.Combine(container.Path, "profile.svr"), FileMode.Open, FileAccess.Read);

                XmlSerializer serializer = new XmlSerializer(typeof(PlayerTag.SaveThisData));
                playerTag.saveData = (PlayerTag.SaveThisData)serializer.Deserialize(readStream);

                // Not all data is saved, like the Saved and Completed on levels.  So some extra
                // stuff is needed to make it work well.
                playerTag.profileStats.zombiesKilled = playerTag.saveData.zombiesKilled;
                playerTag.Character = playerTag.saveData.character;

                readStream.Close();

                container.Dispose();
                // if you get here we're done.  Otherwise do an error.
                loadComplete = true;
            }
            catch
            {
                if (readStream != null)
                {
                    readStream.Close();
                }

                if (container != null)
                {
                    container.Dispose();
                }

                MessageAcceptBox screen = MessageAcceptBox.CreateMessageBox(gamer.Gamertag + Strings.LoadError, true, true, screenManager, gamer.PlayerIndex, true);
                warningScreen.TheCurrentScreenState = CurrentScreenState.Closing;

                warningScreen.transitionMovementPercent = 0f;

                screen.Accepted += (object sender, PlayerIndexEventArgs playerIndexEventArgs) =>
                {
                    List<SignedInGamer> gamersToSave = new List<SignedInGamer>();
                    gamersToSave.Add(gamer);
                    // Unlike the not-found case, the device is cleared before the new save, so the
                    // save asks for a device and does not write back to the one that just failed
                    // to read.
                    playerTag.Device = null;
                    pausedData = SaveData.LoadSaving(gamersToSave, warningScreen, screenManager);
                };
                screen.Cancelled += (object sender, PlayerIndexEventArgs playerIndexEventArgs) =>
                {
                    for (int i = loadGamers.Count - 1; i >= 0; i--)
                    {
                        loadGamers.Remove(loadGamers[i]);
                    }
                    loadComplete = true;
                    screenManager.SkipEntryScreen = true;
                    screenManager.ForceLoadMenu();
                };
                screen.Retry += (object sender, PlayerIndexEventArgs playerIndexEventArgs) =>
                {
                    warningScreen.CurrentManager.AddScreen(warningScreen);
                    playerTag.Device = null;
                    stateobj = gamer;
                    Guide.BeginShowStorageDeviceSelector(gamer.PlayerIndex, 
                        new AsyncCallback(GetStorageDeviceLoad), stateobj);
                };
            }
        }
    }
}
