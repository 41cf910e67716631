/*
 * A level tile that records its kind (id, blocker, killer, letter), can drift by a fixed step per
 * update, reacts to the player when it is "locked" or "bridge", and keeps rising embers when it is
 * "hurt". The Level calls update and Draw each frame. Draw works out which edges border a
 * different tile, doing this once and only while level.screen_still() is true, and then outlines
 * just those edges. Both constructors set level before LoadContent, which reads level.Content.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JalnoRex
{
    class Block
    {
        public Vector2 position;


        Texture2D texture;
        Texture2D texture2;
        Texture2D texture3;
        Texture2D glow;
        Vector2 origin;


        string id;
        bool blocker;
        bool killer;
        string letter;


        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        int xx;
        int yy;
        Vector2 start_pos;
        /// <summary>
        /// Shared by every Block; getrandom scales it for hurtbit placement, e.g. getrandom(32)
        /// gives a float from 0 up to but not including 32.
        /// </summary>
        public static Random random = new Random();

        public Random Random { get { return random; } }
        public float getrandom(int i)
        {
            return (float)random.NextDouble() * i;
        }


        bool up;
        bool down;
        bool left;
        bool right;
        bool pass;
        bool checkedSides = false;

        public readonly Color Color = Color.White;

        private List<hurtbit> bits = new List<hurtbit>();

        bool moved;
        hurtbit hurtbit;
        Level level;

        /// <summary>
        /// Fixed-tile constructor: xx and yy stay 0, so update never moves it. A "hurt" tile gets
        /// three hurtbits (a runs 1 to 3), made after Reset so they spawn around its position.
        /// </summary>
        public Block(Level level, int x, int y, string i, bool b, bool k, string l)
        {
            Reset(new Vector2(x, y));
            this.level = level;
            id = i;
            blocker = b;
            killer = k;
            letter = l;
            start_pos = Position;

            LoadContent();

            if (id == "hurt")
                for (int a = 1; a < 4; a++)
                    bits.Add(new hurtbit(this, Vector2.Zero, level.Content.Load<Texture2D>("glow")));
        }

        /// <summary>
        /// Constructor for moving tiles. xx and yy are pixels added to the position every update,
        /// and the letter is empty.
        /// </summary>
        public Block(Level level, int x, int y, string i, bool b, bool k, int xxx, int yyy)
        {
            // No hurtbits are made here, so a moving "hurt" tile shows no rising embers.
            Reset(new Vector2(x, y));
            this.level = level;
            id = i;
            blocker = b;
            killer = k;
            letter = "";

            LoadContent();
            xx = xxx;
            yy = yyy;

        }

        public void LoadContent()
        {
            // Other ids must match a texture under sprites/; "templocked" borrows the locked
            // sprite and is drawn only once keys reaches 30.
            if (id != "templocked")
                texture = level.Content.Load<Texture2D>("sprites/" + id);
            else
                texture = level.Content.Load<Texture2D>("sprites/locked");

            //outline
            texture2 = level.Content.Load<Texture2D>("sprites/pixel");
            texture3 = level.Content.Load<Texture2D>("sprites/vert_pixel");
            glow = level.Content.Load<Texture2D>("glow");

            origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
        }

        public string getID()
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

        public void Reset(Vector2 position)
        {
            Position = position;
        }

        public void update()
        {
            // Moving tiles step on every call; e.g. xx = 2 shifts the tile 2 pixels right per
            // update.
            if (xx != 0 || yy != 0)
            {
                position.X += xx;
                position.Y += yy;
            }


            // A locked tile lifts once by 32 pixels when the player is in the box from X-16 to
            // X+48 and from Y to Y+32, no keys remain and none is held; moved stops any repeat.
            if (!moved & id == "locked" & level.player.position.X > position.X - 16 & level.player.position.X < position.X + 48 & level.player.position.Y > position.Y & level.player.position.Y < position.Y + 32 & level.keys == 0 & level.player.holding_key == false)
            {
                position.Y -= 32;
                moved = true;
                Level.game.play_cue("snd_key");
            }

            if (id == "hurt")
                foreach (hurtbit bit in bits)
                    bit.Update(position);

            // Once level.bridge is non-zero, each bridge tile whose X is above the player's X
            // minus that value goes to X = -1000 with a sound, which is outside both of Draw's
            // ranges. E.g. player at 200 and bridge 100: tiles past X 100 vanish.
            if (id == "bridge" & level.bridge != 0)
                if (position.X > level.player.position.X - level.bridge)
                {
                    Level.game.play_cue("snd_bridge");
                    position.X = -1000;
                    
                }

        }


        public Level Level
        {
            get { return level; }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, SpriteFont font)
        {

            // Half of one character's size, used as the origin so the letter centres on the tile.
            Vector2 height2 = font.MeasureString("x") / 2;

            // Inside the 640 by 320 view (exclusive bounds) the tile is drawn; the else branch
            // reaches one view size past each side and only precomputes edges, so tiles scrolling
            // in already have them.
            if (position.X < 640 & position.Y < 320 & position.X > 0 & position.Y > 0)
            {
                if (!checkedSides & level.screen_still())
                {
                    // Probes are thin strips just outside each side: 4 pixels left, 32 right, 4
                    // above, 32 below. A side is outlined when its probe finds anything other than
                    // this tile's id, so matching neighbours form one outlined shape.
                    if (level.BorderPlaceMeeting(position.X - 4, position.Y, 1, 32) != id)
                        left = true;
                    if (level.BorderPlaceMeeting(position.X + 32, position.Y, 1, 32) != id)
                        right = true;
                    if (level.BorderPlaceMeeting(position.X, position.Y - 4, 32, 1) != id)
                        up = true;
                    if (level.BorderPlaceMeeting(position.X, position.Y + 32, 32, 1) != id)
                        down = true;
                    // A passblock overlapping the tile's own cell greys its outline and fill.
                    if (level.BorderPlaceMeeting(position.X, position.Y, 32, 32) == "passblock")
                        pass = true;

                    checkedSides = true;
                }


                // Tiles with a letter get an extra slate-grey underlay at a lower layer depth.
                if (letter != "")
                    spriteBatch.Draw(texture, new Vector2(position.X + level.offset_x, position.Y + level.offset_y), null, Color.SlateGray, 0f, origin, 1f, SpriteEffects.None, 0.2f);

                // color tints the outlines and colour the fill; later checks override in order, so
                // hurt wins over both pass and the black fill used while scrolling.
                Color color = level.player_color;
                Color colour = Color.SlateGray;
                colour = level.block_color;

                if (pass == true)
                {
                    color = Color.Gray;
                    colour = Color.DarkGray;
                }
                if (level.screen_still() == false)
                    colour = Color.Black;
                if (id == "hurt")
                {
                    color = Color.Crimson;
                    colour = Color.DarkRed;
                }
                // Hurt tiles with an open top get two quarter-opacity red copies raised 5 and 10
                // pixels, behind the 0.4 fill; embers show only while the screen is still.
                if (id == "hurt" & up)
                {
                    spriteBatch.Draw(texture, new Vector2(position.X + level.offset_x, position.Y + level.offset_y - 5), null, Color.Red * 0.25f, 0f, origin, 1f, SpriteEffects.None, 0.3f);
                    spriteBatch.Draw(texture, new Vector2(position.X + level.offset_x, position.Y + level.offset_y - 10), null, Color.Red * 0.25f, 0f, origin, 1f, SpriteEffects.None, 0.2f);
                    if (level.screen_still())
                        foreach (hurtbit bit in bits)
                            bit.Draw(gameTime, spriteBatch);
                }

                // & binds tighter than |, so templocked draws only when keys is 30 and every other
                // id always draws.
                if (id == "templocked" & level.keys == 30 | id != "templocked")
                {

                    // Layers: underlay 0.2, fill 0.4, outlines 0.9, letter 1. Left and right use
                    // the vertical strip, up and down the horizontal one; +31 puts the right and
                    // bottom lines on the tile's last pixel column and row.
                    spriteBatch.Draw(texture, new Vector2(position.X + level.offset_x, position.Y + level.offset_y), null, colour, 0f, origin, 1f, SpriteEffects.None, 0.4f);
                    if (left == true)
                        spriteBatch.Draw(texture3, new Vector2(position.X + level.offset_x, position.Y + level.offset_y), null, color, 0f, origin, 1f, SpriteEffects.None, 0.9f);
                    if (right == true)
                        spriteBatch.Draw(texture3, new Vector2(position.X + level.offset_x + 31, position.Y + level.offset_y), null, color, 0f, origin, 1f, SpriteEffects.None, 0.9f);
                    if (up == true)
                        spriteBatch.Draw(texture2, new Vector2(position.X + level.offset_x, position.Y + level.offset_y), null, color, 0f, origin, 1f, SpriteEffects.None, 0.9f);
                    if (down == true)
                        spriteBatch.Draw(texture2, new Vector2(position.X + level.offset_x, position.Y + level.offset_y + 31), null, color, 0f, origin, 1f, SpriteEffects.None, 0.9f);
                }

                // Drawn even when letter is empty.
                spriteBatch.DrawString(font, letter, new Vector2(position.X + level.offset_x, position.Y + level.offset_y), Color.White, 0.0f, height2, 0.8f, SpriteEffects.None, 1f);
            }

            else if (position.X < 1280 & position.Y < 640 & position.X > -640 & position.Y > -320)
            {
                if (!checkedSides & level.screen_still())
                {
                    if (level.BorderPlaceMeeting(position.X - 4, position.Y, 1, 32) != id)
                        left = true;
                    if (level.BorderPlaceMeeting(position.X + 32, position.Y, 1, 32) != id)
                        right = true;
                    if (level.BorderPlaceMeeting(position.X, position.Y - 4, 32, 1) != id)
                        up = true;
                    if (level.BorderPlaceMeeting(position.X, position.Y + 32, 32, 1) != id)
                        down = true;
                    if (level.BorderPlaceMeeting(position.X, position.Y, 32, 32) == "passblock")
                        pass = true;

                    checkedSides = true;
                }

            }



        }
    }
}
