/*
 * Builds a SystemDataManager from compiled game content. It first loads the base tiles and one
 * texture per distinct tile sheet, binds each tile to its texture, then loads the maps and points
 * each at the same data manager. Every world-object category then follows one pattern: load a
 * dictionary of SWorldObject wrappers, cast each wrapped object to its concrete type, and load one
 * texture per key from WorldObjectSheets. All the dictionaries are finally handed to
 * data.loadContent, which fills the manager the maps already refer to.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace ZombieGameEditor
{
  /// <summary>
  /// Handles loading files inside Visual Studio project made specafically for Xbox 360.
  /// </summary>
  public class XboxContentLoader
  {

    /// <summary>
    /// Every asset name is built by prefixing contentPath. A missing asset makes
    /// ContentManager.Load throw, and a wrapper holding the wrong type throws InvalidCastException,
    /// so the load either completes for every category or fails partway.
    /// </summary>
    public static SystemDataManager LoadGameContent(ContentManager manager, string contentPath)
    {
      //set data manager to point to whereever the game content is stored
      SystemDataManager data = new SystemDataManager(contentPath);

      //**************Base Tiles*************//
      Dictionary<String, BaseTile> baseTiles = new Dictionary<string, BaseTile>();
      // Keyed by tile sheet name rather than tile name, so tiles cut from the same sheet share one
      // Texture2D.
      Dictionary<String, Texture2D> baseTileSprites = new Dictionary<string, Texture2D>();

      //get the base tiles
      baseTiles = manager.Load<Dictionary<String, BaseTile>>(contentPath + "/BaseTileSheets/baseTiles");

      //get all the base tile sheets
      foreach (KeyValuePair<String, BaseTile> baseTile in baseTiles)
      {
        // The inner loop is a linear key search. For example, tiles on sheets "A", "A", "B" load
        // only two textures, because the second "A" finds its key already present.
        bool exsists = false;

        foreach (KeyValuePair<String, Texture2D> tile2DSheet in baseTileSprites)
        {
          if (tile2DSheet.Key == baseTile.Value.TextureTile.TileSheetName)
          {
            exsists = true;
            break;
          }
        }

        if (!exsists)
        {
          baseTileSprites.Add(baseTile.Value.TextureTile.TileSheetName, manager.Load<Texture2D>(contentPath + "/BaseTileSheets/" + baseTile.Value.TextureTile.TileSheetName));
        }
      }

      //set all the tiles to their textures
      foreach (KeyValuePair<String, BaseTile> baseTile in baseTiles)
      {
        // This lookup cannot miss, because the previous loop added a texture for every sheet name
        // a tile uses.
        baseTile.Value.SetPic(baseTileSprites[baseTile.Value.TextureTile.TileSheetName]);
      }

      //**************CROSSROADS*************//
      Dictionary<String, Map> CrossroadsMaps = manager.Load<Dictionary<String, Map>>(contentPath + "/Maps/Maps");
      foreach (KeyValuePair<String, Map> map in CrossroadsMaps)
      {
        // Each map gets a reference to the same manager, which is still empty at this point and is
        // filled by loadContent at the end.
        map.Value.DataManager = data;
      }

      //**************BARRIERS*************//
      Dictionary<String, SWorldObject> tempWobjs = manager.Load<Dictionary<String, SWorldObject>>(contentPath + "/WorldObjectSheets/Barriers");
      Dictionary<String, Barrier> Barriers = new Dictionary<String, Barrier>();
      Dictionary<String, Texture2D> BarrierSprites = new Dictionary<String, Texture2D>();

      foreach (KeyValuePair<String, SWorldObject> wobj in tempWobjs)
      {
        // Add cannot hit a duplicate here, since the keys come from another dictionary, but the
        // cast throws if an entry is not a Barrier.
        Barriers.Add(wobj.Key, (Barrier)wobj.Value.WObject);
      }
      foreach (KeyValuePair<String, Barrier> barrier in Barriers)
      {
        // The texture asset must share the object's key as its file name; this holds for every
        // category below.
        BarrierSprites.Add(barrier.Key, manager.Load<Texture2D>(contentPath + "/WorldObjectSheets/" + barrier.Key));
      }

      //**************AIs*************//
      tempWobjs = manager.Load<Dictionary<String, SWorldObject>>(contentPath + "/WorldObjectSheets/AI");
      Dictionary<String, AI> AIs = new Dictionary<String, AI>();
      Dictionary<String, Texture2D> AISprites = new Dictionary<String, Texture2D>();

      foreach (KeyValuePair<String, SWorldObject> wobj in tempWobjs)
      {
        AIs.Add(wobj.Key, (AI)wobj.Value.WObject);
      }
      foreach (KeyValuePair<String, AI> ai in AIs)
      {
        AISprites.Add(ai.Key, manager.Load<Texture2D>(contentPath + "/WorldObjectSheets/" + ai.Key));
      }

      //**************Players*************//
      tempWobjs = manager.Load<Dictionary<String, SWorldObject>>(contentPath + "/WorldObjectSheets/Player");
      Dictionary<String, Player> Players = new Dictionary<String, Player>();
      Dictionary<String, Texture2D> PlayerSprites = new Dictionary<String, Texture2D>();

      foreach (KeyValuePair<String, SWorldObject> wobj in tempWobjs)
      {
        Players.Add(wobj.Key, (Player)wobj.Value.WObject);
      }
      foreach (KeyValuePair<String, Player> player in Players)
      {
        PlayerSprites.Add(player.Key, manager.Load<Texture2D>(contentPath + "/WorldObjectSheets/" + player.Key));
      }

      //**************Items*************//
      tempWobjs = manager.Load<Dictionary<String, SWorldObject>>(contentPath + "/WorldObjectSheets/Item");
      Dictionary<String, Item> Items = new Dictionary<String, Item>();
      Dictionary<String, Texture2D> ItemSprites = new Dictionary<String, Texture2D>();

      foreach (KeyValuePair<String, SWorldObject> wobj in tempWobjs)
      {
        Items.Add(wobj.Key, (Item)wobj.Value.WObject);
      }
      foreach (KeyValuePair<String, Item> item in Items)
      {
        // Item textures use the indexer, while other categories use Add.
        ItemSprites[item.Key] = manager.Load<Texture2D>(contentPath + "/WorldObjectSheets/" + item.Key);
        // Only weapons contribute a second texture, stored in the same dictionary under the
        // bullet's Name, so bullet and item textures share one key space.
        if (item.Value.InteractiveType == interactiveObjectType.Weapon)
        {
          // Both textures are set, not added, so weapons sharing a bullet name, or a bullet named
          // like an item, load the same asset once more instead of throwing.
          ItemSprites[item.Value.WeaponBullet.Name] = manager.Load<Texture2D>(contentPath + "/WorldObjectSheets/" + item.Value.WeaponBullet.Name);
        }
      }

      //**************Containers*************//
      tempWobjs = manager.Load<Dictionary<String, SWorldObject>>(contentPath + "/WorldObjectSheets/Container");
      Dictionary<String, Container> Containers = new Dictionary<String, Container>();
      Dictionary<String, Texture2D> ContainerSprites = new Dictionary<String, Texture2D>();

      foreach (KeyValuePair<String, SWorldObject> wobj in tempWobjs)
      {
        Containers.Add(wobj.Key, (Container)wobj.Value.WObject);
      }
      foreach (KeyValuePair<String, Container> container in Containers)
      {
        ContainerSprites.Add(container.Key, manager.Load<Texture2D>(contentPath + "/WorldObjectSheets/" + container.Key));
      }

      //**************Button*************//
      tempWobjs = manager.Load<Dictionary<String, SWorldObject>>(contentPath + "/WorldObjectSheets/Button");
      Dictionary<String, Button> Buttons = new Dictionary<String, Button>();
      Dictionary<String, Texture2D> ButtonSprites = new Dictionary<String, Texture2D>();

      foreach (KeyValuePair<String, SWorldObject> wobj in tempWobjs)
      {
        Buttons.Add(wobj.Key, (Button)wobj.Value.WObject);
      }
      foreach (KeyValuePair<String, Button> button in Buttons)
      {
        ButtonSprites.Add(button.Key, manager.Load<Texture2D>(contentPath + "/WorldObjectSheets/" + button.Key));
      }

      //**************OverheadBarrier*************//
      tempWobjs = manager.Load<Dictionary<String, SWorldObject>>(contentPath + "/WorldObjectSheets/OverheadBarrier");
      // Overhead barriers are Barrier objects too but are kept in their own dictionaries, so a key
      // may appear here and in Barriers without a clash.
      Dictionary<String, Barrier> OverheadBarriers = new Dictionary<String, Barrier>();
      Dictionary<String, Texture2D> OverheadBarrierSprites = new Dictionary<String, Texture2D>();

      foreach (KeyValuePair<String, SWorldObject> wobj in tempWobjs)
      {
        OverheadBarriers.Add(wobj.Key, (Barrier)wobj.Value.WObject);
      }
      foreach (KeyValuePair<String, Barrier> barrier in OverheadBarriers)
      {
        OverheadBarrierSprites.Add(barrier.Key, manager.Load<Texture2D>(contentPath + "/WorldObjectSheets/" + barrier.Key));
      }

      //**************Abilities*************//
      tempWobjs = manager.Load<Dictionary<String, SWorldObject>>(contentPath + "/WorldObjectSheets/Abilities");
      Dictionary<String, Abilities> Abilities = new Dictionary<String, Abilities>();
      Dictionary<String, Texture2D> AbilitiesSprites = new Dictionary<String, Texture2D>();

      foreach (KeyValuePair<String, SWorldObject> wobj in tempWobjs)
      {
        Abilities.Add(wobj.Key, (Abilities)wobj.Value.WObject);
      }
      foreach (KeyValuePair<String, Abilities> Ability in Abilities)
      {
        AbilitiesSprites.Add(Ability.Key, manager.Load<Texture2D>(contentPath + "/WorldObjectSheets/" + Ability.Key));
      }

      //**************Character Parts*************//
      tempWobjs = manager.Load<Dictionary<String, SWorldObject>>(contentPath + "/WorldObjectSheets/CharacterParts");
      Dictionary<String, CharacterPart> characterParts = new Dictionary<String, CharacterPart>();
      Dictionary<String, Texture2D> characterPartsSprites = new Dictionary<String, Texture2D>();

      foreach (KeyValuePair<String, SWorldObject> wobj in tempWobjs)
      {
        characterParts.Add(wobj.Key, (CharacterPart)wobj.Value.WObject);
      }
      foreach (KeyValuePair<String, CharacterPart> part in characterParts)
      {
        characterPartsSprites.Add(part.Key, manager.Load<Texture2D>(contentPath + "/WorldObjectSheets/" + part.Key));
      }

      // Arguments are positional, and many share a type, so a swapped pair would still compile.
      // The object dictionaries and the sprite dictionaries are not in the same category order,
      // for example Abilities comes before OverheadBarriers among the objects but after it among
      // the sprites.
      data.loadContent(baseTiles, baseTileSprites,
        CrossroadsMaps, Barriers, AIs,
        Players, Items, Containers,
        Buttons, Abilities, OverheadBarriers,
         characterParts,
          BarrierSprites, OverheadBarrierSprites,
          AbilitiesSprites, AISprites, PlayerSprites,
          ItemSprites, ContainerSprites,
          characterPartsSprites,
          ButtonSprites);

      // The returned manager is the same instance each map already holds.
      return data;
    }
  }
}
