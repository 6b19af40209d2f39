/*
 * Keeps a block sprite's texture and placement, and draws one 50 by 50 tile cut from that texture
 * with a chosen alpha.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WindowsGame2
{
    class Blocks
    {
        public Texture2D texture;
        public Vector2 position;
        public Vector2 velocity;
        public Vector2 origin;
        public float visability = 1;
        public int sourceRectblock;
        public bool isVisible;

        public Blocks(Texture2D newTexture)
        {
            texture = newTexture;
            isVisible = false;
        }

        public void Draw(SpriteBatch spritebatch, float visability, int sourceRectblock)
        {
            // Color channels are clamped to 0..1, so 255f gives white and only visability sets
            // alpha; an x offset of 100 selects the third tile in the top row.
            spritebatch.Draw(texture, position, new Rectangle(sourceRectblock, 0, 50, 50), new Color(255f, 255f, 255f, visability), 0f, origin, 1f, SpriteEffects.None, 0f);
        }
    }
}
