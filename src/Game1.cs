/*
 * Runs the whole game as one XNA Game subclass in which a GameState value decides, in both Update
 * and Draw, which input is read and which screen is painted: splash, menu, story, play, pause,
 * options, teleport map, endings, credits and the save screens. Play is handed to a Level object
 * that LoadNextLevel rebuilds from numbered text files, and this game is passed to it along with
 * the checkpoint. The progress kept in the save file lives in public fields here: key flags,
 * discovered rooms, saved position and checkpoint. Saving goes through an EasyStorage shared
 * device that init_save creates once a controlling pad is known (or at Initialize under pc_test),
 * so Load and save need init_save to have run first. Music is a set of XACT cues that
 * music_actions re-checks every update, and a shared list of effect sprites is restyled each frame
 * to suit the current screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EasyStorage;

namespace JalnoRex
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        /// <summary>
        /// Each texture is loaded once in LoadContent; bullettimebar is also used as a plain fill
        /// for the story and ending text panels and for the volume bars on the options screen.
        /// </summary>
        Texture2D background, MenuBackground, devlogo, badcat, gamelogo, mapgrid, mapplayer, mapblank, mapkey, mapkeyplayer, wizzord, bullettimebar;

        /// <summary>
        /// Effect sprites shared by every screen: Update restyles and moves all of them each frame
        /// according to the game state, and drawbits paints them on the screens that call it.
        /// LoadContent fills the list with 59 entries.
        /// </summary>
        private List<effectBit> bits = new List<effectBit>();

        /// <summary>
        /// Moves by bgfadeamount on every update and reverses direction whenever it leaves the 0..1
        /// range, so it swings back and forth; the menu background uses it in its alpha.
        /// </summary>
        public float bgfade = 0;
        float bgfadeamount = 0.01f;
        public float cc1 = 255, cc2 = 255, cc3 = 255;

        bool loaded = false;//used to ensure load is only called once

        Vector2 buttonpos = Vector2.Zero;

        Texture2D button_back, button_start, button_a, button_b, button_leftshoulder, button_rightshoulder, button_y, button_leftstick, button_dpad;//control icons
        /// <summary>
        /// Updates of rumble left: while positive, Update vibrates the controlling pad at 0.7 on
        /// both motors and lowers it by one each update.
        /// </summary>
        public int rumbletime = 0;
        /// <summary>
        /// elapseTime gathers seconds and frameCounter counts Update calls; once more than one
        /// second has gathered, the count is copied into FPS and both start again from zero.
        /// </summary>
        float elapseTime = 0;
        float frameCounter = 0;
        public float FPS;//used for the frame counter

        /// <summary>
        /// Options, Exit, DeleteSave and memoryerror return to this state; Menu, Pause and InGame
        /// overwrite it on every update they run, so it holds whichever of those three ran last.
        /// </summary>
        GameState PreviousGameState = GameState.Menu;//used to remember where you were
        /// <summary>
        /// Set in trial mode by the constructor and by default_stats, and cleared by Load; the
        /// menu's first option plays the story only while it is true and clears it when it does.
        /// </summary>
        bool show_intro;//show story intro at start? yes for demo, maybe not for full

        Texture2D story1, story2, story3,
                  newStory1, newStory2, newStory3, newStory4, newStory5,
                  ending1,ending2,
                  newEnding1, newEnding2, newEnding3, newEnding4, newEnding5;

        /// <summary>
        /// Updates to wait before A is accepted on a story or ending page, reset to 100 after each
        /// page. Credits and End2 let it run down to -1000, and the Story case pulls any value
        /// below 0 or above 1000 back to 0.
        /// </summary>
        int storydelay = 100;
        Vector2 logopos;
        /// <summary>
        /// Chosen by get_loadmessage and drawn under "Loading..." for as long as loading is
        /// non-zero.
        /// </summary>
        string loadmessage;

        /// <summary>
        /// Set once init_save returns without throwing; while it is false, Draw shows a not-saved
        /// warning during the saving countdown outside trial mode.
        /// </summary>
        public bool got_save = false;//did we load a save?
        public bool is_trial = false;//are we in demo mode?

        /// <summary>
        /// Stored first thing in every Update so get_time can report the last frame's timing to
        /// code that runs outside Update.
        /// </summary>
        GameTime GT;//users game time

        public SpriteFont font1;
        SpriteFont font2, font3;

        float musicVolume = 1.0f;

        /// <summary>
        /// Null until the first ReloadCurrentLevel. The InGame, Pause and teleport map code read it
        /// without a null check, so those states are only reached after a level has been built by
        /// the loading sequence.
        /// </summary>
        Level level1;

        /// <summary>
        /// Starting riddle text; get_riddle replaces all six strings every time Draw is in the
        /// riddle room.
        /// </summary>
        string riddle_text1 = "Riddle me this...riddle me that";
        string riddle_text2 = "What goes up white";
        string riddle_text3 = "and comes down yellow and white?";

        string answer1 = "an egg";
        string answer2 = "a sparrow with a machine gun";
        string answer3 = "I don't know";

        /// <summary>
        /// riddle_time grows by 2 on each Draw in the riddle room, and one more line of the riddle
        /// appears each time it passes another 100, from 100 up to 600.
        /// </summary>
        public int riddle_time = 0,//riddle text timings
                    riddle_part = 0,//which part of the verse we're looking at
                    riddle_answer = 0;//the correct answer as selected

        //Audio
        AudioEngine audioEngine;
        WaveBank waveBank;
        SoundBank soundBank;

        /// <summary>
        /// Kept between 0 and 1 in steps of 0.1 by the options screen; it sets the Music category
        /// volume directly, or at a quarter of it while paused.
        /// </summary>
        float user_music_volume = 1.0f;
        /// <summary>
        /// Only ever 0 or 1, flipped by the options toggle; play_cue plays a sound only at exactly
        /// 1.
        /// </summary>
        float user_sfx_volume = 1.0f;
        AudioCategory musicCategory;

        //music
        Cue cue_title,
            cue_game,
            cue_game_def,
            cue_ending,
            cue_story,
            current_cue,
            cue_riddle,
            cue_boss;

        /// <summary>
        /// Read again at the very end of Update, so the next Update can spot the frame in which a
        /// button goes from up to down.
        /// </summary>
        GamePadState previousPadState;

        Texture2D texture;

        /// <summary>
        /// When true, Initialize sets up saving at once, Update forces found_control on every
        /// frame, and the trial checks that lead to the Guide are skipped.
        /// </summary>
        bool pc_test = false;//setting this to true negates the need to sign in to a profile, should be false for build

        /// <summary>
        /// Zero when idle. Setting it to 1 starts the loading sequence: Update raises it by one
        /// each frame, calls Load when it reaches 5, and once it is past 5 with the save device
        /// idle rebuilds the level and switches to play. Draw shows the loading overlay whenever it
        /// is non-zero.
        /// </summary>
        public int loading = 0;//used to show load screen and load the level

        /// <summary>
        /// The pad that first pressed Start on the menu; every later input read, vibration call and
        /// marketplace call goes to this pad.
        /// </summary>
        PlayerIndex controllingPlayer;
        /// <summary>
        /// Starts as player one's profile, is replaced by the controlling player's when Start is
        /// found, and is looked up again on each update while it is null.
        /// </summary>
        SignedInGamer gamer = SignedInGamer.SignedInGamers[PlayerIndex.One];
        bool found_control = false;//has the player pressed start?

        /// <summary>
        /// Each flag is set when its button's action fires and cleared only after the button is
        /// released, so a held button does not repeat the action or carry it into the next screen.
        /// </summary>
        public bool holdjump, holdstart, holdY;//buttons held since the last press
        /// <summary>
        /// Number of keys collected; reset_temp_keys lowers it and get_riddle picks its riddle from
        /// it.
        /// </summary>
        public int keys;
        public bool Key1, Key2, Key3, Key4, Key5, Key6, Key7, Key8, Key9, Key10, Key11, Key12;
        /// <summary>
        /// Written to the save as the two lines after the room flags and read back by Load in the
        /// same order.
        /// </summary>
        public float sx, sy;//saved position

        /// <summary>
        /// Set to the player's room when the map opens, moved one room per input and wrapped within
        /// 0..14 on both axes.
        /// </summary>
        int map_select_x, map_select_y;//teleport map cursor
        /// <summary>
        /// Recounted from zero on each draw_map call and turned into the map percentage shown on
        /// the pause and teleport screens.
        /// </summary>
        float map_total;//number of discovered rooms shown on the map

        /// <summary>
        /// Its range depends on the screen: 0..2 on the pause and options screens and 0..6 on the
        /// main menu, and each screen wraps it at its own ends.
        /// </summary>
        int select;//current menu option
        /// <summary>
        /// Set to 10 after each cursor move and lowered by one per update, so a held stick or D-pad
        /// moves the cursor at most once every 10 updates.
        /// </summary>
        int selectdelay;//delay between menu moves
        /// <summary>
        /// save sets it to 50 and refuses to start a new save while it is non-zero, so two saves
        /// are at least 50 updates apart.
        /// </summary>
        public int saving;//counts down after a save

        IAsyncSaveDevice saveDevice;
        bool got_device;

        //story screens
        Texture2D sp;
        /// <summary>
        /// Built in LoadContent from the first story picture's size and the viewport, then reused
        /// for every story and ending page, so each page's picture is drawn into a rectangle of
        /// that first picture's size.
        /// </summary>
        Rectangle storyRec, borderRec, textRec, textbordRec;
        /// <summary>
        /// Centre x and top y of the four text lines on story and ending pages; the lines sit 50
        /// pixels apart below tyy.
        /// </summary>
        int txx, tyy;
        int bordersize = 5;
        string text1 = "In the not too distant future...";
        string text2 = "At the edge of the Solar system...";
        string text3 = "In a tiny cottege on a tiny planetoid...";
        string text4 = "Lived JalnoRex and Owl.";

        /// <summary>
        /// Index of the level file loaded last, -1 before any load. ReloadCurrentLevel steps it
        /// back by one so that LoadNextLevel's increment lands on the same file again.
        /// </summary>
        int levelIndex = -1;

        /// <summary>
        /// One flag per key slot (30, filled by the constructor), saved and loaded one line each;
        /// reset_temp_keys clears the slots listed in temp_key.
        /// </summary>
        public List<bool> key_state = new List<bool>();
        /// <summary>
        /// One flag per room, 240 in all, stored 15 to a row so room (x, y) sits at index y * 15 +
        /// x; for example room (3, 2) is entry 33.
        /// </summary>
        public List<bool> discovered_rooms = new List<bool>();
        /// <summary>
        /// Entries are indexes into key_state.
        /// </summary>
        public List<int> temp_key = new List<int>();//keys collected since the last checkpoint
        /// <summary>
        /// Passed to every new Level and written by save; default_stats puts it back to 43.
        /// </summary>
        public int current_checkpoint = 43;//current checkpoint

        /// <summary>
        /// Passed to every effect sprite's Update; the InGame code sets it to 1 while the right
        /// trigger is up, and also while it is held unless bullettime is above 1.5, there is no
        /// bridge and the screen is still.
        /// </summary>
        public float game_speed = 1;
        /// <summary>
        /// Refills by 0.1 per update while the right trigger is up, until it reaches maxbullettime.
        /// </summary>
        public float bullettime = 100;
        public float maxbullettime = 100;

        /// <summary>
        /// Constructor
        /// </summary>
        public Game1()
        {
            // The window is 800 by 600 and not full screen; Draw places much of its text and icons
            // at fixed coordinates, such as x 710 on the pause screen, which line up with this
            // size.
            graphics = new GraphicsDeviceManager(this);
            graphics.IsFullScreen = false;

            graphics.PreferredBackBufferWidth = 800;  // set this value to the desired width of your window
            graphics.PreferredBackBufferHeight = 600;   // set this value to the desired height of your window

            // Setting this to true makes the Guide report trial mode, which turns on the intro,
            // hides the clear-save entry, blocks saving and loading, and enables the buy option.
            Guide.SimulateTrialMode = false;//demo mode

            // In the full game show_intro keeps its default of false, so starting from the menu
            // goes straight to loading.
            if (Guide.IsTrialMode == true)
            {
                show_intro = true;
            }

            // The counts 30 and 240 fix the save file layout: save writes and Load reads exactly
            // one line per entry of these lists, so changing either count shifts every later line
            // of an existing save.
            for (int i = 0; i < 30; i++)//clear keys at the start
            {
                key_state.Add(false);//create key states
            }


            for (int i = 0; i < 240; i++)//clear discovered rooms at the start
            {
                discovered_rooms.Add(false);
            }

            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Without pc_test, Update calls init_save when a pad presses Start on the menu, so the
            // save device is created only once the controlling player is known.
            if (pc_test)//for test on pc, skip controller sign in
            {
                init_save();
            }
            base.Initialize();
        }

        /// <summary>
        /// Each call adds a new save device and a new gamer services component to Components. A
        /// throw from here is caught by the Start search in Update, which then shows the
        /// memoryerror screen.
        /// </summary>
        private void init_save()//initialize the save devices
        {
            // Make sure our game only asks for the languages it supports to save space
            EasyStorageSettings.SetSupportedLanguages(Language.English);

            // We create and attach a SharedSaveDevice that will be handling most of our saving.
            // Like all of the other save devices, SharedSaveDevices are game components.
            SharedSaveDevice sharedSaveDevice = new SharedSaveDevice();
            // Added as a game component so the framework updates it along with the game each
            // frame.
            this.Components.Add(sharedSaveDevice);

            // Save our shared save device for easy access later
            saveDevice = sharedSaveDevice;

            // When the user backs out of the device selector, force the selection
            sharedSaveDevice.DeviceSelectorCanceled += delegate(object s, SaveDeviceEventArgs e)
            {
                e.Response = SaveDeviceEventResponse.Force;
            };

            // When a device is disconnected (such as the storage device or controller), force a new selection
            sharedSaveDevice.DeviceDisconnected += delegate(object s, SaveDeviceEventArgs e)
            {
                e.Response = SaveDeviceEventResponse.Force;
            };

            // Prompt the user to select a save device.
            sharedSaveDevice.PromptForDevice();

            // To make sure we can use the any StorageContainers or attempt to load/save, we must ensure
            // the GamerServicesDispatcher is enabled
            Components.Add(new GamerServicesComponent(this));

            // The handler is empty; saves are tracked instead by the saving countdown and by
            // saveDevice.IsBusy in the loading sequence.
            saveDevice.SaveCompleted += new SaveCompletedEventHandler(saveDevice_SaveCompleted);
        }


        void saveDevice_SaveCompleted(object sender, FileActionCompletedEventArgs args)
        {
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Asset names are relative to the Content root set in the constructor; a missing asset
            // makes Content.Load throw here and stops startup.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            texture = Content.Load<Texture2D>("new");
            background = Content.Load<Texture2D>("sprites/border");

            font1 = Content.Load<SpriteFont>("SpriteFont1");
            font2 = Content.Load<SpriteFont>("SpriteFont2");
            font3 = Content.Load<SpriteFont>("SpriteFont3");
            gamelogo = Content.Load<Texture2D>("sprites/game logo");
            devlogo = Content.Load<Texture2D>("sprites/dev logo");
            mapgrid = Content.Load<Texture2D>("sprites/mapgrid2");

            MenuBackground = Content.Load<Texture2D>("sprites/background");

            mapblank = Content.Load<Texture2D>("sprites/mapblank");
            mapkey = Content.Load<Texture2D>("sprites/mapkey");
            mapplayer = Content.Load<Texture2D>("sprites/mapplayer");
            mapkeyplayer = Content.Load<Texture2D>("sprites/mapkeyplayer");
            badcat = Content.Load<Texture2D>("sprites/badcat");

            story1 = Content.Load<Texture2D>("sprites/story1");
            story2 = Content.Load<Texture2D>("sprites/story2");
            story3 = Content.Load<Texture2D>("sprites/story3");

            newStory1 = Content.Load<Texture2D>("sprites/story/newStory1");
            newStory2 = Content.Load<Texture2D>("sprites/story/newStory2");
            newStory3 = Content.Load<Texture2D>("sprites/story/newStory3");
            newStory4 = Content.Load<Texture2D>("sprites/story/newStory4");
            newStory5 = Content.Load<Texture2D>("sprites/story/newStory5");

            newEnding1 = Content.Load<Texture2D>("sprites/story/newEnding1");
            newEnding2 = Content.Load<Texture2D>("sprites/story/newEnding2");
            newEnding3 = Content.Load<Texture2D>("sprites/story/newEnding3");
            newEnding4 = Content.Load<Texture2D>("sprites/story/newEnding4");
            newEnding5 = Content.Load<Texture2D>("sprites/story/newEnding5");

            ending1 = Content.Load<Texture2D>("sprites/ending1");
            ending2 = Content.Load<Texture2D>("sprites/ending2");

            wizzord = Content.Load<Texture2D>("sprites/wizzord");
            bullettimebar = Content.Load<Texture2D>("sprites/bullettimebar");

            button_back = Content.Load<Texture2D>("sprites/buttons/xboxControllerBack");
            button_start = Content.Load<Texture2D>("sprites/buttons/xboxControllerStart");
            button_dpad = Content.Load<Texture2D>("sprites/buttons/xboxControllerDPad");
            button_leftstick = Content.Load<Texture2D>("sprites/buttons/xboxControllerLeftThumbstick");
            button_a = Content.Load<Texture2D>("sprites/buttons/xboxControllerButtonA");
            button_b = Content.Load<Texture2D>("sprites/buttons/xboxControllerButtonB");
            button_y = Content.Load<Texture2D>("sprites/buttons/xboxControllerButtonY");
            button_leftshoulder = Content.Load<Texture2D>("sprites/buttons/xboxControllerLeftShoulder");
            button_rightshoulder = Content.Load<Texture2D>("sprites/buttons/xboxControllerRightShoulder");

            
            // The engine is created before the banks because each bank is built against it; these
            // are file paths on disk, not content names.
            audioEngine = new AudioEngine(@"Content\Audio\GameAudio.xgs");
            waveBank = new WaveBank(audioEngine, @"Content\Audio\Wave Bank.xwb");
            soundBank = new SoundBank(audioEngine, @"Content\Audio\Sound Bank.xsb");
            
               
            // The loop runs for i = 1 to 59, giving 59 sprites that start at (300, 200) inside an
            // 800 by 600 area in the "speed" style. Each pass asks for the same glow texture,
            // which the content manager returns from its cache after the first load.
            for (int i = 1; i < 60; i++)
            {
                bits.Add(new effectBit(new Vector2(300, 200), Content.Load<Texture2D>("glow"), new Vector2 (800,600),"speed"));
            }

            // Picture and text panels are centred on the viewport: with the 800-wide viewport and,
            // for example, a picture 300 wide, the picture starts at x 250 and the border adds
            // bordersize (5) on every side, giving x 245 and width 310.
            sp = newStory1;
            bordersize = 5;
            storyRec = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - (sp.Width / 2), 120, sp.Width, sp.Height);
            borderRec = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - (sp.Width / 2) - bordersize, 120 - bordersize, sp.Width + (bordersize * 2), sp.Height + (bordersize * 2));
            // Text box of 700 by 200 at y 300; its left edge is 800 / 2 - 350 = 50, and its border
            // is 5 pixels larger on each side.
            textRec = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 350, 300, 700, 200);
            textbordRec = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 350 - bordersize, 300 - bordersize, 700 + (bordersize * 2), 200 + (bordersize * 2));
            text1 = "In the not too distant future...";
            text2 = "At the edge of the Solar system...";
            text3 = "In a tiny cottege on a tiny planetoid...";
            text4 = "Lived JalnoRex and Owl.";
            txx = graphics.GraphicsDevice.Viewport.Width / 2;
            tyy = 320;


            // Each music cue is fetched once here and later replaced with a fresh one from the
            // sound bank whenever stoptracks or stoptracks2 disposes it.
            cue_game = soundBank.GetCue("snd_music");
            cue_game_def = soundBank.GetCue("snd_music");
            cue_ending = soundBank.GetCue("snd_music_end");
            cue_title = soundBank.GetCue("snd_music_title");
            cue_story = soundBank.GetCue("snd_music_story");
            cue_boss = soundBank.GetCue("snd_music_boss");

            cue_riddle = soundBank.GetCue("snd_music_riddle");

            // Starts on the story cue; the first call to music_actions switches it to the cue that
            // matches the screen.
            current_cue = cue_story;


            //Category Controls
            musicCategory = audioEngine.GetCategory("Music");
            // The category name must match one in the XACT project; its volume scales every cue in
            // that category.
            musicCategory.SetVolume(user_music_volume);
        }

        /// <summary>
        /// Every screen the game can be on; Update and Draw each switch on currentGameState, and a
        /// state with no case there gets no input handling or drawing beyond the shared parts
        /// around the switch.
        /// </summary>
        enum GameState
        {
            Start,
            InGame,
            Pause,
            Menu,
            Credits,
            Story,
            Exit,
            End,
            End2,
            Debug,
            DeleteSave,
            Options,
            cantbuy,
            instructions,
            memoryerror,
            teleportmap
        };
        /// <summary>
        /// Page number for the Story (0 to 5), End (0 to 4) and End2 (from 1) screens; each of
        /// those flows resets it when it starts.
        /// </summary>
        int storypart = 0;

        /// <summary>
        /// Left at the enum's first member, Start, so the game opens on the splash fade.
        /// </summary>
        GameState currentGameState;

        int mAlphaValue = 1;
        int mFadeIncrement = 3;
        double mFadeDelay = .035;
        /// <summary>
        /// Alpha used by the splash and by End2, moved by fade_speed each update; the sign of
        /// fade_speed tells whether it is fading in or out.
        /// </summary>
        float fade_amount = 0;
        float fade_speed = .005f;

        /// <summary>
        /// One shared generator for the whole game, exposed through Random and used by
        /// RandomBetween and get_loadmessage.
        /// </summary>
        static Random random = new Random();

        Vector2 Logo_pos = new Vector2(300, 200);
        float logo_dir = .5f;
        /// <summary>
        /// Size of the pulsing player marker on the map, moved by icon_increase on each draw and
        /// bounced between 2 and 3.
        /// </summary>
        float icon_size = 2.0f, icon_increase = 0.1f;

        public static Random Random
        {
            get { return random; }
        }

        /// <summary>
        /// Scales a 0..1 draw into the range; for example min 2, max 4 and a draw of 0.25 give 2 +
        /// 0.25 * 2 = 2.5.
        /// </summary>
        public static float RandomBetween(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }

        /// <summary>
        /// Anchor for the menu's option name and description text.
        /// </summary>
        Vector2 menupos = new Vector2(260, 400);

        /// <summary>
        /// Starts the ending at its first page; the End case in Update then steps through the pages
        /// and hands over to End2.
        /// </summary>
        public void endgame()
        {
            storypart = 0;
            currentGameState = GameState.End;
        }

        public void play_cue(string snd)
        {
            // user_sfx_volume is only ever 0 or 1, so this is the on/off switch for every sound
            // played through this method.
            if (user_sfx_volume == 1)//only play when sound effects are on
            {
                soundBank.PlayCue(snd);
            }
        }

        /// <summary>
        /// Reports whether the sound bank has any cue in use at all, not whether one particular
        /// sound is playing.
        /// </summary>
        public bool is_playing()
        {
            return soundBank.IsInUse;
        }

        /// <summary>
        /// Every listed slot is cleared in key_state and keys drops by one per entry before the
        /// list is emptied; for example temp_key {4, 7} clears slots 4 and 7 and lowers keys by 2.
        /// </summary>
        public void reset_temp_keys()//lose the keys collected since the last checkpoint
        {
            for (int i = 0; i < temp_key.Count; i++)
            {
                keys--;
                key_state[temp_key[i]] = false;
            }
            temp_key.Clear();
        }

        private void LoadNextLevel()
        {
            string levelPath, namesPath, enemiesPath;
            // Each pass tries the next numbered file. A missing file sends the index back to -1 so
            // the next pass tries level 0, and only a missing level 0 throws.
            while (true)
            {
                levelIndex++;
                // For example levelIndex 0 gives "Content/levels/0.txt".
                levelPath = string.Format("levels/{0}.txt", levelIndex);
                levelPath = "Content/" + levelPath;
                // The names and enemies files are the same whatever level number is being loaded.
                namesPath = "Content/levels/names0.txt";
                enemiesPath = "Content/levels/enemies0.txt";

                if (File.Exists(levelPath))
                {
                    break;
                }

                if (levelIndex == 0)
                {
                    throw new Exception("No levels found.");
                }

                levelIndex = -1;//go back to the first level
            }

            // The old level is disposed before its replacement is built, so only one Level holds
            // its resources at a time.
            if (level1 != null)
            {
                level1.Dispose();
            }

            // The new Level gets the game's service container, the three file paths, this game and
            // the checkpoint to start from.
            level1 = new Level(Services, levelPath, namesPath, enemiesPath, this, current_checkpoint);
        }

        /// <summary>
        /// Steps back one so LoadNextLevel reloads the same file. On the first call, with
        /// levelIndex at -1, it becomes -2 and then -1; if "levels/-1.txt" does not exist the loop
        /// wraps round and level 0 is loaded.
        /// </summary>
        public void ReloadCurrentLevel()
        {
            levelIndex--;
            LoadNextLevel();
        }

        public int get_time()
        {
            // Milliseconds part of the last frame's elapsed time, for example about 16 at 60
            // frames a second.
            return GT.ElapsedGameTime.Milliseconds;
        }

        /// <summary>
        /// Walks the rooms in row order, counting x from 0 to 14 and then moving to the next row,
        /// until (tx, ty) matches and returns that flag; for example (3, 2) is reached at index 33.
        /// A tx outside 0..14 never matches and gives false.
        /// </summary>
        public bool check_discovered(int tx, int ty)//rooms are stored 15 to a row
        {
            int xx = 0, yy = 0;
            for (int i = 0; i <= 240; i++)
            {
                if (xx == tx & yy == ty)
                {
                    return discovered_rooms[i];
                }

                xx++;
                if (xx > 14)
                {
                    xx = 0;
                    yy++;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same row-order walk as check_discovered to find the index, and reads level1, so
        /// it needs a level to exist.
        /// </summary>
        public void add_discovered(int tx, int ty)
        {
            int xx = 0, yy = 0;
            for (int i = 0; i <= 240; i++)
            {
                if (xx == tx & yy == ty)
                {
                    if (level1.teleporting)
                    {
                        return;//rooms passed while teleporting are not discovered
                    }
                    discovered_rooms[i] = true;
                    return;
                }

                xx++;
                if (xx > 14)
                {
                    xx = 0;
                    yy++;
                }
            }
        }

        /// <summary>
        /// Marks all 240 rooms as discovered, so the map shows them all and every teleporter
        /// becomes selectable.
        /// </summary>
        public void discover_all()
        {
            for (int i = 0; i < discovered_rooms.Count; i++)
            {
                discovered_rooms[i] = true;
            }
        }

        /// <summary>
        /// Kept across frames, so screens that do not set their own style, such as Credits, keep
        /// the style of the screen shown before them.
        /// </summary>
        string biteffectstyle = "speed";

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {

            // Later calls such as get_time read this stored value between updates.
            GT = gameTime;//get the game time

            // If the pad that pressed Start had no profile yet, keep looking it up each update and
            // load the save as soon as one appears.
            if (gamer == null && found_control)
            {
                gamer = SignedInGamer.SignedInGamers[controllingPlayer];
                if (gamer != null)//load if we have a green light
                {
                    Load();
                }
            }

            // The first update in which the device reports ready loads the save once; loaded stays
            // true afterwards so the load is not repeated.
            if (found_control && !loaded && saveDevice.IsReady)//the game has 'green lights' to load
            {
                Load();
                loaded = true;
            }

            elapseTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            frameCounter++; // Number of calls of the Update function per second


            // XACT needs the engine updated every frame for cues to start, stop and report their
            // state.
            audioEngine.Update();
            if (elapseTime > 1)
            {
                this.FPS = frameCounter;
                frameCounter = 0;
                elapseTime = 0;
            }

            // Refreshed every update, so a purchase made during play shows up straight away in
            // is_trial.
            if (pc_test == false)
            {
                is_trial = Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode;
            }



            // All states below read this one snapshot of the controlling pad for the frame.
            GamePadState controllerState = GamePad.GetState(controllingPlayer);
            
            Vector2 movement = controllerState.ThumbSticks.Left;

            //fade out the background for pause screens
            bgfade += bgfadeamount;

            // bgfadeamount + (-bgfadeamount) * 2 is just -bgfadeamount, so a step of 0.01 becomes
            // -0.01 once bgfade passes 1, and turns positive again once it drops below 0.
            if (bgfade > 1 | bgfade < 0)
            {
                bgfadeamount = bgfadeamount + (-bgfadeamount) * 2;
            }

            if (pc_test)
            {
                found_control = true;
            }

            // On the menu and only until a pad is found, pads one to four are checked in order and
            // the first with Start down becomes the controlling player. The for loop has no
            // braces, so the if is its body and break ends the search.
            if (found_control == false & currentGameState == GameState.Menu)//look for start press
            {
                for (PlayerIndex player = PlayerIndex.One; player <= PlayerIndex.Four; player++)
                if (GamePad.GetState(player).Buttons.Start == ButtonState.Pressed)
                {
                    controllingPlayer = player;
                    found_control = true;
                    // A failure while creating the save device sends the player to the memoryerror
                    // screen instead of stopping the game.
                    try
                    {

                        this.init_save();
                        got_save = true;
                    }
                    catch
                    {
                        currentGameState = GameState.memoryerror;
                    }

                    // This may still be null if the pad has no signed-in profile; the check at the
                    // top of Update keeps retrying.
                    gamer = SignedInGamer.SignedInGamers[controllingPlayer];
                    break;
                }
            }

            // Counts down the time after a save, during which save refuses to start again.
            if (saving > 0)
            {
                saving=saving-1;
            }

            // Vibration runs while rumbletime is positive and stops when it reaches zero.
            if (rumbletime > 0)
            {
                GamePad.SetVibration(controllingPlayer, 0.7f, 0.7f);
                rumbletime=rumbletime-1;
            }
            else
            {
                GamePad.SetVibration(controllingPlayer, 0, 0);
            }

            // This call comes after the one above, so outside play it overrides any rumble while
            // rumbletime still counts down.
            if (currentGameState != GameState.InGame)
            {
                GamePad.SetVibration(controllingPlayer, 0, 0);//turn off vibration in all but game state
            }


            //effectbits------------------------------------------------------------------
            Color biteffectcolor = Color.Gold;

            // Each check overwrites the one before it, so the last match wins; in play, a teleport
            // fade or any room in row 15 switches the effect to a white starfield.
            if (currentGameState == GameState.Menu) { biteffectstyle = "speed"; biteffectcolor = Color.Gold; }
            if (currentGameState == GameState.Pause) { biteffectstyle = "randomstars"; biteffectcolor = Color.Violet; }
            if (currentGameState == GameState.Story) { biteffectstyle = "starfield"; biteffectcolor = Color.White; }
            if (currentGameState == GameState.End) { biteffectstyle = "starfield2"; biteffectcolor = Color.Violet; }
            if (level1 != null && currentGameState == GameState.InGame & (level1.teleport_fade | level1.room_y == 15))
            { biteffectstyle = "starfield"; biteffectcolor = Color.White; }
            

            // All effect sprites move every frame whatever the screen, even where Draw does not
            // paint them.
            foreach (var bit in bits)
            {
                bit.Update(biteffectstyle, game_speed, biteffectcolor);
            }

            switch (currentGameState)
            {
                case GameState.InGame:
                    {
                        PreviousGameState = GameState.InGame;

                        // Allows the game to exit
                        if (Keyboard.GetState().IsKeyDown(Keys.Escape))
                            this.Exit();

                        // After 50 ticks, A jumps the reveal straight to 600 so the next Draw
                        // (which adds 2) shows every line; for example pressing at 120 gives 600,
                        // then 602, past the last threshold.
                        if (riddle_time > 50)
                        {
                            if (controllerState.IsButtonDown(Buttons.A) == true & riddle_time < 600)
                            {
                                riddle_time = 600;
                            }
                        }
                       

                        // Positive values move left and negative values move right. The stick has
                        // a 0.4 dead zone, and the stick and D-pad are checked separately, so
                        // holding both calls move_left twice in one update.
                        if (movement.X < -0.4)
                            level1.player.move_left(1.5f);
                        if (movement.X > 0.4)
                            level1.player.move_left(-1.5f);

                        if (controllerState.IsButtonDown(Buttons.DPadLeft) == true)
                        {
                            level1.player.move_left(1.5f);
                        }
                        if (controllerState.IsButtonDown(Buttons.DPadRight) == true)
                        {
                            level1.player.move_left(-1.5f);
                        }

                        // Jump fires only on the update A goes down; holding A keeps holdjump set,
                        // and releasing it calls stopJump on every update that A stays up.
                        if (controllerState.IsButtonDown(Buttons.A) == true)
                        {
                            if (holdjump == false)
                            {
                                level1.player.Jump();
                            }
                            holdjump = true;
                        }
                        else
                        {
                            holdjump = false;
                            level1.player.stopJump();
                        }

                        //offer the purchase in demo mode

                        if (!pc_test && Guide.IsTrialMode == true)
                        {
                            // In trial mode, Back opens the marketplace, but only for a profile
                            // that can_buy accepts.
                            if (controllerState.IsButtonDown(Buttons.Back) == true && can_buy())
                            {
                                Guide.ShowMarketplace(controllingPlayer);
                            }
                        }

                        // A disconnected pad pauses the game so play does not carry on without
                        // input.
                        if (controllerState.IsConnected == false)
                        {
                            currentGameState = GameState.Pause;
                            play_cue("snd_pause");
                        }//if controller is disconnected, pause the game

                        // While the trigger is held, game_speed is reset to 1 unless bullettime is
                        // above 1.5, there is no bridge and the screen is still; with the trigger
                        // up, speed returns to 1 and bullettime refills.
                        if (controllerState.IsButtonDown(Buttons.RightTrigger) == true)
                        {
                            if (!(bullettime > 1.5 & level1.bridge == 0 & level1.screen_still() == true))
                            { game_speed = 1; }
                        }
                        else
                        {
                            game_speed = 1;
                            if (bullettime < maxbullettime)
                                bullettime+=.1f;
                        }

                        if (controllerState.IsButtonDown(Buttons.Y) == true && holdY == false)
                        {
                            holdY = true;
                        }

                        if (controllerState.IsButtonDown(Buttons.Y) == false)
                        {
                            holdY = false;
                        }

                        // X opens the teleport map only while standing on a teleporter, with the
                        // cursor starting on the player's own room.
                        if (controllerState.IsButtonDown(Buttons.X) == true && level1.on_teleporter == true)
                        {
                            map_select_x = level1.room_x;
                            map_select_y = level1.room_y;
                            currentGameState = GameState.teleportmap;
                        }

                        // helddown mirrors B on every update, so the player sees B as held for
                        // exactly as long as it is down.
                        if (controllerState.IsButtonDown(Buttons.B) == true)
                        {
                            level1.player.helddown = true;
                        }
                        else
                        {
                            level1.player.helddown = false;
                        }

                        // Once dead passes 100, any face button or Start sets dead to 200 and
                        // drops the keys taken since the last checkpoint; holdstart is set so the
                        // same Start press does not also pause. Otherwise Start pauses on its
                        // press edge.
                        if (level1.player.dead > 100)//reset if dead and button is pressed
                        {
                            if (controllerState.IsButtonDown(Buttons.A) == true | controllerState.IsButtonDown(Buttons.B) == true | controllerState.IsButtonDown(Buttons.X) == true | controllerState.IsButtonDown(Buttons.Y) == true | controllerState.IsButtonDown(Buttons.Start) == true)
                            {
                                level1.player.dead = 200;
                                reset_temp_keys();

                                holdstart = true;
                            }
                        }
                        else
                            if (controllerState.IsButtonUp(Buttons.Start) == true & holdstart == true)
                            {
                                holdstart = false;
                            }
                            else if (controllerState.IsButtonDown(Buttons.Start) == true & holdstart == false)
                            {
                                holdstart = true;
                                currentGameState = GameState.Pause;
                                select = 0;
                                play_cue("snd_pause");
                            }


                        //pause music in the menu room, the riddle room, the boss rooms and on the bridge
                        if (level1.room_y == 11 & level1.room_x == 10 | level1.bridge != 0 | level1.room_y == 15 & level1.room_x == 14 | level1.room_y == 15 & level1.room_x < 10)
                        {
                            // & binds tighter than |, so each room's x and y tests are grouped
                            // before the alternatives are joined; when any of them match the music
                            // category is silenced.
                            music_actions(0f);
                            musicCategory.SetVolume(0);
                        }
                        else
                        {
                            music_actions(0.3f);
                            musicCategory.SetVolume(user_music_volume);
                        }
                    }

                    // The level updates even on an update where the input above has just switched
                    // to Pause, because this call sits after the input block but before the break.
                    level1.Update(gameTime);
                    if (!pc_test)
                    {
                        // If the system Guide overlay is open, the game pauses; any exception from
                        // the Guide query is swallowed so it cannot stop the update.
                        try
                        {
                            if (Guide.IsVisible == true)
                            {
                                currentGameState = GameState.Pause;
                                play_cue("snd_pause");
                                select = 0;
                            }
                        }
                        catch { }
                    }
                    break;
                case GameState.Start:

                    // Start skips the splash only on its press edge, checked against
                    // previousPadState, and only when mFadeIncrement is negative.
                    if (controllerState.IsButtonDown(Buttons.Start) == true && previousPadState.IsButtonDown(Buttons.Start) == false && mFadeIncrement < 0)
                    {
                        holdstart = true;
                        currentGameState = GameState.Menu;
                    }

                    // fade_amount climbs by 0.005 per update, so fading in takes about 200
                    // updates; past 1 the speed turns negative and it fades back out.
                    fade_amount += fade_speed;

                    if (fade_amount > 1)
                    {
                        fade_speed = -fade_speed;
                    }

                    // The test needs fade_speed to be negative as well, so the 0 at the very start
                    // of the fade-in does not end the splash.
                    if (fade_amount < 0 & fade_speed < 0)//wait for the fade out before skipping
                    {
                        currentGameState = GameState.Menu;
                    }

                    break;

                case GameState.Pause:
                    {
                        // Stick down or right moves the cursor down and stick up or left moves it
                        // up, both past a 0.8 threshold, and both are limited by selectdelay.
                        PreviousGameState = GameState.Pause;

                        if ((movement.Y < -0.8 | controllerState.IsButtonDown(Buttons.DPadDown) == true | movement.X > 0.8 | controllerState.IsButtonDown(Buttons.DPadRight) == true) && selectdelay == 0)
                        {
                            select++;
                            selectdelay = 10;
                            play_cue("snd_menuoption");
                        }
                        if ((movement.Y > 0.8 | controllerState.IsButtonDown(Buttons.DPadUp) == true | movement.X < -0.8 | controllerState.IsButtonDown(Buttons.DPadLeft) == true) && selectdelay == 0)
                        {
                            select--;
                            selectdelay = 10;
                            play_cue("snd_menuoption");
                        }

                        // Pause has three options: 0 resume, 1 options, 2 quit; moving past either
                        // end wraps to the other.
                        if (select < 0) { select = 2; }
                        if (select > 2) { select = 0; }

                        //toggle start
                        if (controllerState.IsButtonDown(Buttons.Start) == true & previousPadState.IsButtonDown(Buttons.Start) == false)
                        {
                            // holdjump is set so an A press that is still held does not jump on
                            // the first frame back in play.
                            holdstart = true;
                            holdjump = true;
                            currentGameState = GameState.InGame;
                            play_cue("snd_unpause");
                        }

                        // A acts only on its press edge, so a press that is still held when the
                        // menu opens does not choose an option.
                        if (controllerState.IsButtonDown(Buttons.A) == true & previousPadState.IsButtonDown(Buttons.A) == false)
                        {
                            switch (select)
                            {
                                case 0:
                                    {
                                        holdstart = true;
                                        holdjump = true;
                                        currentGameState = GameState.InGame;
                                        play_cue("snd_unpause");
                                        break;
                                    }
                                case 1:
                                    {
                                        currentGameState = GameState.Options;
                                        selectdelay = 10;
                                        play_cue("snd_menuselect");
                                        select = 0;
                                        break;
                                    }
                                case 2:
                                    {
                                        // Quit goes through the Exit screen, which sends a game
                                        // left from pause back to the main menu instead of
                                        // closing.
                                        holdstart = true;
                                        currentGameState = GameState.Exit;
                                        select = 0;
                                        play_cue("snd_menuselect");
                                        break;
                                    }
                            }

                        }
                        //pause music in the menu room, the riddle room, the boss rooms and on the bridge
                        if (level1.room_y == 11 & level1.room_x == 10 | level1.bridge != 0 | level1.room_y == 15 & level1.room_x == 14 | level1.room_y == 15 & level1.room_x < 10)
                        {
                            // Same rooms as in play; elsewhere the pause music runs at a quarter
                            // of the user volume, and the category is left as it was when the user
                            // volume is 0.
                            music_actions(0f);
                            musicCategory.SetVolume(0);
                        }
                        else
                        {
                            if (user_music_volume > 0)
                            {
                                music_actions(0.3f);
                                musicCategory.SetVolume(user_music_volume / 4);
                            }
                        }
                        break;
                    }
                case GameState.Menu:
                    {
                        PreviousGameState = GameState.Menu;

                        // The logo moves 0.5 pixels per update and reverses outside 190..210,
                        // bobbing up and down about y 200.
                        Logo_pos.Y += logo_dir;

                        if (Logo_pos.Y > 210 | Logo_pos.Y < 190)
                        {
                            logo_dir = logo_dir + (-logo_dir) * 2;
                        }

                        // Until a controlling pad is found, the menu only shows the press-Start
                        // prompt and ignores navigation.
                        if (found_control == true)
                        {
                            if (controllerState.IsButtonDown(Buttons.A) == true && previousPadState.IsButtonDown(Buttons.A) == false)
                            {
                                play_cue("snd_menuselect");
                                switch (select)
                                {
                                    case 0:
                                        {
                                            // Without the intro, the loading sequence starts at
                                            // once; with it, the story plays first and the Story
                                            // case starts loading after its last page.
                                            if (show_intro == false)
                                            {
                                                loading = 1;//flag the loading screen for when we press A
                                                this.get_loadmessage();
                                                Load();
                                            }
                                            else
                                            {
                                                
                                                storydelay = 100;
                                                storypart = 0;
                                                show_intro = false;
                                                currentGameState = GameState.Story;
                                                // In trial mode the progress is reset before the
                                                // story, so every trial starts fresh.
                                                if (Guide.IsTrialMode == true) { default_stats(); }
                                                    //start the game with the intro

                                            }
                                            mAlphaValue = 0;
                                            
                                            break;
                                        }
                                    case 1:
                                        {
                                            //instructions
                                            currentGameState = GameState.instructions;
                                            break;
                                        }
                                    case 2:
                                        {
                                            //access marketplace
                                            if (pc_test)
                                            {
                                                break;
                                            }
                                            // The marketplace opens only for a signed-in profile
                                            // that is allowed to buy and that can_buy accepts;
                                            // anything else shows the cantbuy screen.
                                            if (gamer != null && gamer.Privileges.AllowPurchaseContent == true && can_buy())
                                            {
                                                Guide.ShowMarketplace(controllingPlayer);
                                            }
                                            else
                                            {
                                                currentGameState = GameState.cantbuy;
                                            }
                                            break;
                                        }
                                    case 3:
                                        {
                                            //credits
                                            currentGameState = GameState.Credits;
                                            break;
                                        }
                                    case 4:
                                        {
                                            //options
                                            currentGameState = GameState.Options;
                                            selectdelay = 10;
                                            select = 0;
                                            break;
                                        }
                                    case 5:
                                        {
                                            //clear save
                                            if (!pc_test)
                                            {
                                                // In trial mode clearing the save does nothing,
                                                // since trial play is never saved.
                                                if (Guide.IsTrialMode == true)
                                                {
                                                    //do nothing, no save
                                                }
                                                else
                                                {
                                                    currentGameState = GameState.DeleteSave;
                                                }
                                            }
                                            else
                                            {
                                                currentGameState = GameState.DeleteSave;
                                            }
                                            break;
                                        }
                                    case 6:
                                        {
                                            //exit
                                            currentGameState = GameState.Exit;
                                            break;
                                        }
                                }

                            }

                            // Moving down skips option 2 (buy) in the full game and option 5
                            // (clear save) in trial; for example, in the full game going down from
                            // 1 gives 2 and then 3.
                            if ((movement.Y < -0.8 | controllerState.IsButtonDown(Buttons.DPadDown) == true | movement.X > 0.8 | controllerState.IsButtonDown(Buttons.DPadRight) == true) && selectdelay == 0)
                            {
                                select++;
                                selectdelay = 10;
                                play_cue("snd_menuoption");

                                if (!pc_test)
                                {
                                    if ((Guide.IsTrialMode == false && select == 2))
                                    {
                                        select = 3;
                                    }

                                    if ((Guide.IsTrialMode == true && select == 5))
                                    {
                                        select = 6;
                                    }
                                }
                            }
                            // Moving up skips the same options in the other direction; for
                            // example, in trial going up from 6 gives 5 and then 4.
                            if ((movement.Y > 0.8 | controllerState.IsButtonDown(Buttons.DPadUp) == true | movement.X < -0.8 | controllerState.IsButtonDown(Buttons.DPadLeft) == true) && selectdelay == 0)
                            {
                                select--;
                                selectdelay = 10;
                                play_cue("snd_menuoption");

                                if (!pc_test)
                                {
                                    if ((Guide.IsTrialMode == false && select == 2))
                                    {
                                        select = 1;
                                    }

                                    if ((Guide.IsTrialMode == true && select == 5))
                                    {
                                        select = 4;
                                    }
                                }
                            }

                            // The wrap runs after the skips, so in trial going down from 6 gives
                            // 7, which wraps to 0.
                            if (select < 0) { select = 6; }
                            if (select > 6) { select = 0; }
                        }
                        // The menu plays music at the full user volume.
                        musicCategory.SetVolume(user_music_volume);
                        music_actions(0.3f);
                        break;
                    }
                case GameState.Credits:
                    {
                        if (controllerState.IsButtonDown(Buttons.B) == true)
                        {
                            holdstart = true;
                            currentGameState = GameState.Menu;
                            play_cue("snd_menuback");
                        }

                        // The countdown stops at -1000; nothing on the credits screen waits on it.
                        if (storydelay>-1000)
                        this.storydelay--;
                        music_actions(0.3f);
                        break;
                    }
                case GameState.instructions:
                    {
                        if (controllerState.IsButtonDown(Buttons.B) == true)
                        {
                            holdstart = true;
                            currentGameState = GameState.Menu;
                            play_cue("snd_menuback");
                        }
                        music_actions(0.3f);
                        break;
                    }
                case GameState.cantbuy:
                    {
                        if (controllerState.IsButtonDown(Buttons.B) == true)
                        {
                            holdstart = true;
                            currentGameState = GameState.Menu;
                            play_cue("snd_menuback");
                        }
                        music_actions(0.3f);
                        break;
                    }
                case GameState.memoryerror:
                    {
                        // X asks for a new storage device and returns to the previous screen; if
                        // the prompt throws, the screen stays.
                        if (controllerState.IsButtonDown(Buttons.X) == true)
                        {
                            try
                            {
                                ((SharedSaveDevice)saveDevice).PromptForDevice();
                                currentGameState = PreviousGameState;
                            }
                            catch  { }
                        }
                        music_actions(0.3f);
                        break;
                    }
                case GameState.Options:
                    {
                        // Options uses only up and down to move between its three rows; left and
                        // right change the music volume instead.
                        if ((movement.Y < -0.8 | controllerState.IsButtonDown(Buttons.DPadDown) == true) && selectdelay == 0)
                        {
                            select++;
                            selectdelay = 10;
                            play_cue("snd_menuoption");
                        }
                        if ((movement.Y > 0.8 | controllerState.IsButtonDown(Buttons.DPadUp) == true) && selectdelay == 0)
                        {
                            select--;
                            selectdelay = 10;
                            play_cue("snd_menuoption");
                        }

                        //decrease music volume
                        if ((movement.X < -0.8 | controllerState.IsButtonDown(Buttons.DPadLeft) == true) && selectdelay == 0)
                        {
                            // Volume changes by 0.1 only on row 0, but selectdelay is set on every
                            // row so a held stick still waits before the next move.
                            if (select == 0)
                            {
                                user_music_volume = user_music_volume - 0.1f;
                                play_cue("snd_menuselect");
                            }
                            
                            selectdelay = 10;
                        }

                        //increase music volume
                        if ((movement.X > 0.8 | controllerState.IsButtonDown(Buttons.DPadRight) == true) && selectdelay == 0)
                        {
                            if (select == 0)
                            {
                                user_music_volume = user_music_volume + 0.1f;
                                play_cue("snd_menuselect");
                            }
                            
                            selectdelay = 10;
                        }


                        //toggle sfx
                        if (controllerState.IsButtonDown(Buttons.A) == true && select == 1 && selectdelay == 0)
                        {
                            // The confirming sound is played only when turning sound on, since
                            // play_cue is silent while the volume is 0.
                            if (user_sfx_volume == 0)
                            {
                                user_sfx_volume = 1.0f;
                                play_cue("snd_menuselect");
                            }
                            else
                            { 
                                user_sfx_volume = 0;
                            }
                            selectdelay = 10;
                        }


                        // Back, on row 2 or by B, returns to whichever of menu or pause opened the
                        // options.
                        if (controllerState.IsButtonDown(Buttons.A) == true && select == 2 && selectdelay == 0)
                        {
                            //go back to paused or header screen
                            holdstart = true;
                            currentGameState = PreviousGameState;
                            selectdelay = 10;
                            play_cue("snd_menuback");
                        }


                        if (controllerState.IsButtonDown(Buttons.B) == true && selectdelay == 0)
                        {
                            //go back to paused or header screen
                            holdstart = true;
                            currentGameState = PreviousGameState;
                            selectdelay = 10;
                            play_cue("snd_menuback");
                        }

                        // Both volumes are clamped to 0..1 after the steps above; stepping up from
                        // 0.9 can land just above 1 in float arithmetic and is pulled back to 1.
                        if (user_sfx_volume<0)
                        {
                            user_sfx_volume = 0;
                        }
                        if (user_music_volume<0)
                        {
                            user_music_volume = 0;
                        }
                        if (user_sfx_volume>1)
                        {
                            user_sfx_volume = 1;
                        }
                        if (user_music_volume>1)
                        {
                            user_music_volume = 1;
                        }



                        if (select < 0) { select = 2; }
                        if (select > 2) { select = 0; }

                        // Applying the volume on every update lets the change be heard while it is
                        // being adjusted.
                        musicCategory.SetVolume(user_music_volume);
                        music_actions(0.3f);
                        break;
                    }
                case GameState.Story:
                    {
                        // holdstart is cleared only once A is released, so one press turns only
                        // one page.
                        if (controllerState.IsButtonUp(Buttons.A) == true & holdstart == true)
                        {
                            holdstart = false;
                        }



                        // The countdown pauses while loading so pages cannot be turned behind the
                        // loading screen.
                        if (storydelay > 0 & loading == 0)
                        { storydelay--; }//count down to reduce accidental skipping
                        if (storydelay < 0 | storydelay > 1000) { storydelay = 0; }

                        // A turns the page once the delay is over; after the sixth page (storypart
                        // 5 becomes 6) the loading sequence starts.
                        if (storydelay == 0 & controllerState.IsButtonDown(Buttons.A) == true & holdstart == false)
                        {
                            holdstart = true;
                            storypart++;
                            play_cue("snd_menuselect");

                            storydelay = 100;
                            if (storypart > 5)//last of story
                            {
                                loading = 1;//flag the loading screen for when we press A
                                this.get_loadmessage();
                                Load();
                            }
                        }
                        musicCategory.SetVolume(user_music_volume);
                        music_actions(0.3f);
                        break;
                    }

                case GameState.Exit:
                    {
                        // Start confirms: from the main menu it closes the game, from a paused
                        // game it returns to the menu. B goes back to the previous screen.
                        // holdstart makes each act on a fresh press.
                        if (controllerState.IsButtonUp(Buttons.Start) == true & holdstart == true)
                        {
                            holdstart = false;
                        }
                        else
                            if (controllerState.IsButtonDown(Buttons.Start) == true & holdstart == false)
                            {
                                holdstart = true;
                                
                                if (PreviousGameState == GameState.Menu)
                                {
                                    play_cue("snd_menuselect");
                                    this.Exit();
                                }
                                else
                                {
                                    play_cue("snd_menuselect");
                                    currentGameState = GameState.Menu;
                                }
                            }
                            else if (controllerState.IsButtonDown(Buttons.B) == true & holdstart == false)
                            {
                                holdstart = true;
                                currentGameState = PreviousGameState;

                                play_cue("snd_menuback");
                            }
                        break;
                    }
                case GameState.teleportmap:
                    {
                        // B closes the map; A teleports only to a discovered room that holds a
                        // teleporter, passing the target room and position to the level and
                        // starting its fade.
                        if (controllerState.IsButtonDown(Buttons.B) == true)
                        {
                            currentGameState = GameState.InGame;
                        }
                        else if (controllerState.IsButtonDown(Buttons.A) == true)
                        {
                            if (is_teleport_location(map_select_x, map_select_y) && check_discovered(map_select_x,map_select_y))//teleport if space is discovered and teleporter
                            {
                                var teleport_pos = get_teleport_position(map_select_x, map_select_y); 
                                currentGameState = GameState.InGame;
                                level1.teleport_target = new Vector2(map_select_x, map_select_y);
                                level1.teleport_target_pos = teleport_pos;
                                level1.teleport_fade = true;
                                // holdjump is set so the A that confirmed the teleport does not
                                // jump on return to play.
                                holdjump = true;
                                play_cue("snd_teleport_prepare");
                                reset_bits();
                            }
                        }
                        // Down raises y because rows are counted from the top of the map.
                        if ((movement.X < -0.8 | controllerState.IsButtonDown(Buttons.DPadLeft) == true) && selectdelay == 0)
                        {
                            //look left
                            map_select_x--;
                            play_cue("snd_menuselect");
                            selectdelay = 10;
                        }
                        if ((movement.X > 0.8 | controllerState.IsButtonDown(Buttons.DPadRight) == true) && selectdelay == 0)
                        {
                            //look right
                            map_select_x++;
                            play_cue("snd_menuselect");
                            selectdelay = 10;
                        }
                        if ((movement.Y < -0.8 | controllerState.IsButtonDown(Buttons.DPadDown) == true) && selectdelay == 0)
                        {
                            //look down
                            map_select_y++;
                            play_cue("snd_menuselect");
                            selectdelay = 10;
                        }
                        if ((movement.Y > 0.8 | controllerState.IsButtonDown(Buttons.DPadUp) == true) && selectdelay == 0)
                        {
                            //look up
                            map_select_y--;
                            play_cue("snd_menuselect");
                            selectdelay = 10;
                        }

                        //wrap round the edges for selecting teleporters

                        if (map_select_x > 14) { map_select_x = 0; }
                        if (map_select_x < 0) { map_select_x = 14; }
                        if (map_select_y > 14) { map_select_y = 0; }
                        if (map_select_y < 0) { map_select_y = 14; }
                        break;
                    }
                
                case GameState.DeleteSave:
                    {
                        // Deleting needs both shoulders held together on a fresh press; B cancels.
                        if (controllerState.IsButtonUp(Buttons.Start) == true & holdstart == true)
                        {
                            holdstart = false;
                        }
                        else if ((controllerState.IsButtonDown(Buttons.LeftShoulder) == true && 
                                    controllerState.IsButtonDown(Buttons.RightShoulder) == true) && 
                                    holdstart == false)
                        {
                            holdstart = true;
                            // Clears progress and writes the cleared state straight to the save
                            // file.
                            DeleteSave();
                            currentGameState = GameState.Menu;
                            play_cue("snd_hurt");
                        }
                        else if (controllerState.IsButtonDown(Buttons.B) == true & holdstart == false)
                        {
                            holdstart = true;
                            currentGameState = PreviousGameState;
                        }
                       
                        music_actions(0.3f);
                        break;
                    }
                case GameState.End:
                    // The ending pages work like the story pages: a 100-update delay, then A turns
                    // the page.
                    if (controllerState.IsButtonUp(Buttons.A) == true & holdstart == true)
                    {
                        holdstart = false;
                    }
                    if (storydelay > 0)
                    { storydelay--; }//count down to reduce accidental skipping

                    if (storydelay == 0 & controllerState.IsButtonDown(Buttons.A) == true & holdstart == false)
                    {
                        holdstart = true;
                        storypart++;
                        play_cue("snd_menuselect");
                        storydelay = 100;
                        // After the fifth page (storypart 4 becomes 5), End2 starts at part 1 with
                        // fade_speed made positive, so its picture fades in.
                        if (storypart > 4)//last of story
                        {
                            currentGameState = GameState.End2;
                            storypart = 1;
                            storydelay = 100;

                            mAlphaValue = 1;
                            if (fade_speed < 0) { fade_speed = -fade_speed; }
                        }
                    }
                    musicCategory.SetVolume(user_music_volume);
                    music_actions(0.3f);
                    break;
                case GameState.End2:
                    if (controllerState.IsButtonUp(Buttons.A) == true & holdstart == true)
                    {
                        holdstart = false;
                    }

                    fade_amount += fade_speed;
                    // Clamping to exactly 1 lets the A check below and the icon in Draw test
                    // fade_amount == 1.
                    if (fade_amount > 1) { fade_amount = 1; }
                    // Each fade-out advances one part and fades the next back in; when the count
                    // passes 2 the credits follow.
                    if (fade_amount < 0 & fade_speed < 0)
                    {
                        storypart++;
                        if (storypart > 2)
                        {
                            currentGameState = GameState.Credits;
                            storypart = 0;
                            storydelay = 100;
                        }
                        fade_speed = -fade_speed;
                    }

                    // A works only once the picture has fully faded in, and starts fading it out.
                    if (controllerState.IsButtonDown(Buttons.A) == true & holdstart == false & fade_amount == 1)
                    {
                        holdstart = true;
                        fade_speed = -fade_speed;
                        musicCategory.SetVolume(user_music_volume);
                        music_actions(0.3f);
                    }

                    if (storydelay>-1000)                    
                    storydelay--;

                    fadeactions(gameTime);
                    music_actions(0.3f);
                    break;
            }


            //track loading state and load when loading screen is shown
            if (loading != 0)
            {
                // The count reaches 5 on the fourth update after loading starts, giving Draw time
                // to show the loading screen before the work begins.
                loading++;

                if (loading == 5)
                {
                    this.Load();
                }//lets the screen lag a bit, wasn't appearing fast enough
                // The level is rebuilt only once the save device has finished, so it starts from
                // the checkpoint Load read.
                if (loading > 5 && !saveDevice.IsBusy)
                {
                    ReloadCurrentLevel();
                    storydelay = 100;
                    storypart = 0;
                    currentGameState = GameState.InGame;
                }
            }



            // Counted down once per update whichever screen is showing.
            if (selectdelay>0)
            selectdelay--;

            

            base.Update(gameTime);
            // A fresh read of the pad rather than controllerState, stored for the press-edge
            // checks in the next update.
            previousPadState = GamePad.GetState(controllingPlayer);
        }

        public void get_loadmessage()
        {
            List<string> loadin_messages = new List<string>();
                // NextDouble gives 0 up to but not including 1, so num is below 5 and its whole
                // part picks one of the five messages; for example 3.7 picks entry 3.
                double num = random.NextDouble() * 5;
                loadin_messages.Add("GET PSYCHED!");
                loadin_messages.Add("Retriculating rooms...");
                loadin_messages.Add("GET READY!!");
                loadin_messages.Add("Checking the checkpoints...");
                loadin_messages.Add("Stay a while!");
                loadmessage = loadin_messages.ElementAt((int)num);
        }

        //riddle algorithm

        public void get_riddle()
        {
            //default texts
            riddle_text1 = "Welcome to the riddle realm!";
            // These defaults remain when no case matches keys + 1.
            riddle_text2 = "How many of each animal did Moses";
            riddle_text3 = "take onto the ark?";

            answer1 = "0";
            answer2 = "1";
            answer3 = "2";

            // riddle_answer holds the position of the correct answer among A, B and C, counting
            // from 0.
            this.riddle_answer = 0;

            // The riddle depends on how many keys are held: keys 0 gives case 1 and keys 29 gives
            // case 30. Draw calls this on every frame in the riddle room, so all six strings are
            // rebuilt each frame.
            switch (keys + 1)
            {
                case 30:
                    {
                        riddle_text1 = "Welcome to the riddle realm!";
                        riddle_text2 = "What is considered to be the most";
                        riddle_text3 = "dangerous large animal in Africa?";

                        answer1 = "Hippo";
                        answer2 = "Polar bear";
                        answer3 = "Giraffe";

                        this.riddle_answer = 0;

                        break;
                    }
                case 29:
                    {
                        riddle_text1 = "You wanna key? Then I have a question for ye!";
                        riddle_text2 = "In what year did the Battle of Hastings";
                        riddle_text3 = "take place?";

                        answer1 = "1966";
                        answer2 = "1066";
                        answer3 = "2066";

                        this.riddle_answer = 1;
                        break;
                    }

                case 28:
                    {
                        riddle_text1 = "Answer my question, and you will go free!";
                        riddle_text2 = "What was the prison island,";
                        riddle_text3 = "Alcatraz Island, also refered to as?";

                        answer1 = "National Treasure";
                        answer2 = "8mm";
                        answer3 = "The Rock";

                        this.riddle_answer = 2;

                        break;

                    }

                case 27:
                    {
                        riddle_text1 = "Back for more? A fresh riddle for you!";
                        riddle_text2 = "What was the name of the computer that";
                        riddle_text3 = "beat Chess champion Garry Kasparov in 1997?";

                        answer1 = "Deep thought";
                        answer2 = "Deep hurting";
                        answer3 = "Deep blue";

                        this.riddle_answer = 2;

                        break;
                    }

                case 26:
                    {
                        riddle_text1 = "This riddle will (possibly) melt your brain!";
                        riddle_text2 = "Orangutans are crazy orange apes that";
                        riddle_text3 = "live in the jungle. What do they like to eat?";

                        answer1 = "Delicious Human flesh";
                        answer2 = "Steel";
                        answer3 = "Fruit";

                        this.riddle_answer = 2;

                        break;
                    }

                case 25:
                    {
                        riddle_text1 = "I bring a question, you bring the answer!";
                        riddle_text2 = "If JalnoRex had a sports car, ";
                        riddle_text3 = "what colour would it be?";

                        answer1 = "Red";
                        answer2 = "Blue";
                        answer3 = "Transparent";

                        this.riddle_answer = 4;

                        break;
                    }

                case 24:
                    {
                        riddle_text1 = "This question will give you 'oooooooh?'";
                        riddle_text2 = "Mars is the Roman god of war, ";
                        riddle_text3 = "but Who is the Greek god of war?";

                        answer1 = "Pluto";
                        answer2 = "Ares";
                        answer3 = "Apollo";

                        this.riddle_answer = 1;

                        break;

                    }

                case 23:
                    {
                        riddle_text1 = "This question is OUT OF THE WORLD!";
                        riddle_text2 = "Which was the first animal ";
                        riddle_text3 = "to enter Earth's orbit?";

                        answer1 = "Maxwell the cow";
                        answer2 = "Laika the dog";
                        answer3 = "Vladimir the bear";

                        this.riddle_answer = 1;

                        break;
                    }

                case 22:
                    {
                        riddle_text1 = "I found that riddles can't replace love";
                        riddle_text2 = "Where did the Aztec people live? ";
                        riddle_text3 = "(aside from the obvious 'Aztec houses')";

                        answer1 = "Mesoamerica";
                        answer2 = "Mesopotamia";
                        answer3 = "Mesozoica";

                        this.riddle_answer = 0;

                        break;
                    }

                case 21:
                    {
                        riddle_text1 = "Once again, you enter the house of questions!";
                        riddle_text2 = "If I have 15 apples in one hand ";
                        riddle_text3 = "and 12 in the other, what do I have?";

                        answer1 = "20 Apples";
                        answer2 = "1 apple";
                        answer3 = "Large hands";

                        this.riddle_answer = 2;

                        break;
                    }
                case 20:
                    {
                        riddle_text1 = "There is a sale on BRAIN TEASERS today";
                        riddle_text2 = "We all know they are clever girls, ";
                        riddle_text3 = "but should Velociraptors have feathers?";

                        answer1 = "maybe?";
                        answer2 = "Yes, but they are cooler without them";
                        answer3 = "opinion based trivia questions are dumb";

                        this.riddle_answer = 4;

                        break;
                    }
                case 19:
                    {
                        riddle_text1 = "The mind is a prison, and only I have the key!";
                        riddle_text2 = "If you commit a crime in Vatican city, ";
                        riddle_text3 = "Where do you serve your sentence?";

                        answer1 = "In an Italian prison";
                        answer2 = "In the Vatican dungeon";
                        answer3 = "In a gulag on the moon";

                        this.riddle_answer = 0;

                        break;

                    }
                case 18:
                    {
                        riddle_text1 = "I have the key, the price: one correct answer!";
                        riddle_text2 = "What was the first manned craft to land on ";
                        riddle_text3 = "the moon?";

                        answer1 = "A viking longship";
                        answer2 = "Apollo 11";
                        answer3 = "Voyager";

                        this.riddle_answer = 1;

                        break;
                    }
                case 17:
                    {
                        riddle_text1 = "Do you have the BRAINS for this undead puzzle?";
                        riddle_text2 = "What was the name of the first motion picture ";
                        riddle_text3 = "to contain Zombies?";

                        answer1 = "White Zombie";
                        answer2 = "Night of the living dead";
                        answer3 = "I was a teenage werewolf";

                        this.riddle_answer = 0;

                        break;
                    }
                case 16:
                    {
                        riddle_text1 = "Goes great with fish and chips";
                        riddle_text2 = "If I wanted a lot of pickled eggs,";
                        riddle_text3 = "which of these would have the most?";

                        answer1 = "Two dozen pickled eggs";
                        answer2 = "A score of pickled eggs";
                        answer3 = "Half a gross of pickled eggs";

                        this.riddle_answer = 2;

                        break;
                    }
                case 15:
                    {
                        riddle_text1 = "Do you know anything about owls? REALLY?";
                        riddle_text2 = "Your Owlfriend loves to eat marshmallows,";
                        riddle_text3 = "but what do REAL owls tend to eat?";

                        answer1 = "Squid and other cephalopods";
                        answer2 = "Small mammals";
                        answer3 = "Delicious human flesh";

                        this.riddle_answer = 1;

                        break;
                    }
                case 14:
                    {
                        riddle_text1 = "Quack... quack... quack...";
                        riddle_text2 = "Which of these is a species of Duck?";
                        riddle_text3 = "...quack...";

                        answer1 = "Emperor";
                        answer2 = "Mallard";
                        answer3 = "Galapagos";

                        this.riddle_answer = 1;

                        break;
                    }

                case 13:
                    {
                        riddle_text1 = "Get this wrong and you'll know all about it!";
                        riddle_text2 = "What is the second stage of the";
                        riddle_text3 = "'five stages of grief' (AKA: Kubler-Ross model)?";

                        answer1 = "Anger";
                        answer2 = "Bargaining";
                        answer3 = "Ice world";

                        this.riddle_answer = 0;

                        break;
                    }

                case 12:
                    {
                        riddle_text1 = "QUESTIONS FOR THE QUESTION GOD!";
                        riddle_text2 = "They eat ants, termites and are pretty 'aard,";
                        riddle_text3 = "but what are Aardvarks also known as?";

                        answer1 = "Antburu";
                        answer2 = "Antgoblins";
                        answer3 = "Antbears";

                        this.riddle_answer = 2;

                        break;
                    }
                case 11:
                    {
                        riddle_text1 = "I like the original stop motion version myself:";
                        riddle_text2 = "In the tale of Jason and the Argonauts,";
                        riddle_text3 = "What was the giant 'Talos' made from?";

                        answer1 = "Gold";
                        answer2 = "Delicious human flesh";
                        answer3 = "Bronze";

                        this.riddle_answer = 2;

                        break;
                    }

                case 10:
                    {
                        riddle_text1 = "I was a teenage riddlemaster";
                        riddle_text2 = "Which mythological beings are ";
                        riddle_text3 = "also known as lycanthropes?";

                        answer1 = "Vampires";
                        answer2 = "Mega-Ghosts";
                        answer3 = "Werewolves";

                        this.riddle_answer = 2;

                        break;
                    }

                case 9:
                    {
                        riddle_text1 = "Did you pay attention during Optician class?";
                        riddle_text2 = "Which animal has the largest";
                        riddle_text3 = "eyes on Earth?";

                        answer1 = "Elephants";
                        answer2 = "Giant Squid";
                        answer3 = "Killer Eyebeasts";

                        this.riddle_answer = 1;

                        break;
                    }
                case 8:
                    {
                        riddle_text1 = "I'm starting to get hungry..FOR ANSWERS!";
                        riddle_text2 = "Kulfi is a type of Indian food,";
                        riddle_text3 = "but what kind?";

                        answer1 = "Curry";
                        answer2 = "Dinosaur bacon";
                        answer3 = "Ice cream";

                        this.riddle_answer = 2;

                        break;
                    }
                case 7:
                    {
                        riddle_text1 = "I aint afraid of no trivia questions";
                        riddle_text2 = "If I was Acrophobic,";
                        riddle_text3 = "What would I be scared of?";

                        answer1 = "Heights";
                        answer2 = "Upper case letters";
                        answer3 = "Crowds";

                        this.riddle_answer = 0;

                        break;
                    }
                case 6:
                    {
                        riddle_text1 = "Cor Blimey! A question approaches!";
                        riddle_text2 = "According to legend, what birds are required";
                        riddle_text3 = "to stay at the Tower of London?";

                        answer1 = "Robins";
                        answer2 = "Ravens";
                        answer3 = "Flamingos";

                        this.riddle_answer = 1;

                        break;
                    }
                case 5:
                    {
                        riddle_text1 = "Brace yourself for....another question!";
                        riddle_text2 = "What is a young kangaroo called?";
                        riddle_text3 = "";

                        answer1 = "Skip'";
                        answer2 = "Joey";
                        answer3 = "Kangling";

                        this.riddle_answer = 1;

                        break;
                    }
                case 4:
                    {
                        riddle_text1 = "Question time, Pointless rhyme, it's a crime!";
                        riddle_text2 = "Which bird has the ability to rotate";
                        riddle_text3 = "it's neck 270 degrees in either direction?";

                        answer1 = "Emu";
                        answer2 = "Owl";
                        answer3 = "Ostrich";

                        this.riddle_answer = 1;

                        break;
                    }
                case 3:
                    {
                        riddle_text1 = "Quiz sponsored by the Haggis advisory board";
                        riddle_text2 = "Mars has two small moons orbiting it,";
                        riddle_text3 = "which of these isn't one of them?";

                        answer1 = "Phobos";
                        answer2 = "Deimos";
                        answer3 = "Inferno";

                        this.riddle_answer = 2;

                        break;
                    }
                case 2:
                    {
                        riddle_text1 = "A question about a vampire's favourite animal:";
                        riddle_text2 = "What color is a giraffe's tongue?";
                        riddle_text3 = "(when it's alive and not drinking paint)";

                        answer1 = "Pink";
                        answer2 = "Yellow";
                        answer3 = "Blue";

                        this.riddle_answer = 2;

                        break;
                    }
                case 1:
                    {
                        riddle_text1 = "Only I have the brains to rule the riddle realm!";
                        riddle_text2 = "What is the name of Owl's pet ghost";
                        riddle_text3 = "that you keep forgetting to feed?";

                        answer1 = "Shoe";
                        answer2 = "Kevin";
                        answer3 = "Torgo";

                        this.riddle_answer = 4;

                        break;
                    }

            }
        }
        

        public void stopmusic()
        {
        }

        /// <summary>
        /// Runs the stops only when the current cue reports IsCreated; it ends the other music cues
        /// and then replaces every cue that is not playing.
        /// </summary>
        private void musicstop()
        {
            if (current_cue.IsCreated == true)
            {
                stoptracks(current_cue);
                stoptracks2();
            }
        }

        /// <summary>
        /// Called every update from most screens. It keeps the riddle and boss cues running but
        /// paused except in their rooms, then makes current_cue match the screen, starting it when
        /// it is idle.
        /// </summary>
        private void music_actions(float v)
        {
            stoptracks(current_cue);

            if (currentGameState == GameState.InGame)
            {
                // Started once in play so that Pause and Resume can switch them on and off later.
                if (cue_riddle.IsPlaying == false)//start playing so it can be paused and resumed
                {
                    cue_riddle.Play();
                }

                if (cue_boss.IsPlaying == false)//start playing so it can be paused and resumed
                {
                    cue_boss.Play();
                }


                // MediaPlayer.GameHasControl is false while the player's own music is playing, so
                // the game's music stays paused then.
                if (level1.room_y == 15 & level1.room_x == 14 & user_music_volume != 0 && Microsoft.Xna.Framework.Media.MediaPlayer.GameHasControl == true)
                {
                    //resume cue_riddle on this screen
                    cue_riddle.Resume();
                }
                else
                {
                    cue_riddle.Pause();
                }

                if (level1.room_y == 15 & level1.room_x < 10 & level1.bridge == 0 & user_music_volume != 0 && Microsoft.Xna.Framework.Media.MediaPlayer.GameHasControl == true)
                {
                    //resume cue_boss on this screen
                    cue_boss.Resume();
                }
                else
                {
                    //pause cue_boss on this screen
                    cue_boss.Pause();
                }

                // The boss music stops whenever the bridge is active, even in a room where it
                // would otherwise resume.
                if (level1.bridge != 0)//stop on boss battle
                {
                    cue_boss.Pause();
                }
            }
            else
            {
                // Off the play screen these two are paused, not disposed, so they can resume from
                // where they were.
                if (cue_riddle.IsPlaying == true)//pause on non game screens
                {
                    cue_riddle.Pause();
                }

                if (cue_boss.IsPlaying == true)//pause on non game screens
                {
                    cue_boss.Pause();
                }
            }

            // On a screen change the other music is stopped and current_cue is switched; because
            // these are else-if branches, the new cue starts through the last branch on a later
            // call.
            if (currentGameState == GameState.Menu & current_cue != cue_title)
            {
                musicstop();
                current_cue = cue_title;
            }
            else if (currentGameState == GameState.End & current_cue != cue_ending)
            {
                musicstop();
                current_cue = cue_ending;
            }
            else if (currentGameState == GameState.InGame & current_cue != cue_game)
            {
                musicstop();
                current_cue = cue_game;
            }
            else if (currentGameState == GameState.Story & current_cue != cue_story)
            {
                musicstop();
                current_cue = cue_story;
            }
            else
            if (current_cue.IsPlaying == false)
            {
                // The engine is updated before the checks below read the cue's state.
                audioEngine.Update();
                if (current_cue.IsCreated == false)
                {
                    current_cue.Play();
                }
                else
                if (current_cue.IsDisposed == true)
                {
                    current_cue.Play();
                   
                }

            }


        }

        /// <summary>
        /// Disposes and replaces any of the four music cues that is playing but is not current_cue;
        /// a disposed cue cannot be played again, so a fresh one is fetched from the sound bank.
        /// </summary>
        void stoptracks(Cue current)
        {
            //stop other music
            if (cue_game.IsPlaying == true && current_cue != cue_game)
            { cue_game.Dispose(); cue_game = soundBank.GetCue("snd_music"); }

            if (cue_title.IsPlaying == true && current_cue != cue_title)
            { cue_title.Dispose(); cue_title = soundBank.GetCue("snd_music_title"); }
            if (cue_ending.IsPlaying == true && current_cue != cue_ending)
            { cue_ending.Dispose(); cue_ending = soundBank.GetCue("snd_music_end"); }

            if (cue_story.IsPlaying == true && current_cue != cue_story)
            { cue_story.Dispose(); cue_story = soundBank.GetCue("snd_music_story"); }
        }

        /// <summary>
        /// Replaces each of the four music cues that is not playing with a fresh one from the sound
        /// bank.
        /// </summary>
        void stoptracks2()
        {
            //dispose music that isn't playing
            if (cue_title.IsPlaying == false)
            { cue_title.Dispose(); cue_title = soundBank.GetCue("snd_music_title"); }
            if (cue_game.IsPlaying == false)
            { cue_game.Dispose(); cue_game = soundBank.GetCue("snd_music"); }
            if (cue_ending.IsPlaying == false)
            { cue_ending.Dispose(); cue_ending = soundBank.GetCue("snd_music_end"); }
            if (cue_story.IsPlaying == false)
            { cue_story.Dispose(); cue_story = soundBank.GetCue("snd_music_story"); }
        }

        public void fadeactions(GameTime gameTime)
        { }

        private void drawbits(GameTime gameTime)
        {
            // Effects are dim on menu screens, full brightness in play (where they only show
            // during a teleport fade) and dimmest on the ending.
            float brightness = 0.2f;
            if (currentGameState == GameState.InGame) { brightness = 1; }
            if (currentGameState == GameState.End) { brightness = 0.1f; }
            foreach (var bit in bits)
            {
                bit.Draw(gameTime, spriteBatch, brightness);
            }
        }

        public void reset_bits()
        {
            foreach (var bit in bits)
            {
                // Moves every effect sprite to the screen centre for the 800 by 600 window, so the
                // teleport effect starts from the middle.
                bit.position = new Vector2(400, 300);
            }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            // Many strings below use half of this text's size as their origin, so they are offset
            // by a fixed amount rather than centred on their own text.
            Vector2 font1_pos = font1.MeasureString("<Start> = Unpause") / 2;

            // rec1 covers the whole screen; borderRec leaves a 50-pixel margin, which is (50, 50,
            // 700, 500) on the 800 by 600 window.
            Rectangle rec1 = new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height);

            int rec1x = 50;
            int rec1y = 50;

            Rectangle borderRec = new Rectangle(rec1x, rec1y, graphics.GraphicsDevice.Viewport.Width - 100, graphics.GraphicsDevice.Viewport.Height - 100);

            Vector2 logoorigin = new Vector2(gamelogo.Width / 2, gamelogo.Height / 2);
            // With FrontToBack, sprites are drawn in order of the layer depth given to each call
            // rather than in call order, so those depth numbers decide what overlaps what.
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend);

            //draw for screen state

            switch (currentGameState)
            {

                case GameState.InGame:
                   
                    Color back_col = level1.bg_color;
                    Color back_col2 = new Color(back_col.R, back_col.G, back_col.B, (byte)MathHelper.Clamp(255 - bgfade, 0, 255));
                    // The batch is ended before the level draws and begun again after, so the
                    // level receives it closed and the rest of this frame is drawn on top of the
                    // level.
                    spriteBatch.End();
                    level1.Draw(gameTime, spriteBatch, font1, font2, font3);
                    spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend);

                    // The title logo is hidden while a save is counting down and while the level
                    // shows its info.
                    if (saving == 0 && !level1.showinfo)
                    {
                        spriteBatch.Draw(gamelogo, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, 60), gamelogo.Bounds, Color.White, 0, logoorigin, 1, SpriteEffects.None, 0.1f);
                    }

                    if (level1.teleport_fade == true)
                    {
                        drawbits(gameTime);
                    }
                    break;

                case GameState.Start:
                    // The splash logo and text are both scaled by fade_amount, so they fade in and
                    // out together.
                    font1_pos = font2.MeasureString("BelviNo games") / 2;
                    logoorigin = new Vector2(gamelogo.Width / 2, gamelogo.Height / 2);

                    spriteBatch.Draw(devlogo, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 + 40, graphics.GraphicsDevice.Viewport.Height / 2 - 180), devlogo.Bounds, Color.White * fade_amount, 0, logoorigin, 2, SpriteEffects.None, 0);
                    spriteBatch.DrawString(font2, "BelviNo games", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 + 180), Color.Red * fade_amount, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
                    break;
                case GameState.Pause:
                    {
                        Rectangle rec1_pause = new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height);
                        spriteBatch.Draw(MenuBackground, rec1_pause, Color.MidnightBlue);//background

                        font1_pos = font1.MeasureString("<Start> = Unpause") / 2;
                      

                        Color options_back = Color.Gray, options_sound = Color.Gray, pause_quit = Color.Gray;

                        if (select == 0) { options_back = Color.Gold; }
                        if (select == 1) { options_sound = Color.Gold; }
                        if (select == 2) { pause_quit = Color.Gold; }

                        spriteBatch.DrawString(font1, "Resume", new Vector2(710, 450), options_back, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
                        spriteBatch.DrawString(font1, "Options", new Vector2(710, 500), options_sound, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
                        spriteBatch.DrawString(font1, "Quit", new Vector2(710, 550), pause_quit, 0, font1_pos, 1, SpriteEffects.None, 0.5f);

                        // The pause screen shows the level's key count and the map with the
                        // player's marker in gold.
                        spriteBatch.DrawString(font1, "keys left:" + level1.keys, new Vector2(710, 400), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);

                        draw_map(false);

                        
                        break;
                    }
                case GameState.Menu:
                    {
                        font1_pos = font1.MeasureString("Press <start> to begin!") / 2;
                        logoorigin = new Vector2(gamelogo.Width / 2, gamelogo.Height / 2);

                        back_col = Color.MidnightBlue;
                        back_col2 = new Color(back_col.R, back_col.G, back_col.B, (byte)MathHelper.Clamp(255 - bgfade, 0, 255));
                        spriteBatch.Draw(MenuBackground, rec1, back_col2);
                        
                        // The menu logo is drawn gold, at twice its size, tilted by -0.3 radians
                        // and bobbing at Logo_pos.
                        spriteBatch.Draw(gamelogo, Logo_pos, gamelogo.Bounds, new Color(255, 215, 0, 255), -0.3f, logoorigin, 2, SpriteEffects.None, 0.1f);

                        

                            font1_pos = font1.MeasureString("Press <start> to begin!") / 2;
                            // Only the selected option's colour changes; clear save turns crimson
                            // instead of gold.
                            Color main_begin = Color.Gray, options_instruction = Color.Gray, options_buy = Color.Gray, options_credits = Color.Gray, options_options = Color.Gray, options_save = Color.Gray, options_exit = Color.Gray;

                            switch (select) 
                            {
                                case 0:
                                    {
                                        main_begin = Color.Gold;
                                        break;
                                    }
                                case 1:
                                    {
                                        options_instruction = Color.Gold;
                                        break;
                                    }
                                case 2:
                                    {
                                        options_buy = Color.Gold;
                                        break;
                                    }
                                case 3:
                                    {
                                        options_credits = Color.Gold;
                                        break;
                                    }
                                case 4:
                                    {
                                        options_options = Color.Gold;
                                        break;
                                    }
                                case 5:
                                    {
                                        options_save = Color.Crimson;
                                        break;
                                    }
                                case 6:
                                    {
                                        options_exit = Color.Gold;
                                        break;
                                    }
                            }

                            // Before a pad is found, only the press-Start prompt with the Start
                            // icon is shown; afterwards the effects and the selected option's name
                            // and description appear.
                            if (found_control == false)
                            {
                                spriteBatch.DrawString(font1, "Press       to begin", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 + 70), main_begin, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
                                buttonpos = new Vector2(button_start.Width / 2, button_start.Height / 2);
                                spriteBatch.Draw(button_start, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 + 50, graphics.GraphicsDevice.Viewport.Height / 2 + 44), null, Color.White, 0, font1_pos, 0.75f, SpriteEffects.None, 1f);
                            }
                            else
                            {

                                drawbits(gameTime);

                                string expl = "...";
                                string expl2 = "...";

                                switch (select)
                                {
                                    case 0:
                                        {
                                            expl = "<Start>";
                                            expl2 = "Begin the fantastic adventure!";
                                            break;
                                        }
                                    case 1:
                                        {
                                            expl = "<Instructions>";
                                            expl2 = "How do you play this thing?";
                                            break;
                                        }
                                    case 2:
                                        {
                                            expl = "<Buy>";
                                            expl2 = "Buy the full game!";
                                            break;
                                        }
                                    case 3:
                                        {
                                            expl = "<Credits>";
                                            expl2 = "Who made this thing?";
                                            break;
                                        }
                                    case 4:
                                        {
                                            expl = "<Options>";
                                            expl2 = "Tinker with the settings";
                                            break;
                                        }
                                    case 5:
                                        {
                                            expl = "<Clear save>";
                                            expl2 = "Wanna play from the start?";
                                            break;
                                        }
                                    case 6:
                                        {
                                            expl = "<Exit>";
                                            expl2 = "Watch out for shramblers";
                                            break;
                                        }
                                }

                                // The option text is hidden while loading so it does not show
                                // through the loading overlay.
                                if (loading == 0)
                                {
                                    spriteBatch.DrawString(font3, expl, new Vector2(menupos.X - 20, menupos.Y), Color.Gold, 0, font1_pos / 2, 1.5f, SpriteEffects.None, 1f);
                                    spriteBatch.DrawString(font3, expl2, new Vector2(menupos.X + 20, menupos.Y + 80), Color.White, 0, font1_pos, 1, SpriteEffects.None, 1f);
                                }
                            }
                        
                        break;
                    }
                case GameState.Credits:
                    {
                        spriteBatch.Draw(MenuBackground, rec1, Color.MidnightBlue);
                        drawbits(gameTime);
                        spriteBatch.Draw(MenuBackground, borderRec, Color.Black);
                        spriteBatch.DrawString(font1, "Credits:", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2-100, graphics.GraphicsDevice.Viewport.Height / 2-200), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);

                        spriteBatch.DrawString(font1, "Created by Sam Kellaway", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2 - 150), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
                        spriteBatch.DrawString(font1, "Music by Rob Fennick", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2 - 100), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
                        spriteBatch.DrawString(font1, "SFX created using sfxr: www.tone-tools.example", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
                        spriteBatch.DrawString(font1, "Uses EasyStorage by Lou Brennard", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2 - 50), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
                        spriteBatch.DrawString(font1, "Special thanks: former co-workers, Members ", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2 + 50), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
                        spriteBatch.DrawString(font1, "of the XNA club, Eurogamer and Giant bomb.", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2 + 100), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);

                        spriteBatch.DrawString(font1, "         Return to menu", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2 + 170), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);

                        // Button icons use their centre as origin and are drawn at half size.
                        buttonpos = new Vector2(button_b.Width / 2, button_b.Height / 2);
                        spriteBatch.Draw(button_b, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 300, graphics.GraphicsDevice.Viewport.Height / 2 + 170), null, Color.White, 0, buttonpos, 0.5f, SpriteEffects.None, 1f);

                        break;
                    }
                case GameState.cantbuy:
                    {
                        // The cannot-buy screen uses a dark red background and the same black
                        // panel as the other info screens.
                        spriteBatch.Draw(MenuBackground, rec1, Color.DarkRed);
                        drawbits(gameTime);
                        spriteBatch.Draw(MenuBackground, borderRec, Color.Black);
                        spriteBatch.DrawString(font1, "To unlock the game, you need to", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2 - 100), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
                        spriteBatch.DrawString(font1, "sign in with a Live enabled profile", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2 - 50), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);

                        spriteBatch.DrawString(font1, "which has permission to purchase content", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2 ), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
                        spriteBatch.DrawString(font1, "and restart the game.", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2 + 50), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);

                        spriteBatch.DrawString(font1, "         Return to menu", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2 + 150), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);

                        buttonpos = new Vector2(button_b.Width / 2, button_b.Height / 2);
                        spriteBatch.Draw(button_b, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 300, graphics.GraphicsDevice.Viewport.Height / 2 + 150), null, Color.White, 0, buttonpos, 0.5f, SpriteEffects.None, 1f);

                        break;
                    }
                case GameState.memoryerror:
                    {
                        // Shown when creating the save device failed; X in Update asks for a
                        // device again.
                        spriteBatch.Draw(MenuBackground, rec1, Color.DarkRed);
                        drawbits(gameTime);
                        spriteBatch.Draw(MenuBackground, borderRec, Color.Black);
                        spriteBatch.DrawString(font1, "ERROR", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2 - 100), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
                        spriteBatch.DrawString(font1, "Selected storage device was removed", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2 - 50), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);

                        spriteBatch.DrawString(font1, "Press <X> to select a new storage device,", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2 ), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
                        spriteBatch.DrawString(font1, "if more than one is available.", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2 + 50), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);

                        break;
                    }
                case GameState.Options:
                    Color options_music = Color.Gray, options_sfx = Color.Gray, options_quit = Color.Gray;
                    switch (select)
                    {
                        case 0:
                            {
                                options_music = Color.Gold;
                                break;
                            }
                        case 1:
                            {
                                options_sfx = Color.Gold;
                                break;
                            }
                        case 2:
                            {
                                options_quit = Color.Gold;
                                break;
                            }
                    }

                    // Volume 0 shows as "off" for both settings.
                    string sfx="on";//display SFX value as word
                    string opt_music="Music Volume:";

                    if (user_sfx_volume == 0) { sfx = "off"; }
                    if (user_music_volume == 0) { opt_music = "Music Volume: off"; }

                        spriteBatch.Draw(MenuBackground, rec1, Color.MidnightBlue);
                        drawbits(gameTime);
                        spriteBatch.Draw(MenuBackground, borderRec, Color.Black);
                        spriteBatch.DrawString(font1, "Options", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 100, graphics.GraphicsDevice.Viewport.Height / 2 - 200), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.1f);

                        spriteBatch.DrawString(font1, opt_music, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2), options_music, 0, font1_pos, 1, SpriteEffects.None, 0.1f);

                        spriteBatch.DrawString(font1, "Sound effects: " + sfx, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2 + 50), options_sfx, 0, font1_pos, 1, SpriteEffects.None, 0.1f);
                        
                        spriteBatch.DrawString(font1, "Back", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2-120, graphics.GraphicsDevice.Viewport.Height / 2 + 150), options_quit, 0, font1_pos, 1, SpriteEffects.None, 1f);

                        // Draws bars 20 pixels apart from x 290 (800 / 2 - 110), roughly one per
                        // 0.1 of music volume; the do-while passes once even at volume 0, but the
                        // volume test then draws nothing.
                        int bar = 0;//the number of 'bars' in the sound bar

                        double cyclemusic = 0.0;

                        buttonpos = new Vector2(bullettimebar.Width / 2, bullettimebar.Height / 2);
                        do
                        {
                            if (user_music_volume > 0)
                                spriteBatch.Draw(bullettimebar, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 110 + bar, graphics.GraphicsDevice.Viewport.Height / 2), null, Color.White, 0, buttonpos, 1, SpriteEffects.None, 1f);
                            
                            if (cyclemusic!=0.70f)//adjusts the alignment of the bars
                                bar = bar + 20;

                            cyclemusic = cyclemusic + .1f;
                        }
                        while (cyclemusic < user_music_volume);


                        buttonpos = new Vector2(button_b.Width / 2, button_b.Height / 2);
                        spriteBatch.Draw(button_b, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 300, graphics.GraphicsDevice.Viewport.Height / 2 + 150), null, Color.White, 0, buttonpos, 0.5f, SpriteEffects.None, 1f);

                        break;
                    
                case GameState.Story:
                    // Each frame starts from the first page's picture and text and replaces them
                    // for later pages; pages 3 and 4 share one picture.
                    drawbits(gameTime);

                    sp = newStory1;

                    text1 = "In the not too distant future...";
                    text2 = "At the edge of the Solar system...";
                    text3 = "In a tiny cottage on a tiny planetoid...";
                    text4 = "Lived JalnoRex and Owl.";
                    txx = graphics.GraphicsDevice.Viewport.Width / 2;
                    tyy = 320;
                    if (storypart == 1)
                    {
                        sp = newStory2;
                        
                        text1 = "In the garden they grew";
                        text2 = "Space onions and Astro carrots,";
                        text3 = "which they made into delicious soup";
                        text4 = "for all their friends to share";
                    }
                    if (storypart == 2)
                    {
                        sp = newStory3;
                        

                        text1 = "One day, after coming home from the market,";
                        text2 = "JalnoRex couldn't find Owl anywhere!";
                        text3 = "Not in the kitchen, the living room,";
                        text4 = "the vestibule, or even in the disco dungeon!";
                    }
                    if (storypart == 3)
                    {
                        sp = newStory4;

                        text1 = "There was a note in the Scullery:";
                        text2 = "'I, Wizzord, the magic space frog have";
                        text3 = "taken your precious Owlfriend";
                        text4 = "to my magic space castle!";
                    }
                    if (storypart == 4)
                    {
                        sp = newStory4;

                        text1 = "The ransom for his/her release";
                        text2 = "is one million British Pounds Sterling!";
                        text3 = "You have until teatime to pay up!";
                        text4 = "-Wizzord, the magic space frog'";
                    }
                    if (storypart == 5)
                    {
                        sp = newStory5;

                        text1 = "'Oh no!' exclaimed JalnoRex,";
                        text2 = "'I don't have a million British Pounds Sterling!";
                        text3 = "Looks like I'll have to save Owl myself!'";
                        text4 = "...and with that, the story of JalnoRex begins!";
                    }
                    // A white rectangle under a black one at a higher depth leaves a white frame
                    // round the text box.
                    spriteBatch.Draw(bullettimebar, textbordRec, null, Color.White, 0, new Vector2(0, 0), SpriteEffects.None,.5f);
                    spriteBatch.Draw(bullettimebar, textRec, null, Color.Black, 0, new Vector2(0, 0), SpriteEffects.None, .6f);

                    Color col_text = Color.White;

                    spriteBatch.DrawString(font1, text1, new Vector2(txx, tyy), col_text , 0, (font1.MeasureString(text1) / 2), 1, SpriteEffects.None, .7f);
                    spriteBatch.DrawString(font1, text2, new Vector2(txx, tyy + 50), col_text, 0, (font1.MeasureString(text2) / 2), 1, SpriteEffects.None, .7f);
                    spriteBatch.DrawString(font1, text3, new Vector2(txx, tyy + 100), col_text, 0, (font1.MeasureString(text3) / 2), 1, SpriteEffects.None, .7f);
                    spriteBatch.DrawString(font1, text4, new Vector2(txx, tyy + 150), col_text, 0, (font1.MeasureString(text4) / 2), 1, SpriteEffects.None, .7f);

                    spriteBatch.Draw(bullettimebar, this.borderRec, null, Color.White, 0, new Vector2(0, 0), SpriteEffects.None, .6f);//border
                    spriteBatch.Draw(sp, storyRec, null, Color.White, 0, new Vector2(0, 0), SpriteEffects.None, .7f);//picture

                    // The A icon appears only once the page delay is over, showing when A will
                    // work.
                    if (storydelay == 0)
                    {
                        buttonpos = new Vector2(button_a.Width / 2, button_b.Height / 2);
                        spriteBatch.Draw(button_a, new Vector2(graphics.GraphicsDevice.Viewport.Width - 60, graphics.GraphicsDevice.Viewport.Height / 2 + 230), null, Color.White, 0, buttonpos, 0.5f, SpriteEffects.None, 1f);
                    }
                    break;
                case GameState.instructions:

                    // The instructions screen is the third story picture stretched over the whole
                    // screen.
                    Texture2D openingstory=story3;

                    spriteBatch.Draw(openingstory, rec1, Color.White);
                    spriteBatch.DrawString(font1, "         Return to menu", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2 + 210), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);

                    buttonpos = new Vector2(button_b.Width / 2, button_b.Height / 2);
                    spriteBatch.Draw(button_b, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 300, graphics.GraphicsDevice.Viewport.Height / 2 + 210), null, Color.White, 0, buttonpos, 0.5f, SpriteEffects.None, 1f);
                    
                    break;
                case GameState.End:
                    // The ending pages are built the same way as the story pages, on five pages
                    // numbered 0 to 4.
                    sp = newEnding1;

                    text1 = "'Nooooooo!!!' screeched the evil space frog";
                    text2 = "as he plumeted towards the hot, hot, lava";
                    text3 = "In a flash, he was gone, never to be seen again";
                    text4 = "JalnoRex approached the door to Owl's cell...";
                    txx = graphics.GraphicsDevice.Viewport.Width / 2;
                    tyy = 320;
                    if (storypart == 1)
                    {
                        sp = newEnding2;

                        text1 = "'I'm free!' Exclaimed Owl with giddy relief,";
                        text2 = "'Thanks for rescuing me.";
                        text3 = "Let's go for a burger...'.";
                        text4 = "'Ha! Ha! Ha! Ha!' they both chuckled";
                    }
                    if (storypart == 2)
                    {
                        sp = newEnding3;

                        text1 = "With Wizzord defeated, JalnoRex and Owl";
                        text2 = "made their way out of the dark castle.";
                        text3 = "They called for a taxi, and the pair";
                        text4 = "took a ride to a lovely burger bar on Titan";
                    }
                    if (storypart == 3)
                    {
                        sp = newEnding4;

                        text1 = "'I'll have the spicy octocow burger''";
                        text2 = "said JalnoRex to the cashier,";
                        text3 = "'and I would like the voloid deluxe!";
                        text4 = "followed Owl, 'and a side of nachos please!'";
                    }
                    if (storypart == 4)
                    {
                        sp = newEnding5;

                        text1 = "After their meal, JalnoRex and Owl went";
                        text2 = "back to the tiny cottage...";
                        text3 = "on the tiny planetoid...";
                        text4 = "at the edge of the solar system...";
                    }
                    // The page is hidden while loading, so only the effects show behind the
                    // loading overlay.
                    if (loading == 0)
                    {
                        spriteBatch.Draw(bullettimebar, textbordRec, null, Color.White, 0, new Vector2(0, 0), SpriteEffects.None, .5f);
                        spriteBatch.Draw(bullettimebar, textRec, null, Color.Black, 0, new Vector2(0, 0), SpriteEffects.None, .6f);

                        col_text = Color.White;

                        spriteBatch.DrawString(font1, text1, new Vector2(txx, tyy), col_text, 0, (font1.MeasureString(text1) / 2), 1, SpriteEffects.None, .7f);
                        spriteBatch.DrawString(font1, text2, new Vector2(txx, tyy + 50), col_text, 0, (font1.MeasureString(text2) / 2), 1, SpriteEffects.None, .7f);
                        spriteBatch.DrawString(font1, text3, new Vector2(txx, tyy + 100), col_text, 0, (font1.MeasureString(text3) / 2), 1, SpriteEffects.None, .7f);
                        spriteBatch.DrawString(font1, text4, new Vector2(txx, tyy + 150), col_text, 0, (font1.MeasureString(text4) / 2), 1, SpriteEffects.None, .7f);

                        spriteBatch.Draw(bullettimebar, this.borderRec, null, Color.White, 0, new Vector2(0, 0), SpriteEffects.None, .7f);//border
                        spriteBatch.Draw(sp, storyRec, null, Color.White, 0, new Vector2(0, 0), SpriteEffects.None, .8f);//picture

                        if (storydelay == 0 & loading == 0)
                        {
                            buttonpos = new Vector2(button_a.Width / 2, button_b.Height / 2);
                            spriteBatch.Draw(button_a, new Vector2(graphics.GraphicsDevice.Viewport.Width - 60, graphics.GraphicsDevice.Viewport.Height / 2 + 230), null, Color.White, 0, buttonpos, 0.5f, SpriteEffects.None, 1f);
                        }
                    }
                    drawbits(gameTime);
                    break;
                case GameState.End2:
                    // storypart 1 shows the second ending picture faded by fade_amount, and part 2
                    // shows the closing lines and sprite.
                    Texture2D openingstory2=ending1;
                    if (storypart == 1)
                        openingstory2=ending2;
                    if (storypart == 0 | storypart == 1)
                    {
                        spriteBatch.Draw(openingstory2, rec1, Color.White * fade_amount);
                    }

                    // The A icon appears only when fully faded in, the one moment A is accepted.
                    if (fade_amount == 1)
                    {
                        buttonpos = new Vector2(button_a.Width / 2, button_b.Height / 2);
                        spriteBatch.Draw(button_a, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 + 210), null, Color.White, 0, buttonpos, 0.5f, SpriteEffects.None, 1f);
                    }

                    if (storypart == 2)
                    {
                        spriteBatch.DrawString(font1, "You win this time Jalnorex,", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2), Color.Lime * fade_amount, 0, (font1.MeasureString("You win this time Jalnorex,") / 2), 1, SpriteEffects.None, .5f);
                        spriteBatch.DrawString(font1, "but I, Wizzord: the magic space frog, will", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 + 30), Color.Lime * fade_amount, 0, (font1.MeasureString("but I, Wizzord: the magic space frog, will") / 2), 1, SpriteEffects.None, .5f);
                        spriteBatch.DrawString(font1, "have my revenge!", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 + 60), Color.Lime * fade_amount, 0, (font1.MeasureString("have my revenge!") / 2), 1, SpriteEffects.None, .5f);
                        // The last two lines use fade_amount minus 0.5, so they stay fainter than
                        // the rest and appear later in the fade.
                        spriteBatch.DrawString(font1, "oh wait... it just said I'll never be seen again", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 + 140), Color.Lime * (fade_amount - .5f), 0, (font1.MeasureString("oh wait... it just said I'll never be seen again") / 2), .8f, SpriteEffects.None, .5f);
                        spriteBatch.DrawString(font1, "...never mind", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 + 170), Color.Lime * (fade_amount - .5f), 0, (font1.MeasureString("...never mind") / 2), .6f, SpriteEffects.None, .5f);

                        spriteBatch.Draw(wizzord, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2-30, graphics.GraphicsDevice.Viewport.Height / 2 - 150), null, Color.White* fade_amount, 0, buttonpos, 1, SpriteEffects.None, 0);
                    }
                    break;
                case GameState.Exit:
                    // The exit prompt pairs the Start icon with exit and the B icon with cancel,
                    // matching the Exit case in Update.
                    spriteBatch.Draw(MenuBackground, rec1, Color.Firebrick);
                    drawbits(gameTime);
                    spriteBatch.DrawString(font1, "exit for reals?", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
                    spriteBatch.DrawString(font1, "       - exit", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 + 40), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
                    spriteBatch.DrawString(font1, "       - cancel", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 + 80), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);

                    buttonpos = new Vector2(button_start.Width / 2, button_b.Height / 2);
                    spriteBatch.Draw(button_start, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 100, graphics.GraphicsDevice.Viewport.Height / 2 + 40), null, Color.White, 0, buttonpos, 0.5f, SpriteEffects.None, 1f);

                    buttonpos = new Vector2(button_b.Width / 2, button_b.Height / 2);
                    spriteBatch.Draw(button_b, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 100, graphics.GraphicsDevice.Viewport.Height / 2 + 80), null, Color.White, 0, buttonpos, 0.5f, SpriteEffects.None, 1f);
                    
                    break;
                case GameState.teleportmap:
                    spriteBatch.Draw(MenuBackground, rec1, Color.Green);
                    // The B icon uses whatever origin buttonpos held from the last screen that set
                    // it.
                    spriteBatch.Draw(button_b, new Vector2(600, 520), null, Color.White, 0, buttonpos, 0.5f, SpriteEffects.None, 1f);
                    spriteBatch.DrawString(font1, "Back", new Vector2(780, 530), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);

                    draw_map(true);

                    break;
                case GameState.DeleteSave:
                    // Each line has its own origin measured from a longer label, which places the
                    // shoulder icons in the gaps left in the text.
                    Vector2 font4_pos = font1.MeasureString("<Left shoulder + right shoulder> - confirm delete") / 2;
                    font1_pos = font1.MeasureString("Really clear save data?") / 2;
                    Vector2 font3_pos=font1.MeasureString("<B> = cancel") / 2;

                    spriteBatch.Draw(MenuBackground, rec1, Color.Crimson);

                    spriteBatch.Draw(MenuBackground, borderRec, Color.Black);
                    spriteBatch.DrawString(font1, "Really clear save data?", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 - 50), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
                    spriteBatch.DrawString(font1, "    +          confirm delete", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2+180, graphics.GraphicsDevice.Viewport.Height / 2 + 40), Color.White, 0, font4_pos, 1, SpriteEffects.None, 0.5f);
                    
                    spriteBatch.DrawString(font1, "- cancel", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 + 50, graphics.GraphicsDevice.Viewport.Height / 2 + 120), Color.White, 0, font3_pos, 1, SpriteEffects.None, 0.5f);

                    buttonpos = new Vector2(button_leftshoulder.Width / 2, button_leftshoulder.Height / 2);
                    spriteBatch.Draw(button_leftshoulder, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 200, graphics.GraphicsDevice.Viewport.Height / 2 + 40), null, Color.White, 0, buttonpos, 0.5f, SpriteEffects.None, 1f);
                    spriteBatch.Draw(button_rightshoulder, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 50, graphics.GraphicsDevice.Viewport.Height / 2 + 40), null, Color.White, 0, buttonpos, 0.5f, SpriteEffects.None, 1f);

                    buttonpos = new Vector2(button_b.Width / 2, button_b.Height / 2);
                    spriteBatch.Draw(button_b, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2 - 50, graphics.GraphicsDevice.Viewport.Height / 2 + 120), null, Color.White, 0, buttonpos, 0.5f, SpriteEffects.None, 1f);

                    break;
               
            }

            // The warning shows outside trial mode while the saving countdown runs and init_save
            // had not succeeded.
            if (saving != 0 && !pc_test && !Guide.IsTrialMode && !got_save)
            {
                spriteBatch.DrawString(font1, "GAME NOT SAVED", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 - 250), Color.White, 0, font1.MeasureString("GAME NOT SAVED") / 2, 1, SpriteEffects.None, 1f);
                spriteBatch.DrawString(font1, "reinsert removed storage device to save", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 - 230), Color.White, 0, font1.MeasureString("reinsert removed storage device to save") / 2, 1, SpriteEffects.None, 1f);
            }

            // The loading overlay sits at depth 0.8 with its text at 1, above most of the screen.
            if (loading != 0)
            {
                spriteBatch.Draw(MenuBackground, rec1, null, Color.RoyalBlue, 0, new Vector2(0, 0), SpriteEffects.None, 0.8f);
                spriteBatch.DrawString(font1, "Loading...", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2), Color.White, 0, font1.MeasureString("Loading...") / 2, 1, SpriteEffects.None, 1f);
                spriteBatch.DrawString(font1, loadmessage, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 + 40), Color.White, 0, font1.MeasureString(loadmessage) / 2, 1, SpriteEffects.None, 1f);
            }

            else if (level1 != null && currentGameState == GameState.InGame && level1.dead_room_move == true)
            {
                // Also shown while the level is moving the player to another room after death.
                spriteBatch.Draw(MenuBackground, rec1, null, Color.RoyalBlue, 0, new Vector2(0, 0), SpriteEffects.None, 0.8f);
                spriteBatch.DrawString(font1, "Loading...", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2), Color.White, 0, font1.MeasureString("Loading...") / 2, 1, SpriteEffects.None, 1f);
            }

            // In the riddle room, outside a teleport fade, riddle_time rises by 2 per frame and a
            // new line appears each time it passes another 100, so lines come about 50 frames
            // apart; A in Update can jump straight to 600.
            if (level1 != null && level1.room_x == 14 & level1.room_y == 15 & currentGameState == GameState.InGame & level1.teleport_fade == false)
            {
                riddle_time = riddle_time + 2;   
        
                get_riddle();

                if (riddle_time > 100)
                {
                    spriteBatch.DrawString(font1, riddle_text1, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 - 170), Color.Magenta, 0, font1.MeasureString(riddle_text1) / 2, 1, SpriteEffects.None, 0f);
                }
                if (riddle_time > 200)
                {
                    spriteBatch.DrawString(font1, riddle_text2, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 - 125), Color.White, 0, font1.MeasureString(riddle_text2) / 2, 1, SpriteEffects.None, 0f);
                }
                if (riddle_time > 300)
                {
                    spriteBatch.DrawString(font1, riddle_text3, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 - 100), Color.White, 0, font1.MeasureString(riddle_text3) / 2, 1, SpriteEffects.None, 0f);
                }
                if (riddle_time > 400)
                {
                    spriteBatch.DrawString(font1, "A: " + answer1, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 - 50), Color.Red, 0, font1.MeasureString("A: " + answer1) / 2, 1, SpriteEffects.None, 0f);
                }
                if (riddle_time > 500)
                {
                    spriteBatch.DrawString(font1, "B: " + answer2, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2 - 25), Color.LightBlue, 0, font1.MeasureString("A: " + answer2) / 2, 1, SpriteEffects.None, 0f);
                }
                if (riddle_time > 600)
                {
                    spriteBatch.DrawString(font1, "C: " + answer3, new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2), Color.Lime, 0, font1.MeasureString("A: " + answer3) / 2, 1, SpriteEffects.None, 0f);
                }


            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        bool is_teleport_location(int xx, int yy)
        {
            bool found = false;
            // Linear search of the level's teleporter rooms; true once one matches both
            // coordinates.
            for (int i = 0; i < level1.teleport_rooms.Count; i++)
            {
                Vector2 room = level1.teleport_rooms.ElementAt(i);
                if (room.X == xx && room.Y == yy)
                { found = true; break; }
            }

            return found;
        }

        Vector2 get_teleport_position(int xx, int yy)
        {
            // Returns (320, 160) when the room has no teleporter; otherwise the entry of
            // teleport_points at the matching room's position, so the two lists must stay in the
            // same order.
            Vector2 teleport_pos = new Vector2(320, 160);
            for (int i = 0; i < level1.teleport_rooms.Count; i++)
            {
                Vector2 room = level1.teleport_rooms.ElementAt(i);
                if (room.X == xx && room.Y == yy)
                {
                    teleport_pos = level1.teleport_points.ElementAt(i);
                    break;
                }
            }
            return teleport_pos;
        }

        /// <summary>
        /// Draws the 15 by 15 room map with room (x, y) at (100 + 32x, 50 + 32y), for example (2,
        /// 3) at (164, 146), then the legend and the discovered percentage. With select true, a
        /// cursor is also drawn at map_select_x and map_select_y.
        /// </summary>
        private void draw_map(bool select)
        {
            map_total = 0;

            Color mapcol = Color.White;
            Color playercol = Color.Gray;
            Vector2 font1_pos = font1.MeasureString("<Start> = Unpause") / 2;
            Vector2 mapkeyorigin = new Vector2(mapkey.Width / 2 + 20, mapkey.Height / 2 - 20);
            Vector2 mapkeyorigin2 = new Vector2(mapkey.Width / 2, mapkey.Height / 2);
            spriteBatch.Draw(mapgrid, new Vector2(32, 62), null, Color.Gray, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, 0.2f);
                // Only discovered rooms are drawn; each one drawn adds to map_total for the
                // percentage.
                for (int xx = 0; xx < 15; xx++)
                    for (int yy = 0; yy < 15; yy++)
                        if (check_discovered(xx, yy))
                        {
                            map_total++;
                            // Checkpoint rooms are yellow, the current room white, room (9, 1) red
                            // and others gray, in that priority.
                            if (level1.check_checkpoint_pos(xx, yy))
                                mapcol = Color.Yellow;
                            else if (level1.room_x == xx & level1.room_y == yy)
                                mapcol = Color.White;
                            else if (xx == 9 & yy == 1)
                                mapcol = Color.Red;
                            else
                                mapcol = Color.Gray;

                            // In the player's own room, a room with an uncollected key shows the
                            // combined player-and-key icon; otherwise the player marker is drawn
                            // over the room tile.
                            if (level1.room_x == xx & level1.room_y == yy)
                            {
                                if (level1.check_key_pos(xx, yy) & level1.check_key_active(xx, yy))
                                {
                                    mapcol = Color.White;
                                    spriteBatch.Draw(mapkeyplayer, new Vector2(100 + (xx * 32), 50 + (yy * 32)), null, mapcol, 0, mapkeyorigin, 2, SpriteEffects.None, 0.5f);
                                }
                                else
                                {
                                    mapcol = Color.White;

                                    // The marker grows by 0.1 on each draw and bounces between 2
                                    // and 3, so the player's room pulses on the map.
                                    icon_size += icon_increase;
                                    if (icon_size > 3) { icon_size = 3; icon_increase = -0.1f; }
                                    if (icon_size < 2) { icon_size = 2; icon_increase = 0.1f; }


                                    if (level1.check_checkpoint_pos(xx, yy))
                                    {
                                        mapcol = Color.Yellow;

                                        if (is_teleport_location(xx, yy))
                                        { mapcol = Color.LightGreen; }

                                        spriteBatch.Draw(mapblank, new Vector2(100 + (xx * 32), 50 + (yy * 32)), null, mapcol, 0, mapkeyorigin, 2, SpriteEffects.None, 0.5f);
                                    }
                                    else
                                    {
                                        spriteBatch.Draw(mapblank, new Vector2(100 + (xx * 32), 50 + (yy * 32)), null, Color.Gray, 0, mapkeyorigin, 2, SpriteEffects.None, 0.5f);
                                    }

                                    playercol = Color.Gray;

                                    // On the pause map the player marker is gold; on the teleport
                                    // map it stays gray so the cursor stands out.
                                    if (!select)
                                    { playercol = Color.Gold; }
                                    spriteBatch.Draw(mapplayer, new Vector2(100 + (xx * 32) - 40, 50 + (yy * 32) + 40), null, playercol, 0, mapkeyorigin2, icon_size, SpriteEffects.None, 0.6f);
                                }
                            }
                            else if (level1.check_key_pos(xx, yy) & level1.check_key_active(xx, yy))
                            {
                                mapcol = Color.White;
                                spriteBatch.Draw(mapkey, new Vector2(100 + (xx * 32), 50 + (yy * 32)), null, mapcol, 0, mapkeyorigin, 2, SpriteEffects.None, 0.5f);
                            }
                            else
                            {
                                if (is_teleport_location(xx, yy))
                                { mapcol = Color.LightGreen; }
                                spriteBatch.Draw(mapblank, new Vector2(100 + (xx * 32), 50 + (yy * 32)), null, mapcol, 0, mapkeyorigin, 2, SpriteEffects.None, 0.5f);
                            }
                        }

            // The cursor turns light green over a discovered teleporter, the only rooms where A
            // will teleport.
            if (select)
            {
                if (is_teleport_location(map_select_x, map_select_y) & check_discovered(map_select_x, map_select_y))
                { playercol = Color.LightGreen; }

                spriteBatch.Draw(mapplayer, new Vector2(100 + (map_select_x * 32) - 40, 50 + (map_select_y * 32) + 40), null, playercol, 0, mapkeyorigin2, icon_size, SpriteEffects.None, 0.7f);
            }

            // Legend of map symbols and labels at the right of the screen.
            spriteBatch.Draw(mapplayer, new Vector2(600, 55), null, Color.White, 0, mapkeyorigin, 2, SpriteEffects.None, 0.5f);
            spriteBatch.DrawString(font1, "Cat", new Vector2(710, 100), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
            spriteBatch.Draw(mapkey, new Vector2(600, 105), null, Color.White, 0, mapkeyorigin, 2, SpriteEffects.None, 0.5f);
            spriteBatch.DrawString(font1, "Key", new Vector2(710, 150), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
            spriteBatch.Draw(mapblank, new Vector2(600, 155), null, Color.LightGreen, 0, mapkeyorigin, 2, SpriteEffects.None, 0.5f);
            spriteBatch.DrawString(font1, "Checkpoint", new Vector2(710, 200), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
            spriteBatch.Draw(mapblank, new Vector2(600, 205), null, Color.Red, 0, mapkeyorigin, 2, SpriteEffects.None, 0.5f);
            spriteBatch.DrawString(font1, "Owl's Cell", new Vector2(710, 250), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
            // Each room is worth 100 / 225 percent of the 15 by 15 map; for example 45 rooms give
            // 20%, and 225 rooms give 99.99999..., which rounds to 100.
            double total = 0.44444444 * map_total;
            total = Math.Round(total, 2);

            // Values just under 100 are shown as a full 100.
            if (total > 99.6)
            { total = 100; }
            spriteBatch.DrawString(font1, "Map:" + total + "%", new Vector2(710, 350), Color.White, 0, font1_pos, 1, SpriteEffects.None, 0.5f);
        }

        #region game_actions
        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        public bool isTrial()
        {
            // Under pc_test the game is never reported as a trial.
            if (!pc_test)
            {
                return Guide.IsTrialMode;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True only for a profile that exists, is signed in to the online service and is allowed
        /// to buy content.
        /// </summary>
        public bool can_buy()//checks user account for marketplace permission
        {
            if (gamer == null)
            {
                return false;
            }
            else
            {
                if (gamer.Privileges.AllowPurchaseContent == true && gamer.IsSignedInToLive)
                {
                    return true;
                }
            }

            return false;
        }

        #region easystorage

        /// <summary>
        /// Reads the save written by save: one "True"/"False" line per key slot, one per room, then
        /// x, y, checkpoint and the intro flag. Any flag line other than "False", including a
        /// missing one, reads as true, and a bad number line makes Parse throw. Nothing is loaded
        /// in trial mode or while the device is not ready.
        /// </summary>
        public void Load()
        {
            // In case the user has unplugged their device after we checked IsReady and before this method was called we need to
            // check again. This is a good general practice anytime dealing with storage
            if (saveDevice.IsReady && !Guide.IsTrialMode)
            {
                // the save holds the key states, the discovered rooms, the position, the checkpoint and the intro flag
                saveDevice.LoadAsync("TestContainer", "MyFile.txt", stream =>
                {
                    System.Threading.Thread.Sleep(500);
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        string data = "";

                            for (int i = 0; i < key_state.Count; i++)
                            {
                                data = reader.ReadLine();
                                if (data == "False")
                                {
                                    key_state[i] = false;
                                }
                                else
                                {
                                    key_state[i] = true;
                                    
                                }
                            }

                            for (int i = 0; i < discovered_rooms.Count; i++)
                            {
                                data = reader.ReadLine();
                                if (data == "False")
                                {
                                    discovered_rooms[i] = false;
                                }
                                else
                                {
                                    discovered_rooms[i] = true;
                                }
                            }

                            // Position and checkpoint lines come straight after the 270 flag lines
                            // (30 keys and 240 rooms), so the list sizes must match those used
                            // when the file was written.
                            this.sx = float.Parse(reader.ReadLine());
                            this.sy = float.Parse(reader.ReadLine());
                            this.current_checkpoint = int.Parse(reader.ReadLine());

                            data = reader.ReadLine();
                            if (data == "False") { show_intro = false; }
                            else { show_intro = true; }

                            // Pushes the loaded checkpoint into the live level. A load on the menu
                            // comes before any level exists; the level made later gets the checkpoint
                            // then.
                            if (this.level1 != null) { this.level1.current_checkpoint = this.current_checkpoint; }

                            // Whatever the stored flag said, a completed load leaves show_intro
                            // false, so starting from the menu goes straight to loading.
                            show_intro = false;
                        // Set here as well as in Update, so a load started by the loading sequence
                        // also marks the save as loaded.
                        loaded = true;
                    }
                    });
           }
        }

        /// <summary>
        /// Writes the current progress with the given checkpoint, in the order Load reads it.
        /// Skipped in trial mode, while the device is not ready, and during the 50-update countdown
        /// after a previous save.
        /// </summary>
        public void save(int checkpoint)
        {
            // In case the user has unplugged their device after we checked IsReady and before this method was called we need to
            // check again. This is a good general practice anytime dealing with storage
            if (saveDevice.IsReady && saving == 0 && !Guide.IsTrialMode)
            {
                saveDevice.SaveAsync("TestContainer", "MyFile.txt", stream =>
                {
                    using (StreamWriter writer = new StreamWriter(stream))
                    {
                        for (int i = 0; i < key_state.Count; i++)
                        {
                            // bool values are written as "True" or "False", which is what Load
                            // compares against.
                            writer.WriteLine(key_state[i]);
                        }

                        for (int i = 0; i < discovered_rooms.Count; i++)
                        {
                            writer.WriteLine(discovered_rooms[i]);
                        }

                        writer.WriteLine(this.sx);
                        writer.WriteLine(this.sy);
                        writer.WriteLine(checkpoint);
                        // The last line is the intro flag, written as false.
                        writer.WriteLine(false);
                    }
                    });

                // Starts the countdown that blocks another save and shows the not-saved warning
                // when saving was never set up.
                saving = 50;
            }
        }

        /// <summary>
        /// Resets progress in memory and saves that state over the existing file, under the same
        /// countdown rules as any save.
        /// </summary>
        private void DeleteSave()
        {
            default_stats();
            save(current_checkpoint);
        }

        /// <summary>
        /// The starting checkpoint is 43, the same value current_checkpoint starts with.
        /// </summary>
        private void default_stats()
        {
            // Also turns the intro back on, so the next start from the menu plays the story first.
            show_intro = true;
            for (int i = 0; i < key_state.Count; i++)
            {
                key_state[i] = false;
            }
            for (int i = 0; i < discovered_rooms.Count; i++)
            {
                discovered_rooms[i] = false;
            }
            sx = 0;
            sy = 0;
            current_checkpoint = 43;
        }

        void saveDevice_DeviceDisconnected(object sender, SaveDeviceEventArgs eventArgs)
        {
        }

        /// <summary>
        /// Event handler that tells the storage prompt which player to ask.
        /// </summary>
        public void SetControllerIndex(object sender, SaveDeviceEventArgs eventArgs)
        {
            // We'll just store and use the index of the player requesting the storage device selector.
            eventArgs.PlayerToPrompt = controllingPlayer;
        }
        #endregion
        #endregion
    }
}
