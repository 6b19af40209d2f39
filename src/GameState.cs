namespace WindowsGame2
{
    /// <summary>
    /// The screen Game1 is on. Update and Draw branch on it.
    /// </summary>
    enum GameState
    {
        Splashscreen,
        Menu,
        Prolog,
        Game,
        Pause,
        Dead
    }
}
