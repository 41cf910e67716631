/*
 * A burst effect made of sparks and a central glow sprite. While Update receives a non-zero show,
 * the glow grows by 0.4 scale and fades by 0.015 per call, so from full opacity it is gone after
 * about 67 calls. A zero show gathers every spark back at the centre and restores size 0 and glow
 * 1, ready to replay.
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
    class explosion
    {
        public Vector2 position;
        Texture2D texture;
        Vector2 origin;
        List<bit> bits = new List<bit>();
        public Level level;
        public float size;
        Vector2 pos;
        public float glow = 1;
        public Color color;


        public bool staticcolor;

        public static Random random = new Random();

        public explosion(Level level, Vector2 poss, Color cc)
        {
            position = poss;
            this.level = level;

            LoadContent();
            // i runs 1 to 19, giving 19 sparks.
            for (int i = 1; i < 20; i++)
                bits.Add(new bit(this,poss,cc));

            color = cc;
            // Linen marks a burst that draws green instead of following the player's colour.
            if (color == Color.Linen)
                staticcolor = true;

        }

        public void LoadContent()
        {
            texture = level.Content.Load<Texture2D>("glow");
            origin = new Vector2(position.X + texture.Width / 2, position.Y + texture.Height / 2);
        }

        public void Update(Vector2 pos, int show)
        {

            position = pos;

            if (show != 0)

            {
                size += 0.4f;
                glow -= 0.015f;
            }
            else
            {
                foreach (bit bit in bits)
                {
                    bit.position.X = position.X;
                    bit.position.Y = position.Y;
                    bit.glow = 255;
                }
                size = 0;
                glow = 1f;
            }
            // Sparks still move on a reset call, one step away from the centre they were just
            // placed at.
            if (glow > 0f)
                foreach (bit bit in bits)
               bit.Update();

  




        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            
            // Sparks draw only while the glow is positive and the burst has grown; the central
            // sprite is scaled by size, so at size 0 it has no visible extent.
            if (glow > 0f && size != 0)

                foreach (bit bit in bits)
                    bit.Draw(gameTime, spriteBatch);

            pos = position;
            origin = new Vector2(texture.Width / 2, texture.Height / 2);
            Color colo = level.player_color;

            if (staticcolor == true)
                colo = Color.Green;

            spriteBatch.Draw(texture, pos, null, colo * glow, 1, origin, size, SpriteEffects.None, 1f);



        }
    
   
    }
   
}
