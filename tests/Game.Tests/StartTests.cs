/*
 * Checks the 800 by 600 viewport, and that the splash is still in Start after 100 frames and
 * reaches Menu within a limit of 600.
 */
using System.Collections;
using Microsoft.Xna.Framework;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void SplashFadesIntoTheMenu()
        {
            Play.Run(Script);
        }

        static IEnumerable Script(Play play)
        {
            Assert.Equal("Start", play.State);
            Assert.Equal(800, play.Game.GraphicsDevice.Viewport.Width);
            Assert.Equal(600, play.Game.GraphicsDevice.Viewport.Height);
            yield return Play.Frames(100);
            Assert.Equal("Start", play.State);
            yield return play.At("Menu", 600);
        }
    }
}
