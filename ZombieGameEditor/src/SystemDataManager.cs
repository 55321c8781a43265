/*
 * Holds the editor's shared data in name-keyed dictionaries: tiles, barriers, maps, AI, players,
 * items, containers, buttons, abilities and character parts, each with its texture sheets. Editor
 * code fills it through AddBaseTile and AddMap, or replaces whole dictionaries at once through
 * loadContent. It also holds single GUI and game textures, which LoadGUIData reads from a
 * ContentManager. Other code reads the dictionaries through the getters, so any change made
 * through them affects this manager's data. DisposeData swaps in fresh object dictionaries but
 * keeps the texture-sheet dictionaries and abilities.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ZombieGameEditor
{
    public class SystemDataManager
    {
        private Dictionary<string, BaseTile> baseTiles;
        private Dictionary<string, Texture2D> baseTileSheets;
        private Dictionary<string, Barrier> barriers;
        private Dictionary<string, Texture2D> barriersTileSheets;
        private Dictionary<string, Barrier> overheadBarriers;
        private Dictionary<string, Texture2D> overheadBarrierTileSheets;
        private Dictionary<string, Map> maps;
        private Dictionary<string, AI> ais;
        private Dictionary<string, Abilities> abilities;
        private Dictionary<string, Texture2D> abilityTileSheets;
        private Dictionary<string, Button> buttons;
        private Dictionary<string, Texture2D> aiTileSheets;
        private Dictionary<string, Player> players;
        private Dictionary<string, Texture2D> playerTileSheets;
        private Dictionary<string, Item> items;
        private Dictionary<string, Texture2D> itemTileSheets;
        private Dictionary<string, Container> containers;
        private Dictionary<string, Texture2D> containerTileSheets;
        private Dictionary<string, Texture2D> buttonTileSheets;
        private Dictionary<string, CharacterPart> characterParts;
        private Dictionary<string, Texture2D> characterPartsTileSheets;

        /// <summary>
        /// Null until LoadGUIData runs, as are all the texture and font fields below.
        /// </summary>
        public Texture2D GUIBlueBar;
        public SpriteFont GUIFontPlayerNameDisplay;
        public Texture2D GUIHealthIcon;
        public Texture2D GUIStaminaIcon;
        public Texture2D GUIGlockIcon;
        public Texture2D GUIAmmoBarBackground;
        public Texture2D GUIPlayerInformationBackground;
        public Texture2D GUIAButton;
        public Texture2D GUIYButton;
        public Texture2D SpeedBonus;
        public Texture2D DamageBonus;
        public Texture2D NewRecord;
        public Texture2D Ring;
        public Texture2D GameBloodyLeftShoe;
        public SpriteFont GUIFontBiggerPlayerName;
        public Texture2D GameGameStart;
        public Texture2D GameGameEnd;
        public Texture2D GameGameNewRound;
        public Texture2D PlayerBody;
        public Texture2D ZombieBody;
        public Texture2D PreTeenCheerBody;
        public Texture2D ABody;
        public Texture2D BBody;
        public Texture2D CBody;
        public Texture2D DBody;
        public Texture2D GameGameCoffeeBreak;
        /// <summary>
        /// Only set and read through LoadedCompletly; nothing in this class changes it.
        /// </summary>
        private bool loadedCompletly;
        /// <summary>
        /// Kept and exposed through ContentFolderPath; no code here reads it.
        /// </summary>
        private string contentFolderPath;

        /// <summary>
        /// Has the same size as the loop bound in LoadGUIData, which fills slots 0 to 11.
        /// </summary>
        public Texture2D[] GameEnd = new Texture2D[12];

        /// <summary>
        /// Starts every dictionary empty, so the getters never return null before loadContent runs.
        /// </summary>
        public SystemDataManager(string contentFolderPath)
        {
            this.contentFolderPath = contentFolderPath;
            baseTiles = new Dictionary<string, BaseTile>();
            barriers = new Dictionary<string, Barrier>();
            maps = new Dictionary<string, Map>();
            ais = new Dictionary<string, AI>();
            players = new Dictionary<string, Player>();
            items = new Dictionary<string, Item>();
            abilities = new Dictionary<string, Abilities>();
            containers = new Dictionary<string, Container>();
            buttons = new Dictionary<string, Button>();
            baseTileSheets = new Dictionary<string, Texture2D>();
            barriersTileSheets = new Dictionary<string, Texture2D>();
            aiTileSheets = new Dictionary<string, Texture2D>();
            playerTileSheets = new Dictionary<string, Texture2D>();
            itemTileSheets = new Dictionary<string, Texture2D>();
            containerTileSheets = new Dictionary<string, Texture2D>();
            buttonTileSheets = new Dictionary<string, Texture2D>();
            abilityTileSheets = new Dictionary<string, Texture2D>();
            overheadBarriers = new Dictionary<string, Barrier>();
            overheadBarrierTileSheets = new Dictionary<string, Texture2D>();
            characterParts = new Dictionary<string, CharacterPart>();
            characterPartsTileSheets = new Dictionary<string, Texture2D>();
        }

        public void AddBaseTile(int width, int height, int x, int y, string tileName, string tileSheetName)
        {
            // Dictionary.Add throws ArgumentException if tileName is already a key, so tile names
            // must be unique.
            baseTiles.Add(tileName, new BaseTile(width, height, tileSheetName, new Vector2(x, y), tileName));
        }

        public void AddMap(int collisionCellWidth, int collisionCellHeight, int tileWidth, int tileHeight, int mapTileWidth, int mapTileHeight, string name)
        {
            // Passes the arguments in a different order from its own parameters (tile sizes, then
            // map size, then collision cell size) and passes this manager as the map's data
            // source. A repeated name throws ArgumentException.
            maps.Add(name, new Map(tileWidth, tileHeight, mapTileWidth, mapTileHeight, collisionCellWidth, collisionCellHeight, name, this));
        }

        public String ContentFolderPath
        {
            get { return contentFolderPath; }
            set { contentFolderPath = value; }
        }

        /// <summary>
        /// Replaces every dictionary reference with the caller's objects, without copying them.
        /// Later changes made through either side show up in both, and the dictionaries built by
        /// the constructor are discarded. If any argument is null, the matching getter returns
        /// null.
        /// </summary>
        public void loadContent(Dictionary<string, BaseTile> baseTiles, Dictionary<string, Texture2D> baseTileSheets, Dictionary<string, Map> maps, Dictionary<string, Barrier> barriers, Dictionary<string, AI> ais, Dictionary<string, Player> players, Dictionary<string, Item> items, Dictionary<string, Container> containers, Dictionary<string, Button> buttons, Dictionary<string, Abilities> abilities, Dictionary<string, Barrier> overheadBarriers, Dictionary<string, CharacterPart> characterParts, Dictionary<string, Texture2D> barriersTileSheets, Dictionary<string, Texture2D> overheadBarrierTileSheets, Dictionary<string, Texture2D> abilityTileSheets, Dictionary<string, Texture2D> aiTileSheets, Dictionary<string, Texture2D> playerTileSheets, Dictionary<string, Texture2D> itemTileSheets, Dictionary<string, Texture2D> containerTileSheets, Dictionary<string, Texture2D> characterPartsTileSheets, Dictionary<string, Texture2D> buttonTileSheets)
        {
            this.baseTiles = baseTiles;
            this.baseTileSheets = baseTileSheets;
            this.maps = maps;
            this.barriers = barriers;
            this.ais = ais;
            this.players = players;
            this.items = items;
            this.containers = containers;
            this.buttons = buttons;
            this.abilities = abilities;
            this.overheadBarriers = overheadBarriers;
            this.characterParts = characterParts;
            this.barriersTileSheets = barriersTileSheets;
            this.overheadBarrierTileSheets = overheadBarrierTileSheets;
            this.abilityTileSheets = abilityTileSheets;
            this.aiTileSheets = aiTileSheets;
            this.playerTileSheets = playerTileSheets;
            this.itemTileSheets = itemTileSheets;
            this.containerTileSheets = containerTileSheets;
            this.characterPartsTileSheets = characterPartsTileSheets;
            this.buttonTileSheets = buttonTileSheets;
        }

        /// <summary>
        /// Each Load resolves an asset name against the content manager's root. A missing asset
        /// throws and stops loading, which leaves the fields after it unset.
        /// </summary>
        public void LoadGUIData(ContentManager content)
        {
            this.GUIBlueBar = content.Load<Texture2D>("InGameGUI/blueBarColor");
            this.GUIAButton = content.Load<Texture2D>("ButtonImages/xboxControllerButtonA");
            this.GUIYButton = content.Load<Texture2D>("ButtonImages/xboxControllerButtonY");
            this.GUIFontPlayerNameDisplay = content.Load<SpriteFont>("playerNameDisplayFont");
            this.GUIFontBiggerPlayerName = content.Load<SpriteFont>("biggerPlayerName");
            this.GUIStaminaIcon = content.Load<Texture2D>("InGameGUI/staminaIcon");
            this.GUIHealthIcon = content.Load<Texture2D>("InGameGUI/healthIcon");
            this.GUIGlockIcon = content.Load<Texture2D>("InGameGUI/glockIcon");
            this.GUIAmmoBarBackground = content.Load<Texture2D>("InGameGUI/ammobarBackground");
            this.GUIPlayerInformationBackground = content.Load<Texture2D>("InGameGUI/playerInfoBackground");

            this.SpeedBonus = content.Load<Texture2D>("InGameGUI/SpeedBonus");
            this.DamageBonus = content.Load<Texture2D>("InGameGUI/DamageBonus");

            this.NewRecord = content.Load<Texture2D>("NewRecord");
            this.Ring = content.Load<Texture2D>("Ring");

            this.GameGameEnd = content.Load<Texture2D>("popupPics/tasty");
            this.GameGameNewRound = content.Load<Texture2D>("popupPics/NewRound");
            this.GameGameStart = content.Load<Texture2D>("popupPics/letthedancebegin");

            this.PlayerBody = content.Load<Texture2D>("playerBody");
            this.ZombieBody = content.Load<Texture2D>("zombieBody");
            this.PreTeenCheerBody = content.Load<Texture2D>("PreTeenCheerBody");
            this.ABody = content.Load<Texture2D>("ABody");
            this.BBody = content.Load<Texture2D>("BBody");
            this.CBody = content.Load<Texture2D>("CBody");
            this.DBody = content.Load<Texture2D>("DBody");

            // Loads "popupPics/endgame0" through "popupPics/endgame11"; for example, i = 3 gives
            // "popupPics/endgame3".
            for (int i = 0; i < 12; i++)
            {
                GameEnd[i] = content.Load<Texture2D>("popupPics/endgame" + i);
            }

            GameGameCoffeeBreak = content.Load<Texture2D>("popupPics/CoffeeBreak");
            GameBloodyLeftShoe = content.Load<Texture2D>("bloodyleftshoe");
        }

        /// <summary>
        /// Only the ten object dictionaries are replaced. The abilities dictionary and every
        /// texture-sheet dictionary keep their entries, and GUI textures are not touched. Callers
        /// that still hold an old dictionary from a getter keep its contents.
        /// </summary>
        public void DisposeData()
        {
            // SDictionary objects are stored in Dictionary fields, so SDictionary must derive from
            // Dictionary.
            this.baseTiles = new SDictionary<string, BaseTile>();
            this.barriers = new SDictionary<string, Barrier>();
            this.maps = new SDictionary<string, Map>();
            this.ais = new SDictionary<string, AI>();
            this.players = new SDictionary<string, Player>();
            this.items = new SDictionary<string, Item>();
            this.containers = new SDictionary<string, Container>();
            this.buttons = new SDictionary<string, Button>();
            this.overheadBarriers = new SDictionary<string, Barrier>();
            this.characterParts = new SDictionary<string, CharacterPart>();
        }

        public Dictionary<String, Texture2D> BaseTileSheets
        {
            get { return baseTileSheets;}
        }

        public Dictionary<String, BaseTile> BaseTiles
        {
            get { return baseTiles; }
        }

        public Dictionary<string, Map> Maps
        {
            get { return maps; }
        }

        /// <summary>
        /// Returns the barriers dictionary; its tile sheets are exposed through BarriersTileSheets.
        /// </summary>
        public Dictionary<string, Barrier> InteractiveBarriers
        {
            get { return barriers; }
        }

        public Dictionary<string, Barrier> OverheadBarriers
        {
            get { return overheadBarriers; }
        }

        public Dictionary<string, AI> Ais
        {
            get { return ais; }
        }
        
        public Dictionary<string, Player> Players
        {
            get { return players; }
        }

        public Dictionary<string, Item> Items
        {
            get { return items; }
        }

        public Dictionary<string, Container> Containers
        {
            get { return containers; }
        }

        public Dictionary<string,Button> Buttons
        {
            get { return buttons; }
        }

        /// <summary>
        /// This property and every getter below return the live dictionary, so callers who add or
        /// remove entries change the manager's data directly.
        /// </summary>
        public Dictionary<string,Abilities> Abilities
        {
            get { return abilities; }
        }

        public Dictionary<String, Texture2D> BarriersTileSheets
        {
            get { return barriersTileSheets; }
        }

        public Dictionary<String, Texture2D> AiTileSheets
        {
            get { return aiTileSheets; }
        }

        public Dictionary<String, Texture2D> PlayerTileSheets
        {
            get { return playerTileSheets; }
        }

        public Dictionary<String, Texture2D> ItemTileSheets
        {
            get { return itemTileSheets; }
        }

        public Dictionary<String, Texture2D> ContainerTileSheets
        {
            get { return containerTileSheets; }
        }

        public Dictionary<String, Texture2D> ButtonTileSheets
        {
            get { return buttonTileSheets; }
        }

        public Dictionary<String, Texture2D> OverheadBarrierTileSheets
        {
            get { return overheadBarrierTileSheets; }
        }

        public Dictionary<String, CharacterPart> CharacterParts
        {
            get { return characterParts; }
        }

        public Dictionary<String, Texture2D> CharacterPartsTileSheets
        {
            get { return characterPartsTileSheets; }
        }

        /// <summary>
        /// A flag for callers to set and read; nothing in this class checks it.
        /// </summary>
        public bool LoadedCompletly 
        {
            get { return loadedCompletly; }
            set { loadedCompletly = value; }
        }
    }
}
