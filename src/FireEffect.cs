/*
 * Keeps a sprite's placement, rotation and scale, and draws the whole texture rotated and scaled
 * about its centre rather than the stored origin.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WindowsGame2
{
    class FireEffect
    {
        public Texture2D texture;
        public Vector2 position;
        public Vector2 velocity;
        public Vector2 origin;
        public float rotation;
        public float scale = 1.0f;
        public bool isVisible;

        public FireEffect(Texture2D newTexture)
        {
            texture = newTexture;
            isVisible = false;
        }

        public void Draw(SpriteBatch spritebatch, float rotation, float scale)
        {
            // The centre uses integer division, so a 65 by 65 texture pivots at (32, 32); rotation
            // and scale come from the arguments, not the fields.
            spritebatch.Draw(texture, position, null, Color.White, rotation, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0f);
        }
    }
}
