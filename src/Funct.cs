/*
 * Runs one object placed in a level, whose string id picks its textures, how it moves and how it
 * reacts to the player each frame: patrolling or looping movers, a pursuer, a "thwomp" mover,
 * checkpoints, keys, a switch, info signs and a shooting "wizzord". The constructors store the id
 * and flags, load textures through LoadContent (which needs level and id set first) and decode two
 * extra integers into a velocity and a movement mode. Each frame, update() advances the animation
 * counters, moves the object while probing the level for tiles, then runs id-specific contact
 * checks that write to the level, the player and the game. Draw() reads the same state to tint and
 * draw a sprite, a sheet frame or prompt text, shifted by the level's offsets.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JalnoRex
{
   /// <summary>
   /// One instance per placed object; nearly every branch in update and Draw is chosen by comparing
   /// id against fixed strings, so an id that matches none of them just moves by its velocity and
   /// draws its own texture.
   /// </summary>
   class Funct
    {
        /// <summary>
        /// Owning level: supplies the content manager, the player, tile probes (PlaceMeeting2,
        /// functPlaceMeeting2), room coordinates, draw offsets and the shared flags this object
        /// writes.
        /// </summary>
        Level level;
        /// <summary>
        /// Public and also wrapped by Position, so outside code can move the object either way;
        /// update compares it to the 0–640 by 0–320 box to decide whether the object acts or snaps
        /// back to start_pos.
        /// </summary>
        public Vector2 position;

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        Texture2D texture;
        Texture2D texture2;
        Texture2D texture3;
        Texture2D owltexture;
        Vector2 origin;

        public readonly Color Color = Color.White;

        /// <summary>
        /// Exact string that selects behaviour; LoadContent also builds the asset path "sprites/" +
        /// id from it, so most ids need a texture of that name.
        /// </summary>
        public string id;
        /// <summary>
        /// Only stored and returned by getBlocker; nothing else in this class reads it.
        /// </summary>
        private bool blocker;
        /// <summary>
        /// Only stored and returned by getKiller; nothing else in this class reads it.
        /// </summary>
        private bool killer;
        /// <summary>
        /// Per-frame velocity before game_speed scaling; movers flip its sign at their limits, the
        /// thwomp rewrites it when triggered, and its X sign sets dir.
        /// </summary>
        float xx, yy;
        int pos_x, pos_y;
        /// <summary>
        /// -1 selects back-and-forth movement; any other value, set by the constructor when xxx or
        /// yyy is 6 or for a "moveup" with yyy 2, selects looping movement that jumps back to
        /// start_pos2.
        /// </summary>
        int spin = -1;
        /// <summary>
        /// -1 when xx is negative, otherwise 1; Draw flips the "hurt" sprite horizontally when it
        /// is -1.
        /// </summary>
        int dir = -1;
        /// <summary>
        /// Index handed to level.current_checkpoint and level.save when this checkpoint is used.
        /// </summary>
        int checkpoint_index;
        float sx, sy;
        int anim = 0;
        /// <summary>
        /// Frames left in a checkpoint's touched window: set to 400 on touch and lowered by one per
        /// update until it reaches 0.
        /// </summary>
        int save=0;
        /// <summary>
        /// Shared by checkpoints, keys and switches as a "player already triggered this" flag; each
        /// id clears it under its own rules.
        /// </summary>
        public bool touched;
        public bool checkpoint_key;
        public bool checkpoint_teleport;

        /// <summary>
        /// Set only for xxx 7 and yyy 1; thwomp_drop is true while it travels toward the player and
        /// false while it returns or waits at start_pos.
        /// </summary>
        bool thwomp = false;
        bool thwomp_drop = false;

        bool chaser = false;
        int key_id = 0;
        /// <summary>
        /// Step added to magicscale each update; it flips sign at the ends so magicscale pulses,
        /// roughly between -0.05 and 0.7 (0.1 per frame up to about 0.7, then 0.05 down until below
        /// 0, then 0.05 up).
        /// </summary>
        float scaledir = 0.1f;
        float magicscale = 0;

        /// <summary>
        /// Written by an info sign through level.current_key_quiz; when true, picking up this key
        /// does not start the teleport to the quiz.
        /// </summary>
        public bool skip_quiz=false;


        /// <summary>
        /// Home point: the pursuer and thwomp return here, and any object outside the box is
        /// snapped back to it each frame.
        /// </summary>
        public Vector2 start_pos;
        /// <summary>
        /// Jump-back point for looping movers; Vector2.Zero means the backward scan has not run
        /// yet.
        /// </summary>
        public Vector2 start_pos2;
        /// <summary>
        /// Screen-space point captured once at the start of the wizzord's defeat so the explosion
        /// stays fixed there afterwards.
        /// </summary>
        Vector2 temp_pos;


        /// <summary>
        /// Explosion effect; created only by the second constructor and used only by the wizzord,
        /// so a wizzord needs that constructor.
        /// </summary>
        public explosion boom;

        /// <summary>
        /// Patrol bounds found by scanning for tiles; a value of 0 doubles as "not found yet", so
        /// the scanning branches run again whenever either is still 0.
        /// </summary>
        float bottomlimit;
        float toplimit;

        int defxx, defyy;

        int stickcheck = 50;

        Texture2D spritesheet;

        /// <summary>
        /// Each sheet frame is 32 by 32; the main sheet cycles 6 columns in one row and the gust
        /// sheet 8 columns in one row.
        /// </summary>
        Point frameSize = new Point(32, 32);
        Point currentFrame = new Point(0, 0);
        Point sheetSize = new Point(6, 1);
        Point GustcurrentFrame = new Point(0, 0);
        Point GustsheetSize = new Point(8, 1);

        /// <summary>
        /// Extra row index into the "hurt" sheet, read from the room's enemy name, so different
        /// rooms show different enemy rows of the same sheet.
        /// </summary>
        int Anim_offset=0;
        /// <summary>
        /// Milliseconds accumulated toward the next frame; crossing millisecondsPerFrame (70)
        /// advances both frame counters once.
        /// </summary>
        int timeSinceLastFrame = 0;
        int millisecondsPerFrame = 70;

        //Enemies
        bool killershot = false;
        /// <summary>
        /// Walking frames for the wizzord; wiz0 and wizSpr start as the standing texture loaded
        /// from "sprites/wizzord".
        /// </summary>
        Texture2D wiz1, wiz2,wiz0,wizSpr;
        /// <summary>
        /// Frame counter that cycles the wizzord's walking sprite every 10 frames.
        /// </summary>
        int walk=0;

        Vector2 gunaim = Vector2.Zero;
        /// <summary>
        /// Current shot centre in room coordinates and its per-frame step; a shot outside -40..660
        /// by -40..360 counts as spent and may be refired.
        /// </summary>
        Vector2 shotpos = Vector2.Zero;
        Vector2 shotdir = Vector2.Zero;
        /// <summary>
        /// One generator shared by all instances, so shot rolls do not repeat across objects
        /// created at the same moment.
        /// </summary>
        private static Random random = new Random();

        /// <summary>
        /// Reset runs before level is set, which is fine because it only touches positions;
        /// LoadContent must come after level and id are assigned because it loads through
        /// level.Content using id.
        /// </summary>
        public Funct(Level level, int x, int y, string i, bool b, bool k)
        {
            Reset(new Vector2(x, y));
            this.level = level;
            id = i;
            blocker = b;
            killer = k;
            LoadContent();
            start_pos = position;
        }

        /// <summary>
        /// Decodes xxx and yyy by id: for a key xxx is its key number; for a checkpoint xxx is its
        /// index and yyy 1 marks it a teleporter; otherwise they are a velocity, with 6 in either
        /// slot meaning "loop along the other axis" and the pairs (7,1) and (8,8) selecting the
        /// thwomp and the pursuer.
        /// </summary>
        public Funct(Level level, int x, int y, string i, bool b, bool k, int xxx, int yyy)
        {
            Reset(new Vector2(x, y));
            this.level = level;
            id = i;
            blocker = b;
            killer = k;
            LoadContent();
            start_pos = position;
            // The shot starts at the wizzord itself, and the refire test requires shotpos to
            // differ from position, so no shot is fired until this one has moved off.
            shotpos = position;

            boom = new explosion(level, new Vector2(200,200), Color.Linen);

            // Only records the key number; the if/else chain below still runs for keys and may set
            // velocities, which the later key check zeroes again.
            if (id == "key")
            {
                key_id = xxx;
            }
            // Example: xxx=6, yyy=2 on a plain mover gives spin=0, yy=2, xx=0, a vertical looping
            // mover; xxx=3, yyy=0 falls to the last else and gives a horizontal back-and-forth
            // mover with xx=3.
            if (yyy == 2 & id == "moveup") { spin = 1; yy = 1; }
            else if (id == "checkpoint")
            {
                sx = xxx;
                sy = yyy;
                checkpoint_index = xxx;
                if (yyy == 1)
                {
                    checkpoint_teleport = true;
                }
            }
            else if (xxx == 6)
            { spin = 0; yy = yyy; defyy = yyy; }
            else if (yyy == 6)
            { spin = 0; xx = xxx; defxx = xxx; }
            else { xx = xxx; yy = yyy; defxx = xxx; defyy = yyy; }

            // Runs after the chain, so it overrides the xx=7, yy=1 that the last else just set
            // with a resting speed of 0 by 4.
            if (xxx == 7 & yyy == 1)
            {
                thwomp = true;
                xx = 0f; yy = 4f;
                defxx = 0; defyy = 4;
            }
            // The pursuer moves by fixed steps in update and ignores xx and yy for motion; setting
            // them to 2 makes dir 1 and keeps the object out of the still branch.
            if (xxx == 8 & yyy == 8)
            {
                chaser = true;
                start_pos = position;
                xx = 2;
                yy = 2;
            }

            // Zeroes only xx; yy keeps whatever the chain gave it.
            if (id == "key")
            {
                xx = 0;
            }

            // Runs last, so a checkpoint never moves and never acts as a thwomp even if its xxx
            // and yyy matched those patterns.
            if(id=="checkpoint")
            {
                xx = 0; yy = 0;
                thwomp = false;
            }
        }

        /// <summary>
        /// An invisblock loads nothing and never draws, so it only exists to be found by
        /// level.functPlaceMeeting2; ContentManager caches by asset name, so repeated loads of the
        /// same name return the same texture.
        /// </summary>
        public void LoadContent()
        {
            if (id != "invisblock")
            {
                if (id != "key" & id!="ghost")
                {
                    texture = level.Content.Load<Texture2D>("sprites/"+id);
                    // Centre of the main texture; Draw passes this origin for every sprite of the
                    // object, including sheet frames and button icons.
                    origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
                }
                
                // Gust, hurt and conveyor ids also get an animated sheet; Draw uses it instead of
                // texture for them.
                if (id == "gustleft" | id == "gustright") { spritesheet = level.Content.Load<Texture2D>("gust2"); }
                if (id == "gustup") { spritesheet = level.Content.Load<Texture2D>("gust2"); }
                if (id == "hurt") { spritesheet = level.Content.Load<Texture2D>("test_sprite_sheet"); }
                if (id == "gustleft") { spritesheet = level.Content.Load<Texture2D>("gust2"); }
                if (id == "gustright") { spritesheet = level.Content.Load<Texture2D>("gust2"); }
                if (id == "rightconveyer") { spritesheet = level.Content.Load<Texture2D>("convayer"); }
                if (id == "leftconveyer") { spritesheet = level.Content.Load<Texture2D>("convayer"); }
                 

                if (id == "key") { texture = level.Content.Load<Texture2D>("sprites/keys/key1"); 
                    origin = new Vector2(texture.Width / 2f, texture.Height / 2f); }
                if (id == "ghost") { texture2 = level.Content.Load<Texture2D>("glow"); 
                    texture = level.Content.Load<Texture2D>("ghost"); }
                // wizSpr and wiz0 alias the texture just loaded from "sprites/wizzord", so the
                // standing frame is the plain sprite.
                if (id == "wizzord") { texture2 = level.Content.Load<Texture2D>("glow"); wizSpr = texture; wiz0 = texture;
                    wiz1 = level.Content.Load<Texture2D>("sprites/wizzord1");
                    wiz2 = level.Content.Load<Texture2D>("sprites/wizzord2");
                }
                if (id == "owl") { texture2 = level.Content.Load<Texture2D>("glow"); }
                if (id == "info") { texture2 = level.Content.Load<Texture2D>("glow"); }

                if (id == "checkpoint") { texture2 = level.Content.Load<Texture2D>("sprites/buttons/xboxControllerButtonY"); }
                if (id == "checkpoint") { texture3 = level.Content.Load<Texture2D>("sprites/buttons/xboxControllerButtonX"); }
                // Loaded for every visible id, but Draw uses it only for info signs in rooms
                // (7,15) and (9,1).
                owltexture = level.Content.Load<Texture2D>("sprites/owl");
                 
            }



        }
        public String getID()
        {
            return id;
        }

        public bool getBlocker()
        {
            return blocker;
        }
        public bool getKiller()
        {
            return killer;
        }
        public float get_xx()
        {
            return xx;
        }
        public float get_yy()
        {
            return yy;
        }
        /// <summary>
        /// Moves the object and makes the new point its home as well, so the return and snap-back
        /// logic will use it.
        /// </summary>
        public void Reset(Vector2 position)
        {
            Position = position;
            start_pos = position;
        }

        /// <summary>
        /// Called once per frame; the box test below gates animation, movement and checkpoint
        /// logic, while the key, switch, owl, info and wizzord checks further down run wherever the
        /// object is.
        /// </summary>
        public void update()
        {
            // Only the looping and back-and-forth movers use these scaled steps; the thwomp and
            // pursuer move by unscaled amounts.
            float scaled_xx = xx*level.game.game_speed;
            float scaled_yy = yy * level.game.game_speed;
            
            magicscale += scaledir;

            if (magicscale > 0.6) { scaledir = -0.05f;  }
            if (magicscale < 0) { scaledir = 0.05f; }
            // Objects outside the 0–640 by 0–320 box skip all of this and are put back at
            // start_pos in the else branch.
            if (position.X > 0 & position.X < 640 & position.Y > 0 & position.Y < 320)
            {
                // Any game_speed other than 1 halves the elapsed time, so animations run at half
                // rate.
                if (level.game.game_speed != 1)
                {
                    timeSinceLastFrame += level.game.get_time() / 2;
                }
                else
                {
                    timeSinceLastFrame += level.game.get_time();
                }
                

                if (timeSinceLastFrame > millisecondsPerFrame)
                {
                    // Subtracting instead of zeroing keeps the leftover; with 16 ms per call the
                    // total goes 16, 32, 48, 64, 80, then one frame advances and 10 carries over.
                    timeSinceLastFrame -= millisecondsPerFrame;

                    ++currentFrame.X;
                    if (currentFrame.X >= sheetSize.X)
                    {
                        currentFrame.X = 0;
                        ++currentFrame.Y;
                        if (currentFrame.Y >= sheetSize.Y)
                            currentFrame.Y = 0;
                    }

                    ++GustcurrentFrame.X;
                    if (GustcurrentFrame.X >= GustsheetSize.X)
                    {
                        GustcurrentFrame.X = 0;
                        ++GustcurrentFrame.Y;
                        if (GustcurrentFrame.Y >= GustsheetSize.Y)
                            GustcurrentFrame.Y = 0;
                    }
                }

                int thwompspeed=2;

                // Triggers only from rest at start_pos while the player is alive; the column test
                // (player X within 32) wins over the row test, and below wins over above.
                if (thwomp && !thwomp_drop & position==start_pos & level.player.dead==0)
                {
                    if (level.player.position.X>position.X-32 & level.player.position.X < position.X + 32 & level.player.position.Y > position.Y)
                    {
                        thwomp_drop = true;
                        yy = thwompspeed;
                        xx = 0;
                    }

                    else if (level.player.position.X > position.X - 32 & level.player.position.X < position.X + 32 & level.player.position.Y < position.Y)
                    {
                        thwomp_drop = true;
                        yy = -thwompspeed;
                        xx = 0;
                    }

                    else if (level.player.position.Y > position.Y - 32 & level.player.position.Y < position.Y + 32 & level.player.position.X < position.X)
                    {
                        thwomp_drop = true;
                        yy = 0;
                        xx = -thwompspeed;
                    }
                    else if (level.player.position.Y > position.Y - 32 & level.player.position.Y < position.Y + 32 & level.player.position.X > position.X)
                    {
                        thwomp_drop = true;
                        yy = 0;
                        xx = thwompspeed;
                    }
                }

                // Steps 0.8 per axis toward a point 10 above the player's Y each frame; after the
                // player dies it walks back to start_pos by 1 per axis.
                if (chaser)
                {
                    if (level.player.dead == 0)
                    {
                        if (level.player.position.X > position.X) { position.X += 0.8f; }
                        if (level.player.position.Y - 10 > position.Y) { position.Y += 0.8f; }
                        if (level.player.position.X < position.X) { position.X -= 0.8f; }
                        if (level.player.position.Y - 10 < position.Y) { position.Y -= 0.8f; }
                    }
                    else
                    {
                        if (position.X > start_pos.X) { position.X -= 1f; }
                        if (position.Y > start_pos.Y) { position.Y -= 1f; }
                        if (position.X < start_pos.X) { position.X += 1f; }
                        if (position.Y < start_pos.Y) { position.Y += 1f; }
                    }
                }
                else if (xx != 0 || yy!= 0)
                {
                    if (thwomp)
                    {
                        if (thwomp_drop)
                        {
                            // The drop moves by the unscaled xx and yy (2 per frame) until the
                            // probe reports a "block" or the next step would leave the box, which
                            // ends the drop.
                            float x = position.X;
                                float y = position.Y;
                                float x1 = xx;
                                float y1 = yy;


                                    if (level.PlaceMeeting2((x + x1), y, 32+x1, 32) != "block" & position.X + x1 < 640 & position.X + x1 > 0 &position.Y+y1>0&position.Y+y1<320)
                                    {
                                        position.Y += yy;
                                        position.X += xx;
                                    }
                                    else
                                    {
                                       thwomp_drop = false;
                                    }
                        }
                        else
                        {
                            // Holds the first animation frame while returning; moving 1 per frame,
                            // X first then Y, lands exactly on start_pos because the drop moved by
                            // whole 2-unit steps, which lets the trigger test fire again.
                            currentFrame.X = 0;
                            if (position != start_pos)
                            {
                                if (position.X > start_pos.X) { position.X -= 1; }
                                else if (position.X < start_pos.X) { position.X += 1; }
                                else if (position.Y > start_pos.Y) { position.Y -= 1; }
                                else if (position.Y < start_pos.Y) { position.Y += 1; }
                            }
                        }
                    }

                    else if (spin != -1)
                    {
                        // First frame only: walks backward from the mover in steps of four times
                        // its velocity until a probe hits a passblock, block, hurt tile or
                        // invisblock; the loop ends only when one of these is found.
                        if (start_pos2 == Vector2.Zero)
                        {
                            {
                                float x = position.X;
                                float y = position.Y;
                                float x1 = -xx * 4;
                                float y1 = -yy * 4;

                                while (true)
                                {
                                    if (level.PlaceMeeting2((x + x1), y, 32+x1, 32) == "passblock" | level.functPlaceMeeting2(x + x1, y + y1, 32+xx, 32, "invisblock") | level.PlaceMeeting2((x + x1), y, 32+x1, 32) == "block" | level.PlaceMeeting2((x + x1), y, 32+x1, 32) == "hurt")
                                    {
                                        // start_pos2 is one scan step ahead of the last free
                                        // point; e.g. at X=200 with xx=2 the step is -8, and if
                                        // the probe from x=168 hits, start_pos2.X = 176.
                                        start_pos2 = new Vector2(x - x1, y - y1);
                                        // Only one of the two limits is set per direction here, so
                                        // the other stays 0 and the next branch keeps running each
                                        // frame.
                                        if (xx > 0) { toplimit = position.X; break; }
                                        if (xx < 0) { bottomlimit = position.X; break; }
                                        if (yy > 0) { toplimit = position.Y; break; }
                                        if (yy < 0) { bottomlimit = position.Y; break;  }
                                        break;
                                    }
                                    else
                                    {
                                        x += x1;
                                        y += y1;
                                    }
                                }
                            }
                        }
                        else if (toplimit == 0 | bottomlimit == 0)
                        {
                            float x = position.X;
                            float y = position.Y;

                            // Probes one velocity step ahead each frame; on hitting a tile it
                            // records the limit and jumps back to start_pos2, so the mover loops
                            // from the far end back to the start of its run.
                            if (level.PlaceMeeting2((x + xx), y + yy, 32, 32) == "passblock" | level.functPlaceMeeting2(x + xx, y + yy, 32, 32, "invisblock") | level.PlaceMeeting2((x + xx), y + yy, 32, 32) == "block" | level.PlaceMeeting2((x + xx), y + yy, 32, 32) == "hurt")
                            {
                                if (xx > 0)
                                {
                                    toplimit = position.X;
                                    position = start_pos2;
                                }
                                else if (xx < 0)
                                {
                                    bottomlimit = position.X;
                                    position = start_pos2;
                                }
                                else if (yy > 0)
                                {
                                    toplimit = position.Y;
                                    position = start_pos2;
                                }
                                else if (yy < 0)
                                {
                                    bottomlimit = position.Y;
                                    position = start_pos2;
                                }
                            }
                        }
                        else
                        {
                            if (xx > 0 && position.X >= toplimit) { position = start_pos2; }
                            if (xx < 0 && position.X <= bottomlimit) { position = start_pos2; }
                            if (yy > 0 && position.Y >= toplimit) { position = start_pos2; }
                            if (yy < 0 && position.Y <= bottomlimit) { position = start_pos2; }
                        }



                        // Movement happens after the jump, so the first frame of a loop is already
                        // one step past start_pos2.
                        position.X += scaled_xx;
                        position.Y += scaled_yy;

                        stickcheck += 1;
                    }
                    else
                    {
                        // Scans up to 321 passes, advancing 8 velocity steps per pass; the first
                        // tile hit records one limit and reverses the scan so the next hit records
                        // the other; if both are not found, the scan repeats next frame from the
                        // current position.
                        if (toplimit == 0 | bottomlimit == 0)
                        {
                            float x = position.X;
                            float y = position.Y;
                            float x1 = xx;
                            float y1 = yy;

                            int c = 0;

                            do
                            {
                                if (level.PlaceMeeting2((x + xx), (y + yy), 32, 32) == "passblock" | level.functPlaceMeeting2(x + xx, y + yy, 32, 32, "invisblock") | level.PlaceMeeting2((x + xx), (y + yy), 32, 32) == "block" | level.PlaceMeeting2((x + xx), (y + yy), 32, 32) == "hurt")
                                {
                                    // Example with xx=2 from X=200: passes move x by 16 each, a
                                    // hit at x=296 sets toplimit=296 and makes x1=-2, and later
                                    // passes move back 16 at a time until bottomlimit is set.
                                    if (x1 > 0) { toplimit = x; x1 = -x1; }
                                    else if (x1 < 0) { bottomlimit = x; x1 = -x1; }
                                    else if (y1 > 0) { toplimit = y; y1 = -y1; }
                                    else if (y1 < 0) { bottomlimit = y; y1 = -y1; }
                                }

                                if (toplimit != 0 & bottomlimit != 0) { break; }
                                else
                                {
                                    x += x1 * 8;
                                    y += y1 * 8;
                                }

                                c += 1;
                            } while (c <= 320);
                        }
                        else
                        {
                            // Once both limits are known, the mover reverses when it reaches or
                            // passes a limit, so it bounces between the two tile positions.
                            if (xx > 0 && position.X >= toplimit) { xx = -xx; thwomp_drop = false; }
                            if (xx < 0 && position.X <= bottomlimit) { xx = -xx; thwomp_drop = false; }
                            if (yy > 0 && position.Y >= toplimit) { yy = -yy; thwomp_drop = false; }
                            if (yy < 0 && position.Y <= bottomlimit) { yy = -yy; thwomp_drop = false; }
                        }

                        position.X += scaled_xx;
                        position.Y += scaled_yy;

                        stickcheck += 1;
                    }
                }


                if (xx < 0) { dir = -1; }
                else { dir = 1; }

                // Runs before the checkpoint block, so a save set to 400 on touch reads 399 on the
                // next update.
                if (save > 0) { save -= 1; }
                if (id == "hurt")
                {
                    // "oh no!" is the level's reply for a room without a named enemy; any other
                    // reply must parse as an integer row offset or Convert.ToInt32 throws.
                    string enemy_str = level.get_enemy_name(level.room_x,level.room_y);
                    if(enemy_str!= "oh no!")
                    {
                        Anim_offset = Convert.ToInt32(enemy_str);
                    }
                    else
                    {
                        // These textures are reloaded on every frame in that case. The "hurt" draw
                        // path uses only spritesheet.
                        texture = level.Content.Load<Texture2D>("sprites/moveup");
                        texture3 = level.Content.Load<Texture2D>("sprites/moveside");

                    }
                }

                if (id == "checkpoint")
                {
                    // Contact uses strict inequalities against the 32 by 32 square whose corner is
                    // position; touched and teleport_fade keep this from firing every frame or
                    // during a teleport.
                    if (level.player.position.X > position.X & level.player.position.X < position.X + 32 &
                        level.player.position.Y > position.Y & level.player.position.Y < position.Y + 32 &
                        touched == false & level.teleport_fade==false)
                    {
                        touched = true;
                        sx = position.X;
                        sy = position.Y;
                        level.player.start_x = sx;
                        level.player.start_y = sy;
                        save = 400;
                        level.current_checkpoint = checkpoint_index;
                        Level.game.play_cue("snd_checkpoint");
                        
                        // Arriving with a key saves at once; the key then moves from the player to
                        // the checkpoint's checkpoint_key, which hides the save and warp prompt in
                        // Draw.
                        if (level.player.holding_key)
                        { level.save(checkpoint_index); }
                        checkpoint_key = level.player.holding_key;
                        level.player.holding_key = false;
                    }
                        // Saves on every frame the player stands here holding Y while the game
                        // reports saving as 0.
                        if (level.player.position.X > position.X & level.player.position.X < position.X + 32 &
                        level.player.position.Y > position.Y & level.player.position.Y < position.Y + 32 &
                        level.game.holdY == true & level.game.saving == 0)
                        {
                                level.save(checkpoint_index);
                        }

                    if(checkpoint_teleport)
                    {
                        // Only teleporter checkpoints write on_teleporter, setting it while the
                        // player is inside and clearing it otherwise.
                        if (level.player.position.X > position.X & level.player.position.X < position.X + 32 &
                        level.player.position.Y > position.Y & level.player.position.Y < position.Y + 32 )
                        {
                            level.on_teleporter = true;
                        }
                        else
                        {
                            level.on_teleporter = false;
                        }
                    }
                 
                    // Every checkpoint in the room may set this shared flag; only the level's
                    // current checkpoint clears it.
                    if (touched)
                    {level.checkpoint_touched = true;}
                    else if (level.current_checkpoint == checkpoint_index)
                    {level.checkpoint_touched = false;}
                    
                    // The texture is chosen anew each frame from touched, so the pressed look
                    // follows touched.
                    if (touched == true)
                    {texture = level.Content.Load<Texture2D>("sprites/checkpointb");}
                    else
                    {texture = level.Content.Load<Texture2D>("sprites/checkpoint");}

                    // A player outside the box clears touched and checkpoint_key, so leaving the
                    // room re-arms the checkpoint.
                    if (level.player.position.X < 640 & level.player.position.Y < 320 & level.player.position.X > 0 & level.player.position.Y > 0)
                    {
                    }
                    else { touched = false; checkpoint_key = false; }
                    // When the 400-frame window runs out touched clears; a player still standing
                    // here then touches it again on the next frame, replaying the sound and
                    // setting save back to 400.
                    if (save == 0 & touched) { touched = false; checkpoint_key = false; }
                }
            }
            else
            {
                // Restoring defxx and defyy undoes any sign flips, so a "hurt" mover restarts in
                // its original direction when it comes back on screen.
                position = start_pos;
                if (id == "hurt")
                {
                    xx = defxx;
                    yy = defyy;
                }
            }

            if (id == "key")
            {
                // Pickup needs the player inside the key's square and the level to report the key
                // as not yet active; Draw hides the key under the same condition.
                if(level.player.position.X > position.X & level.player.position.X<position.X+32 &
                    level.player.position.Y>position.Y & level.player.position.Y<position.Y+32 & 
                    level.is_key_active(key_id) == false)
                {
                    touched = true;
                    level.player.holding_key = true;
                    level.get_key(key_id);
                    Level.game.play_cue("snd_key");
                    if (!skip_quiz)
                    {
                        level.game.play_cue("snd_teleport_prepare");
                        level.game.reset_bits();
                        // Unless skip_quiz is set, pickup starts a teleport toward the quiz and
                        // records this key in level.current_key_quiz, which the info signs use to
                        // set skip_quiz by answer.
                        level.teleport_key(new Vector2(position.X-8, position.Y+16));
                        level.current_key_quiz = this;
                    }
                }
            }

            if (id == "switch")
            {
                // Sets level.bridge to 1 once; nothing in this class clears touched for a switch,
                // so it fires only once for this object.
                if (level.player.position.X > position.X & level.player.position.X < position.X + 32 &
                    level.player.position.Y > position.Y & level.player.position.Y < position.Y + 32 & touched==false)
                {
                    level.bridge = 1;
                    touched = true;
                    Level.game.play_cue("snd_checkpoint");

                }
            }
            if (id == "owl")
            {
                if (level.player.position.X > position.X & level.player.position.X < position.X + 32 &
                    level.player.position.Y > position.Y & level.player.position.Y < position.Y + 32)
                {
                    // Called on every frame the player overlaps the owl.
                    level.game.endgame();

                }
            }
            if (id == "info")
            {
                if (level.player.position.X > position.X & level.player.position.X < position.X + 32 &
                    level.player.position.Y > position.Y & level.player.position.Y < position.Y + 32 )
                {
                    // The riddle room; the teleport_fade test stops a second answer from starting
                    // while a teleport is under way.
                    if(level.room_x==14 & level.room_y==15 & !level.teleport_fade)
                    {
                        bool riddle_match = false;
                        // The sign's X picks its answer: below 250 is 0 (A), above 400 is 2 (C),
                        // anything between is 1 (B); e.g. a sign at X=320 matches riddle_answer 1,
                        // and riddle_answer 4 matches every sign.
                        if (position.X < 250 ) { if (level.game.riddle_answer == 0) { riddle_match = true; } }
                        else if (position.X > 400 ) { if (level.game.riddle_answer == 2) { riddle_match = true; } }
                        else { if (level.game.riddle_answer == 1) { riddle_match = true; } }
                        if (level.game.riddle_answer == 4) { riddle_match = true; }

                        if (riddle_match)
                        {
                            //correct - TP
                            level.teleport_target = level.last_room;
                            // A right answer returns the player to the last room and position and
                            // marks the quiz key skipped; level.current_key_quiz must already be
                            // set by a key pickup or this line throws.
                            level.teleport_target_pos = level.last_pos;
                            level.teleport_fade = true;
                            level.game.play_cue("snd_teleport_prepare");
                            level.game.reset_bits();
                            level.current_key_quiz.skip_quiz = true;
                        }
                        else
                        {
                            //incorrect - Dead end
                            level.teleport_target = new Vector2(13, 15);
                            // A wrong answer sends the player to room (13,15) at (320,160) and
                            // leaves the quiz key unskipped.
                            level.teleport_target_pos = new Vector2(320, 160);
                            level.teleport_fade = true;
                            level.game.play_cue("snd_teleport_prepare");
                            level.game.reset_bits();
                            level.current_key_quiz.skip_quiz = false;
                        }
                    }

                    if (level.room_x==7 & level.room_y==15)
                    {
                        level.game.endgame();
                    }
                }
            }

            // The whole wizzord block runs only while level.is_on_screen accepts its position.
            if(id=="wizzord" & level.is_on_screen(position.X,position.Y))
            {
                if(level.player.position.X < 32)
                {
                    // Y=1000 is outside the refire box, so the shot counts as spent and may be
                    // refired from the wizzord.
                    shotpos.Y = 1000;
                }

                //if this screen is the wizzord victory screen, don't shoot,
                // play sound, and then move down on screen.
                // if during teleporting, it's just sound. 300+bridge = wizzord screen
                if (level.bridge > 300)
                {
                    // For bridge values strictly between 500 and 502 it plays the hurt cue and
                    // freezes the explosion point in screen coordinates; above that the explosion
                    // keeps updating at that point in mode 1; from 301 to 500 the wizzord sinks
                    // 2.2 per frame with the explosion following, and the death cue plays while
                    // bridge is below 302.
                    if (level.bridge > 500 & level.bridge <502) 
                    {Level.game.play_cue("snd_hurt");
                    temp_pos = new Vector2(position.X +level.offset_x,position.Y +level.offset_y);return; }
                    if (level.bridge>500){  boom.Update(temp_pos, 1); return; }
                    position.Y += 2.2f;
                    boom.Update(new Vector2(position.X + level.offset_x, position.Y + level.offset_y), 0);
                    if (level.bridge < 302) { Level.game.play_cue("snd_wizzorddie"); }
                    return;
                }                

                // A new shot is fired only when the old one is spent, no switch has set bridge,
                // the player is alive and the shot is not already at the wizzord.
                if ((shotpos.X < -40 | shotpos.Y < -40 | shotpos.X >660 | shotpos.Y>360) &
                    level.bridge == 0 & level.player.dead==0 & shotpos !=position)
                {

                    if (level.screen_still() & level.player.position.X < 624)
                    { Level.game.play_cue("snd_teleport_fire"); }
                    shotpos = position;
                    // Aims at the player at 6 units per frame; e.g. from (100,160) toward a player
                    // at (400,160) the step is (6,0), reaching the player in 50 frames.
                    shotdir = level.player.position - position;
                    shotdir.Normalize();
                    shotdir *= 6;

                    if (random.NextDouble() * 10 < 5)
                    {
                        killershot = true;
                    }
                    else
                    {
                        killershot = true;
                    }
                }
                else
                {
                    shotpos += shotdir;

                    // A player past X 624 or below 40 makes the shot spent, matching the Draw rule
                    // that hides the shot when the player is past 624.
                    if (level.player.position.X > 624 | level.player.position.X < 40)
                    {
                        shotpos.Y = 1000;
                    }

                }
                // Hit box runs from 8 left to 20 right of the shot and from its Y to 20 below.
                if (level.player.position.X > shotpos.X - 8 & level.player.position.X < shotpos.X + 20 &
                    level.player.position.Y > shotpos.Y & level.player.position.Y < shotpos.Y + 20 &
                    level.player.dead == 0)
                    {
                    if (killershot == false)
                    {
                        // A shot that does not kill is sent back toward the wizzord at 8 per
                        // frame.
                        shotdir = position - level.player.position;
                        shotdir.Normalize();
                        shotdir *= 8;
                    }
                    else {
                        level.player.kill();
                    }
                 }

                 // Getting more than 32 units behind the wizzord also kills the player.
                 if (level.player.position.X < position.X - 32) { level.player.kill(); }

                 // When the shot overlaps the box from the wizzord's X to 40 right of it and from
                 // 20 above it to its Y, xx is zeroed.
                 if (shotpos.X > position.X & shotpos.X < position.X + 40 &
                     position.Y > shotpos.Y & position.Y < shotpos.Y + 20)
                 {
                     xx = 0;
                 }

                 // Walks only while the player is alive, the room's X coordinate is not 0, and the
                 // player is not past X 350 in room X 6; otherwise it shows the standing sprite.
                 if (!(level.room_x == 6 & level.player.position.X > 350) & level.player.dead==0 & level.room_x!=0)
                
                
                 {
                     if (position.X < 0) { position.X = 20; }

                     if (level.player.dead > 190) { position.X = start_pos.X; }

                     
                     //if not dying, move
                     walk += 1;

                     // With walk counting up each frame: 11–20 shows wiz1, 21–30 shows wiz2, and
                     // 31 resets to 0 with wiz1, so the two frames alternate every 10 frames.
                     if (walk > 10) {wizSpr = wiz1;}
                     if (walk > 20) { wizSpr = wiz2; }
                     if (walk > 30) { walk = 0; wizSpr = wiz1; }

                     if(level.player.dead!=0) {  wizSpr = wiz0; }
                     else { position.X += 1.5f; }
                    
                 }

                 else
                 {
                     wizSpr = wiz0;
                 }
                 // The explosion is given screen coordinates (room position plus level offsets)
                 // every frame the wizzord acts.
                 boom.Update(new Vector2(position.X + level.offset_x, position.Y + level.offset_y), 0);
            }
                 
            
        }
        public Level Level
        {
            get { return level; }
        }

        /// <summary>
        /// Draws only inside the 0–640 by 0–320 box, never for invisblock, and only while the level
        /// reports the screen as still.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, SpriteFont font)
        {
            anim += 1;
            if (anim > 40) { anim = 0; }


            if ((position.X < 640 && position.Y < 320 && position.X > 0 && position.Y > 0) &
                id != "invisblock" & level.screen_still() == true)
            {
                // Per-id tint; "hurt" uses the level's current enemy colour and teleporter
                // checkpoints are green instead of gold.
                Color change = Color.White;
                if (id == "moveup") { change = Color.MediumSlateBlue; }
                else if (id == "moveside") { change = Color.MediumSlateBlue; }
                else if (id == "checkpoint") { if (checkpoint_teleport) { change = Color.LightGreen; } else { change = Color.Gold; } }
                else if (id == "gustup") { change = Color.MidnightBlue; }
                else if (id == "gustleft") { change = Color.MidnightBlue; }
                else if (id == "gustright") { change = Color.MidnightBlue; }
                else if (id == "owl") { change = Color.Gold; }
                else if (id == "rightconveyer") { change = Color.LightSlateGray; }
                else if (id == "leftconveyer") { change = Color.LightSlateGray; }
                else if (id == "hurt") { change = level.enemy_color; }
                else if (id == "info") { change = Color.Brown; }

                // Source frame = current column times 32 across and row plus Anim_offset times 32
                // down; e.g. column 3 with Anim_offset 2 reads (96, 64, 32, 32).
                if (id == "hurt")
                {
                    if (dir == 1)
                    {
                        spriteBatch.Draw(spritesheet, new Vector2(position.X + level.offset_x,
                       position.Y + level.offset_y), new Rectangle(
                       currentFrame.X * frameSize.X,
                       currentFrame.Y * frameSize.Y + (Anim_offset * frameSize.Y),
                       frameSize.X,
                       frameSize.Y), change, 0f, origin, 1f, SpriteEffects.None, 1);
                    }
                    else
                    {
                        spriteBatch.Draw(spritesheet, new Vector2(position.X + level.offset_x,
                      position.Y + level.offset_y), new Rectangle(
                      currentFrame.X * frameSize.X,
                      currentFrame.Y * frameSize.Y + (Anim_offset * frameSize.Y),
                      frameSize.X,
                      frameSize.Y), change, 0f, origin, 1f, SpriteEffects.FlipHorizontally, 1);
                    }
                }
                // Gusts use the 8-frame gust counter and are rotated by direction; conveyors sit
                // on layer 0.92 instead of 0.1 and only rightconveyer is drawn unflipped.
                if (id == "gustup" | id == "gustleft" | id == "gustright" | id == "rightconveyer" |
                    id == "leftconveyer")
                {
                    float visual_rotation = 0;
                    float visual_layer = 0.92f;
                    SpriteEffects vert = SpriteEffects.FlipHorizontally;

                    if (id == "gustup") { visual_rotation = MathHelper.ToRadians(90); visual_layer = 0.1f; }
                    if (id == "gustleft") { visual_rotation = MathHelper.ToRadians(0); visual_layer = 0.1f; }
                    if (id == "gustright") { visual_rotation = MathHelper.ToRadians(180); visual_layer = 0.1f; }
                    if (id == "rightconveyer") { vert = SpriteEffects.None; }

                    // The float Color constructor clamps each channel to 0–1, so this tint is
                    // opaque white.
                    spriteBatch.Draw(spritesheet, new Vector2(position.X + level.offset_x,
                        position.Y + level.offset_y), new Rectangle(
                        GustcurrentFrame.X * frameSize.X,
                        GustcurrentFrame.Y * frameSize.Y,
                        frameSize.X,
                        frameSize.Y), new Color(255f,255f,255f,1f), visual_rotation, origin, 1f, vert, visual_layer);
                }
                else if (id == "checkpoint")
                {
                    // The prompt sits at a fixed screen point (80,150) shifted by the level
                    // offsets, not next to the checkpoint.
                    int draw_text_xv = 80;
                    int draw_text_yv = 150;
                    Color colorFront = Color.White*0.75f;
                    string s1 = "    = Save";
                    Vector2 s1_origin = font.MeasureString(s1) / 2;

                    // Shown only while the player stands on the checkpoint, no save is running and
                    // neither the checkpoint nor the player holds a key.
                    if (level.player.position.X > position.X & level.player.position.X < position.X + 32 &
                    level.player.position.Y > position.Y & level.player.position.Y < position.Y + 32 & level.game.saving == 0 &
                    checkpoint_key == false & level.player.holding_key==false)
                    {
                        // The save text and its Y button are hidden in trial mode; the warp text
                        // always shows here, but its X button only on teleporter checkpoints.
                        if (level.game.is_trial == false)
                        {
                            spriteBatch.DrawString(font, "    = Save", new Vector2(draw_text_xv + level.offset_x,
                                draw_text_yv + level.offset_y - 40), colorFront,
                            0, s1_origin, 1, SpriteEffects.None, 1f);
                        }
                        spriteBatch.DrawString(font, "    = Warp", new Vector2(draw_text_xv + level.offset_x,
                        draw_text_yv + level.offset_y - 75), colorFront,
                        0, s1_origin, 1, SpriteEffects.None, 1f);
                        if (level.game.is_trial == false)
                        {
                            spriteBatch.Draw(texture2, new Vector2(draw_text_xv + level.offset_x - 50, draw_text_yv + level.offset_y + pos_y - 50),
                            null, Color.White * 1f, 0, origin, .4f, SpriteEffects.None, 1);
                        }
                        if (checkpoint_teleport)
                        {
                            spriteBatch.Draw(texture3, new Vector2(draw_text_xv + level.offset_x+pos_x-50, draw_text_yv + level.offset_y + pos_y - 85),
                            null, Color.White * 1f, 0, origin, .4f, SpriteEffects.None, 1);
                        }
                    }
                    spriteBatch.Draw(texture, new Vector2(position.X + level.offset_x + pos_x, position.Y + level.offset_y + pos_y), null, change,
                    0, origin, 1f, SpriteEffects.None, .1f);
                }
                else if (id == "key")
                {
                    // Hidden once the level reports the key active, the same condition pickup
                    // checks.
                    if (level.is_key_active(key_id) == false)
                    {
                        spriteBatch.Draw(texture, new Vector2(position.X + level.offset_x + pos_x, position.Y + level.offset_y + pos_y), null, change,
                        0, origin, 1f, SpriteEffects.None, .1f);
                    }
                }
                else if (id == "owl")
                {
                    // A half-transparent gold glow at 1.5 scale drawn behind the owl.
                    spriteBatch.Draw(texture2, new Vector2(position.X + level.offset_x, position.Y + level.offset_y), null, new Color(255, 215, 000, 50), 0,
                    origin, 1.5f, SpriteEffects.None, .1f);
                    spriteBatch.Draw(texture, new Vector2(position.X + level.offset_x+pos_x, position.Y + level.offset_y+pos_y), null, change, 0,
                    origin, 1f, SpriteEffects.None, .1f);
                }
                 
                else if (id == "wizzord")
                {
                    // The explosion is drawn before the sprite so the wizzord appears over it.
                    boom.Draw(gameTime,spriteBatch);

                    SpriteEffects vert = SpriteEffects.None;
                    if ( level.player.position.X > position.X) { vert = SpriteEffects.FlipHorizontally; }
                    // During the defeat sequence (bridge above 300) it is drawn upside down, and
                    // from bridge 500 on it is not drawn at all.
                    if(level.bridge>300 ) { vert = SpriteEffects.FlipVertically; }

                    if(level.bridge<500){
                    spriteBatch.Draw(wizSpr, new Vector2(position.X + level.offset_x + pos_x+12,
                        position.Y + level.offset_y + pos_y-18), null, change, 0,
                        origin, .5f, vert, .1f);
                     }
                    if (killershot) { change = Color.Red; }


                    //if player is on room to right, don't shoot.
                    if (level.screen_still() & level.player.position.X < 624)
                    {
                        spriteBatch.Draw(texture2,
                            shotpos + new Vector2(level.offset_x + 10, level.offset_y + 10), null, change, 0,
                            new Vector2(16, 16), 1f + magicscale, SpriteEffects.None, 1f);
                    }

                    if (level.bridge == 0)
                    {
                        // A column of 24 glows, at offsets 20, 45, … up to 595 below the wizzord,
                        // drawn only while bridge is 0.
                        for (int i = 20; i < 600; i += 25)
                        {
                            spriteBatch.Draw(texture2,
                            new Vector2(position.X+20,
                            position.Y + i), null, change, 0,
                            new Vector2(16, 16), 1f + magicscale, SpriteEffects.None, .05f);


                        }
                    }

                }

                 else if (id == "ghost")
                 {
                     SpriteEffects vert = SpriteEffects.None;
                     if (level.player.position.X < position.X + 8) { vert = SpriteEffects.FlipHorizontally; }
                     // Opacity is 10 divided by the distance to the player: 0.25 at 40 units, 0.5
                     // at 20 and full at 10 or closer.
                     float distance_calc = Vector2.Distance(position,level.player.position);
                     if (distance_calc < 0) {  distance_calc = 0; }

                     spriteBatch.Draw(texture, new Vector2(position.X + level.offset_x + pos_x,
                     position.Y + level.offset_y + pos_y), null, Color.White*(10/distance_calc),
                     0, origin, 1f, vert, .1f);
                 }

                else if (id == "info" & level.room_x == 14 & level.room_y == 15)
                {
                    // Letters appear only once riddle_time passes 600, using the same X thresholds
                    // as the answer check in update.
                    if (level.game.riddle_time > 600)
                    {
                        string s = "X";
                        Vector2 riddle_origin = font.MeasureString("A") / 2;

                        Color riddle_colour = Color.White;
                        if (position.X < 250)
                        {
                            s = "A";
                            riddle_colour = Color.Red;
                        }
                        else if (position.X > 400)
                        {
                            s = "C";
                            riddle_colour = Color.Lime;
                        }
                        else
                        {
                            s = "B";
                            riddle_colour = Color.LightBlue;
                        }
                        spriteBatch.DrawString(font, s, new Vector2(
                                      position.X + level.offset_x, position.Y + level.offset_y), riddle_colour,
                                  0, riddle_origin, 1, SpriteEffects.None, .2f);
                    }

                }
                else if ((id == "info" & level.room_x == 7 & level.room_y == 15)|
                    (id == "info" & level.room_x == 9 & level.room_y == 1))
                {
                     spriteBatch.Draw(texture2, new Vector2(position.X + level.offset_x, position.Y + level.offset_y), null, 
                         new Color(255,215,000,50), 0, origin, 1.5f, SpriteEffects.None, .0f);
                     spriteBatch.Draw(owltexture, new Vector2(position.X + level.offset_x + pos_x, position.Y + level.offset_y + pos_y), null, new Color(255,215,000,255), 0,
                    origin, 1f, SpriteEffects.None, .1f);
                 }
                 

                 else
                 {
                     // "hurt" objects reach this else because their sheet was drawn by the
                     // separate if above, so they are skipped here to avoid drawing a second
                     // sprite.
                     if (id != "hurt")
                     {
                         spriteBatch.Draw(texture, new Vector2(position.X + level.offset_x + pos_x,
                         position.Y + level.offset_y + pos_y), null, change,
                         0, origin, 1f, SpriteEffects.None, .1f);
                     }
                    
                 }
            }

        }

    }
}
