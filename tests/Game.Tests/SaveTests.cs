/*
 * Plays scripted runs of the game that Play.Run steps through, saving at a checkpoint and then
 * checking the save file and a later start. SaveAtTheTeleporter is the shared first run: it walks
 * from the entrance room to the first key, then on to checkpoint 44, and waits for a 274-line save
 * file. Each fact passes one temp folder to both of its runs, so Resume or Clear starts from that
 * save. Scripts read SaveFile, resolved from XDG_DATA_HOME, while facts read the same relative
 * path under the temp folder.
 */
using System;
using System.Collections;
using System.IO;
using EasyStorage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class SaveTests
    {
        /// <summary>
        /// Resolved on every read, so it follows whatever XDG_DATA_HOME holds at that moment.
        /// </summary>
        public static string SaveFile
        {
            get { return SaveFileIn(Environment.GetEnvironmentVariable("XDG_DATA_HOME")); }
        }

        /// <summary>The game's save file under a save folder.</summary>
        static string SaveFileIn(string saves)
        {
            return Path.Combine(saves, "TestContainer", "MyFile.txt");
        }

        /// <summary>
        /// A first start with no save keeps the defaults; the first key, stored at the teleporter
        /// checkpoint, saves the game.
        /// </summary>
        static IEnumerable SaveAtTheTeleporter(Play play)
        {
            yield return play.IntoGame();
            Assert.Equal(43, play.Level.current_checkpoint);
            Assert.True(play.InRoom(0, 9));
            yield return play.HoldUntil(Keys.Right, () => play.Game.temp_key.Count == 1, 900, "the first key");
            yield return play.Answer(0);
            yield return play.HoldUntil(Keys.Right, () => play.Level.current_checkpoint == 44, 300, "the teleporter checkpoint");
            // saving is already positive on the frame checkpoint 44 is reached, but the file is
            // written later, hence the wait below.
            Assert.True(play.Game.saving > 0);
            yield return Play.Until(() => File.Exists(SaveFile) && File.ReadAllLines(SaveFile).Length == 274, 200, "the save file");
        }

        [Fact]
        public void ACheckpointSavesAndTheNextStartResumesThereWithKeysAndRooms()
        {
            string saves = Directory.CreateTempSubdirectory().FullName;
            Play.Run(SaveAtTheTeleporter, saves, bought: true);
            string[] lines = File.ReadAllLines(SaveFileIn(saves));
            // Exactly one of the first 30 lines, the key states, reads True after one key.
            Assert.Single(Array.FindAll(lines[..30], l => l == "True"));
            // Index 166 is 30 key lines, plus row 9 of 15-wide rows, plus column 1: room (1, 9),
            // which Resume also expects to be discovered.
            Assert.Equal("True", lines[30 + 9 * 15 + 1]);
            Assert.Equal("44", lines[272]);
            Play.Run(Resume, saves, bought: true);
        }

        static IEnumerable Resume(Play play)
        {
            // Read before the run changes anything, so key_state is compared with what the first
            // run saved.
            string[] lines = File.ReadAllLines(SaveFile);
            yield return play.ClaimPad();
            yield return play.Open(0);
            yield return play.At("InGame", 100);
            yield return Play.Until(() => play.Level.loaded && play.Game.loading == 0);
            Assert.Equal(44, play.Game.current_checkpoint);
            Assert.True(play.InRoom(1, 9));
            Assert.Equal(528f, play.Level.player.start_x);
            Assert.Equal(29, play.Game.keys);
            for (int i = 0; i < 30; i++)
            {
                Assert.Equal(lines[i] == "True", play.Game.key_state[i]);
            }
            Assert.True(play.Game.check_discovered(0, 9));
            Assert.True(play.Game.check_discovered(1, 9));

            // Holding Y inside the checkpoint saves again.
            yield return play.HoldUntil(Keys.Right, () => play.Level.player.position.X > 530, 20, "the checkpoint");
            // With the file deleted first, the wait below passes only on a fresh write triggered
            // by Y.
            File.Delete(SaveFile);
            yield return play.HoldUntil(Play.Y, () => play.Game.saving > 0, 30, "a save");
            yield return Play.Until(() => File.Exists(SaveFile), 200, "the save file");
        }

        [Fact]
        public void ClearSaveResetsProgressToCheckpoint43AndTheStoryShowsAgain()
        {
            string saves = Directory.CreateTempSubdirectory().FullName;
            Play.Run(SaveAtTheTeleporter, saves, bought: true);
            Play.Run(Clear, saves, bought: true);
            string[] lines = File.ReadAllLines(SaveFileIn(saves));
            Assert.Equal(274, lines.Length);
            Assert.DoesNotContain("True", lines);
            Assert.Equal("43", lines[272]);
        }

        static IEnumerable Clear(Play play)
        {
            yield return play.ClaimPad();
            // Waits, through the private saveDevice field, until the device is idle before opening
            // menu entry 5.
            yield return Play.Until(() => !((IAsyncSaveDevice)Play.Get(play.Game, "saveDevice")).IsBusy, 1000, "the load");
            yield return play.Open(5);
            Assert.Equal("DeleteSave", play.State);
            // LB is held across the RB press and released afterwards, so DeleteSave sees both
            // buttons together.
            play.Key(Play.LB, true);
            yield return play.Press(Play.RB);
            play.Key(Play.LB, false);
            Assert.Equal("Menu", play.State);
            Assert.Equal(43, play.Game.current_checkpoint);
            // The file gets checkpoint 43 later than current_checkpoint does, hence the wait.
            yield return Play.Until(() => File.ReadAllLines(SaveFile)[272] == "43", 200, "the cleared save");
            yield return play.Open(0);
            // With progress cleared, entry 0 leads to the story again, as on a first start.
            Assert.Equal("Story", play.State);
        }
    }
}
