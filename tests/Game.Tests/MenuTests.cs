/*
 * Menu scripts. Each Fact hands a static iterator to Play.Run, which runs it in a fresh game
 * process. The iterator yields waits and presses that Play steps one frame at a time, and between
 * them it reads the game's private fields by reflection. Most scripts first claim the pad with
 * Start and then reach menu entries by number. From the asserts below, entry 0 starts the game, 1
 * is instructions, 2 leads to cantbuy, 3 is credits, 4 is options, 5 is DeleteSave and 6 is exit.
 * The licence flag passed to Play.Run decides which entries the cursor visits.
 */
using System.Collections;
using System.Collections.Generic;
using EasyStorage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartOnTheMenuClaimsThePadAndSetsUpTheSaveDevice()
        {
            Play.Run(ClaimPad);
        }

        static IEnumerable ClaimPad(Play play)
        {
            // Even after 30 frames on the menu, with no key pressed, the game has found no
            // controller and has made no save device.
            yield return play.At("Menu", 1000);
            yield return Play.Frames(30);
            Assert.False((bool)Play.Get(play.Game, "found_control"));
            Assert.Null(Play.Get(play.Game, "saveDevice"));
            // Start on the menu is what claims the pad and creates the ready save device, and the
            // game stays on the menu afterwards.
            yield return play.Press(Play.Start);
            Assert.True((bool)Play.Get(play.Game, "found_control"));
            Assert.True(((IAsyncSaveDevice)Play.Get(play.Game, "saveDevice")).IsReady);
            Assert.True(play.Game.got_save);
            Assert.Equal("Menu", play.State);
        }

        [Fact]
        public void TrialMenuWrapsAndSkipsClearSaveAndBuyLeadsToCantBuy()
        {
            Play.Run(TrialMenu);
        }

        static IEnumerable TrialMenu(Play play)
        {
            yield return play.ClaimPad();
            List<int> down = new List<int>();
            // In trial mode Down from entry 0 visits 1, 2, 3, 4 and 6, skipping 5, and then wraps
            // to 0. Up from 0 wraps to 6, then skips 5 and lands on 4.
            yield return SixDowns(play, down);
            Assert.Equal(new[] { 1, 2, 3, 4, 6, 0 }, down);
            yield return play.Move(Keys.Up);
            Assert.Equal(6, play.Select);
            yield return play.Move(Keys.Up);
            Assert.Equal(4, play.Select);

            // In trial mode entry 2 leads to the cantbuy screen, and B from there returns to the
            // menu.
            yield return play.Open(2);
            Assert.Equal("cantbuy", play.State);
            yield return play.Press(Play.B);
            Assert.Equal("Menu", play.State);
        }

        /// <summary>Presses Down six times, noting the menu entry after each.</summary>
        static IEnumerable SixDowns(Play play, List<int> entries)
        {
            // A script that yields this iterator makes Play push it as an inner step, so each
            // entry is recorded after its move and before the outer script resumes.
            for (int i = 0; i < 6; i++)
            {
                yield return play.Move(Keys.Down);
                entries.Add(play.Select);
            }
        }

        [Fact]
        public void BoughtMenuSkipsBuyAndReachesClearSave()
        {
            // bought: true makes the child process set Guide.IsTrialMode to false before the game
            // starts.
            Play.Run(BoughtMenu, bought: true);
        }

        static IEnumerable BoughtMenu(Play play)
        {
            yield return play.ClaimPad();
            List<int> down = new List<int>();
            yield return SixDowns(play, down);
            // When bought, the cursor skips entry 2 and reaches 5. From 0, two Ups go to 6 and
            // then to 5.
            Assert.Equal(new[] { 1, 3, 4, 5, 6, 0 }, down);
            yield return play.Move(Keys.Up);
            yield return play.Move(Keys.Up);
            Assert.Equal(5, play.Select);
            yield return play.Press(Play.A);
            Assert.Equal("DeleteSave", play.State);
            yield return play.Press(Play.B);
            Assert.Equal("Menu", play.State);
        }

        [Fact]
        public void InstructionsAndCreditsReturnToTheMenuWithB()
        {
            Play.Run(InstructionsAndCredits);
        }

        static IEnumerable InstructionsAndCredits(Play play)
        {
            yield return play.ClaimPad();
            yield return play.Open(1);
            Assert.Equal("instructions", play.State);
            yield return play.Press(Play.B);
            Assert.Equal("Menu", play.State);
            // B returns to the menu with the cursor still on the entry just left, so Open(3) steps
            // down from 1.
            yield return play.Open(3);
            Assert.Equal("Credits", play.State);
            yield return play.Press(Play.B);
            Assert.Equal("Menu", play.State);
        }

        [Fact]
        public void OptionsStepMusicVolumeWithinBoundsToggleEffectsAndGoBack()
        {
            Play.Run(Options);
        }

        static IEnumerable Options(Play play)
        {
            yield return play.ClaimPad();
            // Options opens with its cursor on row 0, the music volume.
            yield return play.Open(4);
            Assert.Equal("Options", play.State);
            Assert.Equal(0, play.Select);
            // Right from the starting volume gives 1, so 1 is the top. Each Left takes 0.1: three
            // Lefts give 0.7, and nine more would reach -0.2 but stop at 0. The 3-digit precision
            // absorbs float drift from repeated steps.
            yield return play.Move(Keys.Right);
            Assert.Equal(1f, Volume(play), 3);
            for (int i = 0; i < 3; i++)
            {
                yield return play.Move(Keys.Left);
            }
            Assert.Equal(0.7f, Volume(play), 3);
            for (int i = 0; i < 9; i++)
            {
                yield return play.Move(Keys.Left);
            }
            Assert.Equal(0f, Volume(play));

            // Row 1 toggles the effects volume between 0 and 1 with A. Move, not Press, is used so
            // that selectdelay has run out before each key.
            yield return play.Move(Keys.Down);
            yield return play.Move(Play.A);
            Assert.Equal(0f, (float)Play.Get(play.Game, "user_sfx_volume"));
            yield return play.Move(Play.A);
            Assert.Equal(1f, (float)Play.Get(play.Game, "user_sfx_volume"));

            // Row 2 returns to the menu with A, and B from options also returns to the menu.
            yield return play.Move(Keys.Down);
            yield return play.Move(Play.A);
            Assert.Equal("Menu", play.State);
            yield return play.Open(4);
            yield return play.Move(Play.B);
            Assert.Equal("Menu", play.State);
        }

        static float Volume(Play play)
        {
            return (float)Play.Get(play.Game, "user_music_volume");
        }

        [Fact]
        public void ExitAsksFirstThenStartClosesTheProgram()
        {
            Play.Run(Exit);
        }

        static IEnumerable Exit(Play play)
        {
            yield return play.ClaimPad();
            yield return play.Open(6);
            Assert.Equal("Exit", play.State);
            yield return play.Press(Play.B);
            Assert.Equal("Menu", play.State);
            yield return play.Open(6);
            Assert.Equal("Exit", play.State);
            // Setting ExitExpected lets Play.Main pass when the game closes with the script
            // unfinished. If the program is still running 30 frames after Start, Assert.Fail ends
            // the script with an error.
            play.ExitExpected = true;
            yield return play.Press(Play.Start);
            yield return Play.Frames(30);
            Assert.Fail("the program did not close");
        }
    }
}
