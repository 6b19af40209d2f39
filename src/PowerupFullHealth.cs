/*
 * Keeps a sprite's position and visibility flag, and draws the whole texture unrotated, scaled
 * about its centre; a new instance starts hidden.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WindowsGame2
{
    class PowerupFullHealth
    {
        public Texture2D texture;
        public Vector2 position;
        public Vector2 velocity;
        public Vector2 origin;
        public bool isVisible;

        public PowerupFullHealth(Texture2D newTexture)
        {
            texture = newTexture;
            isVisible = false;
        }

        public void Draw(SpriteBatch spritebatch, float scale)
        {
            // Integer division halves the texture size for the pivot, so a 31-pixel-wide texture
            // pivots at x = 15; the origin field is not used here.
            spritebatch.Draw(texture, position, null, Color.White, 0f, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0f);
        }
    }
}
