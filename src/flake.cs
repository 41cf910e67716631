/*
 * Moves a snow sprite down through a 640 by 320 area at the level's offset, returning it to the
 * top at a random column after it passes the bottom.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace JalnoRex
{
    class flake
    {
        public Vector2 position;

        private Texture2D texture;
        private Vector2 origin;

        private Snow snow;
        public float xForce;
        public float yForce = -1;


        private Vector2 pos;
        private Color color;
        private int speed;
        private int offset;

        public flake(Snow snow, Vector2 poss, Texture2D tex)
        {
            position = poss;
            this.snow = snow;
            texture = tex;
            // Both coordinates are replaced with random ones inside the area, so flakes start
            // scattered rather than in a row.
            position.X = snow.level.offset_x + (float)explosion.random.NextDouble() * 640;
            position.Y = snow.level.offset_y + offset + (float)explosion.random.NextDouble() * 320;
            speed = 1;

            origin = new Vector2(position.X + texture.Width / 2, position.Y + texture.Height / 2);
        }

        public void LoadContent()
        {
            texture = snow.level.Content.Load<Texture2D>("glow");
            origin = new Vector2(position.X + texture.Width / 2, position.Y + texture.Height / 2);
        }
        public void Update()
        {
            position.Y += speed;

            // At speed 1, a flake starting at the top wraps on the 321st update, when Y first
            // exceeds top plus 320.
            if (position.Y > snow.level.offset_y + offset + 320)
            {
                position.Y = snow.level.offset_y + offset;
                position.X = snow.level.offset_x + (float)explosion.random.NextDouble() * 640;
            }
        }
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            pos = position;
            // The origin is the texture's centre, so the 0.2 scale and 1 radian rotation pivot on
            // the sprite's middle.
            origin = new Vector2(texture.Width / 2, texture.Height / 2);
            spriteBatch.Draw(texture, pos, null, Color.Snow, 1f, origin, .2f, SpriteEffects.None, 1f);
        }
    }
}
