/*
 * Keeps a sprite's placement, worth and motion values, and draws the whole texture about its
 * centre with a given scale and rotation; a new instance starts hidden.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WindowsGame2
{
    class Money
    {
        public Texture2D texture;
        public Vector2 position;
        public Vector2 velocity;
        public Vector2 origin;
        public float rotation;
        public int worth;
        public int move;
        public float speed = 5f;
        public bool isVisible;

        public Money(Texture2D newTexture)
        {
            texture = newTexture;
            isVisible = false;
        }

        /// <summary>
        /// The arguments are scale then rotation, the reverse of FireEffect.Draw, and both are
        /// float, so swapping them still compiles.
        /// </summary>
        public void Draw(SpriteBatch spritebatch, float scale, float rotation)
        {
            spritebatch.Draw(texture, position, null, Color.White, rotation, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0f);
        }
    }
}
