/*
 * Keeps a sprite's texture, position and rotation, and draws the whole texture at unit scale,
 * turned around its stored origin; a new instance starts hidden.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WindowsGame2
{
    class DeadBeer
    {
        public Texture2D texture;
        public Vector2 position;
        public Vector2 velocity;
        public Vector2 origin;
        public float rotation;
        public bool isVisible;

        public DeadBeer(Texture2D newTexture)
        {
            texture = newTexture;
            isVisible = false;
        }

        public void Draw(SpriteBatch spritebatch, float rotation)
        {
            // Draw ignores isVisible and the rotation field, using only the rotation argument.
            spritebatch.Draw(texture, position, null, Color.White, rotation, origin, 1f, SpriteEffects.None, 0f);
        }
    }
}
