using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WindowsGame2
{
    /// <summary>
    /// One bullet. It is created hidden; Game1 sets its position, velocity and rotation and
    /// moves it.
    /// </summary>
    class Bullets
    {
        public Texture2D texture;
        public Vector2 position;
        public Vector2 velocity;
        public float rotation;
        public bool isVisible;

        public Bullets(Texture2D newTexture)
        {
            texture = newTexture;
            isVisible = false;
        }

        public void Draw(SpriteBatch spritebatch)
        {
            // Turns about the texture centre, so position is the bullet's middle.
            spritebatch.Draw(texture, position, null, Color.White, rotation, new Vector2(texture.Width / 2, texture.Height / 2), 1f, SpriteEffects.None, 0f);
        }
    }
}
