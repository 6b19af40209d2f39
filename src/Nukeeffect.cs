/*
 * Keeps a sprite's position and draws the whole texture unrotated and scaled about its centre; a
 * new instance starts hidden.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WindowsGame2
{
    class Nukeeffect
    {
        public Texture2D texture;
        public Vector2 position;
        public Vector2 velocity;
        public Vector2 origin;
        public bool isVisible;

        public Nukeeffect(Texture2D newTexture)
        {
            texture = newTexture;
            isVisible = false;
        }

        public void Draw(SpriteBatch spritebatch, float scale)
        {
            // Because the pivot is the centre, a larger scale grows the image outward from
            // position rather than from its top-left corner.
            spritebatch.Draw(texture, position, null, Color.White, 0f, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0f);
        }
    }
}
