/*
 * An ember that rises above a "hurt" Block. It starts at a random point within 16 pixels of the
 * block's position, then climbs one pixel and fades by 0.01 per Update. Once faded out, it
 * respawns 16 pixels above the block's position at a random X.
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
    class hurtbit
    {
        public Vector2 position;
        public float yForce = -1;
        public float xForce;
        Vector2 pos;
        Vector2 direction;
        Texture2D texture;
        Vector2 origin;
        Color color;
        Block block;
        float fade = 1f;
        int speed;
        int offset;
        int dist;
        Vector2 startpos;
        float start_y;
    

        public hurtbit(Block block, Vector2 poss, Texture2D tex)
        {
            position = poss;
            this.block = block;
            texture = tex;
            this.block = block;
            speed = 1 +(int) block.getrandom(3);
            dist = 10 + (int)block.getrandom(150);
            position.X = block.Position.X - 16 + block.getrandom(32);
            position.Y = block.Position.Y - 16 + block.getrandom(32);
            origin = new Vector2(position.X + texture.Width / 2, position.Y + texture.Height / 2);
            start_y = block.position.Y;
        }

        public void LoadContent()
        {
            origin = new Vector2(position.X + texture.Width / 2, position.Y + texture.Height / 2);
        }

        public void Update(Vector2 pos)
        {
            position.Y -= 1;
            dist -= 4;
            fade -= 0.01f;
            
            // A full fade from 1 lasts about 100 updates; the respawned fade is a random value
            // from 0 up to below 1, so embers differ in brightness and lifetime.
            if (fade < 0f)
            {
                dist = 10 + (int)block.getrandom(150);
                position.X = block.Position.X - 16 + block.getrandom(32);
                position.Y = block.Position.Y - 16;
                startpos = position;
                fade = block.getrandom(10) / 10;
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            pos = position;
            origin = new Vector2(texture.Width / 2, texture.Height / 2);
            Color colors = Color.Red * fade;

            // Hidden until more than 20 pixels above the block's Y at construction. For a block
            // that has not moved, a respawned ember starts 16 above and shows from its fifth
            // upward step.
            if (position.Y < start_y - 20)
            spriteBatch.Draw(texture, pos + new Vector2(block.Level.offset_x, block.Level.offset_y), null, colors, 1, origin, 0.2f, SpriteEffects.None, 1f);
            
        }
    }
}
