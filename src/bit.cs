/*
 * One spark of an explosion burst. It is created at the burst's centre with a random velocity, and
 * each Update moves it by that velocity and dims its own glow counter. Draw uses the owning
 * explosion's glow and colour.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JalnoRex
{
    class bit
    {
        public Vector2 position;
        public float yForce = -1;
        public float xForce;
        Vector2 pos;
        Vector2 direction;
        Texture2D texture;
        Vector2 origin;
        Color color;
        explosion explosion;
        public int glow = 180;

        
   


        public bit(explosion explosion, Vector2 poss, Color cc)
        {
            position = poss;
            this.explosion = explosion;

            LoadContent();
            color = cc;
            glow = 180;
            // Each axis picks a sign with even odds and then a magnitude from 0 up to 4, so the
            // speed per axis lies between -4 and 4 pixels per update.
            float negative = -4;
            float positive = 4;
            if ((float)explosion.random.NextDouble() < 0.5)
                direction.X = (float)explosion.random.NextDouble() * positive;
            else
                direction.X = (float)explosion.random.NextDouble() * negative;

            if ((float)explosion.random.NextDouble() < 0.5)
                direction.Y = (float)explosion.random.NextDouble() * positive;
            else
                direction.Y = (float)explosion.random.NextDouble() * negative;

        }

        public void LoadContent()
        {
            texture = explosion.level.Content.Load<Texture2D>("glow");
            origin = new Vector2(position.X + texture.Width / 2, position.Y + texture.Height / 2);
        }

        public void Update()
        {
            position += direction;
            glow -= 3;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Nothing is drawn once the explosion's glow is exactly 0; opacity follows that glow,
            // tinted green for a Linen burst and otherwise the player's colour.
            if (explosion.glow != 0)
            {
                pos = position;
                origin = new Vector2(texture.Width / 2, texture.Height / 2);
                Color colo = explosion.level.player_color;

                if (explosion.staticcolor == true)
                    colo = Color.Green;


                // Drawn at half scale with a fixed rotation of 1 radian about the texture centre.
                spriteBatch.Draw(texture, pos, null, colo * explosion.glow, 1, origin, 0.5f, SpriteEffects.None, 0.5f);

            }
        }
    }
}
