/*
 * Pause scripts: each enters play through Play.IntoGame, then drives the pause menu, unplugs the
 * pad or presses Escape, and names the expected game state after each step.
 */
using System.Collections;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class PauseTests
    {
        [Fact]
        public void StartPausesWithMapAndTheMenuResumesOptionsAndQuits()
        {
            Play.Run(Pause);
        }

        static IEnumerable Pause(Play play)
        {
            yield return play.IntoGame();
            yield return play.Press(Play.Start);
            Assert.Equal("Pause", play.State);
            Assert.Equal(0, play.Select);
            // Two frames into the pause, map_total has already reached 1.
            yield return Play.Frames(2);
            Assert.Equal(1f, (float)Play.Get(play.Game, "map_total"));
            // The pause menu has three entries and wraps: Up from 0 gives 2, Down from 2 gives 0.
            // Start resumes the game.
            yield return play.Move(Keys.Up);
            Assert.Equal(2, play.Select);
            yield return play.Move(Keys.Down);
            Assert.Equal(0, play.Select);
            yield return play.Press(Play.Start);
            Assert.Equal("InGame", play.State);

            yield return play.Press(Play.Start);
            // Entry 1 opens options, and B there returns to Pause rather than to the main menu.
            yield return play.Move(Keys.Down);
            yield return play.Press(Play.A);
            Assert.Equal("Options", play.State);
            yield return play.Move(Play.B);
            Assert.Equal("Pause", play.State);

            // Entry 2 asks to quit. B keeps the game paused, while Start goes to the main menu and
            // does not close the program.
            yield return play.Move(Keys.Up);
            yield return play.Press(Play.A);
            Assert.Equal("Exit", play.State);
            yield return play.Press(Play.B);
            Assert.Equal("Pause", play.State);
            yield return play.Move(Keys.Up);
            yield return play.Press(Play.A);
            Assert.Equal("Exit", play.State);
            yield return play.Press(Play.Start);
            Assert.Equal("Menu", play.State);
        }

        [Fact]
        public void PullingThePadOutPausesTheGame()
        {
            Play.Run(Unplug);
        }

        static IEnumerable Unplug(Play play)
        {
            yield return play.IntoGame();
            // Detaching virtual device 0 must bring the game to Pause within 30 frames, with no
            // key pressed.
            play.Unplug();
            yield return play.At("Pause", 30);
        }

        [Fact]
        public void EscapeInGameClosesTheProgram()
        {
            Play.Run(Escape);
        }

        static IEnumerable Escape(Play play)
        {
            yield return play.IntoGame();
            // Escape during play closes the program, so the exit is declared before the press.
            play.ExitExpected = true;
            yield return play.Press(Keys.Escape);
            yield return Play.Frames(30);
            Assert.Fail("the program did not close");
        }
    }
}
