/*
 * Runs a top-down arena shooter as one XNA Game subclass. Update and Draw each branch on a
 * GameState value: splash fade, menu, level prolog, play, pause and death. In play the player
 * walks with WASD and fires with the arrow keys. Waves of enemies walk in from beyond the screen
 * edges and chew through destructible blocks, and coins and timed power-ups appear on the field.
 * Nearly all state lives in shared fields, and millisecond accumulators paired with delay fields
 * drive animation, spawning and power-up lifetimes. A state change sets flags and calls
 * base.Initialize, which makes XNA run LoadContent again so assets and the level are built for the
 * new state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Security.Cryptography;

namespace WindowsGame2
{
        /// <summary>
        /// This is the main type for your game.
        /// </summary> 
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        ContentManager content;
        /// <summary>
        /// Keyboard state from an earlier update. The menu compares it with the current state so
        /// that holding F toggles fullscreen only once. Several methods overwrite it with the
        /// current state as they finish.
        /// </summary>
        KeyboardState oldState;
        /// <summary>
        /// rightWalk holds whichever player sheet matches the current facing. controllfire and
        /// UpdateSprite swap it at run time, and every collision radius around the player is
        /// derived from its width and height. The other textures are backgrounds, overlays and menu
        /// art loaded in LoadContent.
        /// </summary>
        Texture2D rightWalk, hp, background, forground, deadwalk, pausesc, pil, prolog1, prolog2, prolog3, prolog4, sound, splashscreen, locked, dancefloor;
        /// <summary>
        /// Looped background track. The prolog starts it when play begins, pause pauses and resumes
        /// it, and the death screen stops it, each only while issound is set.
        /// </summary>
        Song song;
        Texture2D deadscreen, doublepointstex;
        Rectangle destRect;
        /// <summary>
        /// Millisecond accumulators, each compared with the delay field of the same number (elapsed
        /// with delay, elapsed2 with delay2, and so on). When one reaches its delay, its action
        /// runs and it is set back to zero. elapsed3 and elapsed5 are shared between the splash,
        /// prolog, play and death branches, so their meaning depends on the current state.
        /// </summary>
        float elapsed, elapsed2, elapsed3, elapsed4, elapsed5, elapsed6, elapsed7, elapsed8, elapsed9, elapsed10, elapsed11, elapsed12, elapsed13, elapsed14, elapsed15, elapsed16, elapsed17, elapsed18, elapsed19;
        SpriteFont font, font2, font3;
        /// <summary>
        /// Scratch values reused by almost every distance and heading calculation in the class.
        /// Each calculation overwrites them before reading them, so no value carries over from one
        /// use to the next.
        /// </summary>
        public float XSpeed = 0.0f;
        public float YSpeed = 0.0f;
        public float Angle = 0.0f;
        public double distance = 0.0;
        /// <summary>
        /// Update and Draw both dispatch on this value. It starts at the splash screen.
        /// </summary>
        private GameState gameState = GameState.Splashscreen;
        /// <summary>
        /// Player tint. It flips between White and Transparent every 100 ms during the grace period
        /// after a hit, which shows as blinking.
        /// </summary>
        private Color spritecolor = Color.White;
        /// <summary>
        /// Tint of the 2x badge, blinked in the same way during the last part of a double-points
        /// run.
        /// </summary>
        private Color spritecolor2 = Color.White;
        private Color blickround = Color.Black;
        /// <summary>
        /// Difficulty flags. A menu pick sets exactly one of them, and LoadContent, makeblocks,
        /// makedrunkies and the prolog drawing all branch on them. recurit starts true, so the
        /// first level is the default.
        /// </summary>
        private bool recurit = true;
        private bool regular = false;
        private bool hardened = false;
        private bool veteran = false;
        /// <summary>
        /// When false, every MediaPlayer call is skipped and the menu shows the muted icon. Enter
        /// on the fifth menu row toggles it.
        /// </summary>
        bool issound = true;
        /// <summary>
        /// Raised once the prolog has faded fully out. It shows the Loading text and lets elapsed3
        /// count toward the switch into play.
        /// </summary>
        bool drawloading2 = false;
        /// <summary>
        /// Delays in milliseconds for the matching elapsed fields. delay8, delay10, delay12 and
        /// delay14 are the waits before the next health, nuke, shotgun and double-points drop
        /// becomes ready. Each is rolled from 60000 to 299999 ms (one to five minutes) and rolled
        /// again whenever it elapses. delay2 is the fire interval (100 in play). delay13, delay15
        /// and delay17 are the shotgun life, the double-points life and the wait before the badge
        /// blinks.
        /// </summary>
        private float delay = 200, delay2 = 300, delay3 = 1000, delay4 = 10000, delay5 = 100, delay6 = 5000, delay7 = 500, delay8 = RandomNext(60000, 300000), delay9 = 100, delay10 = RandomNext(60000, 300000), delay11 = 100, delay12 = RandomNext(60000, 300000), delay13 = 10000, delay14 = RandomNext(60000, 300000), delay15 = 20000, delay16 = 500, delay17 = 15000, delay18 = 50, delay19 = 100;
        /// <summary>
        /// Frame counters flipped between 0 and 1 by their timers. frames picks the walk column of
        /// the player and enemy sheets, and frames19 cycles 0 to 7 for the eight-column dance-floor
        /// sheet.
        /// </summary>
        private int frames = 0, frames2 = 0, frames3 = 0, frames4 = 0, frames5 = 0, frames6 = 0, frames7 = 0, frames8 = 0, frames9 = 0, frames10 = 0, frames12 = 0, frames13 = 0, frames14 = 0, frames15 = 0, frames16 = 0, frames17 = 0, frames18 = 0, frames19 = 0;
        /// <summary>
        /// Score. A kill gives 1000, a destroyed block 10, a nuke pickup 400 and a coin its worth.
        /// Each amount is multiplied by pointtimes and doubled while doublepoints is on. The play
        /// branch compares the score against the level unlock thresholds.
        /// </summary>
        private int points = 0;
        /// <summary>
        /// Wave number. It is shown on the HUD and raises enemy health in makedrunkies.
        /// </summary>
        private int round = 1;
        /// <summary>
        /// Size of the next wave. It starts at 1, gains one per kill or nuke victim, gets 5 added
        /// when the wave spawns, and is then cleared. Example: recruit starts with 2 enemies;
        /// killing both brings it to 3, so the next wave has 8.
        /// </summary>
        private int makex = 1;
        /// <summary>
        /// Round-label colour selector for Draw: 0 is black, 1 is transparent and 2 is red. While
        /// the field is empty it alternates between 1 and 2 every 500 ms, and a new wave sets it
        /// back to 0.
        /// </summary>
        private int spaceblinkdir = 0;
        /// <summary>
        /// Pulse scale for pickups and coins. scaledir 1 shrinks it and 0 grows it, so it swings
        /// between about 0.45 and 1.05.
        /// </summary>
        private float scale = 1;
        private int scaledir = 1;
        /// <summary>
        /// Size of the nuke blast effects. It starts at 2 and shrinks while a nuke is active;
        /// dropping below 0.05 ends the nuke.
        /// </summary>
        private float scale2 = 2;
        /// <summary>
        /// Enemy step length in pixels per update. LoadContent sets 1 for recruit and 2 for the
        /// other levels.
        /// </summary>
        public float Velocity = 2;
        /// <summary>
        /// Nuke-active flag. While it is set, checkhit sends every enemy that is still hunting back
        /// home and puts a blast effect on it.
        /// </summary>
        private bool killall = false;
        /// <summary>
        /// While set, every volley adds two spread bullets. It lasts delay13 ms (10 s) of shotgun
        /// time.
        /// </summary>
        private bool shotgunmode = false;
        /// <summary>
        /// Draw position of the menu arrow, derived from pilposs. Rows 0 to 3 are the four levels
        /// and row 4 is the sound toggle.
        /// </summary>
        private Vector2 pilpos = new Vector2(150, 280);
        private int pilposs = 0;
        /// <summary>
        /// Latch for menu Up and Down, so that a held key moves one row per press.
        /// </summary>
        private bool keydown = false;
        /// <summary>
        /// doublepoints doubles all scoring for delay15 ms. doublepoints2 is raised after delay17
        /// ms of that time and lets the badge start to blink.
        /// </summary>
        private bool doublepoints = false;
        private bool doublepoints2 = false;
        /// <summary>
        /// Playfield size, equal to the back buffer set in the constructor. It is used for
        /// off-screen spawn points and for the margin that decides whether a kill may drop a
        /// power-up.
        /// </summary>
        private int ybound = 768;
        private int xbound = 1366;
        /// <summary>
        /// Score multiplier per difficulty: 1 for recruit up to 4 for veteran.
        /// </summary>
        private int pointtimes = 1;
        /// <summary>
        /// Set by the random drop timers. The next kill at least 10 px inside the field uses one up
        /// and drops that pickup where the enemy died.
        /// </summary>
        private bool powerupfullhealthready = false;
        private bool powerupnukesready = false;
        private bool powerupshotgunsready = false;
        private bool powerupdoublepointsready = false;
        /// <summary>
        /// Level 1 is never locked. The others are opened by the score checks in the play branch,
        /// and the menu draws a lock over each row still closed.
        /// </summary>
        private bool level1locked = false;
        private bool level2locked = true;
        private bool level3locked = true;
        private bool level4locked = true;
        /// <summary>
        /// True when the last fire tick saw an arrow key. controllfire runs only on elapsed2 ticks,
        /// so the value holds between ticks. While it is true, UpdateSprite keeps the firing sheet
        /// instead of loading walking or idle sheets.
        /// </summary>
        private bool shoottrue = false;
        /// <summary>
        /// Player movement for this update in pixels. UpdateSprite sets it from WASD, zeroes it on
        /// block contact, and clears it again after moving.
        /// </summary>
        private int m_dSpriteHorizSpeed = 0;
        private int m_dSpriteVertSpeed = 0;
        /// <summary>
        /// While true, touching an enemy costs health. A hit clears it, and it comes back once
        /// elapsed3 reaches delay3 (1000 ms). The player blinks meanwhile.
        /// </summary>
        public bool dontdienigga = true;
        /// <summary>
        /// Health, also used as the health bar width: 900 is full, each hit removes 300, and
        /// reaching 0 ends the run. The Health label is drawn at x = pos / 2.
        /// </summary>
        public int pos = 900;
        /// <summary>
        /// oneonce1 lets makemoney run once per empty field. The next wave re-arms it.
        /// </summary>
        private bool oneonce = false;
        private bool oneonce1 = true;
        /// <summary>
        /// Last facing, as one of eight direction strings. UpdateSprite picks the matching idle
        /// sheet from it when the player is not shooting.
        /// </summary>
        string prway = "right";
        /// <summary>
        /// keydown2 is the Escape latch shared by pause and play, so one press switches state once.
        /// keydown3 is the Enter latch for the menu, prolog and death screen.
        /// </summary>
        bool keydown2 = false;
        bool keydown3 = false;
        /// <summary>
        /// drawloading is set by Enter in the prolog to start the fade-out. drawloading3 lets the
        /// fade-in continue until alpha passes 1.
        /// </summary>
        bool drawloading = false;
        /// <summary>
        /// Alpha values from 0 to 1 for the splash and prolog images. They move 0.04 per 100 ms
        /// step.
        /// </summary>
        float splashscreentransp = 0.0f;
        float prologtransp = 0.0f;
        bool drawloading3 = true;
        /// <summary>
        /// False while the splash fades in and true once it starts fading out.
        /// </summary>
        bool splashscreentranspupdown = false;

        /// <summary>
        /// Live objects of the play field. Most are retired by setting isVisible to false and then
        /// swept with index loops that step i back after RemoveAt. Enemies differ: isVisible false
        /// means dead and walking off, and they are removed near their gohome point.
        /// </summary>
        private List<Bullets> bullets = new List<Bullets>();
        private List<Zombie> zombies = new List<Zombie>();
        private List<Blocks> blocks = new List<Blocks>();
        private List<DeadBeer> deadbeers = new List<DeadBeer>();
        private List<PowerupFullHealth> powerupfullhealths = new List<PowerupFullHealth>();
        private List<Nukeeffect> nukeeffects = new List<Nukeeffect>();
        private List<PowerUpNuke> powerupnukes = new List<PowerUpNuke>();
        private List<PowerUpShotgun> powerupshotguns = new List<PowerUpShotgun>();
        private List<Money> moneys = new List<Money>();
        private List<PowerUpDoublePoints> powerupdoublepoints = new List<PowerUpDoublePoints>();
        private List<FireEffect> fireeffects = new List<FireEffect>();

        /// <summary>
        /// Shared cryptographic generator behind RandomNext. Being static, it exists before the
        /// instance field initializers that roll the random drop delays.
        /// </summary>
        private static RandomNumberGenerator _rand = RandomNumberGenerator.Create();

        /// <summary>
        /// Recreated each time the player sheet is swapped, and Draw uses whichever instance is
        /// current. spritePosition is the player's top-left corner. Collision code adds a quarter
        /// of the sheet width and half its height to reach the middle of one frame, because each
        /// sheet has two columns.
        /// </summary>
        SpriteBatch spriteBatch;
        Vector2 spritePosition;
        /// <summary>
        /// sourceRect is the player walk frame, sourceRect2 the visible part of the health bar (pos
        /// pixels wide), sourceRect3 an enemy frame, and sourceRect4 the dance-floor frame.
        /// </summary>
        Rectangle sourceRect, sourceRect2, sourceRect3, sourceRect4;

        /// <summary>
        /// Sets a 1366 by 768 back buffer to match xbound and ybound, names the window, and points
        /// content loading at the Content folder. The keyboard is read once so the first menu
        /// update has an earlier state to compare against.
        /// </summary>
        public Game1()
            {
            gameState = GameState.Splashscreen;
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferHeight = 768;
            graphics.PreferredBackBufferWidth = 1366;
            Window.Title = "Battlebeer: Sober";
            content = new ContentManager(Services);
            Content.RootDirectory = "Content";
            oldState = Keyboard.GetState();
            }

        /// <summary>
        /// Called at startup and after a fullscreen toggle in the menu. Other state changes call
        /// base.Initialize directly.
        /// </summary>
        protected override void Initialize()
        {
            if (gameState == GameState.Game)
                {
                destRect = new
            Rectangle(100, 100, 354, 370);
                }
            // base.Initialize ends by calling LoadContent, so every caller gets assets loaded for
            // the gameState of that moment.
            base.Initialize();
        }

        /// <summary>
        /// Loads assets for the current gameState, and runs again on every state change. Fonts,
        /// music and the shared menu icons load each time; ContentManager caches by asset name, so
        /// repeated loads return the already loaded object. Only the branch for the state being
        /// entered does further work, and the play branch builds the level.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = Content.Load<SpriteFont>("SpriteFont1");
            font2 = Content.Load<SpriteFont>("SpriteFont2");
            font3 = Content.Load<SpriteFont>("SpriteFont3");
            song = Content.Load<Song>("music2");
            sound = Content.Load<Texture2D>("sound");
            splashscreen = Content.Load<Texture2D>("splashscreen");
            locked = Content.Load<Texture2D>("Locked");
            
            // Menu art, the pause and death overlays, and the prolog image for the difficulty
            // currently selected.
            if (gameState == GameState.Menu)
                {
                forground = Content.Load<Texture2D>("start");
                pausesc = Content.Load<Texture2D>("pause");
                pil = Content.Load<Texture2D>("pil");
                deadscreen = Content.Load<Texture2D>("dead");

                if (recurit)
                    {  
                    prolog1 = Content.Load<Texture2D>("prolog1");
                    }

                if (regular)
                    {
                    prolog2 = Content.Load<Texture2D>("prolog2");
                    }

                if (hardened)
                    {
                    prolog3 = Content.Load<Texture2D>("prolog3");
                    }

                if (veteran)
                    {
                    prolog4 = Content.Load<Texture2D>("prolog4");
                    }
                }
          
            // Entering play builds the level. makedrunkies and makeblocks add objects only in Game
            // state, so they have to run here and not when the menu choice is made.
            if (gameState == GameState.Game)
                {
                // Only turns on repeating; playback itself is started by the prolog branch of
                // Update as it hands over to play.
                if(issound)
                    MediaPlayer.IsRepeating = true;

                // The player sheet set here is replaced by facing-specific sheets in the first
                // updates.
                spriteBatch = new SpriteBatch(GraphicsDevice);
                rightWalk = Content.Load<Texture2D>("sprite");
                deadwalk = Content.Load<Texture2D>("deadplayer");
                hp = Content.Load<Texture2D>("hp");
                doublepointstex = Content.Load<Texture2D>("2x");

                // Per difficulty: fire interval of 100 ms, score multiplier, background, opening
                // wave size (2, 5, 10 or 15), block layout, enemy speed and player start position.
                if (recurit)
                    {
                    delay2 = 100f;
                    pointtimes = 1;
                    background = Content.Load<Texture2D>("baggrund");
                    makedrunkies(2);
                    makeblocks();

                    Velocity = 1;
                    spritePosition = new Vector2(500, 500);
                    }

                if (regular)
                    {
                    delay2 = 100f;
                    pointtimes = 2;
                    background = Content.Load<Texture2D>("baggrund2");
                    makedrunkies(5);
                    makeblocks();

                    Velocity = 2;
                    spritePosition = new Vector2(200, 400);
                    }

                if (hardened)
                    {
                    delay2 = 100f;
                    pointtimes = 3;
                    background = Content.Load<Texture2D>("baggrund3");
                    makedrunkies(10);
                    makeblocks();

                    Velocity = 2;
                    spritePosition = new Vector2(500, 500);
                    }

                if (veteran)
                    {
                    delay2 = 100f;
                    pointtimes = 4;
                    background = Content.Load<Texture2D>("baggrund4");
                    // Eight-column sheet animated by frames19, drawn at (227, 210) only on this
                    // level.
                    dancefloor = Content.Load<Texture2D>("baggrund4sprite");
                    makedrunkies(15);
                    makeblocks();

                    Velocity = 2;
                    spritePosition = new Vector2(400, 400);
                    }
                // The health bar starts at the full width of the hp texture. Later updates set its
                // width from pos.
                sourceRect2 = new Rectangle(0, 0, hp.Width, hp.Height);
                }
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Gamepad Back quits from any state.
            GamePadState currentState = GamePad.GetState(PlayerIndex.One);
            GamePadButtons gpb = currentState.Buttons;
            if (gpb.Back == ButtonState.Pressed)
                this.Exit();

            
            // Read once here and shared by the branches below. They are separate ifs, not
            // else-ifs, so a branch that changes gameState lets a later branch run in the same
            // update: play can fall into the death branch, and the menu into the prolog.
            KeyboardState state = Keyboard.GetState();

            if (gameState == GameState.Splashscreen)
                {
                // elapsed5 paces the splash fade in 100 ms steps.
                elapsed5 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (elapsed5 >= delay5)
                    {
                    if (frames5 < 1)
                        {
                        frames5++;
                        }
                    else
                        {
                        frames5 = 0;
                        }

                    // Each step moves alpha by 0.04. It takes about 26 steps (2.6 s) to pass 1 and
                    // about 28 more to fall below -0.04, so the splash lasts roughly five and a
                    // half seconds.
                    if (!splashscreentranspupdown)
                        {
                        splashscreentransp += 0.04f;
                        }
                    else
                        {
                        splashscreentransp -= 0.04f;
                        }

                    if (splashscreentransp > 1)
                        splashscreentranspupdown = true;

                    if (splashscreentransp < -0.04f)
                        {
                        elapsed5 = 0f;
                        gameState = GameState.Menu;
                        // Reruns LoadContent, now in its Menu branch, to load the menu art before
                        // the first menu Draw.
                        base.Initialize();
                        }

                    elapsed5 = 0f;
                    }
                }
             
            // Only Escape is handled here. Thanks to the keydown2 latch, the press that paused
            // must be released before a new press resumes play.
            if (gameState == GameState.Pause)
                {
                state = Keyboard.GetState();

                if (!keydown2)
                    {
                    if (state.IsKeyDown(Keys.Escape))
                        {
                        keydown2 = true;
                        gameState = GameState.Game;
                        if(issound)
                            MediaPlayer.Resume();
                        // Ends the update so the play branch below does not also run in this
                        // frame.
                        return; 
                        }
                    }

                if (state.IsKeyUp(Keys.Escape))
                    keydown2 = false;

                base.Update(gameTime);
                }
            
            // Main play loop: input, timers, movement, enemy behaviour and collisions.
            if (gameState == GameState.Game)
                {
                state = Keyboard.GetState();

                if (!keydown2)
                    {
                    if (state.IsKeyDown(Keys.Escape))
                        {
                        keydown2 = true;
                        gameState = GameState.Pause;
                        if(issound)
                            MediaPlayer.Pause();
                        // Leaving before the timers means the game clock is frozen during pause;
                        // the accumulators only count time spent in play.
                        return;
                        }
                    }

                if (state.IsKeyUp(Keys.Escape))
                    keydown2 = false;

                oldState = state;

                // With the field empty, elapsed6 counts toward the 5 s wave delay and elapsed7
                // drives the round-label blink. Coins are scattered once per empty stretch, gated
                // by oneonce1.
                if (zombies.Any() == false)
                    {
                    oneonce = true;

                    elapsed6 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    elapsed7 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                    if (oneonce & oneonce1)
                        {
                        // Scatters 10 to 29 coins, since RandomNext excludes its upper bound.
                        makemoney(RandomNext(10, 30));
                        oneonce1 = false;
                        }
                    }

                // The nuke's shrink timer runs only while killall is set.
                if (killall)
                    {
                    elapsed11 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    }
                else
                    {
                    elapsed11 = 0f;
                    }

                // The shotgun timer only counts while the shotgun is active, and it is cleared
                // when the mode ends.
                if (shotgunmode)
                    {
                    elapsed13 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    }

                // elapsed15 measures the 20 s double-points life, and elapsed17 measures the 15 s
                // before the badge starts to blink.
                if (doublepoints)
                    {
                    elapsed15 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    elapsed17 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    }

                // The badge blink timer only runs once doublepoints2 has been raised.
                if (doublepoints2)
                    {
                    elapsed16 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    }

                // After a hit, elapsed3 measures the grace period and elapsed5 the player blink.
                // Both stop once damage is enabled again.
                if (!dontdienigga)
                    {
                    elapsed3 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    elapsed5 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    }

                // Timers that run throughout play: walk frames, fire, the random drop waits,
                // pickup pulse, fire effects and dance floor.
                elapsed += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                elapsed2 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                elapsed4 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                elapsed8 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                elapsed9 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                elapsed10 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                elapsed12 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                elapsed14 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                elapsed18 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                elapsed19 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                // Every 200 ms the walk frame flips, and frames picks column 0 or 1 of the player
                // and enemy sheets.
                if (elapsed >= delay)
                    {
                    if (frames < 1)
                        {
                        frames++;
                        }
                    else
                        {
                        frames = 0;
                        }
                    elapsed = 0f;
                    }

                // Every delay2 ms (100 in play) controllfire reads the arrow keys and fires, so at
                // most ten volleys leave per second.
                if (elapsed2 >= delay2)
                    {
                    if (frames2 < 1)
                        {
                        frames2++;
                        }
                    else
                        {
                        frames2 = 0;
                        }
                    elapsed2 = 0f;

                    controllfire();
                    }

                // After delay3 ms (1000) of grace, enemy contact hurts again.
                if (elapsed3 >= delay3)
                    {
                    if (frames3 < 1)
                        {
                        frames3++;
                        }
                    else
                        {
                        frames3 = 0;
                        }
                    dontdienigga = true;
                    elapsed3 = 0f;
                    }

                if (elapsed4 >= delay4)
                    {
                    if (frames4 < 1)
                        {
                        frames4++;
                        }
                    else
                        {
                        frames4 = 0;
                        }
                    elapsed4 = 0f;
                    }

                // The tint flips every 100 ms, so the player blinks about five times during a 1000
                // ms grace period.
                if (elapsed5 >= delay5)
                    {
                    if (frames5 < 1)
                        {
                        frames5++;
                        }
                    else
                        {
                        frames5 = 0;
                        }

                    if (spritecolor == Color.Transparent)
                        {
                        spritecolor = Color.White;
                        }
                    else
                        {
                        spritecolor = Color.Transparent;
                        }
                    elapsed5 = 0f;
                    }

                // After delay6 (5000 ms) of empty field the next round starts. It spawns makex + 5
                // enemies, then clears makex so it can count this wave's kills. The round label
                // returns to black and oneonce1 is re-armed for the next coin drop.
                if (elapsed6 >= delay6)
                    {
                    if (frames6 < 1)
                        {
                        frames6++;
                        }
                    else
                        {
                        frames6 = 0;
                        }

                    round += 1;
                    makex += 5;
                    makedrunkies(makex);
                    makex = 0;
                    spaceblinkdir = 0;
                    elapsed6 = 0f;
                    oneonce1 = true;
                    }

                // Every 500 ms while the field is empty, the round label alternates between
                // transparent and red.
                if (elapsed7 >= delay7)
                    {
                    if (frames7 < 1)
                        {
                        frames7++;
                        }
                    else
                        {
                        frames7 = 0;
                        }

                    if (zombies.Any() == false)
                        {
                        if (spaceblinkdir == 1)
                            {
                            spaceblinkdir = 2;
                            }
                        else
                            {
                            spaceblinkdir = 1;
                            }
                        }
                    elapsed7 = 0f;
                    }

                // The health drop becomes ready and a new wait of one to five minutes is rolled.
                // The flag stays set until a kill uses it up.
                if (elapsed8 >= delay8)
                    {
                    if (frames8 < 1)
                        {
                        frames8++;
                        }
                    else
                        {
                        frames8 = 0;
                        }
                    elapsed8 = 0f;
                    powerupfullhealthready = true;
                    delay8 = RandomNext(60000, 300000);
                    }

                // Every 100 ms the pickup scale moves 0.05. Starting from 1 and shrinking, it
                // reaches 0.45 after 11 steps, turns, and grows until it passes 1 again.
                if (elapsed9 >= delay9)
                    {
                    if (frames9 < 1)
                        {
                        frames9++;
                        }
                    else
                        {
                        frames9 = 0;
                        }
                    elapsed9 = 0f;

                    if (scaledir == 1)
                        {
                        scale -= 0.05f;
                        }
                    else
                        {
                        scale += 0.05f;
                        }

                    if (scale > 1)
                        scaledir = 1;

                    if (scale < 0.5f)
                        scaledir = 0;
                    }

                // Same pattern as the health drop, for the nuke pickup.
                if (elapsed10 >= delay10)
                    {
                    if (frames10 < 1)
                        {
                        frames10++;
                        }
                    else
                        {
                        frames10 = 0;
                        }
                    elapsed10 = 0f;

                    powerupnukesready = true;
                    delay10 = RandomNext(60000, 300000);
                    }

                // Runs every 100 ms of nuke time. scale2 falls from 2 by 0.05 per step and drops
                // below 0.05 after about 40 steps, around 4 s. Then the nuke ends, the scale is
                // restored, and all blast effects are removed.
                if (elapsed11 >= delay11)
                    {
                    elapsed11 = 0f;
                    scale2 -= 0.05f;

                    if (scale2 < 0.05f)
                        {
                        killall = false;
                        elapsed11 = 0f;
                        scale2 = 2;

                        // Stepping i back after each RemoveAt keeps the index on the element that
                        // shifted down, so this loop empties the list.
                        for (int i = 0; i < nukeeffects.Count; i++)
                            {
                            nukeeffects.RemoveAt(i);
                            i--;
                            }
                        }
                    }

                // Same pattern, for the shotgun pickup.
                if (elapsed12 >= delay12)
                    {
                    if (frames12 < 1)
                        {
                        frames12++;
                        }
                    else
                        {
                        frames12 = 0;
                        }
                    elapsed12 = 0f;
                    powerupshotgunsready = true;
                    delay12 = RandomNext(60000, 300000);
                    }

                // The shotgun ends after 10 s of shotgun time. Power-up pickups only read this
                // flag, so a later pickup starts a fresh 10 s run.
                if (elapsed13 >= delay13)
                    {
                    if (frames13 < 1)
                        {
                        frames13++;
                        }
                    else
                        {
                        frames13 = 0;
                        }

                    shotgunmode = false;
                    elapsed13 = 0f;
                    }

                // Same pattern, for the double-points pickup.
                if (elapsed14 >= delay14)
                    {
                    if (frames14 < 1)
                        {
                        frames14++;
                        }
                    else
                        {
                        frames14 = 0;
                        }
                    elapsed14 = 0f;
                    powerupdoublepointsready = true;
                    delay14 = RandomNext(60000, 300000);
                    }

                // Double points end after delay15 ms. Clearing doublepoints2 as well stops the
                // badge blink.
                if (elapsed15 >= delay15)
                    {
                    if (frames15 < 1)
                        {
                        frames15++;
                        }
                    else
                        {
                        frames15 = 0;
                        }

                    doublepoints = false;
                    doublepoints2 = false;
                    elapsed15 = 0f;
                    }

                // Every 500 ms, once blinking has started, the badge alternates between visible
                // and hidden while double points last. Otherwise it is reset to White, so the next
                // run starts with a solid badge.
                if (elapsed16 >= delay16)
                    {
                    if (frames16 < 1)
                        {
                        frames16++;
                        }
                    else
                        {
                        frames16 = 0;
                        }

                    if (doublepoints)
                        {

                        if (spritecolor2 == Color.Transparent)
                            {
                            spritecolor2 = Color.White;
                            }
                        else
                            {
                            spritecolor2 = Color.Transparent;
                            }
                        }
                    else
                        {
                        spritecolor2 = Color.White;
                        }

                    elapsed16 = 0f;
                    }

                // Raising doublepoints2 starts the badge blink for the remaining seconds of the
                // double-points run.
                if (elapsed17 >= delay17)
                    {
                    if (frames17 < 1)
                        {
                        frames17++;
                        }
                    else
                        {
                        frames17 = 0;
                        }

                    doublepoints2 = true;
                    elapsed17 = 0f;
                    }

                // Every 50 ms each fire effect shrinks by 0.1 and is hidden once its scale drops
                // below zero, and hidden ones are swept out below.
                if (elapsed18 >= delay18)
                    {
                    if (frames18 < 1)
                        {
                        frames18++;
                        }
                    else
                        {
                        frames18 = 0;
                        }
                    foreach (FireEffect f in fireeffects)
                        {
                        f.scale -= 0.1f;
                        if (f.scale < 0.0f)
                            {
                            f.isVisible = false;
                            }
                        }

                    for (int i = 0; i < fireeffects.Count; i++)
                        {
                        if (!fireeffects[i].isVisible)
                            {
                            fireeffects.RemoveAt(i);
                            i--;
                            }
                        }

                    elapsed18 = 0f;
                    }

                // The dance floor shows eight frames of 100 ms each, repeating every 0.8 s.
                if (elapsed19 >= delay19)
                    {
                    if (frames19 < 7)
                        {
                        frames19++;
                        }
                    else
                        {
                        frames19 = 0;
                        }

                    elapsed19 = 0f;
                    }

                // Order matters. UpdateSprite moves the player and then the bullets,
                // UpdateDrunkies moves enemies, and checkhit resolves hits and pickups. checkhit
                // can switch to Dead, and the death branch further down then runs in this same
                // update.
                UpdateSprite();
                UpdateDrunkies();
                checkhit();

                // The player sheet holds two frames side by side, so each frame is half the
                // texture width and frames selects the column.
                sourceRect = new
            Rectangle(rightWalk.Width / 2 * (frames), 0, rightWalk.Width / 2, rightWalk.Height);

                if (veteran)
                    {
                    // One eighth of the dance-floor sheet per frame, with frames19 choosing the
                    // column.
                    sourceRect4 = new
               Rectangle(dancefloor.Width / 8 * (frames19), 0, dancefloor.Width / 8, dancefloor.Height);
                    }

                // A score of exactly 100000 opens level 2. Unlocks are checked only while playing
                // and last as long as the process runs.
                if (points >= 100000)
                    level2locked = false;
                if (points >= 500000)
                    level3locked = false;
                if (points >= 1000000)
                    level4locked = false;

                base.Update(gameTime);
                }  
            
            if (gameState == GameState.Menu)
                {
                // This reruns Initialize after toggling, which in turn reloads the menu content.
                // oldState holds last frame's keys, so one press toggles once.
                if (state.IsKeyDown(Keys.F) && oldState.IsKeyUp(Keys.F))
                    {
                    graphics.ToggleFullScreen();
                    Initialize();
                    base.Update(gameTime);
                    }

                // Up and Down move the arrow through five rows and wrap: Down on row 4 goes to row
                // 0, and Up on row 0 goes to row 4.
                if (!keydown)
                    {
                    if (state.IsKeyDown(Keys.Down))
                        {
                        pilposs += 1;
                        if (pilposs > 4)
                            pilposs = 0;

                        keydown = true;
                        }

                    if (state.IsKeyDown(Keys.Up))
                        {
                        pilposs -= 1;
                        if (pilposs < 0)
                            pilposs = 4;

                        keydown = true;
                        }
                    }

                // The latch opens only when both arrow keys are up.
                if (state.IsKeyUp(Keys.Down) & state.IsKeyUp(Keys.Up))
                    keydown = false;

                // Rows sit 100 px apart from y 275. The lock icons at y 375, 475 and 575 line up
                // with rows 1 to 3.
                if (pilposs == 0)
                    {
                    pilpos = new Vector2(150, 275);
                    }
                if (pilposs == 1)
                    {
                    pilpos = new Vector2(150, 375);
                    }
                if (pilposs == 2)
                    {
                    pilpos = new Vector2(150, 475);
                    }
                if (pilposs == 3)
                    {
                    pilpos = new Vector2(150, 575);
                    }
                if (pilposs == 4)
                    {
                    pilpos = new Vector2(150, 675);
                    }


                // Rows 0 to 3 start their level if it is unlocked, and row 4 toggles sound.
                // keydown3 makes a held Enter act once.
                if (state.IsKeyDown(Keys.Enter))
                    {
                    if (!keydown3)
                        {
                        if (pilposs == 0)
                            {
                            if (level1locked == false)
                                {
                                // Exactly one difficulty flag is set. The prolog fade flags are
                                // cleared so the intro begins dark.
                                recurit = true;
                                regular = false;
                                hardened = false;
                                veteran = false;
                                prologtransp = 0f;
                                drawloading = false;
                                drawloading2 = false;
                                gameState = GameState.Prolog;
                                makeblocks();

                                keydown3 = true;
                                // Runs LoadContent in Prolog state, where only the shared assets
                                // load. Draw loads the prolog image itself.
                                base.Initialize();
                                }
                            }
                        if (pilposs == 1)
                            {
                            if (level2locked == false)
                                {
                                recurit = false;
                                regular = true;
                                hardened = false;
                                veteran = false;
                                prologtransp = 0f;
                                drawloading = false;
                                drawloading2 = false;
                                gameState = GameState.Prolog;
                                makeblocks();

                                keydown3 = true;
                                base.Initialize();
                                }
                            }
                        if (pilposs == 2)
                            {
                            if (level3locked == false)
                                {
                                recurit = false;
                                regular = false;
                                hardened = true;
                                veteran = false;
                                prologtransp = 0f;
                                drawloading = false;
                                drawloading2 = false;
                                gameState = GameState.Prolog;
                                makeblocks();

                                keydown3 = true;
                                base.Initialize();
                                }
                            }
                        if (pilposs == 3)
                            {
                            if (level4locked == false)
                                {
                                recurit = false;
                                regular = false;
                                hardened = false;
                                veteran = true;
                                prologtransp = 0f;
                                drawloading = false;
                                drawloading2 = false;
                                gameState = GameState.Prolog;
                                makeblocks();

                                keydown3 = true;
                                base.Initialize();
                                }
                            }
                        // Flips the sound setting. The menu icon below follows it.
                        if (pilposs == 4)
                            {
                            if (issound)
                                {
                                issound = false;
                                keydown3 = true;
                                }
                            else
                                {
                                issound = true;
                                keydown3 = true;
                                }
                            }
                        }

                // The icon is reloaded while Enter is held, so it shows the value just chosen.
                if (issound)
                    {
                    sound = Content.Load<Texture2D>("sound");
                    }
                else
                    {
                    sound = Content.Load<Texture2D>("nosound");
                       }

                    }
             
                if (state.IsKeyUp(Keys.Enter))
                    keydown3 = false;

                oldState = state;
                }

            // The death screen keeps enemies wandering. Music stops, and every 3 s each enemy
            // takes a new heading toward a random point inside the field.
            if (gameState == GameState.Dead)
                {
                if (issound)
                    MediaPlayer.Stop();

                // Raised to 3000 only here. The Enter reset below sets it back to 1000 for the
                // next run.
                delay3 = 3000;
                elapsed3 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                elapsed += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                if (elapsed >= delay)
                    {

                    if (frames < 1)
                        {
                        frames++;
                        }
                    else
                        {
                        frames = 0;
                        }
                    elapsed = 0f;
                    }

                if (elapsed3 >= delay3)
                    {
                    if (frames3 < 1)
                        {
                        frames3++;
                        }
                    else
                        {
                        frames3 = 0;
                        }

                    foreach (Zombie z in zombies)
                        {
                        // The target point is x 100..1299 and y 100..699, measured from the
                        // enemy's centre. endwalk has unit length, so enemies wander at 1 px per
                        // update.
                        Angle = (float)Math.Atan2((RandomNext(100, 700) - (z.position.Y + z.texture.Height / 2)), (RandomNext(100, 1300) - (z.position.X + z.texture.Width / 4)));
                        XSpeed = (float)Math.Cos(Angle);
                        YSpeed = (float)Math.Sin(Angle);
                        z.endwalk = new Vector2(XSpeed * 1, YSpeed * 1);
                        }

                    elapsed3 = 0f;
                    }

                // Enter returns to the menu and resets everything a run changes.
                if (state.IsKeyDown(Keys.Enter))
                    {
                    if (!keydown3)
                        {
                        keydown3 = true;
                        gameState = GameState.Menu;

                        // Both branches remove the element, and i steps back after each removal,
                        // so each of these loops empties its list whatever isVisible holds.
                        for (int i = 0; i < zombies.Count; i++)
                            {
                            if (zombies[i].isVisible == false)
                                {
                                zombies.RemoveAt(i);

                                i--;
                                }
                            else
                                {
                                zombies.RemoveAt(i);

                                i--;
                                }
                            }

                        for (int i = 0; i < moneys.Count; i++)
                            {
                            if (moneys[i].isVisible == false)
                                {
                                moneys.RemoveAt(i);

                                i--;
                                }
                            else
                                {
                                moneys.RemoveAt(i);
                                i--;
                                }
                            }

                        for (int i = 0; i < deadbeers.Count; i++)
                            {
                            if (deadbeers[i].isVisible == false)
                                {
                                deadbeers.RemoveAt(i);
                                i--;
                                }
                            else
                                {
                                deadbeers.RemoveAt(i);
                                i--;
                                }
                            }

                        for (int i = 0; i < bullets.Count; i++)
                            {
                            if (bullets[i].isVisible == false)
                                {
                                bullets.RemoveAt(i);
                                i--;
                                }
                            else
                                {
                                bullets.RemoveAt(i);
                                i--;
                                }
                            }

                        for (int i = 0; i < blocks.Count; i++)
                            {
                            if (blocks[i].isVisible == false)
                                {
                                blocks.RemoveAt(i);
                                i--;
                                }
                            else
                                {
                                blocks.RemoveAt(i);
                                i--;
                                }
                            }

                        for (int i = 0; i < powerupfullhealths.Count; i++)
                            {
                            if (powerupfullhealths[i].isVisible == false)
                                {
                                powerupfullhealths.RemoveAt(i);
                                i--;
                                }
                            else
                                {
                                powerupfullhealths.RemoveAt(i);
                                i--;
                                }
                            }

                        for (int i = 0; i < nukeeffects.Count; i++)
                            {
                            if (nukeeffects[i].isVisible == false)
                                {
                                nukeeffects.RemoveAt(i);
                                i--;
                                }
                            else
                                {
                                nukeeffects.RemoveAt(i);
                                i--;
                                }
                            }

                        for (int i = 0; i < powerupnukes.Count; i++)
                            {
                            if (powerupnukes[i].isVisible == false)
                                {
                                powerupnukes.RemoveAt(i);
                                i--;
                                }
                            else
                                {
                                powerupnukes.RemoveAt(i);
                                i--;
                                }
                            }

                        for (int i = 0; i < powerupshotguns.Count; i++)
                            {
                            if (powerupshotguns[i].isVisible == false)
                                {
                                powerupshotguns.RemoveAt(i);
                                i--;
                                }
                            else
                                {
                                powerupshotguns.RemoveAt(i);
                                i--;
                                }
                            }

                        for (int i = 0; i < powerupdoublepoints.Count; i++)
                            {
                            if (powerupdoublepoints[i].isVisible == false)
                                {
                                powerupdoublepoints.RemoveAt(i);
                                i--;
                                }
                            else
                                {
                                powerupdoublepoints.RemoveAt(i);
                                i--;
                                }
                            }

                        // Health back to full, and the bar redrawn at 900 px.
                        pos = 900;
                        sourceRect2 = new Rectangle(0, 0, pos, hp.Height);
                        dontdienigga = true;
                        elapsed = 0;
                        elapsed2 = 0;
                        elapsed3 = 0;
                        elapsed4 = 0;
                        elapsed5 = 0;
                        elapsed6 = 0;
                        elapsed7 = 0;
                        elapsed8 = 0;
                        elapsed9 = 0;
                        elapsed10 = 0;
                        elapsed11 = 0;
                        elapsed12 = 0;
                        elapsed13 = 0;
                        elapsed14 = 0;
                        elapsed15 = 0;

                        // Every timer is set back to its starting value.
                        delay = 200;
                        delay2 = 300;
                        delay3 = 1000;
                        delay4 = 10000;
                        delay5 = 100;
                        delay6 = 5000;
                        delay7 = 500;
                        // The drop waits are rolled afresh, so each run has new drop times.
                        delay8 = RandomNext(60000, 300000);
                        delay9 = 100;
                        delay10 = RandomNext(60000, 300000);
                        delay11 = 100;
                        delay12 = RandomNext(60000, 300000);
                        delay13 = 10000;
                        delay14 = RandomNext(60000, 300000);
                        delay15 = 20000;
                        delay16 = 500;
                        delay17 = 15000;

                        frames = 0;
                        frames2 = 0;
                        frames3 = 0;
                        frames4 = 0;
                        frames5 = 0;
                        frames6 = 0;
                        frames7 = 0;
                        frames8 = 0;
                        frames9 = 0;
                        frames10 = 0;
                        frames12 = 0;
                        frames13 = 0;
                        frames14 = 0;
                        frames15 = 0;
                        frames16 = 0;
                        frames17 = 0;
                        // Score and wave counters return to their starting values. makex 1 gives
                        // the first cleared wave the same growth as a fresh start.
                        points = 0;
                        round = 1;
                        makex = 1;
                        spaceblinkdir = 0;

                        scale = 1;
                        scaledir = 1;
                        scale2 = 2;
                        Velocity = 2;

                        killall = false;
                        shotgunmode = false;

                        // The menu arrow returns to the first level row.
                        pilpos = new Vector2(150, 280);
                        pilposs = 0;
                        keydown = false;

                        doublepoints = false;
                        doublepoints2 = false;

                        oneonce = false;
                        oneonce1 = true;

                        prway = "right";

                        round = 1;

                        oldState = state;
                        // Start position and movement are cleared. LoadContent sets the position
                        // again for the chosen level.
                        spritePosition = new Vector2(500, 500);

                        m_dSpriteHorizSpeed = 0;
                        m_dSpriteVertSpeed = 0;

                        oldState = state;
                        killall = false;
                        shotgunmode = false;
                        doublepoints = false;
                        doublepoints2 = false;

                        // These prolog flags let the next intro fade in from dark.
                        drawloading = false;
                        drawloading2 = false;
                        drawloading3 = true;

                        // Reruns LoadContent in Menu state to reload the menu art.
                        base.Initialize();
                        }
                    }

                if (state.IsKeyUp(Keys.Enter))
                    keydown3 = false;

                // On the death screen the bar keeps the width that health had when the run ended.
                sourceRect2 = new Rectangle(0, 0, pos, hp.Height);

                // UpdateDrunkies moves enemies along endwalk here. UpdateBullets and checkhit act
                // only in Game state, so they leave the death screen alone.
                UpdateDrunkies();
                UpdateBullets();
                checkhit();

                oldState = state;
                base.Update(gameTime);
                }

            // Level intro. The image fades in by 0.04 per 100 ms until alpha passes 1, holds until
            // Enter, and fades out. Loading is then shown for delay3 ms before play starts.
            if (gameState == GameState.Prolog)
                {
                elapsed5 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                elapsed3 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                if (elapsed5 >= delay5)
                    {
                    if (frames5 < 1)
                        {
                        frames5++;
                        }
                    else
                        {
                        frames5 = 0;
                        }

                    if (drawloading)
                        {
                        prologtransp -= 0.04f;
                        }
                    else
                        {
                        // drawloading3 drops once alpha passes 1, so the image holds at full
                        // strength until Enter is pressed.
                        if (drawloading3)
                            prologtransp += 0.04f;
                        }
                    elapsed5 = 0f;
                    }

                if (prologtransp > 1)
                    drawloading3 = false;

                // Once alpha falls below -0.04 the fade-out is over and the Loading phase begins.
                // Before that, elapsed3 is held at zero, so the wait is counted from this point.
                if (prologtransp < -0.04f)
                    drawloading2 = true;

                if (drawloading2)
                    {
                    if (elapsed3 >= delay3)
                        {
                        if (frames3 < 1)
                            {
                            frames3++;
                            }
                        else
                            {
                            frames3 = 0;
                            }

                        // Play begins. Music starts if enabled, and keydown3 is set so an Enter
                        // still held cannot act on the next screen.
                        gameState = GameState.Game;
                        if (issound)
                            {
                            MediaPlayer.Play(song);
                            }
                        keydown3 = true;
                        elapsed3 = 0f;
                        // LoadContent's Game branch now builds the level for the chosen
                        // difficulty.
                        base.Initialize();
                        return;
                        }
                    }
                else
                    elapsed3 = 0f;

                // The menu left keydown3 set, so Enter only starts the fade-out after the press
                // that chose the level has been released.
                if (!keydown3)
                    {
                    if (state.IsKeyDown(Keys.Enter))
                        {
                        drawloading = true;
                        }
                    }
                if (state.IsKeyUp(Keys.Enter))
                    keydown3 = false;
                }
            }
 
        /// <summary>
        /// Fires one volley for the arrow keys held at this fire tick and turns the player sheet to
        /// face it. Two-key diagonals are tested first, so Left+Up fires one diagonal volley, not
        /// two single ones. Left beats Right and Up beats Down when opposites are held. A volley is
        /// one bullet along the direction, plus two at a slight spread in shotgun mode: (5,0) is
        /// flanked by (5,1) and (5,-1). The facing is saved in prway for UpdateSprite.
        /// </summary>
        private void controllfire()
            {
            bool left = false;
            bool right = false;
            bool down = false;
            bool up = false;
            // Cleared on every tick. UpdateSprite reads it until the next tick sets it again.
            shoottrue = false;

            KeyboardState state = Keyboard.GetState();

            if (state.IsKeyDown(Keys.Left))
                {
                left = true;
                shoottrue = true;
                }

            if (state.IsKeyDown(Keys.Right))
                {
                right = true;
                shoottrue = true;
                }

            if (state.IsKeyDown(Keys.Up))
                {
                up = true;
                shoottrue = true;
                }

            if (state.IsKeyDown(Keys.Down))
                {
                down = true;
                shoottrue = true;
                }

            // Diagonal bullets move (±5,±5), about 7.07 px per update, and straight ones 5 px. The
            // start points are offsets from the player's top-left, near the side being fired from.
            if (left & up)
                {
                if (shotgunmode)
                    {
                    Shoot(new Vector2(-5.0f, -4.0f), new Vector2(spritePosition.X + 20, spritePosition.Y + 20));
                    Shoot(new Vector2(-4.0f, -5.0f), new Vector2(spritePosition.X + 20, spritePosition.Y + 20));
                    }
                Shoot(new Vector2(-5.0f, -5.0f), new Vector2(spritePosition.X + 20, spritePosition.Y + 20));
                // Swapping rightWalk changes both the drawn sheet and every player collision
                // radius, because those are computed from its width and height.
                rightWalk = Content.Load<Texture2D>("sprite7");
                spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                prway = "leftup";
                elapsed2 = 0f;
                }
            else if (left & down)
                {
                if (shotgunmode)
                    {
                    Shoot(new Vector2(-5.0f, 4.0f), new Vector2(spritePosition.X + 20, spritePosition.Y + rightWalk.Height / 2));
                    Shoot(new Vector2(-4.0f, 5.0f), new Vector2(spritePosition.X + 20, spritePosition.Y + rightWalk.Height / 2));
                    }
                Shoot(new Vector2(-5.0f, 5.0f), new Vector2(spritePosition.X + 20, spritePosition.Y + rightWalk.Height / 2));
                rightWalk = Content.Load<Texture2D>("sprite6");
                spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                prway = "leftdown";
                elapsed2 = 0f;
                }
            else if (right & up)
                {
                if (shotgunmode)
                    {
                    Shoot(new Vector2(5.0f, -4.0f), new Vector2(spritePosition.X + rightWalk.Width / 2 - 32, spritePosition.Y + 20));
                    Shoot(new Vector2(4.0f, -5.0f), new Vector2(spritePosition.X + rightWalk.Width / 2 - 32, spritePosition.Y + 20));
                    }
                Shoot(new Vector2(5.0f, -5.0f), new Vector2(spritePosition.X + rightWalk.Width / 2 - 32, spritePosition.Y + 20));
                rightWalk = Content.Load<Texture2D>("sprite8");
                spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                prway = "rightup";
                elapsed2 = 0f;
                }
            else if (right && down)
                {
                if (shotgunmode)
                    {
                    Shoot(new Vector2(5.0f, 4.0f), new Vector2(spritePosition.X + rightWalk.Width / 2 - 32, spritePosition.Y + rightWalk.Height - 32));
                    Shoot(new Vector2(4.0f, 5.0f), new Vector2(spritePosition.X + rightWalk.Width / 2 - 32, spritePosition.Y + rightWalk.Height - 32));
                    }
                Shoot(new Vector2(5.0f, 5.0f), new Vector2(spritePosition.X + rightWalk.Width / 2 - 32, spritePosition.Y + rightWalk.Height - 32));
                rightWalk = Content.Load<Texture2D>("sprite5");
                spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                prway = "rightdown";
                elapsed2 = 0f;
                }
            else if (left)
                {
                if (shotgunmode)
                    {
                    Shoot(new Vector2(-5.0f, 1.0f), new Vector2(spritePosition.X, spritePosition.Y + 32));
                    Shoot(new Vector2(-5.0f, -1.0f), new Vector2(spritePosition.X, spritePosition.Y + 32));

                    }
                Shoot(new Vector2(-5.0f, 0.0f), new Vector2(spritePosition.X, spritePosition.Y + 32));
                rightWalk = Content.Load<Texture2D>("sprite3");
                spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                prway = "left";
                elapsed2 = 0f;
                }
            else if (right)
                {
                if (shotgunmode)
                    {
                    Shoot(new Vector2(5.0f, 1.0f), new Vector2(spritePosition.X + 64, spritePosition.Y + 32));
                    Shoot(new Vector2(5.0f, -1.0f), new Vector2(spritePosition.X + 64, spritePosition.Y + 32));
                    }
                Shoot(new Vector2(5.0f, 0.0f), new Vector2(spritePosition.X + 64, spritePosition.Y + 32));
                rightWalk = Content.Load<Texture2D>("sprite");
                spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                prway = "right";
                elapsed2 = 0f;
                }
            else if (up)
                {
                if (shotgunmode)
                    {
                    Shoot(new Vector2(1.0f, -5.0f), new Vector2(spritePosition.X + rightWalk.Width / 4, spritePosition.Y));
                    Shoot(new Vector2(-1.0f, -5.0f), new Vector2(spritePosition.X + rightWalk.Width / 4, spritePosition.Y));
                    }
                Shoot(new Vector2(0.0f, -5.0f), new Vector2(spritePosition.X + rightWalk.Width / 4, spritePosition.Y));
                rightWalk = Content.Load<Texture2D>("sprite4");
                spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                prway = "up";
                elapsed2 = 0f;
                }
            else if (down)
                {
                if (shotgunmode)
                    {
                    Shoot(new Vector2(1.0f, 5.0f), new Vector2(spritePosition.X + rightWalk.Width / 4, spritePosition.Y + rightWalk.Height / 2));
                    Shoot(new Vector2(-1.0f, 5.0f), new Vector2(spritePosition.X + rightWalk.Width / 4, spritePosition.Y + rightWalk.Height / 2));
                    }
                Shoot(new Vector2(0.0f, 5.0f), new Vector2(spritePosition.X + rightWalk.Width / 4, spritePosition.Y + rightWalk.Height / 2));
                rightWalk = Content.Load<Texture2D>("sprite2");
                spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                prway = "down";
                elapsed2 = 0f;
                }
            else
                {
                // No arrow key is held on this tick, so no volley is fired and bullets are only
                // stepped forward.
                oldState = state;
                UpdateBullets();
                }
            }

        /// <summary>
        /// Moves the player 3 px per axis per update from WASD, stopping at blocks and at the
        /// window edge, and picks the player sheet. While not shooting, the idle sheet for prway is
        /// loaded first, and a walking sheet replaces it if a movement key is held. Speeds are
        /// cleared at the end, so the player moves only on updates with a key down. Bullets are
        /// advanced last.
        /// </summary>
        private void UpdateSprite()
            {
            bool walkUp = false;
            bool walkDown = false;
            bool walkLeft = false;
            bool walkRight = false;
            bool diaganol = false;

            KeyboardState state = Keyboard.GetState();

            // Idle sheets only replace the sheet when no volley was fired on the last tick, so
            // shooting keeps its firing pose.
            if (!shoottrue)
                {
                if (prway == "left")
                    {
                    rightWalk = Content.Load<Texture2D>("spritestill3");
                    spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                    }
                if (prway == "right")
                    {
                    rightWalk = Content.Load<Texture2D>("spritestill");
                    spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                    }
                if (prway == "up")
                    {
                    rightWalk = Content.Load<Texture2D>("spritestill4");
                    spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                    }
                if (prway == "down")
                    {
                    rightWalk = Content.Load<Texture2D>("spritestill2");
                    spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                    }
                if (prway == "leftup")
                    {
                    rightWalk = Content.Load<Texture2D>("spritestill7");
                    spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                    }
                if (prway == "leftdown")
                    {
                    rightWalk = Content.Load<Texture2D>("spritestill6");
                    spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                    }
                if (prway == "rightup")
                    {
                    rightWalk = Content.Load<Texture2D>("spritestill8");
                    spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                    }
                if (prway == "rightdown")
                    {
                    rightWalk = Content.Load<Texture2D>("spritestill5");
                    spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                    }

                }

            if (state.IsKeyDown(Keys.A))
                {
                walkLeft = true;
                }
            if (state.IsKeyDown(Keys.D))
                {
                walkRight = true;
                }
            if (state.IsKeyDown(Keys.W))
                {
                walkUp = true;
                }
            if (state.IsKeyDown(Keys.S))
                {
                walkDown = true;
                }

            // The diaganol flag lets only the first matching branch apply. The order is the four
            // diagonals, then left, right, up, down. So A with D moves left, and W with S moves
            // up.
            if (!diaganol)
                if (walkLeft && walkUp)
                    {
                    m_dSpriteHorizSpeed = -3;
                    m_dSpriteVertSpeed = -3;
                    if (!shoottrue)
                        {
                        rightWalk = Content.Load<Texture2D>("sprite7");
                        spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                        prway = "leftup";
                        }
                    diaganol = true;
                    }
            if (!diaganol)
                if (walkLeft && walkDown)
                    {
                    m_dSpriteHorizSpeed = -3;
                    m_dSpriteVertSpeed = 3;
                    if (!shoottrue)
                        {
                        rightWalk = Content.Load<Texture2D>("sprite6");
                        spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                        prway = "leftdown";
                        }
                    diaganol = true;
                    }
            if (!diaganol)
                if (walkRight && walkUp)
                    {
                    m_dSpriteHorizSpeed = 3;
                    m_dSpriteVertSpeed = -3;
                    if (!shoottrue)
                        {
                        rightWalk = Content.Load<Texture2D>("sprite8");
                        spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                        prway = "rightup";
                        }
                    diaganol = true;
                    }
            if (!diaganol)
                if (walkRight && walkDown)
                    {
                    m_dSpriteHorizSpeed = 3;
                    m_dSpriteVertSpeed = 3;
                    if (!shoottrue)
                        {
                        rightWalk = Content.Load<Texture2D>("sprite5");
                        spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                        prway = "rightdown";
                        }
                    diaganol = true;
                    }
            if (!diaganol)
                if (walkLeft)
                    {
                    m_dSpriteHorizSpeed = -3;

                    if (!shoottrue)
                        {
                        rightWalk = Content.Load<Texture2D>("sprite3");
                        spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                        prway = "left";
                        }
                    diaganol = true;
                    }
            if (!diaganol)
                if (walkRight)
                    {
                    m_dSpriteHorizSpeed = 3;

                    if (!shoottrue)
                        {
                        rightWalk = Content.Load<Texture2D>("sprite");
                        spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                        prway = "right";
                        }
                    diaganol = true;
                    }
            if (!diaganol)
                if (walkUp)
                    {
                    m_dSpriteVertSpeed = -3;

                    if (!shoottrue)
                        {
                        rightWalk = Content.Load<Texture2D>("sprite4");
                        spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                        prway = "up";
                        }
                    diaganol = true;
                    }
            if (!diaganol)
                if (walkDown)
                    {
                    m_dSpriteVertSpeed = 3;

                    if (!shoottrue)
                        {
                        rightWalk = Content.Load<Texture2D>("sprite2");
                        spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
                        prway = "down";
                        }
                    diaganol = true;
                    }


            // Block contact is tested from the middle of the player's frame to the block's
            // reference point (x + width/10, y + height/2) with radius width/5. Inside that
            // radius, the move is cancelled only if it brings the player more than 2 px closer.
            foreach (Blocks b in blocks)
                {
                XSpeed = ((spritePosition.X + rightWalk.Width / 4) - (b.position.X + b.texture.Width / 10));
                YSpeed = ((spritePosition.Y + rightWalk.Height / 2) - (b.position.Y + b.texture.Height / 2));
                distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);

                if (distance < b.texture.Width / 5)
                    {
                    XSpeed = ((spritePosition.X + m_dSpriteHorizSpeed) + (rightWalk.Width / 4) - (b.position.X + b.texture.Width / 10));
                    YSpeed = ((spritePosition.Y + m_dSpriteVertSpeed) + (rightWalk.Height / 2) - (b.position.Y + b.texture.Height / 2));
                    double distance2 = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);
                    // Example: at a distance of 40, a move to 36 is below 38 and is cancelled.
                    // Sliding sideways barely changes the distance and is allowed, and backing
                    // away is always allowed.
                    if (distance2 >= distance - 2)
                        {
                        }
                    else
                        {
                        if (distance < b.texture.Width / 5)
                            {
                            m_dSpriteHorizSpeed = 0;
                            m_dSpriteVertSpeed = 0;
                            }
                        }
                    }
                }

            spritePosition.X += m_dSpriteHorizSpeed;
            spritePosition.Y += m_dSpriteVertSpeed;

            // The top-left corner is kept between 0 and the window size minus a quarter of the
            // sheet width and half its height.
            int MaxX = Window.ClientBounds.Width - rightWalk.Width / 4;
            int MinX = 0;
            int MaxY = Window.ClientBounds.Height - rightWalk.Height / 2;
            int MinY = 0;


            if (spritePosition.X > MaxX)
                {
                // The sign flip has no lasting effect because both speeds are set to zero a few
                // steps later. The clamp to the edge is what stops the player.
                m_dSpriteHorizSpeed *= -1;
                spritePosition.X = MaxX;
                }
            else if (spritePosition.X < MinX)
                {
                m_dSpriteHorizSpeed *= -1;
                spritePosition.X = MinX;
                }
            if (spritePosition.Y > MaxY)
                {
                m_dSpriteVertSpeed *= -1;
                spritePosition.Y = MaxY;
                }
            else if (spritePosition.Y < MinY)
                {
                m_dSpriteVertSpeed *= -1;
                spritePosition.Y = MinY;
                }

            oldState = state;
            m_dSpriteHorizSpeed = 0;
            m_dSpriteVertSpeed = 0;
            // Bullets move once per update from here, and also on fire ticks with no arrow key
            // held.
            UpdateBullets();

            }

        /// <summary>
        /// Moves each bullet by its velocity and hides it once it is farther than the window width
        /// (1366 px) from the player. A bullet within width/10 of a block's reference point is
        /// spent, leaves a fire effect, and wears the block down. Hidden blocks and bullets are
        /// then swept out. Works only in Game state.
        /// </summary>
        public void UpdateBullets()
            {
            if (gameState == GameState.Game)
                {
                foreach (Bullets b in bullets)
                    {
                    b.position += b.velocity;
                    if (Vector2.Distance(b.position, spritePosition) > Window.ClientBounds.Width)
                        b.isVisible = false;

                    foreach (Blocks bk in blocks)
                        {
                        XSpeed = (b.position.X - (bk.position.X + bk.texture.Width / 10));
                        YSpeed = (b.position.Y - (bk.position.Y + bk.texture.Height / 2));
                        distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);

                        // Blocks catch bullets at width/10, half the radius used for player and
                        // enemy contact, so shots can pass closer to a block than bodies can.
                        if (distance < bk.texture.Width / 10)
                            {
                            FireEffect fireeffect = new FireEffect(Content.Load<Texture2D>("fireeffect"));
                            fireeffect.position = new Vector2(bk.position.X + RandomNext(0, bk.texture.Width / 4), bk.position.Y + RandomNext(0, bk.texture.Height / 2));
                            fireeffect.rotation = RandomNext(0, 360);
                            fireeffect.isVisible = true;
                            fireeffects.Add(fireeffect);

                            b.isVisible = false;

                            // Each hit multiplies visability by 0.95. Starting from 1.0 the damage
                            // frame advances at hits 3, 5, 7 and 10 (below 0.9, 0.8, 0.7 and 0.6),
                            // and hit 14 drops it below 0.5 and destroys the block.
                            // sourceRectblock steps by 50 and is capped by each test, so every
                            // threshold adds at most one step.
                            bk.visability *= 0.95f;
                            if (bk.visability < 0.9f)
                                {
                                if (bk.sourceRectblock < 50)
                                    bk.sourceRectblock += 50;
                                }
                            if (bk.visability < 0.8f)
                                {
                                if (bk.sourceRectblock < 100)
                                    bk.sourceRectblock += 50;
                                }
                            if (bk.visability < 0.7f)
                                {
                                if (bk.sourceRectblock < 150)
                                    bk.sourceRectblock += 50;
                                }
                            if (bk.visability < 0.6f)
                                {
                                if (bk.sourceRectblock < 200)
                                    bk.sourceRectblock += 50;
                                }

                            // Destroying a block scores 10 × pointtimes, doubled during double
                            // points. Example: veteran with double points gives 10 × 2 × 4 = 80.
                            if (bk.visability < 0.5f)
                                {
                                if (doublepoints)
                                    {
                                    int korb = (10) * 2;
                                    points += (korb) * pointtimes;
                                    }
                                else
                                    {
                                    points += (10) * pointtimes;
                                    }
                                bk.isVisible = false;
                                }
                            }
                        }
                    }

                // Index sweep. Stepping i back after RemoveAt keeps the element that shifted into
                // slot i from being skipped.
                for (int i = 0; i < blocks.Count; i++)
                    {
                    if (!blocks[i].isVisible)
                        {
                        blocks.RemoveAt(i);
                        i--;
                        }
                    }

                for (int i = 0; i < bullets.Count; i++)
                    {

                    if (!bullets[i].isVisible)
                        {
                        bullets.RemoveAt(i);
                        i--;
                        }
                    }
                }
            }

        /// <summary>
        /// Moves enemies and lets them wear down blocks. On the death screen they walk along
        /// endwalk. In play, hunting enemies head for the player and dead ones for their gohome
        /// point, and those that reach it are removed. An enemy within width/5 of a block backs off
        /// and erodes the block slightly on every update it stays there.
        /// </summary>
        public void UpdateDrunkies()
            {
            if (gameState == GameState.Dead)
                {
                int works = 0;
                foreach (Zombie z in zombies)
                    {
                    foreach (Blocks b in blocks)
                        {
                        XSpeed = (z.position.X - (b.position.X + b.texture.Width / 10));
                        YSpeed = (z.position.Y - (b.position.Y + b.texture.Height / 2));
                        distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);
                        if (distance < b.texture.Width / 5)
                            {
                            // Backing off by endwalk, instead of advancing, keeps the enemy
                            // pushing at the block edge.
                            z.position -= z.endwalk;

                            // Contact erosion is slower than a bullet hit: 0.995 per update.
                            // Starting from 1.0 the block falls below 0.5 after about 139 updates,
                            // a little over 2 s at XNA's default 60 updates per second.
                            b.visability *= 0.995f;
                            if (b.visability < 0.9f)
                                {
                                if (b.sourceRectblock < 50)
                                    b.sourceRectblock += 50;
                                }
                            if (b.visability < 0.8f)
                                {
                                if (b.sourceRectblock < 100)
                                    b.sourceRectblock += 50;
                                }
                            if (b.visability < 0.7f)
                                {
                                if (b.sourceRectblock < 150)
                                    b.sourceRectblock += 50;
                                }
                            if (b.visability < 0.6f)
                                {
                                if (b.sourceRectblock < 200)
                                    b.sourceRectblock += 50;
                                }

                            if (b.visability < 0.5f)
                                {
                                b.isVisible = false;
                                }
                            works = 1;
                            }
                        }
                    // Blocks destroyed by this enemy are swept before the next enemy is checked.
                    for (int i = 0; i < blocks.Count; i++)
                        {
                        if (!blocks[i].isVisible)
                            {
                            blocks.RemoveAt(i);
                            i--;
                            }
                        }

                    // An enemy moves forward only if it touched no block this update.
                    if (works == 0)
                        {
                        z.position += z.endwalk;
                        }
                    works = 0;
                    }
                }

            if (gameState == GameState.Game)
                {
                int works = 0;
                foreach (Zombie z in zombies)
                    {
                    foreach (Blocks b in blocks)
                        {
                        Vector2 target2;

                        XSpeed = (z.position.X - (b.position.X + b.texture.Width / 10));
                        YSpeed = (z.position.Y - (b.position.Y + b.texture.Height / 2));
                        distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);
                        if (distance < b.texture.Width / 5)
                            {
                            // The enemy steps back half a Velocity step from its target. Next
                            // update it is out of range and steps forward again, so it hovers at
                            // the block edge and keeps eroding it.
                            Angle = (float)Math.Atan2((z.target.Y + rightWalk.Height) - (z.position.Y + z.texture.Height / 2), ((z.target.X + rightWalk.Width / 2) - (z.position.X + z.texture.Width / 4)));
                            XSpeed = (float)Math.Cos(Angle);
                            YSpeed = (float)Math.Sin(Angle);
                            z.position -= new Vector2(XSpeed * (Velocity / 2), YSpeed * (Velocity / 2));

                            b.visability *= 0.995f;
                            if (b.visability < 0.9f)
                                {
                                if (b.sourceRectblock < 50)
                                    b.sourceRectblock += 50;
                                }
                            if (b.visability < 0.8f)
                                {
                                if (b.sourceRectblock < 100)
                                    b.sourceRectblock += 50;
                                }
                            if (b.visability < 0.7f)
                                {
                                if (b.sourceRectblock < 150)
                                    b.sourceRectblock += 50;
                                }
                            if (b.visability < 0.6f)
                                {
                                if (b.sourceRectblock < 200)
                                    b.sourceRectblock += 50;
                                }

                            if (b.visability < 0.5f)
                                {
                                b.isVisible = false;
                                }

                            works = 1;
                            }
                        }
                    for (int i = 0; i < blocks.Count; i++)
                        {
                        if (!blocks[i].isVisible)
                            {
                            blocks.RemoveAt(i);
                            i--;
                            }
                        }

                    if (works == 0)
                        {
                        Vector2 target2;

                        // Dead enemies keep walking, but toward gohome, 100 px beyond where they
                        // spawned. Hunting enemies retarget the player's current position on every
                        // update.
                        if (z.isVisible == false)
                            {
                            target2 = z.gohome;
                            z.target = z.gohome;
                            z.gohometrue = true;
                            }
                        else
                            {
                            target2 = spritePosition;
                            z.target = spritePosition;
                            }

                        // The heading is recomputed every update, so enemies follow the player as
                        // it moves. At Velocity 2 each step is 2 px along it.
                        Angle = (float)Math.Atan2((z.target.Y + rightWalk.Height) - (z.position.Y + z.texture.Height / 2), ((z.target.X + rightWalk.Width / 2) - (z.position.X + z.texture.Width / 4)));
                        XSpeed = (float)Math.Cos(Angle);
                        YSpeed = (float)Math.Sin(Angle);
                        z.position += new Vector2(XSpeed * (Velocity), YSpeed * (Velocity));
                        }

                    works = 0;
                    }

                // A returning enemy is removed once it comes within one texture width of gohome.
                // For a top spawn at (x, -100), gohome is (x, -200).
                for (int i = 0; i < zombies.Count; i++)
                    {
                    if (zombies[i].gohometrue == true)
                        {
                        XSpeed = (zombies[i].gohome.X - (zombies[i].position.X + zombies[i].texture.Width / 4));
                        YSpeed = (zombies[i].gohome.Y - (zombies[i].position.Y + zombies[i].texture.Height / 2));
                        distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);
                        if (distance < zombies[i].texture.Width)
                            {
                            zombies.RemoveAt(i);
                            i--;
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Resolves every collision of play in one pass. Bullets hit enemies, enemies hurt the
        /// player, the player collects pickups and coins, and an active nuke clears the field. It
        /// can switch to Dead and return early. Works only in Game state.
        /// </summary>
        public void checkhit()
            {
            if (gameState == GameState.Game)
                {
                foreach (Zombie z in zombies)
                    {
                    foreach (Bullets b in bullets)
                        {
                        XSpeed = (b.position.X - z.position.X);
                        YSpeed = (b.position.Y - z.position.Y);
                        distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);

                        // The hit radius is half the enemy texture height around z.position, which
                        // Draw uses as the sprite's pivot.
                        if (distance < z.texture.Height / 2)
                            {
                            if (b.isVisible == true)
                                {
                                // Enemies already walking home can no longer be hit, so a bullet
                                // passes through them.
                                if (z.gohometrue == false)
                                    {
                                    FireEffect fireeffect = new FireEffect(Content.Load<Texture2D>("fireeffect"));
                                    fireeffect.position = new Vector2(z.position.X + RandomNext(0, z.texture.Width / 4), z.position.Y + RandomNext(0, z.texture.Height / 2));
                                    fireeffect.rotation = RandomNext(0, 360);
                                    fireeffect.isVisible = true;
                                    fireeffects.Add(fireeffect);

                                    // zombiehp is fractional and death needs a value below zero.
                                    // Recruit round 1 starts at 1.1, falls to 0.1 after one hit
                                    // and to -0.9 after two, so it takes two hits. Veteran round 1
                                    // (4.4) takes five.
                                    z.zombiehp--;

                                    b.isVisible = false;

                                    if (z.zombiehp < 0)
                                        {

                                        if (powerupfullhealthready)
                                            {
                                            // A drop happens only if the enemy dies more than 10
                                            // px inside the 1366 by 768 field. Otherwise the flag
                                            // stays set for a later kill.
                                            if (z.position.X > 10 & z.position.X < xbound - 10 & z.position.Y > 10 & z.position.Y < ybound - 10)
                                                {
                                                makepowerupfullhp(z.position);
                                                powerupfullhealthready = false;

                                                }
                                            }

                                        if (powerupnukesready)
                                            {
                                            if (z.position.X > 10 & z.position.X < xbound - 10 & z.position.Y > 10 & z.position.Y < ybound - 10)
                                                {
                                                makepowerupnuke(z.position);
                                                powerupnukesready = false;

                                                }
                                            }

                                        if (powerupshotgunsready)
                                            {
                                            if (z.position.X > 10 & z.position.X < xbound - 10 & z.position.Y > 10 & z.position.Y < ybound - 10)
                                                {
                                                makepowerupshotgun(z.position);
                                                powerupshotgunsready = false;
                                                }
                                            }

                                        if (powerupdoublepointsready)
                                            {
                                            if (z.position.X > 10 & z.position.X < xbound - 10 & z.position.Y > 10 & z.position.Y < ybound - 10)
                                                {
                                                makepowerupdoublepoints(z.position);
                                                powerupdoublepointsready = false;
                                                }
                                            }

                                        // The killing bullet is made visible again, so it keeps
                                        // flying past the dead enemy.
                                        b.isVisible = true;
                                        z.isVisible = false;
                                        // texturenum keeps the enemy's original variant when its
                                        // sprite is swapped.
                                        z.texture = Content.Load<Texture2D>("zombie" + z.texturenum + "normal");
                                        DeadBeer db = new DeadBeer(Content.Load<Texture2D>("beer"));
                                        db.position = z.position;
                                        db.rotation = RandomNext(0, 360);
                                        db.isVisible = true;
                                        deadbeers.Add(db);
                                        // A kill scores 1000 × pointtimes, doubled during double
                                        // points. Example: hardened with double points gives 1000
                                        // × 2 × 3 = 6000.
                                        if (doublepoints)
                                            {
                                            int korb = (1000) * 2;
                                            points += (korb) * pointtimes;
                                            }
                                        else
                                            {
                                            points += (1000) * pointtimes;
                                            }
                                        makex++;
                                        }
                                    }
                                }
                            }
                        }
                    }

                // Contact is measured from the enemy's point to the middle of the player's frame,
                // with radius a quarter of the player sheet width. Returning enemies do no harm.
                foreach (Zombie z in zombies)
                    {
                    XSpeed = (z.position.X - (spritePosition.X + rightWalk.Width / 4));
                    YSpeed = (z.position.Y - (spritePosition.Y + rightWalk.Height / 2));
                    distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);

                    if (dontdienigga)
                        {
                        if (distance < (rightWalk.Width / 4))
                            {
                            if (z.gohometrue == false)
                                {
                                // Health drops by 300 from 900, so a run ends on the third hit:
                                // 600, then 300, then exactly 0. Full health always restores 900,
                                // so the equality test is reached.
                                pos -= 300;

                                if (pos == 0)
                                    {
                                    // Each enemy gets a wandering heading at Velocity speed for
                                    // the death screen. The early return skips pickups for this
                                    // update.
                                    foreach (Zombie zs in zombies)
                                        {
                                        Angle = (float)Math.Atan2((RandomNext(100, 700) - (zs.position.Y + zs.texture.Height / 2)), (RandomNext(100, 1300) - (zs.position.X + zs.texture.Width / 4)));
                                        XSpeed = (float)Math.Cos(Angle);
                                        YSpeed = (float)Math.Sin(Angle);
                                        zs.endwalk = new Vector2(XSpeed * Velocity, YSpeed * Velocity);
                                        }
                                    gameState = GameState.Dead;
                                    return;
                                    }
                                else
                                    {
                                    sourceRect2 = new Rectangle(0, 0, pos, hp.Height);
                                    }
                                // Clearing the flag starts the grace period counted by elapsed3.
                                dontdienigga = false;
                                }
                            }
                        }
                    }

                // The pickup radius is a quarter of the player sheet width, measured from the
                // middle of the player's frame to the pickup position.
                foreach (PowerupFullHealth phf in powerupfullhealths)
                    {
                    XSpeed = (spritePosition.X + (rightWalk.Width / 4)) - phf.position.X;
                    YSpeed = (spritePosition.Y + (rightWalk.Height / 2)) - phf.position.Y;
                    distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);

                    if (distance < (rightWalk.Width / 4))
                        {
                        phf.isVisible = false;
                        pos = 900;
                        sourceRect2 = new Rectangle(0, 0, pos, hp.Height);
                        }
                    }

                for (int i = 0; i < powerupfullhealths.Count; i++)
                    {
                    if (!powerupfullhealths[i].isVisible)
                        {
                        powerupfullhealths.RemoveAt(i);
                        i--;
                        }
                    }

                // A nuke pickup gives 400 × pointtimes (doubled during double points) and starts
                // the nuke.
                foreach (PowerUpNuke pn in powerupnukes)
                    {
                    XSpeed = (spritePosition.X + (rightWalk.Width / 4)) - pn.position.X;
                    YSpeed = (spritePosition.Y + (rightWalk.Height / 2)) - pn.position.Y;
                    distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);

                    if (distance < (rightWalk.Width / 4))
                        {
                        pn.isVisible = false;
                        if (doublepoints)
                            {
                            int korb = (400) * 2;
                            points += (korb) * pointtimes;
                            }
                        else
                            {
                            points += (400) * pointtimes;
                            }
                        killall = true;
                        }
                    }

                // While the nuke lasts, every enemy still hunting is turned around with a blast
                // effect on it. This happens on each update, not only at pickup. These kills add
                // to makex but give no points, beers or drops.
                if (killall)
                    {
                    foreach (Zombie z in zombies)
                        {
                        if (z.gohometrue == false)
                            {
                            Nukeeffect ne = new Nukeeffect(Content.Load<Texture2D>("nukeboom"));
                            ne.position = z.position;
                            ne.isVisible = true;
                            z.isVisible = false;
                            z.texture = Content.Load<Texture2D>("zombie" + z.texturenum + "normal");
                            z.gohometrue = true;
                            nukeeffects.Add(ne);
                            makex++;
                            }
                        }
                    }
                for (int i = 0; i < powerupnukes.Count; i++)
                    {
                    if (!powerupnukes[i].isVisible)
                        {
                        powerupnukes.RemoveAt(i);
                        i--;
                        }
                    }

                // Touching a shotgun pickup turns the mode on.
                foreach (PowerUpShotgun ps in powerupshotguns)
                    {
                    XSpeed = (spritePosition.X + (rightWalk.Width / 4)) - ps.position.X;
                    YSpeed = (spritePosition.Y + (rightWalk.Height / 2)) - ps.position.Y;
                    distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);

                    if (distance < (rightWalk.Width / 4))
                        {
                        ps.isVisible = false;
                        shotgunmode = true;
                        }
                    }

                // While the mode is on, every shotgun pickup is removed, including ones not yet
                // touched.
                if (shotgunmode == true)
                    {
                    for (int i = 0; i < powerupshotguns.Count; i++)
                        {
                        powerupshotguns.RemoveAt(i);
                        i--;
                        }
                    }

                // Touching a coin only marks it as collected. Scoring happens when it reaches the
                // corner.
                foreach (Money m in moneys)
                    {
                    XSpeed = (spritePosition.X + (rightWalk.Width / 4)) - m.position.X;
                    YSpeed = (spritePosition.Y + (rightWalk.Height / 2)) - m.position.Y;
                    distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);

                    if (distance < (rightWalk.Width / 4))
                        {
                        if (m.isVisible == true)
                            {
                            m.isVisible = false;
                            }

                        }
                    }

                // Collected coins fly toward the top-left corner. The heading is recomputed on
                // every update and the speed grows by 0.5 per update. Once both coordinates are
                // below 10, the coin's worth × pointtimes (doubled during double points) is added
                // and the coin is marked for removal.
                foreach (Money m in moneys)
                    {
                    if (m.isVisible == false)
                        {
                        Angle = (float)Math.Atan2(0 - m.position.Y, 0 - m.position.X);
                        XSpeed = (float)Math.Cos(Angle);
                        YSpeed = (float)Math.Sin(Angle);
                        m.speed += 0.5f;
                        m.position += new Vector2(XSpeed * m.speed, YSpeed * m.speed);

                        if (m.position.X < 10 & m.position.Y < 10)
                            {
                            m.move = 1;
                            if (doublepoints)
                                {
                                int korb = (m.worth) * 2;
                                points += (korb) * pointtimes;
                                }
                            else
                                {
                                points += (m.worth) * pointtimes;
                                }
                            }

                        }
                    }

                // Coins are removed by their move mark, since isVisible already means collected.
                for (int i = 0; i < moneys.Count; i++)
                    {
                    if (moneys[i].move == 1)
                        {
                        moneys.RemoveAt(i);
                        i--;
                        }
                    }

                // Double points use half the pickup texture height as radius, instead of the
                // player-based radius of the other pickups.
                foreach (PowerUpDoublePoints dp in powerupdoublepoints)
                    {
                    XSpeed = (spritePosition.X + (rightWalk.Width / 4)) - dp.position.X;
                    YSpeed = (spritePosition.Y + (rightWalk.Height / 2)) - dp.position.Y;
                    distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);

                    if (distance < (dp.texture.Height / 2))
                        {
                        dp.isVisible = false;
                        doublepoints = true;
                        }
                    }

                for (int i = 0; i < powerupdoublepoints.Count; i++)
                    {
                    if (!powerupdoublepoints[i].isVisible)
                        {
                        powerupdoublepoints.RemoveAt(i);
                        i--;
                        }
                    }
                }
            }
        /// <summary>
        /// Returns an integer from min up to max - 1. Four cryptographic random bytes are read as
        /// an unsigned value and reduced modulo the span. Example: RandomNext(1, 5) yields 1, 2, 3
        /// or 4. Throws when min is greater than max.
        /// </summary>
        private static int RandomNext(int min, int max)
            {
            if (min > max)
                throw new ArgumentOutOfRangeException("min");

            byte[] buffer = new byte[4];
            _rand.GetBytes(buffer);
            uint result = BitConverter.ToUInt32(buffer, 0);

            int dif = max - min;
            return (int)((result % dif) + min);
            }

        /// <summary>
        /// Lays out the block walls for the selected difficulty. Blocks sit 50 px apart in straight
        /// runs, and each picks a texture from blocks1 to blocks3 at random (Next(1, 4) gives 1 to
        /// 3). Works only in Game state.
        /// </summary>
        public void makeblocks()
            {
            if (gameState == GameState.Game)
                {
                if (recurit)
                    {
                    Random random1 = new System.Random();
                    int s = 0;
                    int j = 0;

                    // Recruit: a column at x 600 from y 0 to 250, and a row at y 290 covering x 0
                    // to 100 and 300 to 600 with a gap between. A second row at y 400 runs from x
                    // 765 to 1315.
                    for (int i = 0; i < 6; i++)
                        {
                        int value = random1.Next(1, 4);
                        Blocks b = new Blocks(Content.Load<Texture2D>("blocks" + value));
                        b.position = new Vector2(600, s);
                        b.isVisible = true;
                        b.sourceRectblock = 0;
                        blocks.Add(b);
                        s += 50;
                        j++;
                        }

                    s = 0;
                    j = 0;

                    for (int i = 0; i < 3; i++)
                        {
                        int value = random1.Next(1, 4);
                        Blocks b = new Blocks(Content.Load<Texture2D>("blocks" + value));
                        b.position = new Vector2(s, 290);
                        b.isVisible = true;
                        b.sourceRectblock = 0;
                        blocks.Add(b);
                        s += 50;
                        j++;
                        }

                    s = 300;
                    j = 0;

                    for (int i = 0; i < 7; i++)
                        {
                        int value = random1.Next(1, 4);
                        Blocks b = new Blocks(Content.Load<Texture2D>("blocks" + value));
                        b.position = new Vector2(s, 290);
                        b.isVisible = true;
                        b.sourceRectblock = 0;
                        blocks.Add(b);
                        s += 50;
                        j++;
                        }

                    s = 765;
                    j = 0;

                    for (int i = 0; i < 12; i++)
                        {
                        int value = random1.Next(1, 4);
                        Blocks b = new Blocks(Content.Load<Texture2D>("blocks" + value));
                        b.position = new Vector2(s, 400);
                        b.isVisible = true;
                        b.sourceRectblock = 0;
                        blocks.Add(b);
                        s += 50;
                        j++;
                        }
                    }

                // Regular: rows at y 88 and y 638 from x 0 to 300, joined by a column at x 350
                // with an opening in the middle.
                if (regular)
                    {
                    Random random1 = new System.Random();
                    int s = 0;
                    int j = 0;

                    for (int i = 0; i < 7; i++)
                        {
                        int value = random1.Next(1, 4);
                        Blocks b = new Blocks(Content.Load<Texture2D>("blocks" + value));
                        b.position = new Vector2(s, 88);
                        b.isVisible = true;
                        b.sourceRectblock = 0;
                        blocks.Add(b);
                        s += 50;
                        j++;
                        }

                    s = 88;
                    j = 0;

                    for (int i = 0; i < 5; i++)
                        {
                        int value = random1.Next(1, 4);
                        Blocks b = new Blocks(Content.Load<Texture2D>("blocks" + value));
                        b.position = new Vector2(350, s);
                        b.isVisible = true;
                        b.sourceRectblock = 0;
                        blocks.Add(b);
                        s += 50;
                        j++;
                        }

                    // The first column ends with s at 338, so this jump starts the second part at
                    // 438. Slots 338 and 388 are left open.
                    s += 100;
                    j = 0;

                    for (int i = 0; i < 5; i++)
                        {
                        int value = random1.Next(1, 4);
                        Blocks b = new Blocks(Content.Load<Texture2D>("blocks" + value));
                        b.position = new Vector2(350, s);
                        b.isVisible = true;
                        b.sourceRectblock = 0;
                        blocks.Add(b);
                        s += 50;
                        j++;
                        }

                    s = 0;
                    j = 0;

                    for (int i = 0; i < 7; i++)
                        {
                        int value = random1.Next(1, 4);
                        Blocks b = new Blocks(Content.Load<Texture2D>("blocks" + value));
                        b.position = new Vector2(s, 638);
                        b.isVisible = true;
                        b.sourceRectblock = 0;
                        blocks.Add(b);
                        s += 50;
                        j++;
                        }
                    }

                // Hardened: a box with corners at x 710 and 960 and y 476 and 676. The top edge
                // has an opening between x 760 and 910.
                if (hardened)
                    {
                    Random random1 = new System.Random();
                    int s = 710;
                    int j = 0;

                    for (int i = 0; i < 2; i++)
                        {
                        int value = random1.Next(1, 4);
                        Blocks b = new Blocks(Content.Load<Texture2D>("blocks" + value));
                        b.position = new Vector2(s, 476);
                        b.isVisible = true;
                        b.sourceRectblock = 0;
                        blocks.Add(b);
                        s += 50;
                        j++;
                        }

                    s = 910;
                    j = 0;

                    for (int i = 0; i < 2; i++)
                        {
                        int value = random1.Next(1, 4);
                        Blocks b = new Blocks(Content.Load<Texture2D>("blocks" + value));
                        b.position = new Vector2(s, 476);
                        b.isVisible = true;
                        b.sourceRectblock = 0;
                        blocks.Add(b);
                        s += 50;
                        j++;
                        }

                    s = 526;
                    j = 0;

                    for (int i = 0; i < 4; i++)
                        {
                        int value = random1.Next(1, 4);
                        Blocks b = new Blocks(Content.Load<Texture2D>("blocks" + value));
                        b.position = new Vector2(710, s);
                        b.isVisible = true;
                        b.sourceRectblock = 0;
                        blocks.Add(b);
                        s += 50;
                        j++;
                        }

                    s = 526;
                    j = 0;

                    for (int i = 0; i < 4; i++)
                        {
                        int value = random1.Next(1, 4);
                        Blocks b = new Blocks(Content.Load<Texture2D>("blocks" + value));
                        b.position = new Vector2(960, s);
                        b.isVisible = true;
                        b.sourceRectblock = 0;
                        blocks.Add(b);
                        s += 50;
                        j++;
                        }

                    s = 760;
                    j = 0;

                    for (int i = 0; i < 4; i++)
                        {
                        int value = random1.Next(1, 4);
                        Blocks b = new Blocks(Content.Load<Texture2D>("blocks" + value));
                        b.position = new Vector2(s, 676);
                        b.isVisible = true;
                        b.sourceRectblock = 0;
                        blocks.Add(b);
                        s += 50;
                        j++;
                        }
                    }

                // Veteran: a frame from x 127 to 1227 with rows at y 110 and 610. The left column
                // is full, and the right column at x 1227 has an opening from y 310 to 410. The
                // dance floor is drawn inside this frame.
                if (veteran)
                    {
                    Random random1 = new Random();

                    int s = 127;
                    int j = 0;

                    for (int i = 0; i < 23; i++)
                        {
                        int value = random1.Next(1, 4);
                        Blocks b = new Blocks(Content.Load<Texture2D>("blocks" + value));
                        b.position = new Vector2(s, 110);
                        b.isVisible = true;
                        b.sourceRectblock = 0;
                        blocks.Add(b);
                        s += 50;
                        j++;
                        }

                    s = 160;
                    j = 0;
                    for (int i = 0; i < 10; i++)
                        {
                        int value = random1.Next(1, 4);
                        Blocks b = new Blocks(Content.Load<Texture2D>("blocks" + value));
                        b.position = new Vector2(127, s);
                        b.isVisible = true;
                        b.sourceRectblock = 0;
                        blocks.Add(b);
                        s += 50;
                        j++;
                        }

                    s = 160;
                    j = 0;
                    for (int i = 0; i < 3; i++)
                        {
                        int value = random1.Next(1, 4);
                        Blocks b = new Blocks(Content.Load<Texture2D>("blocks" + value));
                        b.position = new Vector2(1227, s);
                        b.isVisible = true;
                        b.sourceRectblock = 0;
                        blocks.Add(b);
                        s += 50;
                        j++;
                        }

                    s = 460;
                    j = 0;
                    for (int i = 0; i < 3; i++)
                        {
                        int value = random1.Next(1, 4);
                        Blocks b = new Blocks(Content.Load<Texture2D>("blocks" + value));
                        b.position = new Vector2(1227, s);
                        b.isVisible = true;
                        b.sourceRectblock = 0;
                        blocks.Add(b);
                        s += 50;
                        j++;
                        }

                    s = 177;
                    j = 0;
                    for (int i = 0; i < 22; i++)
                        {
                        int value = random1.Next(1, 4);
                        Blocks b = new Blocks(Content.Load<Texture2D>("blocks" + value));
                        b.position = new Vector2(s, 610);
                        b.isVisible = true;
                        b.sourceRectblock = 0;
                        blocks.Add(b);
                        s += 50;
                        j++;
                        }
                    }
                }
            }

        /// <summary>
        /// Spawns value enemies just outside a random screen edge, 100 px off screen. Each has a
        /// random look from zombie1 to zombie5, and gohome is set 100 px farther out as its exit
        /// point. Health is the difficulty base plus a round bonus: recruit 1 + 0.1 per round, up
        /// to veteran 4 + 0.4 per round. Works only in Game state.
        /// </summary>
        public void makedrunkies(int value)
            {
            if (gameState == GameState.Game)
                {
                Random random1 = new System.Random();
                Random random2 = new System.Random();
                Random random3 = new System.Random();




                for (int i = 0; i < value; i++)
                    {
                    int dircon = 0;
                    // dircon picks the edge: 1 top, 2 bottom, 3 right, 4 left. Regular rolls 1 to
                    // 3, so on that level no enemies come from the left.
                    if (regular)
                        {
                        dircon = RandomNext(1, 4);
                        }
                    else
                        {
                        dircon = RandomNext(1, 5);
                        }

                    int texture = RandomNext(1, 6);

                    if (dircon == 1)
                        {
                        int x = RandomNext(1, 1366);

                        Zombie z = new Zombie(Content.Load<Texture2D>("zombie" + texture));
                        z.texturenum = texture;
                        z.position = new Vector2(x, -100);
                        z.isVisible = true;
                        z.gohome = new Vector2(x, -200);

                        if (recurit)
                            {
                            // Example: recruit in round 3 gives 1 + 0.3 = 1.3 health, which still
                            // falls below zero on the second hit.
                            z.zombiehp = 1 + round * 0.1;
                            }

                        if (regular)
                            {
                            z.zombiehp = 2 + round * 0.2;
                            }

                        if (hardened)
                            {
                            z.zombiehp = 3 + round * 0.3;
                            }

                        if (veteran)
                            {
                            z.zombiehp = 4 + round * 0.4;
                            }

                        zombies.Add(z);
                        }
                    if (dircon == 2)
                        {
                        int x = RandomNext(1, 1366);

                        Zombie z = new Zombie(Content.Load<Texture2D>("zombie" + texture));
                        z.texturenum = texture;
                        z.position = new Vector2(x, ybound + 100);
                        z.isVisible = true;
                        z.gohome = new Vector2(x, ybound + 200);

                        if (recurit)
                            {
                            z.zombiehp = 1 + round * 0.1;
                            }

                        if (regular)
                            {
                            z.zombiehp = 2 + round * 0.2;
                            }

                        if (hardened)
                            {
                            z.zombiehp = 3 + round * 0.3;
                            }

                        if (veteran)
                            {
                            z.zombiehp = 4 + round * 0.4;
                            }

                        zombies.Add(z);
                        }

                    if (dircon == 4)
                        {
                        int x = RandomNext(1, 768);

                        Zombie z = new Zombie(Content.Load<Texture2D>("zombie" + texture));
                        z.texturenum = texture;
                        z.position = new Vector2(-100, x);
                        z.isVisible = true;
                        z.gohome = new Vector2(-200, x);

                        if (recurit)
                            {
                            z.zombiehp = 1 + round * 0.1;
                            }

                        if (regular)
                            {
                            z.zombiehp = 2 + round * 0.2;
                            }

                        if (hardened)
                            {
                            z.zombiehp = 3 + round * 0.3;
                            }

                        if (veteran)
                            {
                            z.zombiehp = 4 + round * 0.4;
                            }

                        zombies.Add(z);
                        }
                    if (dircon == 3)
                        {
                        int x = RandomNext(1, 768);

                        Zombie z = new Zombie(Content.Load<Texture2D>("zombie" + texture));
                        z.texturenum = texture;
                        z.position = new Vector2(xbound + 100, x);
                        z.isVisible = true;
                        z.gohome = new Vector2(xbound + 200, x);

                        if (recurit)
                            {
                            z.zombiehp = 1 + round * 0.1;
                            }

                        if (regular)
                            {
                            z.zombiehp = 2 + round * 0.2;
                            }

                        if (hardened)
                            {
                            z.zombiehp = 3 + round * 0.3;
                            }

                        if (veteran)
                            {
                            z.zombiehp = 4 + round * 0.4;
                            }

                        zombies.Add(z);
                        }
                    }
                }
            }

        /// <summary>
        /// Places a full-health pickup where the enemy died. The four drop makers all add to their
        /// lists only in Game state.
        /// </summary>
        public void makepowerupfullhp(Vector2 posision)
            {
            if (gameState == GameState.Game)
                {
                PowerupFullHealth phf = new PowerupFullHealth(Content.Load<Texture2D>("fullhealth"));
                phf.position = posision;
                phf.isVisible = true;

                powerupfullhealths.Add(phf);
                }
            }

        public void makepowerupnuke(Vector2 posision)
            {
            if (gameState == GameState.Game)
                {
                PowerUpNuke pn = new PowerUpNuke(Content.Load<Texture2D>("nuke"));
                pn.position = posision;
                pn.isVisible = true;

                powerupnukes.Add(pn);
                }
            }

        public void makepowerupshotgun(Vector2 posision)
            {
            if (gameState == GameState.Game)
                {
                PowerUpShotgun ps = new PowerUpShotgun(Content.Load<Texture2D>("shutgun"));
                ps.position = posision;
                ps.isVisible = true;

                powerupshotguns.Add(ps);
                }
            }

        public void makepowerupdoublepoints(Vector2 posision)
            {
            if (gameState == GameState.Game)
                {
                PowerUpDoublePoints dp = new PowerUpDoublePoints(Content.Load<Texture2D>("2x"));
                dp.position = posision;
                dp.isVisible = true;

                powerupdoublepoints.Add(dp);
                }
            }

        /// <summary>
        /// Scatters value coins at random points in x 100..1299 and y 100..699. Points too close to
        /// a visible block are rolled again. A roll from 1 to 99 sets the coin's look and worth.
        /// The coins pulse and spin in Draw until collected.
        /// </summary>
        public void makemoney(int value)
            {
            if (gameState == GameState.Game)
                {
                for (int i = 0; i < value; i++)
                    {
                    // The roll ranges from 1 to 99: below 50 gives a coin worth 50, 50 to 79 gives
                    // 100, and 80 to 99 gives 200.
                    int random = RandomNext(1, 100);
                    if (random < 50)
                        {
                        Random random2 = new Random();
                        int x = RandomNext(100, 1300);
                        int y = RandomNext(100, 700);

                        // Each visible block is checked in turn. A point within width/10 of its
                        // reference point is rolled again until it is clear of that block, and the
                        // check then moves on to the next block.
                        foreach (Blocks b in blocks)
                            {
                            if (b.isVisible)
                                {
                                XSpeed = (x - (b.position.X + b.texture.Width / 10));
                                YSpeed = (y - (b.position.Y + b.texture.Height / 2));
                                distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);

                                if (distance < b.texture.Width / 10)
                                    {
                                    while (distance < b.texture.Width / 10)
                                        {
                                        x = RandomNext(100, 1300);
                                        y = RandomNext(100, 700);

                                        XSpeed = (x - (b.position.X + b.texture.Width / 10));
                                        YSpeed = (y - (b.position.Y + b.texture.Height / 2));
                                        distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);
                                        }
                                    }
                                }
                            }

                        Money m = new Money(Content.Load<Texture2D>("guld1"));
                        m.position = new Vector2(x, y);
                        m.rotation = RandomNext(0, 360);
                        m.isVisible = true;
                        m.worth = 50;
                        moneys.Add(m);
                        }
                    if ((random >= 50) & (random < 80))
                        {
                        Random random2 = new Random();
                        int x = RandomNext(100, 1300);
                        int y = RandomNext(100, 700);

                        foreach (Blocks b in blocks)
                            {
                            if (b.isVisible)
                                {
                                XSpeed = (x - (b.position.X + b.texture.Width / 10));
                                YSpeed = (y - (b.position.Y + b.texture.Height / 2));
                                distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);

                                if (distance < b.texture.Width / 10)
                                    {
                                    while (distance < b.texture.Width / 10)
                                        {
                                        x = RandomNext(100, 1300);
                                        y = RandomNext(100, 700);

                                        XSpeed = (x - (b.position.X + b.texture.Width / 10));
                                        YSpeed = (y - (b.position.Y + b.texture.Height / 2));
                                        distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);
                                        }
                                    }
                                }
                            }

                        Money m = new Money(Content.Load<Texture2D>("guld2"));
                        m.position = new Vector2(x, y);
                        m.rotation = RandomNext(0, 360);
                        m.isVisible = true;
                        m.worth = 100;
                        moneys.Add(m);
                        }
                    if (random >= 80)
                        {
                        Random random2 = new Random();
                        int x = RandomNext(100, 1300);
                        int y = RandomNext(100, 700);

                        foreach (Blocks b in blocks)
                            {
                            if (b.isVisible)
                                {
                                XSpeed = (x - (b.position.X + b.texture.Width / 10));
                                YSpeed = (y - (b.position.Y + b.texture.Height / 2));
                                distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);

                                if (distance < b.texture.Width / 10)
                                    {
                                    while (distance < b.texture.Width / 10)
                                        {
                                        x = RandomNext(100, 1300);
                                        y = RandomNext(100, 700);

                                        XSpeed = (x - (b.position.X + b.texture.Width / 10));
                                        YSpeed = (y - (b.position.Y + b.texture.Height / 2));
                                        distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);
                                        }
                                    }
                                }
                            }

                        Money m = new Money(Content.Load<Texture2D>("guld3"));
                        m.position = new Vector2(x, y);
                        m.rotation = RandomNext(0, 360);
                        m.isVisible = true;
                        m.worth = 200;
                        moneys.Add(m);
                        }
                    }
                }
            }

        /// <summary>
        /// Creates a bullet with the given velocity. It starts five velocity steps ahead of the
        /// given point (25 px for a straight shot) and gets a random spin angle.
        /// </summary>
        public void Shoot(Vector2 value, Vector2 value2)
            {
            Bullets newBullet = new Bullets(Content.Load<Texture2D>("bullet"));
            newBullet.velocity = value;
            newBullet.position = value2 + (newBullet.velocity) * 5;
            newBullet.isVisible = true;
            newBullet.rotation = RandomNext(0, 360);
            bullets.Add(newBullet);
            }

        /// <summary>
        /// Clears to white and draws only the current state. The pause and death screens reuse the
        /// play scene with an overlay on top, and a credit line is drawn in every state at the end.
        /// The death screen also moves the player's body and wears down blocks here, so that motion
        /// follows the draw rate.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.White);
            String restext = "Health";

            if (gameState == GameState.Splashscreen)
                {
                // NonPremultiplied blending lets the float alpha in the colour fade the image over
                // the black clear.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                graphics.GraphicsDevice.Clear(Color.Black);
                spriteBatch.Draw(splashscreen, Vector2.Zero,  
                new Rectangle(0, 0, splashscreen.Width, splashscreen.Height), new Color(255, 255, 255, splashscreentransp), 0, 
                new Vector2( 0, 0), 1f, SpriteEffects.None, 0);
                spriteBatch.End();
                }

            // The frozen play scene, drawn with the current timers and positions, with the pause
            // overlay on top.
            if (gameState == GameState.Pause)
                {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

                spriteBatch.Draw(background, Vector2.Zero, Color.White);

                foreach (DeadBeer db in deadbeers)
                    {
                    db.Draw(spriteBatch, db.rotation);
                    }

                foreach (PowerupFullHealth phf in powerupfullhealths)
                    {
                    phf.Draw(spriteBatch, scale);
                    }
                foreach (PowerUpNuke pn in powerupnukes)
                    {
                    pn.Draw(spriteBatch, scale);
                    }
                foreach (PowerUpShotgun ps in powerupshotguns)
                    {
                    ps.Draw(spriteBatch, scale);
                    }
                foreach (PowerUpDoublePoints dp in powerupdoublepoints)
                    {
                    dp.Draw(spriteBatch, scale);
                    }
                foreach (PowerUpDoublePoints dp in powerupdoublepoints)
                    {
                    dp.Draw(spriteBatch, scale);
                    }

                if (doublepoints)
                    {
                    spriteBatch.Draw(doublepointstex, new Vector2(xbound / 2, ybound -100),  spritecolor2);
                    }

                foreach (Money m in moneys)
                    {
                    m.Draw(spriteBatch, scale, m.rotation);
                    }

                if (killall)
                    {
                    foreach (Nukeeffect ne in nukeeffects)
                        {
                        ne.Draw(spriteBatch, scale2);
                        }
                    }

                if (veteran)
                    {
                    spriteBatch.Draw(dancefloor, new Vector2(227, 210), sourceRect4, Color.White);
                    }

                spriteBatch.Draw(rightWalk, spritePosition, sourceRect, spritecolor);

                foreach (Bullets b in bullets)
                    {
                    b.Draw(spriteBatch);
                    }

                foreach (Zombie z in zombies)
                    {
                    // Each enemy's walk frame is half its sheet. The origin of a quarter width and
                    // half height puts z.position at the centre of that frame, and the enemy is
                    // rotated to face its target.
                    sourceRect3 = new
                Rectangle(z.texture.Width / 2 * (frames), 0, z.texture.Width / 2, z.texture.Height);

                    Vector2 origin = new Vector2(z.texture.Width / 4, z.texture.Height / 2);

                    Vector2 direction = (new Vector2(z.target.X + rightWalk.Width / 4, z.target.Y + rightWalk.Height / 2) - new Vector2(z.position.X + z.texture.Width / 4, z.position.Y + z.texture.Height / 2));

                    float angle = (float)Math.Atan2(direction.Y, direction.X);

                    spriteBatch.Draw(z.texture, z.position, sourceRect3, Color.White, angle, origin, 1f, SpriteEffects.None, 0);
                    }

                foreach (Blocks d in blocks)
                    {
                    d.Draw(spriteBatch, d.visability, d.sourceRectblock);
                    }

                foreach (FireEffect f in fireeffects)
                    {
                    f.Draw(spriteBatch, f.rotation, f.scale);
                    }

                spriteBatch.Draw(hp, sourceRect2, Color.White);

                string points2 = "Points " + points.ToString();
                spriteBatch.DrawString(font, points2, new Vector2(50, 50), Color.Black);

                String round2 = "Round " + round.ToString();

                if (spaceblinkdir == 0)
                    {
                    spriteBatch.DrawString(font, round2, new Vector2(50, 90), Color.Black);
                    }

                if (spaceblinkdir == 1)
                    {
                    spriteBatch.DrawString(font, round2, new Vector2(50, 90), Color.Transparent);
                    }

                if (spaceblinkdir == 2)
                    {
                    spriteBatch.DrawString(font, round2, new Vector2(50, 90), Color.Red);
                    }

                // The label's x is pos / 2: 450 at full health and 150 with one hit left, so it
                // stays over the middle of the bar.
                spriteBatch.DrawString(font3, restext, new Vector2(pos / 2, 1), Color.Black);

                spriteBatch.Draw(pausesc, Vector2.Zero, Color.White);
                spriteBatch.End();
                }

            // Menu screen: background, sound icon, lock icons with score hints on rows still
            // closed, the controls line, and the arrow at pilpos.
            if (gameState == GameState.Menu)
                {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                spriteBatch.Draw(forground, Vector2.Zero, Color.White);
                spriteBatch.Draw(sound, new Vector2(220, 650), Color.White);

                if (level2locked)
                    {
                    spriteBatch.Draw(locked, new Vector2(100, 375), Color.White);
                    }
                if (level3locked)
                    {
                    spriteBatch.Draw(locked, new Vector2(100, 475), Color.White);
                    }
                if (level4locked)
                    {
                    spriteBatch.Draw(locked, new Vector2(100, 575), Color.White);
                    }

                if (level2locked)
                    {
                    spriteBatch.DrawString(font, "Gain 100.000 points or more to unlock", new Vector2(500, 375), Color.White);
                    }
                if (level3locked)
                    {
                    spriteBatch.DrawString(font, "Gain 500.000 points or more to unlock", new Vector2(500, 475), Color.White);
                    }
                if (level4locked)
                    {
                    spriteBatch.DrawString(font, "Gain 1.000.000 points or more to unlock", new Vector2(500, 575), Color.White);
                    }

                spriteBatch.DrawString(font2, "Move: WASD, Shoot: <>^V, Press F in menu to fullscreen, Press ESC to pause and upause", new Vector2(400, 200), Color.White);

                spriteBatch.Draw(pil, pilpos, Color.White);
                spriteBatch.End();
                }

            // The prolog image for the selected difficulty, drawn with prologtransp as alpha over
            // black. Loading appears once the fade-out has finished.
            if (gameState == GameState.Prolog)
                {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                graphics.GraphicsDevice.Clear(Color.Black);

                if (recurit)
                    {

                    prolog1 = Content.Load<Texture2D>("prolog1");
                    spriteBatch.Draw(prolog1, Vector2.Zero,
                     new Rectangle(0, 0, prolog1.Width, prolog1.Height), new Color(255, 255, 255, prologtransp), 0,
                     new Vector2(0, 0), 1f, SpriteEffects.None, 0);
                    }

                if (regular)
                    {
                    prolog2 = Content.Load<Texture2D>("prolog2");
                    spriteBatch.Draw(prolog2, Vector2.Zero,
                     new Rectangle(0, 0, prolog2.Width, prolog2.Height), new Color(255, 255, 255, prologtransp), 0,
                     new Vector2(0, 0), 1f, SpriteEffects.None, 0);
                    }
                if (hardened)
                    {
                    prolog3 = Content.Load<Texture2D>("prolog3");
                    spriteBatch.Draw(prolog3, Vector2.Zero,
                     new Rectangle(0, 0, prolog3.Width, prolog3.Height), new Color(255, 255, 255, prologtransp), 0,
                     new Vector2(0, 0), 1f, SpriteEffects.None, 0);
                    }
                if (veteran)
                    {
                    prolog4 = Content.Load<Texture2D>("prolog4");
                    spriteBatch.Draw(prolog4, Vector2.Zero,
                    new Rectangle(0, 0, prolog4.Width, prolog4.Height), new Color(255, 255, 255, prologtransp), 0,
                    new Vector2(0, 0), 1f, SpriteEffects.None, 0);
                    }

                if (drawloading2)
                    {
                    spriteBatch.DrawString(font, "Loading...", new Vector2(600, 350), Color.White);
                    }

                spriteBatch.End();
                }

            // Draw order from back to front: background, dead-enemy beers, pickups, 2x badge,
            // coins, nuke blasts, dance floor, player, bullets, enemies, blocks, fire effects,
            // then the HUD on top.
            if (gameState == GameState.Game)
                {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

                spriteBatch.Draw(background, Vector2.Zero, Color.White);

                foreach (DeadBeer db in deadbeers)
                    {
                    db.Draw(spriteBatch, db.rotation);
                    }

                foreach (PowerupFullHealth phf in powerupfullhealths)
                    {
                    phf.Draw(spriteBatch, scale);
                    }
                foreach (PowerUpNuke pn in powerupnukes)
                    {
                    pn.Draw(spriteBatch, scale);
                    }
                foreach (PowerUpShotgun ps in powerupshotguns)
                    {
                    ps.Draw(spriteBatch, scale);
                    }
                foreach (PowerUpDoublePoints dp in powerupdoublepoints)
                    {
                    dp.Draw(spriteBatch, scale);
                    }

                if (doublepoints)
                    {
                    spriteBatch.Draw(doublepointstex, new Vector2(xbound / 2, ybound - 100), spritecolor2);
                    }

                foreach (Money m in moneys)
                    {
                    m.Draw(spriteBatch, scale, m.rotation);
                    }

                if (killall)
                    {
                    foreach (Nukeeffect ne in nukeeffects)
                        {
                        ne.Draw(spriteBatch, scale2);
                        }
                    }

                if (veteran)
                    {
                    spriteBatch.Draw(dancefloor, new Vector2(227, 210), sourceRect4, Color.White);
                    }

                spriteBatch.Draw(rightWalk, spritePosition, sourceRect, spritecolor);

                foreach (Bullets b in bullets)
                    {
                    b.Draw(spriteBatch);
                    }

                foreach (Zombie z in zombies)
                    {
                    sourceRect3 = new
                Rectangle(z.texture.Width / 2 * (frames), 0, z.texture.Width / 2, z.texture.Height);

                    Vector2 origin = new Vector2(z.texture.Width / 4, z.texture.Height / 2);

                    // In play the enemy faces along target minus position, the same target it
                    // walks toward.
                    Vector2 direction = (z.target - z.position);

                    float angle = (float)Math.Atan2(direction.Y, direction.X);

                    spriteBatch.Draw(z.texture, z.position, sourceRect3, Color.White, angle, origin, 1f, SpriteEffects.None, 0);
                    }

                foreach (Blocks d in blocks)
                    {
                    d.Draw(spriteBatch, d.visability, d.sourceRectblock);
                    }

                foreach (FireEffect f in fireeffects)
                    {
                    f.Draw(spriteBatch, f.rotation, f.scale);
                    }

                spriteBatch.Draw(hp, sourceRect2, Color.White);

                string points2 = "Points " + points.ToString();
                spriteBatch.DrawString(font, points2, new Vector2(50, 50), Color.Black);

                String round2 = "Round " + round.ToString();

                if (spaceblinkdir == 0)
                    {
                    spriteBatch.DrawString(font, round2, new Vector2(50, 90), Color.Black);
                    }

                if (spaceblinkdir == 1)
                    {
                    spriteBatch.DrawString(font, round2, new Vector2(50, 90), Color.Transparent);
                    }

                if (spaceblinkdir == 2)
                    {
                    spriteBatch.DrawString(font, round2, new Vector2(50, 90), Color.Red);
                    }

                spriteBatch.DrawString(font3, restext, new Vector2(pos / 2, 1), Color.Black);

                spriteBatch.End();
                }

            // Death screen: the scene without pickups, the fallen player, wandering enemies and
            // the death overlay.
            if (gameState == GameState.Dead)
                {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

                spriteBatch.Draw(background, Vector2.Zero, Color.White);

                foreach (DeadBeer db in deadbeers)
                    {
                    db.Draw(spriteBatch, db.rotation);
                    }

                foreach (Money m in moneys)
                    {
                    m.Draw(spriteBatch, scale, m.rotation);
                    }

                Vector2 originde = new Vector2(deadwalk.Width / 4, deadwalk.Height / 2);

                // Atan2(-100, -100) is -3π/4, so the body is drawn turned 135 degrees.
                float angle = (float)Math.Atan2(-100, -100);

                int works = 0;
                foreach (Blocks b in blocks)
                    {
                    XSpeed = (spritePosition.X - (b.position.X + b.texture.Width / 10));
                    YSpeed = (spritePosition.Y - (b.position.Y + b.texture.Height / 2));
                    distance = Math.Sqrt(XSpeed * XSpeed + YSpeed * YSpeed);
                    // The body drifts 0.5 px up and left on each draw. Within width/5 of a block
                    // it is pushed 0.5 px back the other way instead, and the block erodes at the
                    // same 0.995 rate used for enemy contact.
                    if (distance < b.texture.Width / 5)
                        {
                        spritePosition += new Vector2(0.5f, 0.5f);

                        b.visability *= 0.995f;
                        if (b.visability < 0.9f)
                            {
                            if (b.sourceRectblock < 50)
                                b.sourceRectblock += 50;
                            }
                        if (b.visability < 0.8f)
                            {
                            if (b.sourceRectblock < 100)
                                b.sourceRectblock += 50;
                            }
                        if (b.visability < 0.7f)
                            {
                            if (b.sourceRectblock < 150)
                                b.sourceRectblock += 50;
                            }
                        if (b.visability < 0.6f)
                            {
                            if (b.sourceRectblock < 200)
                                b.sourceRectblock += 50;
                            }

                        if (b.visability < 0.5f)
                            {
                            b.isVisible = false;
                            }
                        works = 1;
                        }
                    }
                for (int i = 0; i < blocks.Count; i++)
                    {
                    if (!blocks[i].isVisible)
                        {
                        blocks.RemoveAt(i);
                        i--;
                        }
                    }

                if (veteran)
                    {
                    spriteBatch.Draw(dancefloor, new Vector2(227, 210), sourceRect4, Color.White);
                    }

                if (works == 0)
                    {
                    spritePosition -= new Vector2(0.5f, 0.5f);
                    }

                works = 0;
                spriteBatch.Draw(deadwalk, spritePosition, new Rectangle(0, 0, deadwalk.Width, deadwalk.Height), Color.White, angle, originde, 1f, SpriteEffects.None, 0);

                foreach (Bullets b in bullets)
                    {
                    b.Draw(spriteBatch);
                    }

                foreach (Zombie z in zombies)
                    {
                    sourceRect3 = new
                Rectangle(z.texture.Width / 2 * (frames), 0, z.texture.Width / 2, z.texture.Height);

                    Vector2 origin = new Vector2(z.texture.Width / 4, z.texture.Height / 2);

                    Vector2 direction = (z.endwalk - z.position);

                    // On the death screen enemies face along endwalk, their wandering direction.
                    float angle2 = (float)Math.Atan2(z.endwalk.Y, z.endwalk.X);

                    spriteBatch.Draw(z.texture, z.position, sourceRect3, Color.White, angle2, origin, 1f, SpriteEffects.None, 0);
                    }

                foreach (Blocks d in blocks)
                    {
                    d.Draw(spriteBatch, d.visability, d.sourceRectblock);
                    }

                spriteBatch.Draw(hp, sourceRect2, Color.White);

                string points2 = "Points " + points.ToString();
                spriteBatch.DrawString(font, points2, new Vector2(50, 50), Color.Black);

                String round2 = "Round " + round.ToString();

                if (spaceblinkdir == 0)
                    {
                    spriteBatch.DrawString(font, round2, new Vector2(50, 90), Color.Black);
                    }

                if (spaceblinkdir == 1)
                    {
                    spriteBatch.DrawString(font, round2, new Vector2(50, 90), Color.Transparent);
                    }

                if (spaceblinkdir == 2)
                    {
                    spriteBatch.DrawString(font, round2, new Vector2(50, 90), Color.Red);
                    }

                spriteBatch.DrawString(font3, restext, new Vector2(pos / 2, 1), Color.Black);

                spriteBatch.Draw(deadscreen, Vector2.Zero, Color.White);
                spriteBatch.End();
                }

          
            // Drawn after the state branches in its own batch, so the line sits on top in every
            // state.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.DrawString(font2, "©Brivofen Workbench", new Vector2(xbound -130, ybound - 20), Color.White);
            spriteBatch.End();

                base.Draw(gameTime);
            }
        }
}
