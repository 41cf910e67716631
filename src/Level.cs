/*
 * Loads a 300-by-160 tile map from a text file into two lists: blocks, which are solid tiles, and
 * functs, which are interactive tiles and enemies. It then shows one room of 20 by 10 tiles (640
 * by 320 pixels) at a time by moving every object instead of a camera, so positions are always
 * relative to the current room's top-left corner. After objects move, Scan_Room rebuilds smaller
 * lists: on-screen objects for the collision queries, and a wider set that is updated and drawn.
 * shift, tempshift and instant_shift call it when motion ends. Update drives room transitions,
 * teleport fades and the bridge timer; Draw renders the world through a zoom camera and then the
 * HUD, fade overlay and sign popups. Key, save and checkpoint state is shared with Game1 through
 * key_state, temp_key and keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;									
using System.IO;

namespace JalnoRex
{
	/// <summary>
	/// A grid of rooms made of blocks and functional tiles.
	/// The level owns the player and handles room shifting,
	/// keys, checkpoints and teleports.
	/// </summary>
	class Level
	{
    /// <summary>
    /// One generator shared by every Level, the static RandomBetween helper and the colour and
    /// death-message pickers.
    /// </summary>
    static Random random = new Random();

    //pos refers to the pos of the key by its slot
    public int pos_x;
    /// <summary>
    /// pos_x and pos_y step by 2 on each Update and wrap from 32 back to 2, so they cycle through
    /// 2, 4, … 30.
    /// </summary>
    public int pos_y;

    /// <summary>
    /// Room coordinates in the grid: 15 rooms across (300 / 20 tiles) and 16 down (160 / 10 tiles),
    /// so room_y == 15 is the bottom row. blockShift changes them by whole-room divisions of its
    /// offset, and Update changes them by one when the player leaves a room.
    /// </summary>
    public int room_x;
    public int room_y;

    /// <summary>
    /// Screen offset for the backgrounds and the HUD text in Draw; objects in the world are drawn
    /// through the camera instead.
    /// </summary>
    public int offset_x = 80;
    public int offset_y = 140;
    public Player player;

    //virtual location of the player
    public Vector2 globalposition = new Vector2(0, 0);


    /// <summary>
    /// Only read back through getRestart; nothing in Level sets it.
    /// </summary>
    public bool restart;

    /// <summary>
    /// Every block and funct in the level, with positions in pixels relative to the current room.
    /// All of them move whenever the view changes room.
    /// </summary>
    List<Block> blocks = new List<Block>();
    List<Funct> functs = new List<Funct>();

    /// <summary>
    /// Subsets of blocks and functs inside is_on_screen, rebuilt by Scan_Room. Every collision
    /// query reads only these, so objects in other rooms never collide.
    /// </summary>
    List<Block> blocks2 = new List<Block>();
    List<Funct> functs2 = new List<Funct>();

    /// <summary>
    /// Subsets within is_beside_screen (the room plus one room on each side), rebuilt by Scan_Room.
    /// They are updated, drawn and slid during a room transition, which lets the neighbouring room
    /// scroll into view.
    /// </summary>
    List<Block> blocksdraw = new List<Block>();
    List<Funct> functsdraw = new List<Funct>();

    // this member is for individual rooms, to determine movement of the room
    public int rx = 0;
    public int ry = 0;

    //more shifting stuff
    public float sx = 0;
    public float sy = 0;

    /// <summary>
    /// Target and progress of the current room slide, in pixels. screen_still is true when they are
    /// equal, and both reset to 0 once the slide arrives.
    /// </summary>
    public int target_x = 0;
    public int target_y = 0;
    
    public int actual_x = 0;
    public int actual_y = 0;

    /// <summary>
    /// The per-level content manager created in the constructor and unloaded by Dispose.
    /// </summary>
    public ContentManager Content
    {
      get { return content; }
    }

    //this member is for bridge timer, 0 means not on a bridge
    public int bridge = 0;

    //for player creation, and key management
    public Vector2 player_pos;
    public Vector2 default_player_pos;

    //for counting spawnpoints as the program loads
    public bool loaded = false;
    /// <summary>
    /// Counts checkpoint tiles while the map loads. The checkpoint whose index equals
    /// current_checkpoint becomes the spawn point.
    /// </summary>
    int checkpoints = 0;


    Microsoft.Xna.Framework.Rectangle blockRectangle = new Microsoft.Xna.Framework.Rectangle(1, 1, 32, 32);
    Microsoft.Xna.Framework.Rectangle hurtRectangle = new Microsoft.Xna.Framework.Rectangle(1, 1, 32, 32);

    Microsoft.Xna.Framework.Rectangle playerRectangle = new Microsoft.Xna.Framework.Rectangle(4, 8, 12, 8);

    /// <summary>
    /// Room coordinates of each key, in the order the keys appear in the map. A key's index here is
    /// also its index into game.key_state.
    /// </summary>
    public List<Vector2> key_pos = new List<Vector2>();
    public List<Vector2> checkpoints_list = new List<Vector2>(); //list of all the checkpoints and their slot
    public int keys = 0; //holds amount of keys left
    public int current_checkpoint = 0; //checkpoint to spawn at


    //background member
    Texture2D background;
    Texture2D background2;
    Texture2D background3;
    Texture2D background4;

    //for popup text
    public bool showinfo = false;
    public bool checkpoint_touched = false;

    /// <summary>
    /// Teleport state machine: teleport_fade runs the fade-out, teleport_prepared tells the next
    /// Update to perform the jump, and teleporting guards against re-entering teleport.
    /// </summary>
    public bool teleporting = false;
    public bool teleport_prepared = false;
    public Vector2 last_room;
    public Vector2 last_pos;
    public Vector2 teleport_target = new Vector2(0,0);
    public Vector2 teleport_target_pos = new Vector2(0, 0);
    public bool teleport_fade = false;
    public bool on_teleporter = false;
    /// <summary>
    /// Parallel lists filled by add_teleport: entry i is a room coordinate and the pixel position
    /// inside that room of teleport checkpoint i.
    /// </summary>
    public List<Vector2> teleport_rooms = new List<Vector2>();
    public List<Vector2> teleport_points = new List<Vector2>();


    //variables for fading screens
    int mAlphaValue = 0;
    int mFadeIncrement = 10;
    /// <summary>
    /// Added to fade_amount once per Draw while fading out, so the fade passes 2.0, the trigger in
    /// Update, after about 41 frames.
    /// </summary>
    float fade_speed = 0.05f;
    public float fade_amount = 0;


    public Game1 game;

    /// <summary>
    /// True while instant_shift moves the view. Draw skips blocks, functs and the room name during
    /// that time, and a teleport clears it afterwards.
    /// </summary>
    public bool dead_room_move;

    //---black bars and zooming
    Vector2 zoom_pos = new Vector2(0, 0);
    /// <summary>
    /// Camera zoom chosen in Draw: 2.0 and centred near the player when game.game_speed is not 1,
    /// otherwise 1.2 at a fixed offset.
    /// </summary>
    float zoom = 1.0f;
    //---

    public Funct current_key_quiz;

    ContentManager content;


    // room and enemy names by room position
    List<Vector2> room_list = new List<Vector2>();
    List<string> room_names = new List<string>();
    List<Vector2> enemy_list = new List<Vector2>();
    List<string> enemy_names = new List<string>();

    //for bits/effect system
    List<leveleffectBit> bits = new List<leveleffectBit>();

    //=================== OPTIONS =================
    public Color block_color = Color.White;
    public Color enemy_color = Color.White;
    public Color player_color = Color.White;
    public Color bg_color = Color.Black;

    /// <summary>
    /// Replaced by get_deathmessage and drawn once player.dead exceeds 100.
    /// </summary>
    string deathmessage = "You died! :("; 

    /// <summary>
    /// checkpoint is the index of the checkpoint to spawn at. The order of steps matters: LoadTiles
    /// creates the player at that checkpoint, and game must be set before instant_shift, because
    /// Scan_Room reads and writes game state.
    /// </summary>
    public Level(IServiceProvider serviceProvider, string path, string namesPath, string enemiesPath, Game1 g, int checkpoint)
    {
            //init the content manager
            this.content = new ContentManager(serviceProvider, "Content");

            //the background bar thing
            background = Content.Load<Texture2D>("sprites/border2");

            //the actual background
            background2 = Content.Load<Texture2D>("sprites/backgroundgame2");

            //background clouds
            background3 = Content.Load<Texture2D>("sprites/backgroundclouds");

            //used for both fades and teleports!
            background4 = Content.Load<Texture2D>("sprites/bullettimebar");

            //save the starting checkpoint and loadup the room
            current_checkpoint = checkpoint;
            // If no checkpoint index matches current_checkpoint, player stays null and instant_shift
            // below will fail.
            LoadTiles(path);

            //load the names of rooms
            LoadNames(namesPath);

            // Enemy names use the same layout as room names: one line per room, 15 per row.
            LoadEnemies(enemiesPath);

            //setup
            this.game = g;

            //shift into the starting room
            instant_shift();

            //create the bits
            for (int i = 1; i < 80; i++)
            {
              // Creates 79 effect bits that share this level and font, all starting at the same
              // point; they are drawn only in the rooms that use the colour scheme fixed to 10.
              bits.Add(new leveleffectBit(new Vector2(400, 300), Content.Load< Texture2D>("glow"), new Vector2(640,320), this, g.font1));
            }

    }

    /// <summary>
    /// Loads a tile e.g. sprite layout
    /// </summary>
    private void LoadTiles(string path)
    {
      // Load the level and ensure all of the lines are the same length.
      int width;
      // All lines must have the width of the first line or an exception is thrown. An empty file
      // makes the first ReadLine return null, so reading its Length throws.
      List<string> lines = new List<string>();
      player_pos = new Vector2(0, 0);     //initialise the starting position
            using (StreamReader reader = new StreamReader(path))
      {
        string line = reader.ReadLine();
        width = line.Length;
                while (line != null)
        {
                    lines.Add(line);
          if (line.Length != width)
            throw new Exception(String.Format("The length of line {0} is different from all preceeding lines.", lines.Count));

                    line = reader.ReadLine();
                }
            }

      // Reads a fixed 160 rows of 300 characters, so the file must be at least that large or the
      // indexing throws. Tiles are placed at 32 pixels per character, e.g. column 45, row 15 goes
      // to (1440, 480).
      for (int y = 0; y < 160; ++y)
      {
        for (int x = 0; x < 300; ++x)
        {
          // Load the tile.
          char tileType = lines[y][x];
          LoadTile(tileType, x, y);          
        }
      }

      // Moves every block and funct by half a tile. 16 / 640 and 16 / 320 are 0 in integer
      // division, so room_x and room_y stay unchanged. The player, created earlier, is not moved
      // by this.
      blockShift(16, 16);
  }
        /// <summary>
        /// Loads an individual tile's appearance and behavior.
        /// </summary>
        /// <param name="tileType">
        /// The character loaded from the structure file which
        /// indicates what should be loaded.
        /// </param>
        /// <param name="x">
        /// The X location of this tile in tile space.
        /// </param>
        /// <param name="y">
        /// The Y location of this tile in tile space.
        /// </param>
        private void LoadTile(char tileType, int x, int y)
        {
          //gets all the crap

          if (char.IsLetter(tileType) | tileType == '?' | tileType == '!')
          {
            //if its a letter
            blocks.Add(new Block(this, x*32, y*32, "block", true, false, tileType.ToString()));
            // Letters, '?' and '!' become solid blocks that carry the character itself as their
            // text argument; every other character is handled by the switch.
            return;
          }

          // Each tile adds at most one block and one funct, except conveyors, which add both. A
          // character that has no case throws NotSupportedException, so map files may use only the
          // characters listed here.
          switch (tileType)
            {
                // Load empty tile
                case '`':
                    // Empty space: nothing is created.
                    return;

                // Wall tile.
                case '0':
                    blocks.Add(new Block(this, x * 32, y * 32, "block", true, false, ""));
                    return;

                // the locked blocks
                case '}':
                    // "templocked" and "locked" are distinct block IDs; TestPlaceMeeting maps a
                    // funct with ID "locked" to "block", but these are blocks, so their own ID is
                    // reported.
                    blocks.Add(new Block(this, x * 32, y * 32, "templocked", true, false, ""));
                    return;

                case '5':
                  blocks.Add(new Block(this, x * 32, y * 32, "locked", true, false, ""));
                  return;

                case '8':
                  // PlaceMeeting returns "playerblock" for this block, while PlaceMeeting2 ignores
                  // it entirely.
                  blocks.Add(new Block(this, x * 32, y * 32, "playerblock", true, false, ""));
                  return;

                //moving platform
                case '~':
                    // Moving platforms are functs, not blocks. TestPlaceMeeting reports them as
                    // "moveup" or "movedown" by the sign of get_yy, and "moveside" as "moveleft"
                    // or "moveright" by the sign of get_xx.
                    functs.Add(new Funct(this, x * 32, y * 32, "moveup", true, false, 0, 1));
                    return;

                case '_':
                    functs.Add(new Funct(this, x * 32, y * 32, "moveside", true, false, 1, 0));
                    return;

                case '=':
                    // Pass-through platform: PlaceMeeting and BorderPlaceMeeting treat it as solid
                    // only from above and only while player.helddown is false.
                    blocks.Add(new Block(this, x * 32, y * 32, "passblock", true, false, ""));
                    return;

                case '+':
                    // functPlaceMeeting skips this ID, so it never reports an invisblock tile.
                    functs.Add(new Funct(this, x * 32, y * 32, "invisblock", true, false, 0, 0));
                    return;

                case '4': // ghosts
                    functs.Add(new Funct(this, x * 32, y * 32, "ghost", true, false, 0, 0));
                    return;

                case '6':
                    functs.Add(new Funct(this, x * 32, y * 32, "wizzord", true, false, 0, 0));
                    return;

                case '3':
                    functs.Add(new Funct(this, x * 32, y * 32, "info", true, false, 0, 0));
                    return;

                case '1':
                    functs.Add(new Funct(this, x * 32, y * 32, "switch", true, false, 0, 0));
                    return;



                // Impassable block
                case '$':
                    // The only tile that creates a killer block; every PlaceMeeting variant
                    // returns "hurt" for it before any other check.
                    blocks.Add(new Block(this, x * 32, y * 32, "hurt", true, true, ""));
                    return;

                case '2':
                    blocks.Add(new Block(this, x * 32, y * 32, "bridge", true, false, ""));
                    return;

                case '@':
                    // Only records a position. The player itself is created at the checkpoint
                    // chosen by current_checkpoint.
                    default_player_pos = new Vector2(x*32, y*32);
                     return;

                 // enemy creation section
                case '%':
                    // Enemies are functs with ID "hurt" and the killer flag set; the two trailing
                    // numbers differ per character and are passed to Funct unchanged.
                    functs.Add(new Funct(this, x * 32, y * 32, "hurt", true, true, 0, 1));
                    return;

                case '#': // private eyes or whatever the fuck
                    functs.Add(new Funct(this, x * 32, y * 32, "hurt", true, true, 7, 1));
                    return;

                case ',':
                    functs.Add(new Funct(this, x * 32, y * 32, "hurt", true, true, 8, 8));
                    return;

                case '&':
                    // The running checkpoints count is passed as this checkpoint's index, so
                    // checkpoints are numbered in scan order, row by row from the top-left.
                    functs.Add(new Funct(this, x * 32, y * 32, "checkpoint", true, false, checkpoints, 0));
                    add_checkpoint(x,y);
                    if (checkpoints == current_checkpoint)
                    {
                        // The player spawns 8 pixels above the checkpoint tile. If no checkpoint
                        // index equals current_checkpoint, player stays null.
                        player = new Player(this, x * 32, y * 32 - 8);
                    }
                    checkpoints++;
                    return;

                case '9':
                    functs.Add(new Funct(this, x * 32, y * 32, "checkpoint", true, false, checkpoints, 1));//1 = teleportframant
                    add_checkpoint(x, y);
                    // Teleport checkpoints also record their room and in-room position for
                    // teleport_rooms and teleport_points.
                    add_teleport_room(x, y);
                    if (checkpoints == current_checkpoint)
                    {
                        player = new Player(this, x * 32, y * 32 - 8);
                    }
                    checkpoints++;
                    return;

                case '*':
                    // keys is passed before add_key increments it, so this key's index equals its
                    // position in key_pos and in game.key_state.
                    functs.Add(new Funct(this, x * 32, y * 32, "key", true, false, keys, 0));
                    add_key(x,y);
                    return;

                // gusts
                case '^':
                    functs.Add(new Funct(this, x * 32, y * 32, "gustup", true, false, 0, 0));
                    return;

                case '<':
                    functs.Add(new Funct(this, x * 32, y * 32, "gustleft", true, false, 0, 0));
                    return;

                case '>':
                    functs.Add(new Funct(this, x * 32, y * 32, "gustright", true, false, 0, 0));
                    return;
                // conveyers

                case ']':
                    // Conveyors add a solid block at the same spot as the funct, so the player
                    // stands on them. TestPlaceMeeting lets the conveyor ID win for
                    // collision_down.
                    functs.Add(new Funct(this, x * 32, y * 32, "rightconveyer", true, false, 0, 0));
                    blocks.Add(new Block(this, x * 32, y * 32, "block", true, false, ""));
                    return;
                case '[':
                    functs.Add(new Funct(this, x * 32, y * 32, "leftconveyer", true, false, 0, 0));
                    blocks.Add(new Block(this, x * 32, y * 32, "block", true, false, ""));
                    return;

                case '-':
                    functs.Add(new Funct(this, x * 32, y * 32, "hurt", true, true, 1, 0));
                    return;

                case '\\':
              functs.Add(new Funct(this, x * 32, y * 32, "hurt", true, true, 6, 1));
                    return;

                 case '.':
                    functs.Add(new Funct(this, x * 32, y * 32, "moveup", true, false, 0, 2));
                    return;

                case '|':
                functs.Add(new Funct(this, x * 32, y * 32, "hurt", true, true, 6, -1));
                    return;

                case '/':
                functs.Add(new Funct(this, x * 32, y * 32, "hurt", true, true, 1, 6));
                    return;

                case '7':
                functs.Add(new Funct(this, x * 32, y * 32, "hurt", true, true, -1, 6));
                    return;

                default:
                    // An unknown tile character stops loading; the message gives the character and
                    // its tile coordinates.
                    throw new System.NotSupportedException(String.Format(
                        "Unsupported tile type character '{0}' at position {1}, {2}.", tileType, x, y));
            }
        }

    /// <summary>
    /// Loads the room names, one line per room, 15 rooms per row
    /// </summary>
    private void LoadNames(string path)
    {
      // rx and ry are reused here as running room coordinates, and they are left at the values
      // after the last line, not at 0.
      rx = 0;
      ry = 0;
      int width;
      List<string> lines = new List<string>();
      using (StreamReader reader = new StreamReader(path))
      {
        string line = reader.ReadLine();
        width = line.Length;
        while (line != null)
        {
          lines.Add(line);
          create_room_names(line);
          line = reader.ReadLine();

          rx++;
          // Line i belongs to room (i % 15, i / 15); e.g. the 17th line (i = 16) names room (1,
          // 1).
          if (rx == 15)
          {
            ry++;
            rx = 0;
          }
        }
      }
    }

    /// <summary>
    /// Loads the enemy names, one line per room, 15 rooms per row
    /// </summary>
    private void LoadEnemies(string path)
    {
      // Same counting as LoadNames, so enemy line i also belongs to room (i % 15, i / 15).
      rx = 0;
      ry = 0;
      int width;
      List<string> lines = new List<string>();
      using (StreamReader reader = new StreamReader(path))
      {
        string line = reader.ReadLine();
        width = line.Length;
        while (line != null)
        {
          lines.Add(line);
          create_enemy_names(line);
          line = reader.ReadLine();

          rx++;
          if (rx == 15)
          {
            ry++;
            rx = 0;
          }
        }
      }
    }

    public static Random Random
    {
      get { return random; }
    }

    public static float RandomBetween(float min, float max)
    {
      // NextDouble is in [0, 1), so the result is in [min, max); e.g. (2, 6) with 0.5 gives 4.
      return min + (float)random.NextDouble() * (max - min);
    }

    //sets the player's collision sides from the functs and blocks on screen
    public void TestPlaceMeeting(float xx, float yy, float w, float h)
    {
      // Probe strips around a 16-by-16 box at (xx, yy): 2-pixel strips above, below, left and
      // right, a wider strip below for conveyors, and a 6-by-6 centre square for what the player
      // overlaps.
      Microsoft.Xna.Framework.Rectangle upRect = new Microsoft.Xna.Framework.Rectangle((int)xx - 1, (int)yy - 2, 18, 2);
      Microsoft.Xna.Framework.Rectangle downRect = new Microsoft.Xna.Framework.Rectangle((int)xx, (int)yy + 16, 16, 2);
      Microsoft.Xna.Framework.Rectangle conveyerRect = new Microsoft.Xna.Framework.Rectangle((int)xx - 4, (int)yy + 16, 24, 2);
      Microsoft.Xna.Framework.Rectangle leftRect = new Microsoft.Xna.Framework.Rectangle((int)xx - 2, (int)yy, 2, 16);
      Microsoft.Xna.Framework.Rectangle rightRect = new Microsoft.Xna.Framework.Rectangle((int)xx + 16, (int)yy, 2, 16);
      Microsoft.Xna.Framework.Rectangle ontopRect = new Microsoft.Xna.Framework.Rectangle((int)xx + 5, (int)yy + 5, 6, 6);

      // Every side is reset to the string "null" on each call, so a side keeps a value only if
      // something touches it in this call.
      player.collision_up = "null";
      player.collision_left = "null";
      player.collision_right = "null";
      player.collision_down = "null";
      player.collision_ontop = "null";

      // Functs are checked first and blocks second, so a block touching a side overwrites any
      // funct ID there. Within each list a later match overwrites an earlier one.
      foreach (Funct f in functs2)
      {
        if (is_on_screen(f.position.X, f.position.Y))
        {
          Microsoft.Xna.Framework.Rectangle frect = new Microsoft.Xna.Framework.Rectangle((int)f.position.X, (int)f.position.Y, 32, 32);
          string fid = f.getID();

          if (f.getID() == "moveside")
          {
            if (f.get_xx() < 0) { fid = "moveleft"; }
            else { fid = "moveright"; }
          }

          if (f.getID() == "moveup")
          {
            if (f.get_yy() < 0) { fid = "moveup"; }
            else { fid = "movedown"; }
          }

          // A funct with ID "locked" is reported to the player as an ordinary block on the sides,
          // though collision_ontop still gets the raw ID.
          if (f.getID() == "locked") { fid = "block"; }

          if (upRect.Intersects(frect)) { player.collision_up = fid; }
          if (downRect.Intersects(frect)) { player.collision_down = fid; }
          // Conveyors are detected with the strip 4 pixels wider on each side, so the belt still
          // acts when the player hangs partly over its edge.
          if (conveyerRect.Intersects(frect) & (f.getID() == "leftconveyer" | f.getID() == "rightconveyer")) { player.collision_down = fid; }
          if (leftRect.Intersects(frect)) { player.collision_left = fid; }
          if (rightRect.Intersects(frect)) { player.collision_right = fid; }
          // collision_ontop always takes the raw funct ID, without the move or locked renaming
          // used for the sides.
          if (ontopRect.Intersects(frect)) { player.collision_ontop = f.getID(); }

          // Touching a "wizzord" funct from the centre or from the left is turned into "hurt"
          // through collision_ontop.
          if (player.collision_ontop == "wizzord" | player.collision_left == "wizzord")
          {
            player.collision_ontop = "hurt";
          }
        }
      }

      foreach (Block b in blocks2)
      {
        if (is_on_screen(b.position.X, b.position.Y))
        {
          Microsoft.Xna.Framework.Rectangle brect = new Microsoft.Xna.Framework.Rectangle((int)b.position.X, (int)b.position.Y, 32, 32);

          if (upRect.Intersects(brect)) { player.collision_up = b.getID(); }
          // A block below does not replace a conveyor ID already found by the funct pass, so the
          // conveyor's movement is kept even though a solid block sits at the same spot.
          if (downRect.Intersects(brect) && player.collision_down != "leftconveyer" & player.collision_down != "rightconveyer") { player.collision_down = b.getID(); }
          if (leftRect.Intersects(brect)) { player.collision_left = b.getID(); }
          if (rightRect.Intersects(brect)) { player.collision_right = b.getID(); }
          if (ontopRect.Intersects(brect)) { player.collision_ontop = b.getID(); }
        }
      }
    }

    public string PlaceMeeting(float xx, float yy, float w, float h)
    {
      // Returns the result for the first on-screen block in list order that overlaps the
      // rectangle: "hurt", "playerblock" or "block". Pass-through blocks that do not count are
      // skipped, and "empty" means nothing solid.
      Microsoft.Xna.Framework.Rectangle rect = new Microsoft.Xna.Framework.Rectangle((int)xx, (int)yy, (int)w, (int)h);

      foreach (Block b in blocks2)
      {
        if (is_on_screen(b.position.X, b.position.Y))
        {
          Microsoft.Xna.Framework.Rectangle brect = new Microsoft.Xna.Framework.Rectangle((int)b.position.X, (int)b.position.Y, 32, 32);
          if (rect.Intersects(brect))
          {
            if (b.getKiller()) { return "hurt"; }

            // The block counts only when its top is at least 15 pixels below the player's top,
            // i.e. the player is above it, and the player is not holding down; otherwise the
            // search goes on to the next block.
            if (b.getID() == "passblock")
            {
              //only solid from above, unless held down
              if (b.position.Y >= player.position.Y + 15 && !player.helddown)
              {
                player.helddown = false;
                return "block";
              }
              continue;
            }

            if (b.getID() == "playerblock") { return "playerblock"; }

            return "block";
          }
        }
      }
      return "empty";
    }

    public string BorderPlaceMeeting(float xx, float yy, float w, float h)
    {
      // Same rules as PlaceMeeting but over blocksdraw without the on-screen filter, so it also
      // sees blocks in the rooms next to the current one.
      Microsoft.Xna.Framework.Rectangle rect = new Microsoft.Xna.Framework.Rectangle((int)xx, (int)yy, (int)w, (int)h);

      foreach (Block b in blocksdraw)
      {
        Microsoft.Xna.Framework.Rectangle brect = new Microsoft.Xna.Framework.Rectangle((int)b.position.X, (int)b.position.Y, 32, 32);
        if (rect.Intersects(brect))
        {
          if (b.getKiller()) { return "hurt"; }

          if (b.getID() == "passblock")
          {
            if (b.position.Y >= player.position.Y + 15 && !player.helddown)
            {
              player.helddown = false;
              return "block";
            }
            continue;
          }

          if (b.getID() == "playerblock") { return "playerblock"; }

          return "block";
        }
      }
      return "empty";
    }

    /// <summary>
    /// A variant that reports pass-through blocks as "passblock" instead of deciding solidity, and
    /// ignores player blocks by continuing the search.
    /// </summary>
    public string PlaceMeeting2(float xx, float yy, float w, float h)
    {
      Microsoft.Xna.Framework.Rectangle rect = new Microsoft.Xna.Framework.Rectangle((int)xx, (int)yy, (int)w, (int)h);

      foreach (Block b in blocks2)
      {
        if (is_on_screen(b.position.X, b.position.Y))
        {
          Microsoft.Xna.Framework.Rectangle brect = new Microsoft.Xna.Framework.Rectangle((int)b.position.X, (int)b.position.Y, 32, 32);
          if (rect.Intersects(brect))
          {
            if (b.getKiller()) { return "hurt"; }
            if (b.getID() == "passblock") { return "passblock"; }
            if (b.getID() != "playerblock") { return "block"; }
          }
        }
      }
      return "empty";
    }

    /// <summary>
    /// Same overlap test but skips a block whose position is exactly (xx, yy), and does not treat
    /// pass-through or player blocks specially.
    /// </summary>
    public string PlaceMeeting(float xx, float yy, float w, float h, bool me)
    {
      Microsoft.Xna.Framework.Rectangle rect = new Microsoft.Xna.Framework.Rectangle((int)xx, (int)yy, (int)w, (int)h);

      foreach (Block b in blocks2)
      {
        if (is_on_screen(b.position.X, b.position.Y))
        {
          Microsoft.Xna.Framework.Rectangle brect = new Microsoft.Xna.Framework.Rectangle((int)b.position.X, (int)b.position.Y, 32, 32);

          //ignore the block at the same position (itself)
          if (xx != b.position.X || yy != b.position.Y)
          {
            if (rect.Intersects(brect))
            {
              if (b.getKiller()) { return "hurt"; }
              return "block";
            }
          }
        }
      }
      return "empty";
    }

    /// <summary>
    /// Returns the ID of the first on-screen funct overlapping the rectangle, or "empty". moveside
    /// is turned into a direction, and invisblock tiles are skipped so a funct behind them can
    /// still match.
    /// </summary>
    public string functPlaceMeeting(float xx, float yy, float w, float h)
    {
      Microsoft.Xna.Framework.Rectangle rect = new Microsoft.Xna.Framework.Rectangle((int)xx, (int)yy, (int)w, (int)h);

      foreach (Funct f in functs2)
      {
        if (is_on_screen(f.position.X, f.position.Y))
        {
          Microsoft.Xna.Framework.Rectangle frect = new Microsoft.Xna.Framework.Rectangle((int)f.position.X, (int)f.position.Y, 32, 32);
          if (rect.Intersects(frect))
          {
            if (f.getID() == "moveside")
            {
              if (f.get_xx() < 0) { return "moveleft"; }
              return "moveright";
            }

            if (f.getID() != "invisblock") { return f.getID(); }
          }
        }
      }
      return "empty";
    }

    /// <summary>
    /// True when any on-screen funct with exactly the ID look overlaps the rectangle; the first
    /// match ends the search.
    /// </summary>
    public bool functPlaceMeeting2(float xx, float yy, float w, float h, string look)
    {
      Microsoft.Xna.Framework.Rectangle rect = new Microsoft.Xna.Framework.Rectangle((int)xx, (int)yy, (int)w, (int)h);

      foreach (Funct f in functs2)
      {
        if (is_on_screen(f.position.X, f.position.Y))
        {
          Microsoft.Xna.Framework.Rectangle frect = new Microsoft.Xna.Framework.Rectangle((int)f.position.X, (int)f.position.Y, 32, 32);
          if (rect.Intersects(frect) && f.getID() == look)
          {
            return true;
          }
        }
      }
      return false;
    }

    //moves every block and funct, and keeps track of the room
    public void blockShift(int xx, int yy)
    {
      // Integer division means only whole-room offsets change the room: shifting by -640 gives
      // room_x -= -1, one room to the right, while the 16-pixel steps of shift leave it unchanged.
      room_x -= xx / 640;
      room_y -= yy / 320;

      foreach (Block b in blocks)
      {
        b.position.X += xx;
        b.position.Y += yy;
      }

      foreach (Funct f in functs)
      {
        f.position.X += xx;
        f.position.Y += yy;
        f.start_pos.X += xx;
        f.start_pos.Y += yy;

        // Moving a checkpoint clears its touched and checkpoint_key flags, so after any shift
        // checkpoints can be triggered again.
        if (f.id == "checkpoint")
        {
          f.touched = false;
          f.checkpoint_key = false;
        }
      }
    }

    private void create_enemy_names(string rn)
    {
      // Records the room for the name at the current rx, ry; these must advance in step with the
      // lines read.
      enemy_list.Add(new Vector2(rx, ry));
      enemy_names.Add(rn);
    }

    private void create_room_names(string rn)
    {
      room_list.Add(new Vector2(rx, ry));
      room_names.Add(rn);
    }

    public void Dispose()
    {
      Content.Unload();
    }

    /// <summary>
    /// True inside the visible room plus one tile: x in (-32, 672) and y in (-32, 352). This is
    /// what limits collisions to the current room.
    /// </summary>
    public bool is_on_screen(float xx, float yy)
    {
      if (xx > -32 & xx < 672 & yy > -32 & yy < 352)
      {
        return true;
      }
      return false;
    }

    public bool is_beside_screen(float xx, float yy)
    {
      // One full room wider on every side than is_on_screen: x in (-672, 1344) and y in (-352,
      // 704). This covers the neighbours that scroll in during a transition.
      if (xx > -672 & xx < 1344 & yy > -352 & yy < 704)
      {
        return true;
      }
      return false;
    }

    public void add_key(int xx, int yy)          //slot 0
    {
      keys++; //tells how many keys incase of death
      int kx = 0;
      int ky = 0;
      // Converts tile coordinates to a room index by counting 20-tile steps, e.g. xx = 45: 45 >
      // 20, 45 > 40, 45 > 60 fails, so kx = 2; yy = 15 gives ky = 1.
      while (xx > (kx * 20) + 20) { kx++; }
      while (yy > (ky * 10) + 10) { ky++; }
      key_pos.Add(new Vector2(kx, ky));
    }

    public void add_teleport_room(int xx, int yy)          //slot 0
    {
      
      // Same room conversion as add_key. The remainder gives the tile within the room, e.g. (45,
      // 15) gives room (2, 1) and tile (5, 5), stored as pixel position (160, 160).
      int chx = 0;
      int chy = 0;
      int nextx = 0;
      int nexty = 0;

      //get specific section of the room
      while (xx > (chx * 20) + 20) { chx++; }
      while (yy > (chy * 10) + 10) { chy++; }

      //get position inside room
      nextx = xx - (chx * 20);
      nexty = yy - (chy * 10);

      Vector2 tpos = new Vector2(nextx * 32, nexty * 32);

      add_teleport(chx, chy, tpos);
    }

    public void add_teleport(int xxx, int yyy, Vector2 tp)
    {
      Vector2 room = new Vector2(xxx, yyy);
      teleport_rooms.Add(room);
      teleport_points.Add(tp);
    }

    /// <summary>
    /// Starts a fade toward the fixed room (14, 15) at its centre (320, 160) and hides any popup. A
    /// call during a fade is ignored, so last_pos keeps the first value.
    /// </summary>
    public void teleport_key(Vector2 last)
    {
      if (!teleport_fade)
      {
        last_pos = last;
        teleport_target = new Vector2(14, 15);
        teleport_target_pos = new Vector2(320, 160);
        teleport_fade = true;

        this.showinfo = false;
        this.checkpoint_touched = false;
      }
    }

    public void add_checkpoint(int xx, int yy)      //slot 1
    {
      // Room of each checkpoint, computed like add_key; check_checkpoint_pos matches against it.
      int kx = 0;
      int ky = 0;
      while (xx > (kx * 20) + 20) { kx++; }
      while (yy > (ky * 10) + 10) { ky++; }
      checkpoints_list.Add(new Vector2(kx, ky));
    }

    public bool check_key_pos(int xx, int yy)
    {
      bool found = false;

      // True if any key lies in room (xx, yy); collected keys still match.
      foreach (Vector2 v in key_pos)
      {
        if (v.X == xx & v.Y == yy)
        {
          found = true;
          break;
        }
      }
      return found;
    }

    public bool check_checkpoint_pos(int xx, int yy)
    {
      bool found = false;

      foreach (Vector2 v in checkpoints_list)
      {
        if (v.X == xx & v.Y == yy)
        {
          found = true;
          break;
        }
      }
      return found;
    }

    public bool check_key_active(int xx, int yy)
    {
      bool active = false;
      // current counts entries as the loop goes, so it is the index of the first key in this room,
      // matching game.key_state.
      int current = 0;

      //loops through the key list
      foreach (Vector2 v in key_pos)
      {
        //if that key position matches
        if (v.X == xx & v.Y == yy)
        {
          //and is NOT active
          if (game.key_state[current])
          {
            // The first key in the room decides: true only when it exists and is not yet
            // collected; a room with no key gives false.
            active = false;
            break;
          }

          else active = true;
          break;
        }
        current++;
      }
      return active;
    }

    //checks the save file, and sees how many keys are left
    public void check_loaded_keys()
    {
      // Recounts uncollected keys from game.key_state, replacing the count from the map, and
      // publishes it to game.keys; Scan_Room calls this on each rescan.
      keys = 0;
      for (int i = 0; i < game.key_state.Count; i++)
      {
        if (!game.key_state[i])
        {
          keys++;
        }
      }
      game.keys = keys;
    }

    //picks up the key. Called from functs
    public void get_key(int i)
    {
      // Collecting a key lowers the count and marks it in key_state at once. Adding it to temp_key
      // marks it as held but not stored, and Draw adds temp_key.Count back into "Keys left".
      keys--;
      game.keys = keys;
      game.key_state[i] = true; //so it doesn't re-spawn

      game.temp_key.Add(i);
    }

    public bool is_key_active(int i)
    {
      // Returns true once key i has been collected.
      return game.key_state[i];
    }


    public void save(int checkpoint)
    {
      // Clearing temp_key first means held keys become stored before the game saves at this
      // checkpoint.
      game.temp_key.Clear();
      game.save(checkpoint);
    }

    public void PlayCue(String cue)
    {
    }

    //will pull everything into blocks2
    public void Scan_Room()
    {
      // Does nothing while the player is outside the room, so a rescan must come after the shift
      // that brings the player in.
      if (is_on_screen(player.position.X, player.position.Y)) //safe guard against doing useless calculations
      {
        blocks2.Clear();
        functs2.Clear();
        blocksdraw.Clear();
        functsdraw.Clear();

        game.keys = keys;

        // Recounts keys and picks a new colour scheme on every rescan, so most rooms can change
        // colours on each visit.
        check_loaded_keys();
        get_colors(0);

        // Reports the current room to the game on each rescan.
        game.add_discovered(room_x,room_y);

        game.cc1 = bg_color.R;
        game.cc2 = bg_color.G;
        game.cc3 = bg_color.B;

        // A block can be in both lists; blocksdraw is a superset of blocks2 because the
        // beside-screen area contains the on-screen area.
        foreach (Block b in blocks)
        {
          if (is_on_screen(b.position.X, b.position.Y))
          {
            blocks2.Add(b);
          }
          if (is_beside_screen(b.position.X, b.position.Y))
          {
            blocksdraw.Add(b);
          }
        }

        foreach (Funct f in functs)
        {
          if (is_on_screen(f.position.X, f.position.Y))
          {
            functs2.Add(f);

          }
          if (is_beside_screen(f.position.X, f.position.Y))
          {
            functsdraw.Add(f);
          }

        }
      }
    }

    //for colouring!
    public void get_colors(int n)
    {
      // Picks a random scheme 0–13 unless n is nonzero. Room rules below override both, so scheme
      // 14 is used only when passed in as n.
      int r = random.Next(14);

      if (n != 0)
      {
        r = n;
      }

      //special case for the first room
      if ((room_x == 0 & room_y <= 9) | room_x == 14 | room_y == 0 | room_x == 7 & room_y <= 5)
      {
        // Also decides where Draw shows the effect bits, as Draw uses the same room test.
        r = 10;
      }

       if (room_x == 9 & room_y == 1)
      {
        r = 11;
      }

       // Bottom row (room_y 15): columns 0–6 use scheme 16 and the rest use 15.
       if (room_y == 15)
       {
         if (room_x < 7)
         {
           r = 16;
         }
         else
         {
           r = 15;
         }
       }

      Color AnyRed = Color.Red;

      // A value with no case, e.g. n = 20, leaves all four colours as they were.
      switch (r)
      {
        case 0:
          player_color = Color.LimeGreen;
          block_color = Color.Green;
          enemy_color = AnyRed;
          bg_color = Color.ForestGreen;
          break;
        case 1:
          player_color = Color.LightBlue;
          block_color = Color.DarkBlue;
          enemy_color = AnyRed;
          bg_color = Color.DarkBlue;
          break;
        case 2:
          player_color = Color.Turquoise;
          block_color = Color.MediumTurquoise;
          enemy_color = AnyRed;
          bg_color = Color.SlateGray;
          break;
        case 3:
          player_color = Color.White;
          block_color = Color.Gray;
          enemy_color = AnyRed;
          bg_color = Color.Gray;
          break;
        case 4:
          player_color = Color.White;
          block_color = Color.Purple;
          enemy_color = AnyRed;
          bg_color = Color.Purple;
          break;
        case 5:
          player_color = Color.GreenYellow;
          block_color = Color.SeaGreen;
          enemy_color = AnyRed;
          bg_color = Color.SeaGreen;
          break;
        case 6:
          player_color = Color.Gold;
          block_color = Color.Crimson;
          enemy_color = AnyRed;
          bg_color = Color.Firebrick;
          break;
        case 7:
          player_color = Color.LimeGreen;
          block_color = Color.DarkOliveGreen;
          enemy_color = AnyRed;
          bg_color = Color.DarkGreen;
          break;
        case 8:
          player_color = new Color(204, 230, 157);
          block_color = new Color(172, 198, 63);
          enemy_color = AnyRed;
          bg_color = new Color (32, 70, 49);
          break;
        case 9:
          player_color = Color.Red;
          block_color = Color.DarkRed;
          enemy_color = AnyRed;
          bg_color = Color.DarkRed;
          break;
        case 10:
          player_color = Color.Snow;
          block_color = Color.DarkSlateBlue;
          enemy_color = AnyRed;
          bg_color = Color.MidnightBlue;
          break;
        case 11:
          player_color = Color.Gold;
          block_color = Color.SlateBlue;
          enemy_color = AnyRed;
          bg_color = Color.Navy;
          break;
        case 12:
          player_color = Color.AliceBlue;
          block_color = Color.DarkOliveGreen;
          enemy_color = AnyRed;
          bg_color = Color.DarkOliveGreen;
          break;
        case 13:
          player_color = Color.Yellow;
          block_color = Color.Orange;
          enemy_color = AnyRed;
          bg_color = Color.OrangeRed;
          break;

        case 14: //final boss
        player_color = Color.White;
        block_color = Color.Snow;
        enemy_color = AnyRed;
        bg_color = Color.Snow;
        break;

        case 15: //ending!
        player_color = Color.Gold;
        block_color = Color.Black;
        enemy_color =  AnyRed;
        bg_color = Color.DarkViolet;
        break;
        case 16: //second ending
        player_color = Color.Gold;
        block_color = Color.Black;
        enemy_color =  AnyRed;
        bg_color = Color.DarkBlue;
        break;

      }

    }

    //shifts all the blocks and functs when jumping to a new screen!
    public void shift()
    {
      int x = 0;
      int y = 0;

      // Moves 16 pixels per call toward the target on each axis, e.g. a target of -640 takes 40
      // calls.
      int shift = 16;

      if (actual_x > target_x) {x = -shift;}
      if (actual_x < target_x) { x = shift; }

      if (actual_y > target_y) { y = -shift; }
      if (actual_y < target_y) { y = shift; }

      // Uses blockShift, so every block and funct moves, not just the draw lists as in tempshift.
      blockShift(x, y);
      actual_x += x;
      actual_y += y;

      player.position = player.position + new Vector2(x,y);

      globalposition = globalposition - new Vector2(x, y);

      // An axis that reaches its target resets both values to 0, so the next slide starts from 0.
      if (target_x == actual_x) { target_x = 0; actual_x = 0; }
      if (target_y == actual_y) { target_y = 0; actual_y = 0; }

      // Rescans only once both axes are done, so collision lists stay stale during the slide.
      if (screen_still()) { Scan_Room(); }
    }

    /// <summary>
    /// Jumps through rooms straight away, with no animation, until the player is inside the current
    /// room. The loop ends through the break or after 101 passes. Running out of passes kills the
    /// player.
    /// </summary>
    public void instant_shift()
    {
      dead_room_move = true;
      int room_height = 320;
      int room_width = 640;

      int i = 0;

      do
      {

        // Each branch moves the view one room toward the player. E.g. a player past the right edge
        // means everything shifts left by 640, blockShift raises room_x by one, and the player and
        // start point move by the same amount to keep their place among the blocks.
        if (player.position.X - 8 > room_width)
        {
          blockShift(-room_width, 0);
          player.position.X = player.position.X - room_width;
          player.start_x = player.start_x - room_width;
          
          globalposition.X = globalposition.X - room_width;
          Scan_Room();
        }

        else if (player.position.Y - 8 > room_height)
        {
          blockShift(0, -room_height);
          player.position.Y = player.position.Y - room_height;
          player.start_y = player.start_y - room_height;
          globalposition.Y = globalposition.Y - room_height;
          Scan_Room();
        }

        else if (player.position.X - 8 < 0)
        {
          blockShift(room_width, 0);
          player.position.X = player.position.X + room_width;
          player.start_x = player.start_x + room_width;
          globalposition.X = globalposition.X + room_width;
          Scan_Room();
        }

        else if (player.position.Y - 8 < 0)
        {
          blockShift(0, room_height);
          player.position.Y = player.position.Y + room_height;
          player.start_y = player.start_y + room_height;
          globalposition.Y = globalposition.Y + room_height;
          Scan_Room();
        }
        else
        {
          // The player is inside the room: loading is complete and the position is reset to
          // start_x/start_y, which each branch above keeps in step with the shifts.
          loaded = true;
          dead_room_move = false;
          player.position.X = player.start_x;
          player.position.Y = player.start_y;
        }

        if ((player.position.X - 8 < room_width) | (player.position.X - 8 > 0) | (player.position.Y - 8 > room_height) | (player.position.Y - 8 > 0)) { break; }
        i++;
      } while (i <= 100);

      if (i == 101) { player.kill(); }

    }
    //check if its still
    public bool screen_still()
    {
      // True when no room slide is pending or running; collisions, object updates and room names
      // wait on this.
      if (target_x == actual_x & target_y == actual_y)
      {
        return true;
      }
      else return false;

    }

    public void teleport(int t_rx, int t_ry, Vector2 pos)
    {

      // Walks room by room to (t_rx, t_ry) by placing the player just outside the current room
      // toward the target and letting instant_shift cross that edge. Each pass ends with the
      // player at pos.
      if (!teleporting)
      {

        int xx = 0;
        int yy = 0;

        int j = 0;
        teleporting = true;
        do
        {

          // Centre values mean "no move" on that axis. E.g. from room (9, 1) to (0, 15) gives xx =
          // -10 and yy = 340; instant_shift tests the bottom edge before the left one, so that
          // pass moves down a row.
          xx = 320;
          yy = 160;

          //change the room to be near the target
          if (room_x > t_rx) { xx = -10; }
          if (room_x < t_rx) { xx = 650; }

          if (room_y > t_ry) { yy = -10; }
          if (room_y < t_ry) { yy = 340; }

          player.position.X = xx;
          player.position.Y = yy;

          if (room_x == t_rx & room_y == t_ry)
          {
            teleporting = false;
          }

          // Also sets dead_room_move, which Update clears after a prepared teleport.
          instant_shift();

          //set the room to its actual place
          player.position.X = pos.X;
          player.position.Y = pos.Y;

          //check if the instant shift gets you close enough, and stop shifting if it does.
          if (room_x == t_rx & room_y == t_ry)
          {
            // On arrival the player is put 20 pixels right of the point, and the loop ends.
            player.position.X = pos.X + 20;
            player.position.Y = pos.Y;

            game.play_cue("snd_teleport_fire");

            break;
          }

          j++;
        } while (j <= 1000);

          teleporting = false;

          // Arriving in the riddle room (14, 15) resets the game's riddle progress.
          if (room_y == 15 & room_x == 14)
          {//reset the riddle realm when the player appears there
            game.riddle_time = 0;
            game.riddle_part = 0;
          }
       

      }

    }

        /// <summary>
    /// Updates all objects in this layer.
    /// </summary>
    /// <param name="gametime">Timing values.</param>
      public void Update(GameTime gametime)
      {

        // Runs one Update after the fade has passed 2.0. The target is raised 10 pixels, and the
        // room left is saved in last_room.
        if (teleport_prepared)
        {
          
          this.last_room = new Vector2(room_x, room_y);
          teleport((int)teleport_target.X, (int)teleport_target.Y, new Vector2(teleport_target_pos.X, teleport_target_pos.Y - 10));
          teleport_prepared = false;
          teleport_fade = false;
          this.dead_room_move = false;
        }

        // fade_amount rises only in Draw through fadeactions, so this check depends on Draw
        // running between Updates.
        if (teleport_fade)
        {
          if (fade_amount > 2.0f)
          {
            teleport_prepared = true;
            teleport_fade = false;
          }
        }

        // Any death cancels a pending teleport and clears the fade at once.
        if (player.dead != 0)
        {
          this.teleport_fade = false;
          this.teleport_prepared = false;
          this.teleporting = false;

          this.mAlphaValue = 0;
          this.fade_amount = 0;
        }

        // Room (9, 1) is a trap: entering the middle strip (x 320–400) while still starts a fade
        // to room (0, 15) at (320, 40). The !teleport_fade check stops it from retriggering each
        // frame.
        if (room_x == 9 & room_y == 1)
        {
          if (player.position.X > 320 & player.position.X < 400 & player.position.Y < 500 & screen_still() & !teleport_fade)
          {
            teleport_fade = true;
            teleport_target = new Vector2(0, 15);
            teleport_target_pos = new Vector2(320, 40);

            game.play_cue("snd_teleport_prepare");
          }
        }

        int room_height = 320;
        int room_width = 640;

    //update bridges
    if (bridge != 0)
    {
      // A running bridge timer goes up 2 per Update and keeps the music stopped.
      bridge += 2;
      game.stopmusic();
    }

        // The timer is cleared everywhere except rooms (6, 15) and (7, 15); & binds tighter than
        // |, so the test is "column not 6 or 7, or row not 15".
        if (((room_x != 6) & (room_x != 7)) | room_y != 15) { bridge = 0; }

        // After 2000 Updates above 0 (4000 / 2) the timer stops by itself.
        if (bridge > 4000) { bridge = 0; }


      foreach (leveleffectBit e in bits)
      {
        e.Update(game.game_speed);
      }

      // Until the first instant_shift finds the player inside the room, each Update keeps calling
      // it instead of starting slides.
      if (!loaded) { instant_shift(); }
      else
      {
        // Crossing an edge moves the whole world one room at once, but first pushes the draw lists
        // back the other way, so they look unmoved; tempshift then slides them 16 pixels per
        // Update. E.g. at X = 650, the player and visible objects scroll left over 40 Updates,
        // leaving the player near X = 10.
        if (player.position.X - 8 > room_width)
        {
          target_x = -room_width;
          player.start_x = player.start_x - room_width;
          globalposition.X = globalposition.X - room_width;
          room_x += 1;
          tempblockShiftdraw(room_width, 0);
          tempblockShift(-room_width, 0);
        }
        else if (player.position.Y - 8 > room_height)
        {
          target_y = -room_height;
          player.start_y = player.start_y - room_height;
          globalposition.Y = globalposition.Y - room_height;
          room_y += 1;
          tempblockShiftdraw(0, room_height);
          tempblockShift(0, -room_height);
        }
        else if (player.position.X - 8 < 0)
        {
          target_x = room_width;
          player.start_x = player.start_x + room_width;
          globalposition.X = globalposition.X + room_width;
          room_x -= 1;

          tempblockShiftdraw(-room_width, 0);
          tempblockShift(room_width, 0);
        }
        else if (player.position.Y - 8 < 0)
        {
          target_y = room_height;
          player.start_y = player.start_y + room_height;
          globalposition.Y = globalposition.Y + room_height;
          room_y -= 1;
          tempblockShiftdraw(0, -room_height);
          tempblockShift(0, room_height);
        }

        // Slides keep running each Update until both targets are back to 0.
        if ((target_x != 0) | (target_y != 0))
        {
          tempshift();
        }
      }

      // Blocks and functs are updated only when no slide is running, so everything in view freezes
      // during a room transition.
      if (screen_still())
      {
        foreach (Block b in blocksdraw)
        {
          if (is_beside_screen(b.position.X, b.position.Y))
          {
            b.update();
          }
        }

        foreach (Funct f in functsdraw)
        {
          if (is_beside_screen(f.position.X, f.position.Y))
          {
            f.update();
          }
        }
      }


      //unholy mess below
      player.Update();

      // The wrap checks below keep both values within 2–30 even if they are set from outside.
      pos_x += 2;
      pos_y += 2;
      if (pos_x > 30) { pos_x = 2; }
      if (pos_x < 2) { pos_x = 30; }

      if (pos_y > 30) { pos_y = 2; }
      if (pos_y < 2) { pos_y = 30; }

    }

    //for jail shifting
    public void tempblockShift(int xx, int yy)
    {
      // Moves every block and funct without touching room_x/room_y, because Update has already
      // changed those by one.
      foreach (Block b in blocks)
      {
        b.position.X += xx;
        b.position.Y += yy;
      }

      foreach (Funct f in functs)
      {
        f.position.X += xx;
        f.position.Y += yy;
        f.start_pos.X += xx;
        f.start_pos.Y += yy;

        if (f.id == "checkpoint")
        {
          f.touched = false;
          f.checkpoint_key = false;
        }

      }
    }

    /// <summary>
    /// Moves only the draw subsets; Update pairs it with an opposite tempblockShift so those
    /// objects net zero at first.
    /// </summary>
    public void tempblockShiftdraw(int xx, int yy)
    {
      foreach (Block b in blocksdraw)
      {
        b.position.X += xx;
        b.position.Y += yy;
      }

      foreach (Funct f in functsdraw)
      {
        f.position.X += xx;
        f.position.Y += yy;
        f.start_pos.X += xx;
        f.start_pos.Y += yy;

        if (f.id == "checkpoint")
        {
          f.touched = false;
          f.checkpoint_key = false;
        }
      }
    }


      /// <summary>
      /// Same 16-pixel stepping as shift, but only the draw subsets and the player move, because
      /// tempblockShift has already put everything else in place.
      /// </summary>
      public void tempshift()
      {
        int x = 0;
        int y = 0;

        int shift = 16;

        if (actual_x > target_x) { x = -shift; }
        if (actual_x < target_x) { x = shift; }

        if (actual_y > target_y) { y = -shift; }
        if (actual_y < target_y) { y = shift; }

        tempblockShiftdraw(x, y);
        actual_x += x;
        actual_y += y;

        player.position = player.position + new Vector2(x, y);

        globalposition = globalposition - new Vector2(x, y);

        if (target_x == actual_x) { target_x = 0; actual_x = 0; }
        if (target_y == actual_y) { target_y = 0; actual_y = 0; }

        if (screen_still()) { Scan_Room(); }
    }

      public bool getRestart()
      {
        return restart;
      }

      //for room names
      public string get_room_name(int rx, int ry)
      {

        // While a slide runs, "..." is shown instead of a name.
        if (screen_still())
        {
          var index = room_list.IndexOf(new Vector2(rx, ry));

          // These two bottom-row rooms are recognised from room_x/room_y, not from the rx, ry
          // arguments, and take precedence over the loaded names.
          if (room_y == 15 & room_x == 14)
          {
            return "The Riddle Realm";
          }
              if (room_y == 15 & room_x == 13)
              {
                  return "you chose...poorly";
              }


          // A room with no line in the names file reads "???".
          if (index != -1)
          {
            return room_names.ElementAt(index);
          }
          else return "???";

        }
        return "...";

       }

      public string get_enemy_name(int rx, int ry)
      {


        // Returns "0" during a slide and "oh no!" for a room not in the enemies file.
        if (screen_still())
        {
          var index = enemy_list.IndexOf(new Vector2(rx, ry));
          if (index != -1)
          {
            return enemy_names.ElementAt(index);
          }
          else return "oh no!";

        }
        return "0";


      }

      //for random death messages
      public void get_deathmessage ()
      {
          List<string> lines = new List<string>();

          // NextDouble * 10 is in [0, 10), so the cast gives 0–9, an index into exactly the ten
          // lines below; e.g. 7.3 picks the eighth line.
          double num = random.NextDouble() * 10;

          lines.Add("*Watch out for snakes!*");
          lines.Add("<ironic war quote>");
          lines.Add("Wyse fwom your gwave!");
          lines.Add("Thou hast died. Score: 3 out of 4587");
          lines.Add("Oh Wadda day!");
          lines.Add("I can't believe I lost to this scum!!!");
          lines.Add("THE SHADOW REMAINS CAST!");
          lines.Add("Your soul has returned to the nexus");
          lines.Add("Aha! This is your chance to try again");
          lines.Add("YOU'RE NOT WINNER!");  

          // Only updates the field; Draw shows it once player.dead exceeds 100.
          deathmessage = lines.ElementAt((int)num);
      }

      //this handles the fade
      public void fadeactions(GameTime gameTime)
      {
        // Called from Draw, so the fade speed follows the frame rate.
        if (teleport_fade)
        {
          fade_amount += fade_speed;
        }
      }

      /// <summary>
      /// Draws the tile map.
      /// </summary>
      /// <param name="gameTime">Timing values.</param>
      /// <param name="spriteBatch">SpriteBatch for the layer.</param>
      public void Draw(GameTime gameTime, SpriteBatch spriteBatch, SpriteFont font, SpriteFont font2, SpriteFont font3)
      {


        //zoom stuff!
        //---
          Camera2d camera = new Camera2d();
            // In slow motion (game_speed not 1) the camera zooms to 2.0 around a point offset from
            // the player, e.g. a player at (300, 200) gives (180, 150).
            Vector2 temp = new Vector2(player.position.X - 120, player.position.Y - 50);

            if (game.game_speed != 1)
            {
              zoom_pos = temp; //target for the player!
              zoom = 2.0f; //camera zoom!
             
            }
            else
            {
              zoom_pos = new Vector2(64, 64); //regular offset for normal mode!
              zoom = 1.2f; //normal zoom!
            }


            if (game.game_speed != 1)
            {
              camera.Zoom = zoom;
              camera.Pos = zoom_pos;
            }
            else
            {
              camera.Zoom = zoom;
              camera.Pos = zoom_pos;
            }

        // First pass: the world through the camera transform. FrontToBack means each sprite's
        // layer depth sets its order.
        spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, camera.get_transformation(spriteBatch.GraphicsDevice));


        //actual background stuff
        Color bg_col = bg_color;
        // game.bgfade dims the room's background colour, e.g. 0.5 gives half intensity.
        Color bgb = bg_col * game.bgfade;

        spriteBatch.Draw(background3, new Vector2(offset_x, offset_y), bgb);
        spriteBatch.Draw(background2, new Vector2(offset_x, offset_y), bgb);

        // Uses the same room test as the scheme-10 rule in get_colors, so the bits appear only in
        // those rooms.
        if ((room_x == 0 & room_y <= 9) | room_x == 14 | room_y == 0 | room_x == 7 & room_y <= 5)
        {
          foreach (leveleffectBit e in bits)
          {
            e.Draw(gameTime, spriteBatch);
          }
        }

        //draw all the blocks
        if (!dead_room_move)
        {
          // Only the draw subsets are drawn, so objects in rooms further away than one room are
          // never drawn.
          foreach (Block b in blocksdraw)
          {
            b.Draw(gameTime, spriteBatch, font3);
          }

        

        //draw all the functs
          foreach (Funct f in functsdraw)
          {
            f.Draw(gameTime, spriteBatch, font);
          }
        }

        player.Draw(gameTime, spriteBatch);

        spriteBatch.End();

        // Second pass without the camera: HUD and overlays in screen space. With BackToFront,
        // depth 1 is the back, so the border image lies behind text drawn at 0.5.
        spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
        spriteBatch.Draw(background, new Vector2(0, 0), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);

        //display the key amount <back>
        string key_string = "";
        // With no keys left, the hint sends the player to find the owl instead of showing the
        // pause hint.
        if (keys == 0) 
        {
            key_string = "Find Owl!";
        }
        else
        {
          key_string = "<start> - Pause/Map";
        }

        // Held keys have already been taken off game.keys by get_key, so adding temp_key.Count
        // keeps them in "Keys left" until a checkpoint stores them.
        string key_stored = "Keys left: " + (game.keys + game.temp_key.Count);
        string key_held = "Keys held: " + game.temp_key.Count;

        // Halving each measured size gives the origin for text centred on its position.
        Vector2 death_size = font2.MeasureString(deathmessage);// *2;
        death_size = death_size / 2;

        Vector2 start_message = font.MeasureString("<press a button>");// *2;
        start_message = start_message / 2;

        Vector2 string_size = font2.MeasureString(key_string);// *2;
        string_size = string_size / 2;

        Vector2 room_size = font2.MeasureString(get_room_name(room_x, room_y));//* 2;
        room_size = room_size / 2;

        {

          // In trial mode the buy prompt appears outside the bottom row when game.can_buy is true.
          if (game.isTrial())
          {
            if (game.can_buy() & room_y != 15)
            {
              spriteBatch.DrawString(font,
              "<back> Buy full game",
              new Vector2(offset_x + 320, offset_y - 30), Color.Gold * 0.75f, 0,
              start_message, 1, SpriteEffects.None, 0.5f);
            }
          }

          // After the death counter passes 100 the death message and prompt replace the room name.
          if (player.dead > 100) //if the player is dead
          {
            spriteBatch.DrawString(font2,
              deathmessage,
              new Vector2(offset_x + 320, offset_y + 370), Color.Yellow, 0,
              death_size, 1, SpriteEffects.None, 0.5f);

            spriteBatch.DrawString(font,
              "<press a button>",
              new Vector2(offset_x + 320, offset_y + 400), Color.LightGreen, 0,
              start_message, 1, SpriteEffects.None, 0.5f);
          }
          else
          {
          if (!dead_room_move)
          {
            spriteBatch.DrawString(font2,
              get_room_name(room_x, room_y),
              new Vector2(offset_x + 320, offset_y + 360), Color.White, 0,
              room_size, 1, SpriteEffects.None, 0.5f);
          }
          }

          // The key counters show only while the player is alive.
          if (player.dead == 0)
          {
            spriteBatch.DrawString(font,
              key_stored,
              new Vector2(660, offset_y + 400), Color.White, 0,
              font.MeasureString("BelviNo games") / 2, 0.8f, SpriteEffects.None, 0.5f);

            spriteBatch.DrawString(font,
              key_held,
              new Vector2(660, offset_y + 420), Color.White, 0,
              font.MeasureString("BelviNo games") / 2, 0.8f, SpriteEffects.None, 0.5f);

            spriteBatch.DrawString(font,
              key_string,
              new Vector2(300, offset_y + 400), Color.White, 0,
              string_size, 0.8f, SpriteEffects.None, 0.5f);
          }
        }

        //START OF FADING
        if (teleport_fade | fade_amount > 0)
        {
          // Draw drives the fade, so fade_amount rises by fade_speed here each frame.
          fadeactions(gameTime);

          // A full-screen overlay scaled by fade_amount. XNA clamps colour components at 255, so
          // values from 1 up to 2 all draw it fully opaque.
          spriteBatch.Draw(background4, new Microsoft.Xna.Framework.Rectangle(0, 0, 1000, 1000), Color.White * fade_amount);
        }

        // Once the fade-out ends, it fades back at 0.1 per frame, about 20 frames from 2.0, and
        // never goes below 0.
        if (!teleport_fade & fade_amount > 0)
        {
          fade_amount -= 0.1f;
          if (fade_amount < 0) { fade_amount = 0; }
        }
        //END OF FADING

        //START OF INFO POPUPS
        int border = 5;
        // The popup is a black box inside a white one 5 pixels larger on each side; the depths 0.4
        // (white), 0.3 (black) and 0.2 (text) keep the white frame behind.
        Microsoft.Xna.Framework.Rectangle rect = new Microsoft.Xna.Framework.Rectangle(140, 20, 520, 70);
        Microsoft.Xna.Framework.Rectangle rect2 = new Microsoft.Xna.Framework.Rectangle(140 - (border), 20 - (border), 520 + (border * 2), 70 + (border * 2));

        string pop_up_text1 = "This is a sign";
        string pop_up_text2 = "You can read me!";

        Color pop_up_text1c = Color.White;
        Color pop_up_text2c = Color.White;

        // Each room with a sign sets its own two lines; rooms not listed keep the default sign
        // text.
        if (room_x == 0 & room_y == 9) {pop_up_text1 = "Welcome to Wizzord's castle"; pop_up_text2 = "Entrance: 5 British Pounds Sterling"; }
        if (room_x == 1 & room_y == 9) { pop_up_text1 = "You can jump through some platforms"; pop_up_text2 = "Use the <B> button to fall through"; }
        if (room_x == 2 & room_y == 9) { pop_up_text1 = "Use gusts to move through the air"; pop_up_text2 = "but be careful, you can't stop going!"; }
        if (room_x == 1 & room_y == 8) { pop_up_text1 = "beeeeeeeeeeeeeeeees"; pop_up_text2 = "NOT THE BEES"; }
        if (room_x == 2 & room_y == 8) { pop_up_text1 = "Use checkpoints to store keys"; pop_up_text2 = "and save your progress"; }
        if (room_x == 2 & room_y == 7) { pop_up_text1 = "If you die while holding a key you"; pop_up_text2 = "lose it! use checkpoints to store them"; }
        if (room_x == 3 & room_y == 8) { pop_up_text1 = "Those who defy Wizzord shall be"; pop_up_text2 = "destroyed by Wizzord! (or his minions)"; }
        if (room_x == 6 & room_y == 5) { pop_up_text1 = "Please don't jump into the toilet"; pop_up_text2 = "seriously, even if you drop your phone"; }
        if (room_x == 5 & room_y == 6) { pop_up_text1 = "Datacore status: normal"; pop_up_text2 = "Datacore fault detection systems: broken"; }
        if (room_x == 5 & room_y == 7) { pop_up_text1 = "DO NOT FEED THE TESTERS"; pop_up_text2 = "by order of Wizzord"; }
        if (room_x == 4 & room_y == 10) { pop_up_text1 = "Crocoslugs need love too!"; pop_up_text2 = "but mostly they need food"; }
        if (room_x == 8 & room_y == 12) { pop_up_text1 = "Monkey lab x12"; pop_up_text2 = "Testing the effects of love on primates"; }
        if (room_x == 8 & room_y == 13) { pop_up_text1 = "Monkey lab x13"; pop_up_text2 = "Testing the effects of lava on primates"; }
        if (room_x == 7 & room_y == 4) { pop_up_text1 = "seriously...."; pop_up_text2 = "be careful"; }
        if (room_x == 8 & room_y == 1) { pop_up_text1 = "You need to have stored every key"; pop_up_text2 = "before you can face the MIGHTY WIZZORD"; }
        if (room_x == 8 & room_y == 5) { pop_up_text1 = "I'M NOT KIDDING AROUND HERE"; pop_up_text2 = "you don't want to fall in there"; }
        if (room_x == 0 & room_y == 14) { pop_up_text1 = "Remember:"; pop_up_text2 = "BEE careful!"; }
        if (room_x == 0 & room_y == 15) { pop_up_text1 = "Haha! welcome to my lair Lazercat"; pop_up_text2 = "Can you survive the final challenge? -W"; }


        if (room_x == 0 & room_y == 0) { pop_up_text1 = "By the way..."; pop_up_text2 = "This sign isn't just for show"; }
        if (room_x == 3 & room_y == 0) { pop_up_text1 = "They took my eyes..."; pop_up_text2 = "I need them for chess club!"; }
        if (room_x == 6 & room_y == 0) { pop_up_text1 = "Wizzord refuses to switch to digital,"; pop_up_text2 = "it's how THEY get you"; }
        if (room_x == 9 & room_y == 0) { pop_up_text1 = "The only thing that Wizzord fears"; pop_up_text2 = "is that dang duck"; }
        if (room_x == 13 & room_y == 0) { pop_up_text1 = "Anger can be managed"; pop_up_text2 = "without the use of architecture"; }
        if (room_x == 1 & room_y == 1) { pop_up_text1 = "I played videogames for an hour"; pop_up_text2 = "without taking a 10 minute rest!"; }
        if (room_x == 4 & room_y == 1) { pop_up_text1 = "I only ate 4 portions"; pop_up_text2 = "of fruit and veg a day!"; }
        if (room_x == 9 & room_y == 1) { pop_up_text1 = "IT'S A TRAP!"; pop_up_text2 = "-Watch out!-"; }
        if (room_x == 14 & room_y == 1) { pop_up_text1 = "The chains of Fate"; pop_up_text2 = "watch over us all"; }
        if (room_x == 11 & room_y == 2) { pop_up_text1 = "If anyone finds the keys,"; pop_up_text2 = "leave them on my desk -W"; }
        if (room_x == 4 & room_y == 5) { pop_up_text1 = "Be sure to look and listen"; pop_up_text2 = "both ways before crossing the road"; }
        if (room_x == 1 & room_y == 7) { pop_up_text1 = "I FORGOT TO BRUSH MY GUMS"; pop_up_text2 = "I'll never get another chance..."; }
        if (room_x == 5 & room_y == 10) { pop_up_text1 = "I found out the hard way"; pop_up_text2 = "that cats are delicious"; }
        if (room_x == 5 & room_y == 11) { pop_up_text1 = "I was eaten by a chunky"; pop_up_text2 = "drifter with hockey hair"; }
        if (room_x == 3 & room_y == 12) { pop_up_text1 = "The lava isn't made"; pop_up_text2 = "of delicious candy :("; }
        if (room_x == 7 & room_y == 12) { pop_up_text1 = "Tourists should be"; pop_up_text2 = "careful while on holiday"; }
        if (room_x == 11 & room_y == 12) { pop_up_text1 = "Welcome to MegaJail"; pop_up_text2 = "formally UltraJail"; }
        if (room_x == 13 & room_y == 12) { pop_up_text1 = "Photos with BigRobo:"; pop_up_text2 = "Ten British pounds sterling"; }
        if (room_x == 0 & room_y == 13) { pop_up_text1 = "They ate me!"; pop_up_text2 = "and now they're gonna eat you!"; }
        if (room_x == 14 & room_y == 14) { pop_up_text1 = "I searched for Nothing,"; pop_up_text2 = "and I found it"; }
        if (room_x == 6 & room_y == 14) { pop_up_text1 = "BINS ARE SCARY!"; pop_up_text2 = "Call the newspapers!"; }
        if (room_x == 9 & room_y == 9) { pop_up_text1 = "At least one of us made it"; pop_up_text2 = "to the end alive"; }
        if (room_x == 13 & room_y == 15) 
        {
          // Answer 4 is always accepted. Answers 0, 1 and 2 need the player in the left (X < 200),
          // middle (200–450) or right (X > 450) part of the room.
          if (game.riddle_answer == 4)
          {
            pop_up_text1 = "Truth accepted!";
            pop_up_text2 = "now, back to the castle with you";
          }
          else if ((game.riddle_answer == 0 & player.position.X < 200) | 
            (game.riddle_answer == 1 & player.position.X > 200 & player.position.X < 450) |
            (game.riddle_answer == 2 & player.position.X > 450) | game.riddle_answer == 4)
          {
            pop_up_text1 = "Truth accepted!";
            pop_up_text2 = "now, back to the castle with you";
          }
          else
          {                
             // A wrong position clears skip_quiz on current_key_quiz, which must not be null here.
             pop_up_text1 = "You chose...";
             pop_up_text2 = "poorly...";
             current_key_quiz.skip_quiz = false;            
          }          
        }


        //VERY MESSY but theres a lot of secret checks so
        if ((player.collision_ontop != "info" & player.collision_ontop != "ghost") & !(room_x == 7 & room_y == 15) & !(room_x == 14 & room_y == 15))
        {
          // The checkpoint hint, which the save messages below override, appears only when not
          // standing on a sign or ghost and not in rooms (7, 15) or (14, 15).
          if (checkpoint_touched & room_y != 15)
          {
            pop_up_text1c = Color.Gold;
            showinfo = true;
            pop_up_text1 = "checkpoint!";
            pop_up_text2 = "Remember to store keys at checkpoints";
          }          
          // While game.saving is nonzero a save status replaces the popup: no storage, trial mode,
          // or saving in progress. Each also clears checkpoint_touched.
          if (game.saving != 0)
          {
            if (!game.got_save)
            {
              pop_up_text1c = Color.Red;
              pop_up_text2c = Color.Red;
              showinfo = true;
              pop_up_text1 = "GAME NOT SAVED";
              pop_up_text2 = "reinsert removed storage device";
              checkpoint_touched = false;
            }
            else if (game.is_trial)
            {
              pop_up_text1c = Color.Gold;
              pop_up_text2c = Color.Gold;
              showinfo = true;
              pop_up_text1 = "Unlock the full game to";
              pop_up_text2 = "Save your progress!";
              checkpoint_touched = false;
            }
            else
            {
              pop_up_text1c = Color.Gold;
              pop_up_text2c = Color.Red;
              showinfo = true;
              pop_up_text1 = "Saving...";
              pop_up_text2 = "Do not remove/turn off storage devices ";
              checkpoint_touched = false;
            }
          }       
        }
        else{checkpoint_touched = false;}

        int x = 400;
        int y = 40;

        //hardcoded for the info spot
        if (player.collision_ontop == "info") { showinfo = true; }
        else if (player.collision_ontop == "ghost") { showinfo = true; }
        else if (game.saving == 0 & !checkpoint_touched) { showinfo = false; }

        // Popups are hidden during slides and teleport fades, and checkpoint_touched is dropped
        // then as well.
        if (!screen_still() | teleport_fade) { showinfo = false; checkpoint_touched = false; }

        // These two bottom-row rooms never show a popup, whatever was set above.
        if (room_y == 15 & room_x == 14 | room_y == 15 & room_x == 7) { showinfo = false; }

        if (showinfo)
        {
          // Only drawn when some rule above has left showinfo set for this frame.
          spriteBatch.Draw(background4, rect, null, Color.Black, 0, new Vector2(0, 0), SpriteEffects.None, 0.3f);
          spriteBatch.Draw(background4, rect2, null, Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 0.4f);
          spriteBatch.DrawString(font,
            pop_up_text1,
            new Vector2(x, y), pop_up_text1c, 0,
            font.MeasureString(pop_up_text1) / 2, 0.8f, SpriteEffects.None, 0.2f);

          spriteBatch.DrawString(font,
            pop_up_text2,
            new Vector2(x, y + 30), pop_up_text2c, 0,
            font.MeasureString(pop_up_text2) / 2, 0.8f, SpriteEffects.None, 0.2f);
        }

        spriteBatch.End();
    
      }
    }
    }
