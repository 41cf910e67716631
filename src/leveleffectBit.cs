using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JalnoRex
{
    class leveleffectBit
    {
        public Vector2 position;
        Texture2D texture;
        Vector2 origin;
        Block block;
        public float xForce;
        public float yForce = -1f;
        Vector2 screenSize;
        Vector2 direction;
        Vector2 velocity;
        Color color;
        int speed;
        int offset;
        int dist;
        Vector2 startpos;
        Level level;
        SpriteFont font;

        public static Random random = new Random();
        public leveleffectBit(Vector2 poss, Texture2D tex, Vector2 screen, Level level, SpriteFont font)
        {
            // A coin flip places the particle on the top band (X from 80 to 720) or the left band
            // (Y from 140 to 460); the other axis stays at its default 0, which is outside the
            // bounds checked in Update, so the first Update call respawns the particle on an edge.
            if ((float)random.NextDouble() * 2 < 1)
                position.X = 80 + ((float)random.NextDouble() * (640));
            else
                position.Y = 140 + ((float)random.NextDouble() * (320));


            screenSize = screen;
            texture = tex;
            startpos = position;
            // The start velocity is 2 to 4 on both axes, so the particle drifts right and down.
            velocity.X = 2 + (float)random.NextDouble() * 2;
            velocity.Y = 2 + (float)random.NextDouble() * 2;
            this.origin = new Vector2(position.X + texture.Width / 2, position.Y + texture.Height / 2);
            this.level = level;
            this.font = font;
        }

        public void LoadContent()
        {
            this.origin = new Vector2(position.X + texture.Width / 2, position.Y + texture.Height / 2);
        }

        /// <summary>
        /// Draws velocities in [-5, 5) per axis until at least one component has a magnitude above
        /// 2, so the result is never a near-standstill.
        /// </summary>
        public void random_dir()
        {
            do
            {
                this.velocity = new Vector2(-5f + ((float)random.NextDouble() * 10f), -5f + ((float)random.NextDouble() * 10f));
                if (velocity.X < -2f) return;
                if (velocity.Y < -2f) return;
                if (velocity.X > 2f) return;
            } while (!(velocity.Y > 2f));
        }

        /// <summary>
        /// The speed argument scales the step: velocity (3, 4) with speed 0.5 moves the particle by
        /// (1.5, 2).
        /// </summary>
        public void Update(float speed)
        {
            position.X += velocity.X * speed;
            position.Y += velocity.Y * speed;

            // Counts updates since creation; Draw hides the sprite until this passes 20, and a
            // respawn does not reset it.
            dist++;
            // The non-short-circuit | evaluates all four tests; the area spans screenSize from the
            // offset corner (80, 140).
            if (position.X <= 80 | position.X >= screenSize.X + 80 | position.Y <= 140 | position.Y >= screenSize.Y + 140)
            {
                if ((float)random.NextDouble() * 2 < 1)
                {
                    position.X = 80 + ((float)random.NextDouble() * (640));
                    position.Y = 140;
                }
                else
                {
                    position.Y = 140 + ((float)random.NextDouble() * (320));
                    position.X = 80;
                }
                startpos = position;
                // The respawn velocity is 2 to 5, wider than the constructor's range.
                velocity.X = 2 + (float)random.NextDouble() * 3;
                velocity.Y = 2 + (float)random.NextDouble() * 3;
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Resets origin to the texture centre, replacing the position-based value, so rotation
            // and scale happen about the sprite's middle.
            origin = new Vector2(texture.Width / 2, texture.Height / 2);

            Color color = new Color(255, 255, 255, 150);
            {
                // In room_y 15 the particle shows as a faint cyan "?" at once, without waiting for
                // the dist delay.
                if (level.room_y == 15) spriteBatch.DrawString(font, "?", position, new Color(0, 255, 255, 150), 0, origin, 0.5f, SpriteEffects.None, 0.1f);
                else
                {
                    if (dist > 20) spriteBatch.Draw(texture, position, null, color, 1f, origin, 0.2f, SpriteEffects.None, 0.1f);
                }
            }
        }
    }
}
