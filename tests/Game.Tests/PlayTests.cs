/*
 * Gameplay scripts: each enters the first room through IntoGame, then steers the cat with held
 * keys or moves it with the level's own teleport. Between steps it reads level and game fields,
 * directly or by reflection, to check keys, riddles, checkpoints, the teleport map, the locked
 * block and the ending. Play.Run gives every process a new temporary save folder, so each script
 * starts a new game in room (0,9) at checkpoint 43.
 */
using System.Collections;
using System.IO;
using System.Linq;
using JalnoRex;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class PlayTests
    {
        [Fact]
        public void TheCatSpawnsAtCheckpoint43WalksIntoTheNextRoomAndRespawnsWithoutUnstoredKeys()
        {
            Play.Run(WalkDieRespawn);
        }

        static IEnumerable WalkDieRespawn(Play play)
        {
            yield return play.IntoGame();
            Assert.True(play.InRoom(0, 9));
            Assert.Equal(43, play.Level.current_checkpoint);
            Assert.Equal(112f, play.Level.player.start_x);
            Assert.Equal(30, play.Level.key_pos.Count);
            Assert.True(play.Game.check_discovered(0, 9));
            Assert.False(play.Game.check_discovered(1, 9));

            // slid latches once the screen has scrolled. Because InRoom also needs a still screen,
            // reaching (1,9) counts only after a real slide that has come to rest.
            yield return play.HoldUntil(Keys.Right, () => play.Level.showinfo, 300, "the sign");
            bool slid = false;
            yield return play.HoldUntil(Keys.Right, () => (slid |= !play.Level.screen_still()) && play.InRoom(1, 9), 600, "room (1,9)");
            Assert.True(play.Game.check_discovered(1, 9));
            Assert.Equal(File.ReadAllLines("Content/levels/names0.txt")[9 * 15 + 1], play.Level.get_room_name(1, 9));

            yield return play.HoldUntil(Keys.Right, () => play.Game.temp_key.Count == 1, 600, "the first key");
            // keys counts the keys left: 30 minus the one held gives 29 here, and with key 29
            // already stored the same pickup gives 28.
            Assert.Equal(29, play.Game.keys);
            // With 29 keys left the answer is A; pad C is wrong and leads to the "poorly" room.
            yield return play.Answer(2);
            Assert.True(play.InRoom(13, 15));
            Assert.Equal("you chose...poorly", play.Level.get_room_name(13, 15));
            // After the wrong pad the cat walks left into lava. Once dead passes 100 the death
            // message accepts A.
            yield return play.Hold(Keys.Left, 10);
            play.Key(Keys.Left, true);
            yield return Play.Until(() => play.Level.player.dead != 0, 300, "the lava");
            play.Key(Keys.Left, false);
            yield return Play.Until(() => play.Level.player.dead > 100, 200, "the death message");
            yield return play.Press(Play.A);
            // Respawn returns the cat to the checkpoint room (0,9) and drops the held key without
            // storing it.
            yield return Play.Until(() => play.Level.player.dead == 0 && play.InRoom(0, 9), 300, "the respawn");
            Assert.Empty(play.Game.temp_key);
            Assert.DoesNotContain(true, play.Game.key_state);
        }

        [Fact]
        public void AKeyFadesToItsRiddleTheRightPadSendsTheCatBackAndACheckpointStoresIt()
        {
            Play.Run(KeyRiddleCheckpoint);
        }

        static IEnumerable KeyRiddleCheckpoint(Play play)
        {
            yield return play.IntoGame();
            yield return play.HoldUntil(Keys.Right, () => play.Game.temp_key.Count == 1, 900, "the first key");
            // The held key's index is kept to check below that the right answer stores it.
            int key = play.Game.temp_key[0];
            Assert.True(play.Level.player.holding_key);
            yield return Play.Until(() => play.InRoom(14, 15) && !play.Level.teleport_fade, 800, "the riddle room");
            yield return Play.Frames(2);
            // With 29 keys left, riddle_answer is 0, which is pad A.
            Assert.Equal(0, play.Game.riddle_answer);
            Assert.Equal("What is considered to be the most", (string)Play.Get(play.Game, "riddle_text2"));
            yield return play.Answer(0);
            Assert.True(play.InRoom(1, 9));
            // The right pad sends the cat back to (1,9) and marks the key stored, yet the key
            // stays in temp_key until a checkpoint is reached.
            Assert.True(play.Game.key_state[key]);
            Assert.Single(play.Game.temp_key);

            // Checkpoint 44 empties temp_key and moves the respawn x to 528, but it starts no
            // save, so no save file is written.
            yield return play.HoldUntil(Keys.Right, () => play.Level.current_checkpoint == 44, 300, "the teleporter checkpoint");
            Assert.Empty(play.Game.temp_key);
            Assert.False(play.Level.player.holding_key);
            Assert.Equal(528f, play.Level.player.start_x);
            Assert.Equal(0, play.Game.saving);
            Assert.False(File.Exists(SaveTests.SaveFile));
        }

        [Fact]
        public void PadBAnswersTheRiddleWith28KeysLeft()
        {
            Play.Run(PadB);
        }

        static IEnumerable PadB(Play play)
        {
            yield return play.IntoGame();
            // Storing key 29 first leaves 28 after the pickup, which makes pad B the answer;
            // Answer then jumps onto B's ledge.
            play.Game.key_state[29] = true;
            yield return play.HoldUntil(Keys.Right, () => play.Game.temp_key.Count == 1, 900, "the first key");
            Assert.Equal(28, play.Game.keys);
            yield return play.Answer(1);
            Assert.True(play.InRoom(1, 9));
        }

        [Fact]
        public void PassBlocksHoldTheCatUntilBIsHeld()
        {
            Play.Run(PassBlocks);
        }

        static IEnumerable PassBlocks(Play play)
        {
            yield return play.IntoGame();
            // Tile (6,5) is pixel (192,160). After 60 frames the cat rests on pass blocks at a y
            // between 200 and 230 and stays there 30 more frames. It falls below 260 only while B
            // is held.
            yield return play.TeleportTo(1, 9, 6, 5);
            yield return Play.Frames(60);
            float y = play.Level.player.position.Y;
            Assert.InRange(y, 200f, 230f);
            yield return Play.Frames(30);
            Assert.Equal(y, play.Level.player.position.Y);
            yield return play.HoldUntil(Play.B, () => play.Level.player.position.Y > 260, 120, "the floor");
        }

        [Fact]
        public void TheTeleportMapMovesTheCatOnlyToADiscoveredTeleporterRoom()
        {
            Play.Run(Teleport);
        }

        static IEnumerable Teleport(Play play)
        {
            yield return play.IntoGame();
            yield return play.HoldUntil(Keys.Right, () => play.Game.temp_key.Count == 1, 900, "the first key");
            yield return play.Answer(0);
            yield return play.HoldUntil(Keys.Right, () => play.Level.on_teleporter, 300, "the teleporter");
            yield return play.Press(Play.X);
            Assert.Equal("teleportmap", play.State);
            // A on room (8,1), not yet discovered, leaves the map open, and so does A on (0,9).
            // After discover_all, the same (8,1) closes the map and starts the teleport fade.
            yield return Cursor(play, 8, 1);
            yield return play.Press(Play.A);
            Assert.Equal("teleportmap", play.State);
            yield return Cursor(play, 0, 9);
            yield return play.Press(Play.A);
            Assert.Equal("teleportmap", play.State);
            yield return play.Press(Play.B);
            Assert.Equal("InGame", play.State);

            play.Game.discover_all();
            yield return play.Press(Play.X);
            yield return Cursor(play, 8, 1);
            yield return play.Press(Play.A);
            Assert.Equal("InGame", play.State);
            Assert.True(play.Level.teleport_fade);
            yield return Play.Until(() => play.InRoom(8, 1) && !play.Level.teleport_fade, 600, "room (8,1)");
        }

        /// <summary>
        /// Moves the map cursor along x first and then along y, one Move per cell, reading the
        /// cursor again after each step so that it stops exactly on the target.
        /// </summary>
        static IEnumerable Cursor(Play play, int x, int y)
        {
            while ((int)Play.Get(play.Game, "map_select_x") != x)
            {
                yield return play.Move((int)Play.Get(play.Game, "map_select_x") < x ? Keys.Right : Keys.Left);
            }
            while ((int)Play.Get(play.Game, "map_select_y") != y)
            {
                yield return play.Move((int)Play.Get(play.Game, "map_select_y") < y ? Keys.Down : Keys.Up);
            }
        }

        [Fact]
        public void TheLockedBlockOpensOnlyWithEveryKeyStoredAndNoneHeld()
        {
            Play.Run(Locked);
        }

        static IEnumerable Locked(Play play)
        {
            yield return play.IntoGame();
            yield return play.TeleportTo(8, 1, 7, 8);
            // The locked block is found in blocks2 by its id. Its y is kept because opening raises
            // it by one 32-pixel tile.
            Block locked = ((System.Collections.Generic.List<Block>)Play.Get(play.Level, "blocks2")).Single(b => b.getID() == "locked");
            float y = locked.position.Y;
            yield return play.Hold(Keys.Right, 150);
            Assert.Equal(y, locked.position.Y);
            Assert.True(play.Level.player.position.X < locked.position.X);

            // With all 30 keys stored and the key state reloaded, the block still stays shut while
            // a key is held. It rises to y-32 and lets the cat pass only once no key is held.
            for (int i = 0; i < 30; i++)
            {
                play.Game.key_state[i] = true;
            }
            play.Level.check_loaded_keys();
            play.Level.player.holding_key = true;
            yield return play.Hold(Keys.Right, 30);
            Assert.Equal(y, locked.position.Y);

            play.Level.player.holding_key = false;
            yield return play.HoldUntil(Keys.Right, () => play.Level.player.position.X > locked.position.X + 32, 200, "the way past the block");
            Assert.Equal(y - 32, locked.position.Y);
        }

        [Fact]
        public void TheTrapLeadsToTheLairTheSwitchDropsTheBridgeAndTheOwlEndsTheGame()
        {
            Play.Run(Ending);
        }

        static IEnumerable Ending(Play play)
        {
            yield return play.IntoGame();
            // From tile (2,8) of room (9,1), walking right reaches a trap that fades to the lair
            // at (0,15). Holding right from there, for up to 6000 frames, reaches the switch in
            // (6,15).
            yield return play.TeleportTo(9, 1, 2, 8);
            yield return play.HoldUntil(Keys.Right, () => play.Level.teleport_fade, 600, "the trap");
            yield return Play.Until(() => play.InRoom(0, 15) && !play.Level.teleport_fade, 900, "the lair");
            yield return play.HoldUntil(Keys.Right, () => play.Level.bridge != 0, 6000, "the switch");
            Assert.True(play.InRoom(6, 15));
            // wizzord, found in functs2, is watched so that it can be seen to drop once bridge
            // passes 400.
            Funct wizzord = ((System.Collections.Generic.List<Funct>)Play.Get(play.Level, "functs2")).Single(f => f.id == "wizzord");
            float y = wizzord.position.Y;
            yield return Play.Until(() => play.Level.bridge > 400, 300, "the bridge to fall");
            Assert.True(wizzord.position.Y > y);
            yield return play.At("End", 3000);
            Assert.Equal(7, play.Level.room_x);

            // The ending has five story pages, each taking A once storydelay is 0. Then come two
            // End2 pictures, each taking A once fade_amount is 1, and after them the credits.
            for (int page = 0; page < 5; page++)
            {
                Assert.Equal("End", play.State);
                yield return Play.Until(() => (int)Play.Get(play.Game, "storydelay") == 0);
                yield return play.Press(Play.A);
            }
            for (int picture = 0; picture < 2; picture++)
            {
                Assert.Equal("End2", play.State);
                yield return Play.Until(() => (float)Play.Get(play.Game, "fade_amount") == 1f, 600, "the picture");
                yield return play.Press(Play.A);
            }
            yield return play.At("Credits", 600);
        }
    }
}
