/*
 * Controls the player character. Each frame, Update queries the level's tile tests (PlaceMeeting,
 * functPlaceMeeting, functPlaceMeeting2) and applies gravity, horizontal friction, moving
 * platforms, gusts, conveyors and hazards to position, x_speed and yForce. Input methods such as
 * move_left, move_right, Jump and stopJump only change those speeds, so their effect shows when
 * Update next moves the player. Death is a frame counter in dead, started by kill; it drives the
 * rising ghost through blast and sends the player back to start_x/start_y when it equals 200. Draw
 * renders the glow, body, carried key and ghost from the state Update leaves, shifted by the
 * level's offset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JalnoRex
{
    /// <summary>
    /// Every collision probe here uses a 16 by 16 box at position unless a call passes other sizes,
    /// so position is the box's top-left corner in level coordinates, before offset_x/offset_y are
    /// added for drawing.
    /// </summary>
    class Player
    {
        public Vector2 position;
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        /// <summary>
        /// Facing direction: 1 is right and -1 is left; Draw flips vertically for any other value.
        /// </summary>
        public int dir = 1;
        public readonly Color Color = Color.Yellow;

        /// <summary>
        /// Tint handed to the explosion trail at construction.
        /// </summary>
        private Color color = Color.Turquoise;

        /// <summary>
        /// Position at the end of the last living Update; only written, at the end of the alive
        /// branch.
        /// </summary>
        private float previous_x;
        private float previous_y;
        /// <summary>
        /// Respawn point used by Reset() and by the respawn at dead == 200.
        /// </summary>
        public float start_x;
        public float start_y;
        public float waved = 0.5f;
        /// <summary>
        /// Frames between footstep sounds; walk counts down from this value while the player moves
        /// on the ground.
        /// </summary>
        private float def_walk = 10;

        //glow
        private float glow_size = 2.0f;
        /// <summary>
        /// Starts at 0.1 so the first swell is quick, then glow_pulse switches to 0.03 steps.
        /// </summary>
        private float glow_increase = 0.1f;

        /// <summary>
        /// Horizontal speed in pixels per frame before game_speed scaling; x_move applies friction
        /// to it.
        /// </summary>
        public float x_speed;
        private float y_speed;
        //gravity
        public float yForce;
        /// <summary>
        /// Set by JumpDown when the player is not resting on a block, and cleared by Gravity on
        /// landing.
        /// </summary>
        public bool helddown;
        public bool holding_key;

        /// <summary>
        /// The literal text "null" means no contact; other code compares against that text, not
        /// against a null reference.
        /// </summary>
        public string collision_up = "null";
        public string collision_down = "null";
        public string collision_left = "null";
        public string collision_right = "null";
        public string collision_ontop = "null";
        public bool forcedjump;
        public double blast;
        /// <summary>
        /// Death counter: 0 is alive, 1 to 200 are the death and respawn frames (see Update).
        /// </summary>
        public int dead;
        public int wave;
        public explosion boom;
        /// <summary>
        /// Cooldown frames before zap may fire again; zap sets it to 50 and Update lowers it by one
        /// each frame.
        /// </summary>
        private int can_zap = 0;
        public float walk;

        private Texture2D texture;
        private Texture2D texture2;
        private Texture2D texture3;
        private Texture2D textureb;
        private Texture2D keyy;
        private Vector2 origin;
        private Vector2 keypos;
        private Level level;

        /// <summary>
        /// The load order matters: LoadContent needs level.Content, so level must be assigned
        /// first.
        /// </summary>
        public Player(Level level, Vector2 position)
        {
            this.level = level;
            LoadContent();
            Reset(position);
            boom = new explosion(level, position, color);
        }

        /// <summary>
        /// The spawn point is moved 16 px right and down from the tile coordinate, but the first
        /// placement only moves it right, so the initial Y is 16 px above the later respawn height.
        /// </summary>
        public Player(Level level, int x, int y)
        {
            this.level = level;
            start_x = x + 16;
            start_y = y + 16;
            LoadContent();
            Reset(new Vector2(x+16, y));
            boom = new explosion(level, position, color);
        }

        public Level Level
        {
            get { return level; }
        }


        public void LoadContent()
        {
            texture = level.Content.Load<Texture2D>("dotman");
            textureb = level.Content.Load<Texture2D>("dotman2");
            texture2 = level.Content.Load<Texture2D>("glow");
            texture3 = level.Content.Load<Texture2D>("ghost");
            keyy = level.Content.Load<Texture2D>("sprites/keys/key1");
            // This field origin is hidden in Draw by a local of the same name worked out from the
            // texture size.
            origin = new Vector2(16, 16);

        }

        public void Reset(Vector2 position)
        {
            Position = position;
        }

        /// <summary>
        /// Sets the absolute position with no collision test.
        /// </summary>
        public void Move(int x, int y)
        {
            position.X = x;
            position.Y = y;
        }

        public void Blocked()
        {
            position.X -= 2;
        }

        /// <summary>
        /// Teleports the player in 8 px steps along d until the next step would meet a block or
        /// player block, or the player leaves the 0..640 by 0..320 area. Example: d = (1, 0) from x
        /// = 100 with a wall at x = 140 stops at x = 124. It does nothing while dead or while the
        /// cooldown is running.
        /// </summary>
        public void zap(Vector2 d)
        {
            if (can_zap == 0 & dead == 0)
            {
                can_zap = 50;
                //keep going until we hit something
                while (!(level.PlaceMeeting(position.X + (d.X * 8), position.Y + (d.Y * 8), 16, 16) == "block" | level.PlaceMeeting(position.X + (d.X * 8), position.Y + (d.Y * 8), 16, 16) == "playerblock" | position.X < 0 | position.X > 640 | position.Y < 0 | position.Y> 320))
                {
                    position.X += (d.X * 8);
                    position.Y += (d.Y * 8);
                }
            }
        }

        public void Reset()
        {
            position.X = start_x;
            position.Y = start_y;
        }

        //cute glowy light bit
        public void glow_pulse()
        {
            glow_size += glow_increase;
            if (glow_size > 3)
            {
                glow_size = 3;
                glow_increase = -0.03f;
            }
            if (glow_size < 2.0f)
            {
                glow_size = 2;
                glow_increase = 0.03f;

            }
        }

        public void Collision_check()
        {
            // The result of the level test is not kept here.
            level.TestPlaceMeeting(position.X, position.Y, 16, 16);
        }

        public void Gravity()
        {
            //terminal speed
            if (yForce < -5) { yForce = -5; }
            if (yForce > 5) { yForce = 5; }

            // Gravity and movement are both scaled by game_speed, so slow motion (bullettime)
            // slows the fall consistently.
            float gravity = (0.16f * this.Level.game.game_speed);

            //apply gravity
            if (level.PlaceMeeting(position.X, position.Y + yForce, 16, 16) != "block" & level.PlaceMeeting(position.X, position.Y + yForce, 16,16) != "playerblock")
            {
                // Moves only when the target spot is not solid, so a fall that would overlap a
                // block is not taken that frame and no partial step is made.
                position.Y += yForce * this.Level.game.game_speed;
            }
            //increase gravity
            if (level.PlaceMeeting(position.X, position.Y + yForce, 16, 16) != "block" & level.PlaceMeeting(position.X, position.Y + yForce, 16, 16) != "playerblock" & yForce < 4)
            {
                // This check uses the position after the move above, and it stops adding once
                // yForce reaches 4. Example at game_speed 1: yForce 3 moves 3 px, then becomes
                // 3.16.
                yForce += gravity;
            }
            //stop gravity if we are blocked
            if (level.PlaceMeeting(position.X, position.Y + yForce, 16, 16) == "block" | level.functPlaceMeeting(position.X, position.Y + yForce, 16, 16) == "moveleft" | level.functPlaceMeeting(position.X, position.Y + yForce, 16, 16) == "moveright" | level.functPlaceMeeting(position.X, position.Y + yForce, 16, 16) == "moveup" | level.PlaceMeeting(position.X, position.Y + yForce, 16, 16) == "playerblock")
            {
                // Landing on a block, a moving platform or a player block cancels vertical speed
                // and ends a drop-through request.
                yForce = 0;
                helddown = false;
            }

        }
        public void Jump()
        {
            // Jumping is refused while the screen scrolls, during a bridge sequence, during a
            // teleport fade, and in room (14, 15) until riddle_time reaches 600.
            if (this.level.screen_still() & this.level.bridge < 500 & !this.level.teleport_fade & !( level.room_x == 14 & level.room_y == 15 & level.game.riddle_time < 600))
            {
                // The ground probe reaches 8 px below the player, so a jump can start slightly
                // before touching down.
                if (level.PlaceMeeting(position.X, position.Y + 8, 16, 16) == "block" & dead == 0)
                {
                    yForce = -5;
                    forcedjump = false;
                    this.Level.game.play_cue("snd_jump");
                }
                else if (level.functPlaceMeeting(position.X, position.Y + 4, 16, 16) == "moveleft" | level.functPlaceMeeting(position.X, position.Y + 4, 16, 16) == "moveright" | level.functPlaceMeeting(position.X, position.Y, 16, 23) == "moveup" | level.PlaceMeeting(position.X, position.Y + 2, 16, 16) == "playerblock")
                {
                    yForce = -5;
                    forcedjump = false;
                    this.Level.game.play_cue("snd_jump");
                }
            }
        }

        public void stopJump()
        {
            //cut off jump half way
            if (yForce < 0 && level.functPlaceMeeting(position.X, position.Y, 16, 16) != "gustup" && !forcedjump)
            {
                // Releasing jump early divides the upward speed by 3 (-4.5 becomes -1.5). It is
                // skipped inside an upward gust or after a gust-forced jump, so gust lift cannot
                // be cut.
                yForce = yForce / 3;
            }
        }

        public void JumpDown()
        {
            // Only records the request; Gravity clears helddown when the player lands.
            if (level.PlaceMeeting(position.X, position.Y + 1, 16, 16) != "block")
            {
                helddown = true;
            }
        }

        public void x_move()
        {
            // Leaving the grid of rooms 0..14 by 0..15 counts as a death.
            if (level.room_x < 0 | level.room_y < 0 | level.room_x > 14 | level.room_y > 15)
            {
                kill();
            }
            if (this.Level.screen_still() & (this.Level.bridge == 0 | this.Level.bridge > 500))
            {
                // A move into a block, moving platform or player block is refused and zeroes
                // x_speed below; a hurt tile kills instead of moving.
                if (level.PlaceMeeting(position.X + x_speed, position.Y, 16, 16) != "block" & level.functPlaceMeeting(position.X + x_speed, position.Y - 4, 16, 16) != "moveup" & level.functPlaceMeeting(position.X + x_speed, position.Y, 16, 16) != "moveleft" & level.functPlaceMeeting(position.X + x_speed, position.Y, 16, 16) != "moveright" & level.PlaceMeeting(position.X + x_speed, position.Y, 16, 16) != "playerblock")
                {
                    if (level.PlaceMeeting(position.X + x_speed, position.Y, 16, 16) == "hurt")
                    {
                        kill();
                    }
                    else
                    {
                        position.X += x_speed * this.Level.game.game_speed;
                    }

                }
                else
                {
                    x_speed = 0;
                }

                // Friction runs after the move, so this frame moved with the speed before
                // friction. Example at game_speed 1: x_speed 1.0 moves 1 px and then drops to 0.8
                // with dir 1; at 0.15 it snaps to 0.
                int x_spd_max = 3;
                int x_spd_min = -3;
                if (x_speed < x_spd_min)
                {
                    x_speed = x_spd_min;
                }
                if (x_speed > x_spd_max)
                {
                    x_speed = x_spd_max;
                }
                if (x_speed > 0.2)
                {
                    x_speed -= (0.2f * level.game.game_speed);
                    dir = 1;
                }
                else if (x_speed < -0.2)
                {
                    x_speed += (0.2f * level.game.game_speed);
                    dir = -1;
                }
                else
                {
                    x_speed = 0;
                }
                if (x_speed < 0.1 && x_speed > 0)
                {
                    x_speed = 0;
                }
                if (x_speed > -0.1 && x_speed < 0)
                {
                    x_speed = 0;
                }
                //walk sound
                if (x_speed != 0 & this.collision_down != "null" & this.collision_down !="gustup" & this.collision_ontop !="gustleft" & this.collision_ontop != "gustright" & this.collision_down != "moveup" & this.collision_down != "movedown")
                {
                    if (this.walk < 0)
                    {
                        this.walk = this.def_walk;
                        this.Level.game.play_cue("snd_walk");
                    }
                    else { this.walk -= this.Level.game.game_speed; }
                }
                else { this.walk = 0; }
            }
        }

        public void Update()
        {
            // The trail is updated here and again in the alive branch, so a living player advances
            // it twice per frame.
            boom.Update(new Vector2(position.X + level.offset_x, position.Y + level.offset_y), dead);

            glow_pulse();

            //slow in star room
            if (collision_ontop == "checkpoint") { level.game.bullettime = 100; }

            level.TestPlaceMeeting(position.X, position.Y, 16, 16);

            //laser control speed
            if (can_zap > 0) { can_zap--; }

            // The key floats above the player's head. keypos moves toward keyshow 1 px per frame
            // on each axis but never falls more than 8 px behind horizontally or 12 px vertically,
            // which gives a lagging follow.
            Vector2 keyshow = new Vector2(position.X + level.offset_x - (32 / 4) + 4 - 8, position.Y - 5 + level.offset_y - 24);
            int keyamt = 8;
            int keyamty = 12;
            // This clamp to 2 runs before x_move, so the 3 limit inside x_move is not reached from
            // here.
            if (x_speed > 2) { x_speed = 2; }
            if (x_speed < -2) { x_speed = -2; }
            if (keypos.X < keyshow.X) { keypos.X += 1; }
            if (keypos.X > keyshow.X) { keypos.X -= 1; }
            if (keypos.Y < keyshow.Y) { keypos.Y += 1; }
            if (keypos.Y > keyshow.Y) { keypos.Y -= 1; }
            if (keypos.X < keyshow.X - keyamt) { keypos.X = keyshow.X - keyamt; }
            if (keypos.X > keyshow.X + keyamt) { keypos.X = keyshow.X + keyamt; }
            if (keypos.Y < keyshow.Y - keyamty) { keypos.Y = keyshow.Y - keyamty; }
            if (keypos.Y > keyshow.Y + keyamty) { keypos.Y = keyshow.Y + keyamty; }


            //respawn deaths
            if (this.dead == 200)
            {
                this.collision_down = "null";
                this.collision_up = "null";
                this.collision_ontop = "null";
                this.collision_right = "null";
                this.collision_left = "null";
                this.position.X = this.start_x;
                this.position.Y = this.start_y - 8;
                this.yForce = 0;
                this.x_speed = 0;
                this.dead = 0;
                this.blast = 0;
                this.boom.size = 0;
                this.holding_key = false;
                this.level.get_deathmessage();
                this.Level.game.play_cue("snd_respawn");
                this.level.loaded = false;
                this.level.instant_shift();
            }

            // Each death frame raises blast by 2 (the ghost's rise) and advances the counter. When
            // the counter reaches 101 this branch no longer matches, so the count holds at 101;
            // the respawn at 200 only comes when dead is set above 101.
            if ((this.dead > 0) & (this.dead != 101))
            {
                this.blast += 2;
                this.dead += 1;
                this.yForce = 0;
            }
            else if (this.dead != 0)
            {
                this.blast += 2;
                this.boom.size = 0;
            }
            else
            {
                //gravity!!!!!!!!!!!!!!!!!!
                if (this.Level.screen_still() & !this.level.teleport_fade)
                {
                    this.Gravity();
                }

                //x-movement!!!!!!!!!!!!!!
                if (this.Level.screen_still() & this.Level.bridge == 0 & !this.level.teleport_fade)
                {
                    this.x_move();
                }

                //bridge stuff

                if (level.bridge > 500) { x_speed = 1; this.x_move(); }
                if (level.teleport_fade) { x_speed = 0;  }

                //boom trail
                boom.Update(new Vector2(position.X + level.offset_x, position.Y + level.offset_y), dead);
                //if we're stuck in a block, die
                if (level.PlaceMeeting(position.X, position.Y, 16, 16) == "block" | level.PlaceMeeting(position.X, position.Y, 16, 16) == "playerblock")
                {
                    kill();
                }


                float lilspeed = this.Level.game.game_speed;
                // A moveup tile just above pushes the player down 4 px and cancels upward speed;
                // one just below lifts the player 2 px so they ride it.
                if (level.functPlaceMeeting(position.X, position.Y - 2, 16, 1) == "moveup") { position.Y += 4 * lilspeed; if (yForce < 0) { yForce = 0; } }
                if (level.functPlaceMeeting(position.X, position.Y + 16, 16, 2) == "moveup") { position.Y -= 2 * lilspeed; }//do not allow the player to go above the block they are attached to or else it will attach to the one above it
                else if (level.functPlaceMeeting(position.X + 1, position.Y, 16, 16) == "moveleft") { position.X -= 3 * lilspeed; }
                else if (level.functPlaceMeeting(position.X - 1, position.Y, 16, 16) == "moveright") { position.X += 3 * lilspeed; }

                // A moving platform carries the player along unless a block or player block is in
                // the way.
                if (level.functPlaceMeeting(position.X, position.Y + 1, 16, 16) == "moveleft") { if (level.PlaceMeeting(position.X - 1, position.Y, 16, 16) != "block" & level.PlaceMeeting(position.X - 1, position.Y, 16, 16) != "playerblock") { position.X -= lilspeed; } }
                else if (level.functPlaceMeeting(position.X, position.Y + 1, 16, 16) == "moveright") { if (level.PlaceMeeting(position.X + 1, position.Y, 16, 16) != "block" & level.PlaceMeeting(position.X + 1, position.Y, 16, 16) != "playerblock") { position.X += lilspeed; } }

                // Hazards are tested with a 4 by 4 box at the sprite's centre, so brushing a
                // hazard with the edge of the 16 px box does not kill.
                if (level.functPlaceMeeting2(position.X + 6, position.Y + 6, 4, 4, "hurt") | level.PlaceMeeting(position.X + 6, position.Y + 6, 4, 4) == "hurt" |this.collision_ontop =="hurt")
                {
                    kill();
                }
                //move from gusts
                if (level.functPlaceMeeting2(position.X, position.Y, 16, 16, "gustleft"))
                {
                    if(level.PlaceMeeting(position.X-2, position.Y, 16,16) != "block" & level.PlaceMeeting(position.X - 2, position.Y, 16, 16) != "playerblock") { position.X -= 2; } x_speed -= 0.35f;
                    
                }
                else if (level.functPlaceMeeting2(position.X, position.Y, 16, 16, "gustright"))
                {
                    if (level.PlaceMeeting(position.X + 2, position.Y, 16, 16) != "block" & level.PlaceMeeting(position.X + 2, position.Y, 16, 16) != "playerblock") { position.X += 2; } x_speed += 0.35f;
                }
                else if (level.functPlaceMeeting2(position.X, position.Y, 16, 16, "gustup"))
                {
                    yForce -= 0.55f; forcedjump = true;
                }

                //move from conveyors
                if (level.functPlaceMeeting(position.X + x_speed, position.Y + 16, 16, 1) == "rightconveyer")
                {
                    if (level.PlaceMeeting(position.X + 3, position.Y, 16, 16) != "block" & level.PlaceMeeting(position.X + 3, position.Y, 16, 16) != "playerblock") { position.X += 3 * lilspeed; }
                }
                else if (level.functPlaceMeeting(position.X + x_speed, position.Y + 16, 16, 1) == "leftconveyer")
                {
                    if (level.PlaceMeeting(position.X - 3, position.Y, 16, 16) != "block" & level.PlaceMeeting(position.X - 3, position.Y, 16, 16) != "playerblock") { position.X -= 3 * lilspeed; }
                }

                previous_x = position.X;
                previous_y = position.Y;
                // Clears the game's loading value on each living frame.
                this.Level.game.loading = 0;
            }
        }

        /// <summary>
        /// Input only adds speed (dist / 5, so a dist of 5 adds 1). The blocking conditions match
        /// Jump. A negative dist faces the player right.
        /// </summary>
        public void move_left(float dist)
        {
            if (this.Level.screen_still() & this.Level.bridge == 0 & !this.level.teleport_fade & !(level.room_x == 14 & level.room_y == 15 & level.game.riddle_time < 600))
            {
                float spd = dist / 5f;
                x_speed -= spd;
                if (spd>0) { dir = -1; } else { dir = 1;  }
                
            }

        }

        /// <summary>
        /// Unlike move_left, this does not check the teleport fade or the riddle room, and it
        /// always faces right, even when the speed is not added.
        /// </summary>
        public void move_right(float dist)
        {
            if (this.Level.screen_still() & this.Level.bridge == 0)
            {
                float spd = dist / 5f;
                x_speed += spd;
                dir = 1;
            }
            else { dir = 1;  }

        }

        public void move_up()
        {
            position.Y -= 2;
        }

        public void move_down() { }

        /// <summary>
        /// Starts the death counter only once, and not during a bridge sequence, a dead-room move
        /// or a teleport fade. It also shakes the controller for 15 frames and clears the
        /// checkpoint flag.
        /// </summary>
        public void kill()
        {
            if (dead == 0 & this.Level.bridge == 0 & !this.level.dead_room_move & !this.level.teleport_fade)
            {
                dead = 1;
                this.Level.game.play_cue("snd_hurt");
                level.game.rumbletime = 15;
                level.checkpoint_touched = false;
                level.bridge = 0;
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            boom.Draw(gameTime, spriteBatch);

            // cute is the body's screen position, and cute2 is the same position raised by blast
            // for the ghost.
            Vector2 cute = new Vector2(position.X + level.offset_x - 8, position.Y - 5 + level.offset_y);
            Vector2 origin = new Vector2(texture.Width / 2, texture.Height / 2);
            Vector2 glow_cute = new Vector2(position.X + level.offset_x - 8, position.Y - 6 + level.offset_y);
            Vector2 glow_origin = new Vector2(texture2.Width / 2, texture2.Height / 2);

            Vector2 cute2 = new Vector2(position.X + level.offset_x - 8, position.Y - 5 + level.offset_y - (float)blast);

            // Both tints use the level's player colour: alpha 50 for the glow (then scaled by
            // 0.25) and full alpha for the body; the moving sprite replaces the still one whenever
            // x_speed is not 0.
            Color col = new Color(255, 215, 0, 255);
            Color col2 = new Color(255, 215, 0, 255);
            Texture2D cuteimage;
            if (level.game.game_speed != 1)
            {
                if (x_speed != 0) { cuteimage = textureb;  } else { cuteimage = texture;  }
                Color normal_col = level.player_color;
                col = new Color((int)normal_col.R, normal_col.G, normal_col.B, 50);
                col2 = new Color((int)normal_col.R, normal_col.G, normal_col.B, 255);
            } else
            {
                var normal = level.player_color;
                col = new Color((int)normal.R, normal.G, normal.B, 50);
                col2 = new Color((int)normal.R, normal.G, normal.B, 255);

                if (x_speed != 0) { cuteimage = textureb; } else { cuteimage = texture; }

            }

            // The body tilts by x_speed / 4 radians, limited to plus or minus 2.
            float cuterot = x_speed / 4;
            if (cuterot > 2) { cuterot = 2; }
            if (cuterot < -2) { cuterot = -2; }

            SpriteEffects looks = SpriteEffects.None;
            if (dir == -1) { looks = SpriteEffects.FlipHorizontally; } else if (dir == 1) { looks = SpriteEffects.None; } else { looks = SpriteEffects.FlipVertically;  }

            //draw
            if (dead == 0)
            {
                spriteBatch.Draw(texture2, glow_cute, null,
                    col * 0.25f, 0f, glow_origin, glow_size, looks, 0.5f);
                // The body bobs upward by (0.1 + walk) / 4 + 3 px. Example: walk 10 gives about
                // 5.5 px, and walk 0 gives about 3 px.
                spriteBatch.Draw(cuteimage, new Vector2(cute.X, cute.Y - ((0.1f + walk) / 4) - 3), null,
col2, cuterot, origin, 1f, looks, 1f);


                if (holding_key)
                {
                    // The key is drawn with the body texture's centre as its origin.
                    spriteBatch.Draw(this.keyy, keypos, null, new Color(255, 255, 255, 255),
    0f, origin, 1f, SpriteEffects.None, 1f);
                }
            }
            //drawn explosion if dead
            else if (this.position.Y - 5 - (float)this.blast >= 8)
            {
                spriteBatch.Draw(texture3, cute2, null,
Color.GhostWhite * 0.25f, 0f, origin, 1f, looks, 0.5f);
            }

        }

    }
}
