using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
 
namespace VelbeTo
{
  /// <summary>
  /// Per-player profile: storage device, saved data, team, and rank and game stats.
  /// </summary>
  public class PlayerTag
  {
    StorageDevice device;
    /// <summary>
    /// Gets or sets the device.
    /// </summary>
    /// <value>The device.</value>
    public StorageDevice Device
    {
        get { return device; }
        set {  device = value; }
    }
     
    public SaveThisData saveData;

    /// <summary>
    /// character name saved to 
    /// saveData.character
    /// </summary>
    string character;
    /// <summary>
    /// Sets ot gets the current player character name
    /// </summary>
    /// <value>The character.</value>
    public string Character
    {
      get { return character; }
      set 
      {
        // Keeps the field and the saved copy in step; setting only one would save a different name
        // than is shown.
        character = value;
        saveData.character = value;
      }
    }

    ///
    /// <summary>
    /// Current team of this PlayerTag User
    /// </summary>
    public Team playerTeam = Team.Undecided;
    /// <summary>
    /// Contains Stats for the Inventory Menu Items
    /// </summary>
    public ProfileStats profileStats;
    /// <summary>
    /// Contains general stats used as a temp holder while playing the game
    /// </summary>
    public GameResultsTable gameResultsTable;

    public PlayerTag()
    {
      // Every new tag starts at the lowest rank with a placeholder character name.
      profileStats.rank = PlayerRank.ZombieFodder;
      
      saveData.character = "bob";
    }

    /// <summary>
    /// Static rank for use when game is started
    /// </summary>
    /// <returns></returns>
    public static Dictionary<PlayerRank, string> Rank()
    {
        Dictionary<PlayerRank, string> rankTable = new Dictionary<PlayerRank, string>();
        rankTable.Add(PlayerRank.ZombieFodder, PlayerRankNames.ZombieFodder);
        // TheDistraction maps to the LiveBait title.
        rankTable.Add(PlayerRank.TheDistraction, PlayerRankNames.LiveBait);
        rankTable.Add(PlayerRank.ZombieKiller, PlayerRankNames.ZombieKiller);
        rankTable.Add(PlayerRank.SuperSurvivor, PlayerRankNames.SuperSurvivor);
        rankTable.Add(PlayerRank.TheHunter, PlayerRankNames.TheHunter);
        rankTable.Add(PlayerRank.LateNightDistroyer, PlayerRankNames.LateNightDistroyer);
        rankTable.Add(PlayerRank.CantTouchThisSt, PlayerRankNames.CantTouchThisSt);
        return rankTable;
    }

    /// <summary>
    /// Returns current players rank based off of zombies killed
    /// </summary>
    /// <param name="rankTable">Contains string based titles for the current rank</param>
    /// <returns></returns>
    public string RankName(Dictionary<PlayerRank, string>rankTable)
    {
        // Falls back to the lowest title for 50 kills or fewer, including zero or negative counts.
        string title = rankTable[PlayerRank.ZombieFodder];

        // Thresholds triple per step (50, 150, 450, 1350, 4050, 12150) and are checked highest
        // first, so the first match wins; e.g. 500 kills gives SuperSurvivor.
        if (saveData.zombiesKilled > 12150)
        {
            title = rankTable[PlayerRank.CantTouchThisSt];
        }
        else if (saveData.zombiesKilled > 4050) 
        {
            title = rankTable[PlayerRank.LateNightDistroyer];
        }
        else if (saveData.zombiesKilled > 1350) 
        {
            title = rankTable[PlayerRank.TheHunter];
        }
        else if (saveData.zombiesKilled > 450) 
        {
            title = rankTable[PlayerRank.SuperSurvivor];
        }
        else if (saveData.zombiesKilled > 150) 
        {
            title = rankTable[PlayerRank.ZombieKiller];
        }
        else if (saveData.zombiesKilled > 50)
        {
            title = rankTable[PlayerRank.TheDistraction];
        }

        return title;
    }

    /// <summary>
    /// Contains general stats
    /// </summary>
    public struct GameResultsTable
    {
        public int round;
        public int zombiesKilled;
        public int zombiesHit;
        public int bulletsShot;
        public int cPRs;
    }

    /// <summary>
    /// Contains a profile overview
    /// </summary>
    public struct ProfileStats
    {
        public long zombiesKilled;
        public long mostDamageDone;
        public int bestRound;
        public PlayerRank rank;
    }

    /// <summary>
    /// Serializable struct containing data to be saved
    /// 
    /// </summary>
    [Serializable]
    public struct SaveThisData
    {
        public long zombiesKilled;
        public int bestRound;
        public long mostDamageDone;
        public string character;
    }
  }
}
