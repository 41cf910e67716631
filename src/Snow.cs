/*
 * Holds 34 snowflakes for a level and passes each update and draw call on to every flake; flakes
 * read the level's offsets through this object, so the level is set before they are built.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JalnoRex
{
    internal class Snow
    {
        public Level level;


        private List<flake> flakes = new List<flake>();
        private Texture2D texture;
        public Snow(Level level, Texture2D tex)
        {
            texture = tex;
            this.level = level;


            // Counting from 1 to 34 gives 34 flakes.
            for (int i = 1; i < 35; i++)
            {
                flakes.Add(new flake(this, new Vector2(0, 0), tex));
            }
        }


        public void Update()
        {
            foreach (flake flake in flakes)
            {
                flake.Update();
            }
        }

        public void UpdateFlake()
        {

        }
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            foreach (flake flake in flakes)
            {
                flake.Draw(gameTime, spriteBatch);
            }
        }
    }
}
