/*
 * Keeps a sprite's texture, position and per-instance state such as hit points, walk points, a
 * target and a texture index, and draws it unscaled and unrotated; a new instance starts hidden.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WindowsGame2
{
    class Zombie
    {
        public Texture2D texture;
        public Vector2 position;
        public Vector2 velocity;
        public Vector2 origin;
        public double zombiehp;
        public Vector2 endwalk;
        public bool gohometrue = false;
        public Vector2 gohome;
        public Vector2 target;
        public int texturenum;
        public bool isVisible;

        public Zombie(Texture2D newTexture)
        {
            texture = newTexture;
            isVisible = false;
        }

        public void Draw(SpriteBatch spritebatch)
        {
            // Draw reads only texture, position and origin; the other public fields are state it
            // never consults, and isVisible is not checked.
            spritebatch.Draw(texture, position, null, Color.White, 0f, origin, 1f, SpriteEffects.None, 0f);
        }
    }
}
