/*
 * A background particle whose behaviour follows a style string: "starfield" and "starfield2" fly
 * outward from a start point, "randomstars" appear at random spots in an 800 by 600 area, and
 * "speed" streaks enter from the top or right edge heading down-left. The caller passes the
 * current style to Update every frame, and when it differs from the last one the particle re-seeds
 * itself for the new style. Leaving the screenSize bounds respawns it as its style requires. Draw
 * keeps it hidden until dist has passed 20 updates.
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
    class effectBit
    {
        public Vector2 position;
        public float yForce = -1;
        public float xForce;
        Texture2D texture;
        Vector2 origin;
        Vector2 screenSize;
        Vector2 velocity;
        int dist;
        string currentstyle;
        Vector2 startpos = new Vector2(400, 300);

        string style = "speed";
        float size = 1f;
        
        Color bitcolor = Color.Gold;

        public static Random random = new Random();
        public effectBit(Vector2 poss, Texture2D tex, Vector2 screen, string style)
        {
            this.style = style;
            currentstyle = style;
            screenSize = screen;
            texture = tex;

            if (style == "starfield")
            {
                position = poss;
                startpos = position;
                random_dir();
            }
            if (style == "starfield2")
            {
                position = poss;
                startpos = position;
                random_dir();
            }
            if (style == "randomstars")
            {
                position.X = (float)random.NextDouble() * 800;
                position.Y = (float)random.NextDouble() * 600;
                startpos = position;
                random_dir();
            }
            if (style == "speed")
            {
                speed_reset();
            }

            // Scale between 0.1 and 0.3, fixed for the particle's life.
            size = 0.1f + (float)random.NextDouble() * 0.2f;
            origin = new Vector2(position.X + texture.Width / 2, position.Y + texture.Height / 2);
        }

        public void LoadContent()
        {
            origin = new Vector2(position.X + texture.Width / 2, position.Y + texture.Height / 2);
        }

        /// <summary>
        /// Keeps drawing velocities with each axis in -5 to 5 until at least one axis exceeds 2 in
        /// size, so no star crawls. E.g. (1.5, -0.4) is redrawn and (3.1, 0.2) is kept.
        /// </summary>
        public void random_dir()
        {
            do
            {
                velocity = new Vector2(-5 + (float)random.NextDouble() * 10, -5 + (float)random.NextDouble() * 10);
                if (velocity.X < -2 | velocity.Y < -2 | velocity.X >2 | velocity.Y > 2)
                    break;
            }

            while (true);
        }

        /// <summary>
        /// Even odds of starting on the top edge at a random X or on the right edge (X = 800) at a
        /// random Y. Speed is 4 to 12 and the drop is a third of it, e.g. 9 gives velocity (-9, 3).
        /// </summary>
        public void speed_reset()
        {
            if ((float)random.NextDouble() * 2 < 1)
            {
                position.X = (float)random.NextDouble() * 800;
                position.Y = 0;
            }
            else
            {
                position.Y = (float)random.NextDouble() * 600;
                position.X = 800;
            }
            float speeds = 4f + (float)random.NextDouble()* 8;
            velocity = new Vector2(-speeds, speeds / 3 );
        }


        public void Update(string ss, float speed, Color bc)
        {


            // speed scales the stored velocity each frame; dist counts frames since its last reset
            // and gates Draw.
            position.X += velocity.X * speed;
            position.Y += velocity.Y * speed;
            dist += 1;
            style = ss;
            if (currentstyle != style)
            {
                if (style == "starfield")
                {
                    // Restarts from (400, 300), then jumps a random 0 to 400 steps along its new
                    // direction, so after a style switch the field is already spread out instead
                    // of bursting from the centre.
                    position = new Vector2(400, 300);
                    startpos = position;
                    random_dir();
                    position += velocity * ((float)random.NextDouble() * 400);
                    dist = 0;
                }

                if (style == "starfield2")
                {
                    position = new Vector2(400, 300);
                    startpos = position;
                    random_dir();
                    position += velocity * ((float)random.NextDouble() * 400);
                    dist = 0;
                }
                if (style == "randomstars")
                {
                    position.X = (float)random.NextDouble() * 800;
                    position.Y = (float)random.NextDouble() * 600;
                    startpos = position;
                    random_dir();
                }
                if (style == "speed")
                {
                    // speed_reset picks an edge and a velocity, then the position is replaced by a
                    // random point, so streaks fill the screen at once rather than all entering
                    // from the edges.
                    speed_reset();
                    position.X = (float)random.NextDouble() * 800;
                    position.Y = (float)random.NextDouble() * 600;
                }
            }
            currentstyle = style;

            // The caller's colour applies to every style except randomstars and starfield2, which
            // keep the palette colour picked at respawn (Gold until the first respawn).
            if (style != "randomstars" & style !="starfield2")
                bitcolor = bc;



            // A speed streak keeps its dist here and so stays visible after respawning, while the
            // other styles reset dist and hide for the next 20 updates.
            if (position.X < 0 | position.X > screenSize.X | position.Y < 0 | position.Y > screenSize.Y)
            {
                if (style == "starfield")
                {
                    position = startpos;
                    random_dir();
                    dist = 0;
                }
                if (style == "starfield2")
                {
                    position = startpos;
                    random_dir();
                    dist = 0;

                    // Next(7) returns 0 to 6, one value per palette colour, each with equal odds.
                    int colourset2 = random.Next(7);
                    if (colourset2 == 0)
                        bitcolor = Color.Red;
                    if (colourset2 == 1)
                        bitcolor = Color.White;
                    if (colourset2 == 2)
                        bitcolor = Color.Yellow;
                    if (colourset2 == 3)
                        bitcolor = Color.Blue;
                    if (colourset2 == 4)
                        bitcolor = Color.Cyan;
                    if (colourset2 == 5)
                        bitcolor = Color.Gold;
                    if (colourset2 == 6)
                        bitcolor = Color.Purple;


                }
                if (style == "randomstars")
                {
                    position.X = (float)random.NextDouble() * 800;
                    position.Y = (float)random.NextDouble() * 600;
                    startpos = position;
                    dist = 0;
                    random_dir();

                    int colourset = random.Next(7);
                    if (colourset == 0)
                        bitcolor = Color.Red;
                    if (colourset == 1)
                        bitcolor = Color.White;
                    if (colourset == 2)
                        bitcolor = Color.Yellow;
                    if (colourset == 3)
                        bitcolor = Color.Blue;
                    if (colourset == 4)
                        bitcolor = Color.Cyan;
                    if (colourset == 5)
                        bitcolor = Color.Gold;
                    if (colourset == 6)
                        bitcolor = Color.Purple;



                }
                if (style == "speed")
                {
                    speed_reset();
                }
            }
        }

        /// <summary>
        /// d is the layer depth chosen by the caller.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch,float d)
        {
            origin = new Vector2(texture.Width / 2, texture.Height / 2);
            Color colors = bitcolor;

            if (dist > 20)
                spriteBatch.Draw(texture, position, null, colors, 0, origin, size, SpriteEffects.None, d);

        }
    }
}
