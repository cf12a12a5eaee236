/*
 * Runs a keyboard-driven 2D platform game in a Windows form and shares its state with other
 * classes through the static GameVars. Main shows the form, sets up the DirectSound device and two
 * music tracks, the Direct3D device and sprite, and a DirectInput keyboard with a waiting thread,
 * then loads menus, levels and texts before starting the message loop. OnPaint is the game loop:
 * it picks music for the current GameState, polls held keys during play, draws the screen for that
 * state, presents it, waits out the frame time and invalidates itself to get the next frame. Key
 * changes arrive separately on the input thread, which switches screens, opens and closes dialogs
 * and triggers jumps, so gameState, currentDialog, levelLoaded and mainChar are written from both
 * threads. LoadLevel builds each level by reading a binary map file and creating the characters.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.AudioVideoPlayback;
using Microsoft.DirectX.DirectInput;
using System.Threading;

namespace PINK
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
        // Some variables for timing and frame rate control.
        private int elapsedTime;

        // Input Variables
        private AutoResetEvent deviceUpdated;
        /// <summary>
        /// Manual-reset, so once OnClosed sets it, it stays signaled and every later wait in
        /// ThreadFunction returns at once with index 1, which ends the loop.
        /// </summary>
        private ManualResetEvent appShutdown;
        /// <summary>
        /// The keyboard is read from two threads: the change handlers take a full KeyboardState on
        /// each notification, while InputPlay asks for the list of held keys once per frame from
        /// OnPaint.
        /// </summary>
        private Microsoft.DirectX.DirectInput.Device inputDevice;

		private System.ComponentModel.Container components = null;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // With Opaque and AllPaintingInWmPaint, Windows Forms erases no background of its own,
            // so the Direct3D frame from OnPaint is the only thing that reaches the window and no
            // erase flashes between frames.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.Opaque, true);
            // Only the keyboard is read, so the mouse pointer is hidden over the window.
            Cursor.Hide();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed members are released only on an explicit Dispose, not from a finalizer, as
			// the standard disposing pattern requires.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 566);
			this.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.Name = "Form1";
			this.Text = "Death Gate";
		}
		#endregion

        // USER CODE

        // Main Code
        [STAThread]
        static void Main()
        {
            // The using block disposes the form once Application.Run returns, after the form has
            // closed.
            using (Form1 form = new Form1())
            {
                // The order matters: the window is shown before the sound, graphics and input
                // devices attach to it. Graphics must come before LoadGameDefaults, which loads
                // the background through GameVars.device. Defaults are in place before the message
                // loop delivers the first paint.
                form.Show();
                form.InitializeSound();
                form.InitializeGraphics();
                form.InitializeInputWithThread();                                
                // Save some game defaults
                form.LoadGameDefaults();
                // OnPaint ends every frame with Invalidate, so the message loop keeps repainting,
                // and this call runs the game until the form closes.
                Application.Run(form);
            }
        }

        // Graphics
        public void InitializeGraphics()
        {
            // A Pointer struct to a structure containing extended data with attributes which define some behaviors of an interface.
            PresentParameters presentParams = new PresentParameters();
            // Discard leaves the back buffer undefined after each Present, which is why OnPaint
            // clears and redraws the whole screen on every frame.
            presentParams.SwapEffect = SwapEffect.Discard;

            // The desktop's current pixel format serves as both display and back-buffer format, so
            // full screen keeps the desktop's color format.
            Format currentFormat = Manager.Adapters[0].CurrentDisplayMode.Format;

            // Setup for full screen, if not attach then windowed
            if (Manager.CheckDeviceType(0, DeviceType.Hardware, currentFormat, currentFormat, false))
            {
                // CheckDeviceType was asked about full screen (windowed false), so this branch
                // runs when hardware supports that format full screen, at GameVars.ScreenWidth by
                // ScreenHeight. Otherwise only Windowed is set, and the back buffer follows the
                // window's client area.
                presentParams.Windowed = false;
                presentParams.BackBufferFormat = currentFormat;
                presentParams.BackBufferCount = 1;
                presentParams.BackBufferWidth = GameVars.ScreenWidth;
                presentParams.BackBufferHeight = GameVars.ScreenHeight;
            }
            else
            {
                presentParams.Windowed = true;                    
            }

            // Device is an interface to the graphics accelerator installed in a computer
            GameVars.device = new Microsoft.DirectX.Direct3D.Device(0,
                                               DeviceType.Hardware, this,
                                                CreateFlags.SoftwareVertexProcessing,
                                                presentParams);
            // One sprite object serves every draw method; each screen opens it with Begin and
            // closes it with End between OnPaint's BeginScene and EndScene.
            GameVars.sprite = new Sprite(GameVars.device);
            // With culling off, triangles are drawn whichever way they wind, including sprites
            // flipped by the negative X scale from GetTransformationMatrix.
            GameVars.device.RenderState.CullMode = Cull.None;
            // Alpha blending weights each incoming pixel by its own alpha, so transparent parts of
            // tile and character textures show what is drawn behind them.
            GameVars.device.RenderState.AlphaBlendEnable = true;
            GameVars.device.RenderState.SourceBlend = Blend.SourceAlpha;
            GameVars.device.RenderState.DestinationBlend = Blend.DestinationAlpha;
        }

        // Sound
        private void InitializeSound()
        {
            // The Priority cooperative level ties the DirectSound device to this window.
            GameVars.soundDevice = new Microsoft.DirectX.DirectSound.Device();
            GameVars.soundDevice.SetCooperativeLevel(this, CooperativeLevel.Priority);
            // Both tracks are opened by file name from the working directory with autostart off;
            // DoSound decides on every frame which one plays.
            GameVars.soundMenu = new Audio("menu.mp3",false);
            GameVars.soundPlay = new Audio("game.mp3", false);
        }

        // Intput
        public void InitializeInputWithThread()
        {
            // Keyboard
            inputDevice = new Microsoft.DirectX.DirectInput.Device(SystemGuid.Keyboard);
            // NonExclusive lets other programs keep receiving keys, and Background keeps the
            // keyboard readable while the window lacks focus.
            inputDevice.SetCooperativeLevel(
            this, CooperativeLevelFlags.NonExclusive | CooperativeLevelFlags.Background);

            // Keyboard and mouse have higher frequency movements and need specialized processing.  
            // Event notification is an efficient way to process device input.

            // Event notification is not meaningful without multithreading. The main thread can 
            // continue and maintain the user interface while another thread processes the data. 
            // Create AutoResetEvent object to set the event notification to a nonsignaled state.
            deviceUpdated = new AutoResetEvent(false);

            // The application shutdown, create ManualResetEvent to set the event to nonsignaled state.
            appShutdown = new ManualResetEvent(false);

            // Set the notification handle with Device.SetEventNotification.
            inputDevice.SetEventNotification(deviceUpdated);

            // Create a thread from the thread function. Use the Thread class to create a thread.
            Thread thread = new Thread(new ThreadStart(ThreadFunction));
            // The thread starts before Acquire and sits in WaitAny until the first notification.
            // It is a foreground thread, so the process keeps running until OnClosed sets
            // appShutdown.
            thread.Start();

            // Finally acquire the device.
            inputDevice.Acquire();
        }

        /// <summary>
        /// Waits on the two events and handles one signal per pass, so every key-change handler
        /// runs on this thread, not on the thread that paints.
        /// </summary>
        private void ThreadFunction()
        {
            // The array order gives WaitAny's result its meaning: 0 is a key change and 1 is
            // shutdown. If both are signaled, the lower index is reported, so a pending key change
            // is handled before the thread exits. The auto-reset event clears itself when the wait
            // returns.
            WaitHandle[] waitEvents = new WaitHandle[] {
                        deviceUpdated, appShutdown };
            while (true)
            {              
                // When WaitAny indicates an event, continue to the next step.
                int eventHit = WaitHandle.WaitAny(waitEvents);

                switch (eventHit)
                {
                    case 0:
                        // The event notification is signaled.
                        // Update device state.
                        UpdateInputStateOnKeyChange();
                        break;
                    case 1:
                        // Close the thread when the application is shutting down.
                        return;
                }
            }
        }

        /// <summary>
        /// Linear scan of the held-key list; an empty array gives false.
        /// </summary>
        private bool Contains(Key [] keys, Key key)
        {
             foreach( Key k in keys) if ( k == key) return true;
            return false;
        }

        /// <summary>
        /// Runs on the input thread for each key change. The screen handlers read their own
        /// keyboard state, and only the play branch uses the state read here.
        /// </summary>
        private void UpdateInputStateOnKeyChange()
        {
            // The else-if chain handles exactly one state per notification, so the press that
            // leaves a screen cannot also act on the screen it enters.
            KeyboardState state = inputDevice.GetCurrentKeyboardState();
            if (GameVars.gameState == GameState.Intro)
            {
                InputIntro();
            }
            else
                if (GameVars.gameState == GameState.Menu)
                {
                    InputMenu();
                }
                else
                    if (GameVars.gameState == GameState.Story)
                    {
                        InputStory();
                    }
                    else
                        if (GameVars.gameState == GameState.Controls)
                        {
                            InputControls();
                        }
                        else
                            if (GameVars.gameState == GameState.Intermission)
                            {
                                InputIntermission();
                            }
                            else
                                if (GameVars.gameState == GameState.Done)
                                {
                                    InputDone();
                                }
                                else
                                    if (GameVars.gameState == GameState.Play)
                                    {                                                                            
                                        // Game Play                                        
                                        if (GameVars.currentDialog != null)
                                        {
                                            // A question dialog, the quit prompt opened below,
                                            // treats Y or Enter as quitting to the menu. It clears
                                            // levelLoaded, so per-frame play input and play
                                            // drawing stop until LoadLevel runs again. N or Escape
                                            // only closes the prompt. Any other dialog closes on
                                            // Escape, Space or Enter.
                                            if (GameVars.currentDialog.IsQuestion)
                                            {
                                                // Gets Y Quits
                                                if (state[Key.Y] || state[Key.Enter])
                                                {
                                                    GameVars.currentDialog = null;
                                                    GameVars.gameState = GameState.Menu;
                                                    GameVars.levelLoaded = false;
                                                }
                                                else
                                                    if (state[Key.N] || (state[Key.Escape]))
                                                    {
                                                        GameVars.currentDialog = null;
                                                    }
                                            }
                                            else // Just continue
                                                if (state[Key.Escape] || state[Key.Space] || state[Key.Enter])
                                                {
                                                    GameVars.currentDialog = null;
                                                }
                                        }
                                        else
                                        {
                                            // With no dialog open, Escape opens the quit prompt;
                                            // while it is open, PlayPlay stops applying physics.
                                            if (state[Key.Escape])
                                            {
                                                GameVars.currentDialog = new Dialog("Are you sure you want to unplug?\n (Y)es (N)o", true);
                                            }
                                            // Jump
                                            if (GameVars.mainChar.Status.Active)                                                
                                                if (state[Key.Space])
                                                {
                                                    Physics.Jump(GameVars.mainChar);
                                                    this.Invalidate();
                                                }
                                        }
                                    }
        }

        // Input
        private void UpdateInputState()
        {
            // Called by OnPaint once per frame, so held keys act continuously, but only in play
            // with no dialog; while a dialog is open, keys reach it only through the input thread.
            if ((GameVars.gameState == GameState.Play) && (GameVars.currentDialog==null))
                InputPlay();
        } // UpdateInputState

        /// <summary>
        /// Space, Escape or Enter returns to the menu; the story and controls screens below use the
        /// same rule.
        /// </summary>
        private void InputIntro()
        {
            KeyboardState state = inputDevice.GetCurrentKeyboardState();
            if (state[Key.Space] || state[Key.Escape] || state[Key.Enter])
                GameVars.gameState = GameState.Menu;
            // Menu
        }

        /// <summary>
        /// The else-if chain performs one menu action per key change. Enter asks the menu for the
        /// next state. When that is Play, the level in GameVars.levelNumber is loaded: this form
        /// sets it to 2 in LoadGameDefaults and afterwards to each level LoadLevel accepts, so play
        /// resumes at the last level loaded.
        /// </summary>
        private void InputMenu()
        {
            KeyboardState state = inputDevice.GetCurrentKeyboardState();
            //
            if (state[Key.DownArrow])
            {
                GameVars.gameMenu.Next();
                this.Invalidate();
            }
            else
                if (state[Key.UpArrow])
                {
                    GameVars.gameMenu.Previous();
                    this.Invalidate();
                }
                else
                    if (state[Key.Enter])
                    {
                        GameVars.gameState = GameVars.gameMenu.Enter();
                        if (GameVars.gameState == GameState.Play)
                            LoadLevel(GameVars.levelNumber);
                        this.Invalidate();
                    }
        }

        /// <summary>
        /// The story text is drawn over the menu by PlayStory, so leaving only changes the state.
        /// </summary>
        private void InputStory()
        {
            KeyboardState state = inputDevice.GetCurrentKeyboardState();
            //
            if (state[Key.Space] || state[Key.Escape] || state[Key.Enter])
                GameVars.gameState = GameState.Menu;
        }

        private void InputControls()
        {
            KeyboardState state = inputDevice.GetCurrentKeyboardState();
            //
            if(  state[Key.Space] ||  state[Key.Escape] ||  state[Key.Enter])
                GameVars.gameState = GameState.Menu;
        }

        /// <summary>
        /// Polled every frame from OnPaint with the list of held keys, so several keys can act in
        /// one frame. R reloads the current level on every frame while it is held.
        /// </summary>
        private void InputPlay()
        {            
            Key[] pressedKeys = inputDevice.GetPressedKeys();
            // Play   
            //Restart                
            if (GameVars.levelLoaded && (GameVars.currentDialog==null))
            {
                if (this.Contains(pressedKeys, Key.R))
                {
                    LoadLevel(GameVars.levelNumber);
                }
                // Character Movement
                if (GameVars.mainChar.Status.Active)
                {
                    // Activate Time Disturbance
                    if (this.Contains(pressedKeys, Key.K) && !GameVars.disturbanceOn)
                    {
                        // K only switches the disturbance on. LoadLevel resets
                        // GameVars.disturbance to 1.0 but leaves this flag as it is.
                        GameVars.disturbanceOn = true;
                    }
                    // Left
                    if (this.Contains(pressedKeys, Key.LeftArrow))
                    {
                        // Only a held key sets horizontal velocity, and nothing here sets it back
                        // to zero. With Speed (3, 5), Left gives -3 and Right gives 3. Holding
                        // both ends with 3, because Right is checked second.
                        GameVars.mainChar.Velocity.X = -GameVars.mainChar.Speed.X;
                        this.Invalidate();
                    }
                    // Right
                    if (this.Contains(pressedKeys, Key.RightArrow))
                    {
                        GameVars.mainChar.Velocity.X = GameVars.mainChar.Speed.X;
                        this.Invalidate();
                    }
                    //
                    if (this.Contains(pressedKeys, Key.UpArrow))
                    {
                        // Climb Up
                        // Check for posible exit
                        int type = Physics.GetTileType(GameVars.mainChar.Position);
                        // if exit get the jewels
                        if (type == TileCodes.Exit)
                        {
                            // have the required jewels??
                            if (GameVars.mainChar.Status.Score == GameVars.levels.getLevel(GameVars.levelNumber).jewelNumber)
                            {
                                // Leaving needs a score exactly equal to the level's jewel count.
                                // The next level number picks the outcome: 5 shows the
                                // intermission, whose handler then loads level 5; 7 shows the end
                                // screen; any other number loads at once. A run from the default
                                // level 2 goes 2, 3, 4, intermission, 5, 6, end.
                                int level = GameVars.levelNumber;
                                level++;
                                // Intermission?
                                if (level == 5)
                                {
                                    // Loop the character
                                    GameVars.levelLoaded = false;
                                    GameVars.gameState = GameState.Intermission;
                                }
                                else
                                    if (level == 7)
                                    {
                                        GameVars.levelLoaded = false;
                                        GameVars.gameState = GameState.Done;
                                    }
                                    else
                                        // load the new level             
                                        LoadLevel(level);
                            }
                            else
                            {
                                // We are missing something...
                                GameVars.currentDialog = new Dialog("You cannot leave without all the pieces.", false);
                            }

                        }
                        else
                            Physics.ClimbUp(GameVars.mainChar);
                        // Invalidate runs whether the player climbed, left or was refused.
                        this.Invalidate();
                    }
                    if (this.Contains(pressedKeys, Key.DownArrow))
                    {
                        // Down only climbs; no exit check applies to it.
                        Physics.ClimbDown(GameVars.mainChar);
                        this.Invalidate();
                    }
                }
            }            
        }

        /// <summary>
        /// The intermission text is cleared before level 5 loads, with the no-jump character from
        /// LoadCharacters. Otherwise that text would stay over level 5 and hold its physics.
        /// </summary>
        private void InputIntermission()
        {
            KeyboardState state = inputDevice.GetCurrentKeyboardState();
            if(  state[Key.Space] ||  state[Key.Escape] ||  state[Key.Enter])
            {
                GameVars.gameState = GameState.Play;
                GameVars.currentDialog = null;
                LoadLevel(5);
            }
        }
        /// <summary>
        /// Clearing the dialog lets PlayDone build its text again on a later finish. The level
        /// number stays at 6, because level 7 is never loaded.
        /// </summary>
        private void InputDone()
        {
            KeyboardState state = inputDevice.GetCurrentKeyboardState();
            if(  state[Key.Space] ||  state[Key.Escape] ||  state[Key.Enter])
            {
                GameVars.gameState = GameState.Menu;
                GameVars.currentDialog = null;
            }
        }

        /// <summary>
        /// Signaling appShutdown ends the input thread's loop. The null check covers a form that
        /// closes before InitializeInputWithThread has run.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // Shutdown the thread when the main form is closed.
            if (appShutdown != null)
                appShutdown.Set();
        }

        // Utility
        public void LoadGameDefaults()
        {
            // Runs after InitializeGraphics, because the background texture below is loaded
            // through GameVars.device.
            GameVars.gameMenu = new GameMenu();
            GameVars.enemyPatterns = new EnemyPatterns();
            GameVars.levels = new Levels();
            GameVars.animCfgChar = new AnimConfigCharacter();
            GameVars.animCfgEnemy = new AnimConfigEnemies();
            GameVars.animCfgJewel = new AnimConfigJewels();
            // Run speed in X, jump and climb speed in Y: with gravity 0.2 a jump rises about two tiles
            GameVars.mainCharSpeed = new Vector2(3, 5);
            // CreateGraphics returns a GDI+ Graphics bound to this form's window, kept in GameVars
            // for other classes.
            GameVars.graphics = CreateGraphics();
            // The first Play chosen from the menu loads this level.
            GameVars.levelNumber = 2;
            GameVars.currentDialog = null;
            //
            GameVars.background = TextureLoader.FromFile(GameVars.device, "background.bmp");
            // HISTORY

            GameVars.story = new Dialog("Mission Debrief\n\n" + 
                "In the year 2025, the planetary government \n" +
                "has secretly founded the study of programmable \n"+
                "intellect & neural kinetics. (P.I.N.K.) \n"+ 
                "The PINK project was to be the most important \n"+ 
                "technological advancement in the history of mankind. \n"+ 
                "It was believed to be the key to heaven. \n"+
                "After seven years of uninterrupted work of \n"+
                "hundreds of thousands of psychophysicists \n"+
                "and neuroengineers, in 2032 the PINK Gate \n"+
                "was finalized. Humanity’s dreams were all \n"+
                "ready to come true behind one door. \n"+ 
                "Now, it is 2049 and we are still paying \n"+ 
                "dearly for our mistake of opening that door. \n"+ 
                "The Pink Gate was shattered immediately \n"+ 
                "after opening, leaving nothing to stand \n"+ 
                "between us and the other dimension: the \n"+ 
                "Underworld.  All hell broke lose and \n"+
                "civilization is rapidly dissolving into chaos. \n"+
                "Yet hope remains. It is believed that a mended \n"+ 
                "gate could close the connection to the Underworld, \n"+
                "and restore peace to the planet. However, the pink \ngems have been scattered in three dangerous places \n"+
                "in the Underworld and were unable to be retrieved. \n"+ 
                "Thousands of men and women have died in an attempt \n"+ 
                "to bring them back. \n"+
                "You have risen now, like all who died before you, \n"+ 
                "to try and recollect the gems. Humanity thanks you! \n" + 
                "This attempt has already made you a hero. Your death \n"+
                "will be remembered. God be with you! ", false);

            // The story and controls texts are built once here and drawn over the menu by
            // PlayStory and PlayControls.
            GameVars.controls = new Dialog("Your neural network will be connected to the Underworld.\n"+
                "Inexperienced with the high levels of disturbance, your\nmind will interpret the Underworld as a dark medieval dungeon.\n\nMind Eaters\n"+
                "When you cross over the dimensions, you will lose all weapons.\n"+
                "There will be no way for you to fight back the Mind Eaters.\n" +
                "The Mind Eaters are blind entities that reside in the Underworld.\n"+
                "Any contact with them will result in instant death.\nYour only defense is to run.\n\n"+
                "Time Disturbances\n"+
                "The key to surviving a dungeon is to know all of its secrets.\nWhile spending time in the Underworld you may run into a time\n"+
                "disturbance. A trap such as this distorts your perception of\n"+
                "time from that of the Mind Eater.  The motion of time in your\n"+
                "dimension will differ from that of the Mind Eaters; they will\n"+
                "move faster (bullet-time). A time disturbance can be later\n"+
                "neutralized in a temple.  (Hint: Use the time disturbances\nto your advantage.)\n\n"+
                "Mission \n"+
                "Get in, collect all the gems, and get out. \n\n"+
                "Controls\n"+
                "Arrows + Space (Jump)\n" +
                "Pressing (Space) twice will allow you to perform a double jump\n" +
                "(when the power up is available.)\n" +
                "Press (R) to restart this dungeon.\n" +
                "Press (Up) in front of the exit door, to exit the dungeon.", false);
        }

        // Sound
        private void DoSound()
        {
            // during initialization the objects keep null / if this happens return 
            if (GameVars.soundMenu == null || GameVars.soundPlay == null) return;

            // Play main sound on EVERY OTHER CASE
            // Check the current gameState
            if (GameVars.gameState == GameState.Play)
            {
                // Game Related
                // If level loaded Otherwise nothing happens
                if (GameVars.levelLoaded)
                    if (GameVars.mainChar.Status.Active)
                    { // Must play game sound
                        // stop menu sound
                        if (GameVars.soundMenu.Playing)
                        {
                            // Game music needs Play state, a loaded level and an active main
                            // character. The menu track is stopped and rewound first, so it starts
                            // from the beginning next time.
                            GameVars.soundMenu.StopWhenReady();
                            GameVars.soundMenu.CurrentPosition = 0;
                        }
                        // Play is called on every frame. The check below restarts the track from
                        // zero once its position reaches its duration, which loops the music.
                        GameVars.soundPlay.Play();


                        if (GameVars.soundPlay.CurrentPosition == GameVars.soundPlay.Duration)
                        {
                            GameVars.soundPlay.StopWhenReady();
                            GameVars.soundPlay.CurrentPosition = 0;
                            GameVars.soundPlay.Play();
                        }
                    }
                    else
                    {
                        // stop game sound
                        if (GameVars.soundPlay.Playing)
                        {
                            // In play with an inactive main character, the game track is stopped
                            // and rewound and the menu track plays instead, with the same looping.
                            GameVars.soundPlay.StopWhenReady();
                            GameVars.soundPlay.CurrentPosition = 0;
                        }
                        GameVars.soundMenu.Play();


                        if (GameVars.soundMenu.CurrentPosition == GameVars.soundMenu.Duration)
                        {
                            GameVars.soundMenu.StopWhenReady();
                            GameVars.soundMenu.CurrentPosition = 0;
                            GameVars.soundMenu.Play();
                        }
                    }
                else
                {
                    // stop menu sound
                    if (GameVars.soundMenu.Playing)
                    {
                        // In Play state with no level loaded, only the menu track is stopped and
                        // nothing is started.
                        GameVars.soundMenu.StopWhenReady();
                        GameVars.soundMenu.CurrentPosition = 0;
                    }
                }

            }
            else
                if (GameVars.gameState == GameState.Exit)
                {
                    // Must not play any sound
                    if (GameVars.soundMenu.Playing)
                        GameVars.soundMenu.StopWhenReady();
                    // Exit stops both tracks without rewinding; PlayExit then drops them and
                    // closes the form.
                    if (GameVars.soundPlay.Playing)
                        GameVars.soundPlay.StopWhenReady();
                }
                else
                {
                    // stop game sound
                    if (GameVars.soundPlay.Playing)
                    {
                        // Every other state, from intro to end screen, plays the menu track, with
                        // the same stop and rewind of the game track and the same looping.
                        GameVars.soundPlay.StopWhenReady();
                        GameVars.soundPlay.CurrentPosition = 0;
                    }
                    GameVars.soundMenu.Play();


                    if (GameVars.soundMenu.CurrentPosition == GameVars.soundMenu.Duration)
                    {
                        GameVars.soundMenu.StopWhenReady();
                        GameVars.soundMenu.CurrentPosition = 0;
                        GameVars.soundMenu.Play();
                    }
                }
        }

        // Rendering Function
        protected override void OnPaint(PaintEventArgs e)
        {            
            // Retrieves the number of milliseconds that have elapsed since the system was started.
            elapsedTime = Environment.TickCount;

            // Sound
            this.DoSound();

            // UPdate input
            this.UpdateInputState();
            
            //
            // Clear Scene
            GameVars.device.Clear(ClearFlags.Target , Color.Black, 1.0f, 0);

            // Add code to this method to draw your scene.
            GameVars.device.BeginScene();                        
            //
            if (GameVars.gameState==GameState.Intro)
            {
                // Intro
                if (GameVars.background != null)
                    PlayIntro();
            }
            else
            //
            if (GameVars.gameState==GameState.Menu)
            {
                    // Menu
                PlayMenu();
            }
            else
            if (GameVars.gameState==GameState.Story)
            {                
                // Story and controls draw their text over the menu screen, so the menu stays
                // visible behind them.
                PlayStory();
            }
            else
                if (GameVars.gameState == GameState.Controls)
                {
                    PlayControls();
                }
                else
                    if (GameVars.gameState == GameState.Play)
                    {
                        // Game Play
                        if (GameVars.levelLoaded)
                            PlayPlay();
                    }
                    else
                        if (GameVars.gameState == GameState.Exit)
                        {
                            // Exit Game
                            PlayExit();
                        }
                        else
                            if (GameVars.gameState == GameState.Intermission)
                            {
                                // Intermission and Done draw only a dialog, with no background,
                                // over the black clear.
                                PlayIntermission();
                            }
                            else
                                if (GameVars.gameState == GameState.Done)
                                {
                                    PlayDone();
                                }

            // EndScene and Present follow every state's drawing, so a state with nothing to draw,
            // such as play before a level is loaded, still shows the black clear.
            GameVars.device.EndScene();
            //
            // Present Output onto the screen
            GameVars.device.Present();           

            // Wait for max 30fps
            do
            {                
            }
            while (Environment.TickCount - elapsedTime < 30);

            // The wait above spins until 30 ms have passed since the tick read at the top. A frame
            // that began at tick 1000 and drew in 12 ms waits until 1030, so frames start at least
            // 30 ms apart. The int subtraction stays correct when TickCount wraps. Invalidate then
            // queues the next paint, which keeps the loop running.
            this.Invalidate();
        }

        private void PlayIntro()
        {
            GameVars.sprite.Begin(SpriteFlags.AlphaBlend);            
            // The rectangle picks a screen-sized region from the top-left of the background
            // texture, and Draw places it unscaled with its corner at the screen origin.
            GameVars.sprite.Draw(GameVars.background, new Rectangle(0, 0, GameVars.ScreenWidth, GameVars.ScreenHeight),
            new Vector3(0, 0, 0), new Vector3(0, 0, 1.0f), Color.White);
            GameVars.sprite.End();
        }

        /// <summary>
        /// Same background as the intro; the menu is drawn after the sprite batch ends, so it lands
        /// on top.
        /// </summary>
        private void PlayMenu()
        {
            GameVars.sprite.Begin(SpriteFlags.AlphaBlend);
            GameVars.sprite.Draw(GameVars.background, new Rectangle(0, 0, GameVars.ScreenWidth, GameVars.ScreenHeight),
            new Vector3(0, 0, 0), new Vector3(0, 0, 1.0f), Color.White);
            GameVars.sprite.End();
            GameVars.gameMenu.Draw();
        }

        /// <summary>
        /// Drawing order gives the layers: background, then menu, then story text.
        /// </summary>
        private void PlayStory()
        {
            GameVars.sprite.Begin(SpriteFlags.AlphaBlend);
            GameVars.sprite.Draw(GameVars.background, new Rectangle(0, 0, GameVars.ScreenWidth, GameVars.ScreenHeight),
            new Vector3(0, 0, 0), new Vector3(0, 0, 1.0f), Color.White);
            GameVars.sprite.End();
            GameVars.gameMenu.Draw();
            GameVars.story.Draw();
        }

        private void PlayIntermission()
        {
            // The field is read once, so the check and the Draw use the same object even if the
            // input thread clears the field in between. The first frame only creates the dialog,
            // and drawing starts on the next frame.
            Dialog dialog = GameVars.currentDialog;
            if (dialog != null)
                dialog.Draw();
            else
            {
                GameVars.currentDialog = new Dialog("Congratulations\n\n" + 
                    "You have gone further than anyone else before. You have retrieved all\n" + 
                    "the gems necessary to rebuild the portal. Hurry now!!!\n\n" +
                    "... but what is this?! Oh NO!\n" +
                    "The Mind Eaters have disturbed the timing of your exit.\n" +
                    "The gems have been retrieved successfully and humanity will be saved.\n" +
                    "However, you are still trapped in the Underworld… And it gets worse...\n" +
                    "The disturbance has caused a serious injury to your mind.\n" +
                    "You have lost your ability to jump.\n\n" +
                    "Hurry up and find your exit before the Portal is shut for eternity.\n", false);
            }
            
        }
        /// <summary>
        /// Same pattern as the intermission: created on one frame, drawn on the following ones, and
        /// rebuilt after InputDone clears it.
        /// </summary>
        private void PlayDone()
        {
            Dialog dialog = GameVars.currentDialog;
            if (dialog != null)
                dialog.Draw();
            else
            {
                GameVars.currentDialog = new Dialog("Congratulations\n\n" +
                    "You have saved the world and your life.\n" +
                    "Your name will stay in history forever.\n\nThe END", false);
            }
        }

        /// <summary>
        /// Same layering as the story screen, with the controls text on top.
        /// </summary>
        private void PlayControls()
        {
            GameVars.sprite.Begin(SpriteFlags.AlphaBlend);
            GameVars.sprite.Draw(GameVars.background, new Rectangle(0, 0, GameVars.ScreenWidth, GameVars.ScreenHeight),
            new Vector3(0, 0, 0), new Vector3(0, 0, 1.0f), Color.White);
            GameVars.sprite.End();
            GameVars.gameMenu.Draw();
            GameVars.controls.Draw();
        }

        /// <summary>
        /// Map and characters are queued in one sprite batch, with the characters after the map.
        /// The dialog is drawn outside the batch.
        /// </summary>
        private void PlayPlay()
        {
            GameVars.sprite.Begin(SpriteFlags.AlphaBlend);
            this.PaintMap();            
            DrawCharacters();
            GameVars.sprite.End();

            // While a dialog is shown, physics is not applied, so the level is frozen. The dialog
            // is read once, since the input thread may close it at any moment.
            Dialog dialog = GameVars.currentDialog;
            if (dialog != null)
                dialog.Draw();
            else
                 Physics.ApplyPhysics();
        }

        /// <summary>
        /// Dropping both audio references makes DoSound return at once on any later frame. Close
        /// then raises OnClosed, which stops the input thread.
        /// </summary>
        public void PlayExit()
        {
            if (GameVars.soundPlay != null)
                GameVars.soundPlay = null;
            if (GameVars.soundMenu != null)
                GameVars.soundMenu = null;
            this.Close();
        }

        // Test Levels        
        private void LoadMap(String fileName)
        {
            // Open file
            FileStream mapFile = new FileStream(fileName, FileMode.Open);
            // The file is read in a fixed order of little-endian values: four Int32 values for map
            // width, map height, tile width and tile height, then exactly 20 tile-file records,
            // then one record per grid cell. Strings are BinaryReader's length-prefixed strings.
            BinaryReader mapReader = new BinaryReader(mapFile);
            // Start reading
            int width = mapReader.ReadInt32();
            int height = mapReader.ReadInt32();
            int tileWidth = mapReader.ReadInt32();
            int tileHeight = mapReader.ReadInt32();
            // Load all texture information
            sTileFile[] tileFiles = new sTileFile[20];
            // Each tile-file record holds a name, then rows, columns, tile width, tile height and
            // size as Int32 values. A record with an empty name gets no texture; any other name is
            // loaded as a texture file from the working directory.
            for (int j = 0; j < 20; j++)
            {
                String name = mapReader.ReadString();
                int rows = mapReader.ReadInt32();
                int columns = mapReader.ReadInt32();
                int fileTileWidth = mapReader.ReadInt32();
                int fileTileHeight = mapReader.ReadInt32();
                int size = mapReader.ReadInt32();
                Texture tTexture;
                if (!Equals(name, ""))
                    tTexture = TextureLoader.FromFile(GameVars.device, name);
                else
                    tTexture = null;
                tileFiles[j] = new sTileFile(name, rows, columns, fileTileWidth, fileTileHeight, size, tTexture);
            }
            // Update file, releasing the textures of the map this one replaces
            if (GameVars.tileFiles != null)
                foreach (sTileFile oldFile in GameVars.tileFiles)
                    if (oldFile.tileTexture != null)
                        oldFile.tileTexture.Dispose();
            GameVars.tileFiles = tileFiles;
            // Grid size comes from integer division. For an 800 by 600 map with 40-pixel tiles,
            // the grid is 15 rows by 20 columns and 300 cell records follow; leftover pixels get
            // no cell.
            sTile[,] tiles = new sTile[height / tileHeight, width / tileWidth];
            // Cells are read row by row, left to right. Each holds a tile-file name, a row and
            // column inside that file's image, and a tile type.
            for (int j = 0; j < (height / tileHeight); j++)
                // Create tiles
                for (int i = 0; i < (width / tileWidth); i++)
                {
                    // Read tile description
                    String tileFileName = mapReader.ReadString();
                    int row = mapReader.ReadInt32();
                    int column = mapReader.ReadInt32();
                    int type = mapReader.ReadInt32();
                    // Create tile and add it to map
                    tiles[j, i] = new sTile(tileFileName, row, column, type);
                }
            // Close file
            mapReader.Close();
            mapFile.Close();
            // The map keeps the same tile-file array now held in GameVars.tileFiles, so both refer
            // to the new textures.
            GameVars.currentMap = new Map(tileWidth, tileHeight, width, height, tileFiles, tiles);
        }

        // Rendering
        private void PaintMap()
        {
            // Walks the whole grid on every frame. A cell's screen size is the screen size divided
            // by the grid size, and each tile comes from its file's image at (column times tile
            // width, row times tile height).
            for (int j = 0; j < GameVars.currentMap.getRows(); j++)
                for (int i = 0; i < GameVars.currentMap.getColumns(); i++)
                {
                    sTile tile = GameVars.currentMap.getTile(j, i);
                    // Nonempty tile
                    if (!tile.Equals(null) && !tile.name.Equals(""))
                    {
                        // Get the file that contains the description of this tile
                        sTileFile tFile = GameVars.currentMap.getTileFile(tile.name);
                        int spriteWidth = GameVars.ScreenWidth / GameVars.currentMap.getColumns();
                        int spriteHeight = GameVars.ScreenHeight / GameVars.currentMap.getRows();
                        Rectangle destRect = new Rectangle(spriteWidth * i, spriteHeight * j, spriteWidth, spriteHeight);
                        Rectangle srcRect = new Rectangle(
                            tFile.tileWidth * tile.column, tFile.tileHeight * tile.row, tFile.tileWidth, tFile.tileHeight);
                        // The source region is drawn unscaled at the cell's corner. On an
                        // 800-pixel-wide screen with 20 columns, column 3 lands at x = 120; with
                        // 32-pixel file tiles, row 1, column 2 reads (64, 32, 32, 32).
                        GameVars.sprite.Draw(tFile.tileTexture, srcRect,new Vector3(0, 0, 0),new Vector3( spriteWidth * i, spriteHeight * j, 1.0f), Color.White);                        
                    }
                }
        }

        private void test()
        {
            if (GameVars.device != null && GameVars.sprite != null)
            {
                Rectangle srcRect = new Rectangle(0, 0, 48, 48);
                Texture imageTexture = TextureLoader.FromFile(GameVars.device, "tile48.bmp");
                GameVars.sprite.Draw(imageTexture, srcRect, new Vector3(0, 0, 0), new Vector3(100, 100, 1.0f), Color.White);
            }
        }


        // Characters
        private void LoadLevel(int level)
        {
            // Numbers below 1 become level 2, without the greeting that a direct request for level
            // 2 gets. Numbers above 6 are ignored and leave the current level in place.
            if (level < 1)
                level = 2;
            else
            {
                if (level > 6) return;
                // Levels 4 and 2 open a plain dialog, which holds physics until Escape, Space or
                // Enter closes it.
                if (level == 4)
                    GameVars.currentDialog = new Dialog("Only three gems left!", false);
                else
                    if (level == 2)
                        GameVars.currentDialog = new Dialog("Good Luck!", false);
            }
            GameVars.levelNumber = level;
            // The map file name comes from the level's entry in GameVars.levels.
            LoadMap(GameVars.levels.getLevel(level).map);
            LoadCharacters(level);
            // Each load resets the disturbance value to 1.0.
            GameVars.disturbance = 1.0f;
            // Set only after the map and characters are in place; OnPaint draws play and InputPlay
            // reacts only while this is true.
            GameVars.levelLoaded = true;
        }

        private void LoadCharacters(int level)
        {
            int i = 0;
            Level l = GameVars.levels.getLevel(level);
            // Arrays are sized from the level description, and the loops below fill exactly that
            // many entries.
            GameVars.enemy = new Character[l.enemiesNumber];
            // Enemies take speed and texture from the pattern for their type and get motion code
            // 1. Jewels are built from the same pattern table with motion code 0. Every character
            // is 32 by 32.
            GameVars.jewels = new CharacterPlus[l.jewelNumber];
            // The texture of the main character this load replaces is released
            if (GameVars.mainChar != null)
                GameVars.mainChar.Animation.Texture.Dispose();
            // Let's try MAIN
            Texture mainTexture;
            //
            switch (level)
            {                
                // All main-character variants share position, zero velocity, size,
                // GameVars.mainCharSpeed and the character animation. The level picks the texture
                // and the jumps allowed: level 5 loses both jump and double jump, level 6 only the
                // double jump, and others keep the defaults.
                case 5:
                    // NO jump.
                    mainTexture = TextureLoader.FromFile(GameVars.device, "mainCharN.tga");
                    GameVars.mainChar =
                        new CharacterPlus(
                        l.charPosition,
                        new Vector2(0, 0),
                       new Vector2(32, 32),
                        GameVars.mainCharSpeed,
                        mainTexture,MotionCodes.Stand,
                       GameVars.animCfgChar);

                    GameVars.mainChar.Status.Jump = false;
                    GameVars.mainChar.Status.DoubleJump = false;
                    break;
                case 6:
                    // Same as normal, but no double jump
                    mainTexture = TextureLoader.FromFile(GameVars.device, "mainCharJ.tga");
                    GameVars.mainChar =
                        new CharacterPlus(
                        l.charPosition,
                        new Vector2(0, 0),
                       new Vector2(32, 32),
                        GameVars.mainCharSpeed,
                        mainTexture, MotionCodes.Stand,
                       GameVars.animCfgChar);

                    GameVars.mainChar.Status.DoubleJump = false;
                    break;
                default:
                    mainTexture = TextureLoader.FromFile(GameVars.device, "mainChar.tga");                    
                        GameVars.mainChar =
                        new CharacterPlus(
                        l.charPosition,
                        new Vector2(0, 0),
                       new Vector2(32, 32),                       
                        GameVars.mainCharSpeed,
                        mainTexture,MotionCodes.Stand,
                       GameVars.animCfgChar);
                    break;
            }
            //
            for (i = 0; i < l.enemiesNumber; i++)
                GameVars.enemy[i] = new Character(l.enemies[i].Position, l.enemies[i].Velocity,
                    new Vector2(32, 32), new Vector2(GameVars.enemyPatterns.getPattern(
                    l.enemies[i].Type).speed, 0), // Left speed is the quantity we use to move the character.
                    GameVars.enemyPatterns.getPattern(l.enemies[i].Type).texture, 1, GameVars.animCfgEnemy);
            //
            for (i = 0; i < l.jewelNumber; i++)
                GameVars.jewels[i] = new CharacterPlus(l.jewels[i].Position,
                    l.jewels[i].Velocity, new Vector2(32, 32), new Vector2(
                    GameVars.enemyPatterns.getPattern(l.jewels[i].Type).speed, 0),
                    GameVars.enemyPatterns.getPattern(l.jewels[i].Type).texture, 0, GameVars.animCfgJewel);           
        }

        private void DrawCharacters()
        {
            // Now draw the enemies
            int i = 0;
            Rectangle destRect;
            //
            for (i = 0; i < GameVars.enemy.Length; i++)
            {
                // Enemies are drawn whatever their status, jewels only while Status.Active, and
                // the main character last. Each sprite is placed 8 pixels above the top of its
                // box.
                destRect = new Rectangle((int)GameVars.enemy[i].MarginLeft, (int)GameVars.enemy[i].MarginUp,
                        GameVars.enemy[i].Width, GameVars.enemy[i].Height);

                // Mirrors the enemy about its box when its animation faces left. The transform is
                // reset after each draw, so the jewels that follow draw untransformed.
                GameVars.sprite.Transform = GetTransformationMatrix(GameVars.enemy[i].Animation.DirectionLeft,destRect);
                //

                GameVars.sprite.Draw(GameVars.enemy[i].Animation.Texture, 
                    GameVars.enemy[i].Animation.srcRectangle, new Vector3(0, 0, 0),
                    new Vector3((int)GameVars.enemy[i].MarginLeft, (int)GameVars.enemy[i].MarginUp - 8, 0), Color.White);
                // Unit scale with no rotation or translation is the identity transform.
                GameVars.sprite.Transform = Matrix.Transformation2D(new Vector2(0, 0), 0.0f, new Vector2(1, 1), new Vector2(0, 0), 0.0f, new Vector2(0, 0));
            }
            //
            // Now draw the jewels
            for (i = 0; i < GameVars.jewels.Length; i++)
                if (GameVars.jewels[i].Status.Active)
                {
                    destRect = new Rectangle((int)GameVars.jewels[i].MarginLeft, (int)GameVars.jewels[i].MarginUp,
                            GameVars.jewels[i].Width, GameVars.jewels[i].Height);

                    GameVars.sprite.Draw(GameVars.jewels[i].Animation.Texture,
                        GameVars.jewels[i].Animation.srcRectangle, new Vector3(0, 0, 0),
                        new Vector3((int)GameVars.jewels[i].MarginLeft, (int)GameVars.jewels[i].MarginUp - 8, 0), Color.White);
                }
            //            
            // Now Draw the main Char
            destRect = new Rectangle((int)GameVars.mainChar.MarginLeft, (int)GameVars.mainChar.MarginUp,
                    GameVars.mainChar.Width, GameVars.mainChar.Height);

            // The main character gets the same mirror-and-reset treatment as the enemies.
            GameVars.sprite.Transform = GetTransformationMatrix(GameVars.mainChar.Animation.DirectionLeft,destRect);


            GameVars.sprite.Draw(GameVars.mainChar.Animation.Texture,
                GameVars.mainChar.Animation.srcRectangle, new Vector3(0, 0, 0),
                new Vector3((int)GameVars.mainChar.MarginLeft, (int)GameVars.mainChar.MarginUp - 8, 0), Color.White);
            GameVars.sprite.Transform = Matrix.Transformation2D(new Vector2(0, 0), 0.0f, new Vector2(1, 1), new Vector2(0, 0), 0.0f, new Vector2(0, 0));

        } // DrawCharacters


        private Matrix GetTransformationMatrix(Boolean bMirror,Rectangle DestRect)
        {            
                Matrix Mat;
                Vector2 v2Rotate = new Vector2();
                Vector2 v2Trans = new Vector2();
                Vector2 v2Scale = new Vector2();

                v2Trans.X = 0;
                v2Trans.Y = 0;

                // Centering
                v2Rotate.X = (DestRect.Right - DestRect.Left) / 2;
                v2Rotate.Y = (DestRect.Bottom - DestRect.Top) / 2;

                v2Scale.X = 1.0f;
                v2Scale.Y = 1.0f;

                // Mirror
                if (bMirror==true)
                {
                    v2Rotate.X = -v2Rotate.X;
                    v2Scale.X = -v2Scale.X;

                    // Scaling X by -1 about the origin and then shifting by Left + Right maps x to
                    // Left + Right - x, a flip about the box's center line. With Left 100 and
                    // width 32, x = 100 goes to 132 and x = 132 to 100, so the flipped sprite
                    // stays on its box.
                    v2Trans.X = DestRect.Right + DestRect.Left;
                }
                // Without mirroring, scale is 1 and translation is zero, so the result is the
                // identity.
                Mat = Matrix.Transformation2D(
                        new Vector2(0, 0), 0.0f,
                        v2Scale, v2Rotate, 0.0f, v2Trans);

                return Mat;
        }
    }
}
