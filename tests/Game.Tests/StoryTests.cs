/*
 * Walks a new game through the six story pages and the loading screen into the entrance room (0,
 * 9) at checkpoint 43, reading private fields through Play.Get.
 */
using System.Collections;
using Xunit;

namespace Game.Tests
{
    public class StoryTests
    {
        /// <summary>
        /// Every message the loading screen may show; the test asserts only membership.
        /// </summary>
        static readonly string[] messages = { "GET PSYCHED!", "Retriculating rooms...", "GET READY!!", "Checking the checkpoints...", "Stay a while!" };

        [Fact]
        public void SixStoryPagesThenLoadingThenTheGameAtTheEntrance()
        {
            Play.Run(Story);
        }

        static IEnumerable Story(Play play)
        {
            yield return play.ClaimPad();
            yield return play.Open(0);
            Assert.Equal("Story", play.State);
            for (int page = 0; page < 6; page++)
            {
                Assert.Equal(page, (int)Play.Get(play.Game, "storypart"));
                // This first A leaves storypart unchanged; the page turns only after storydelay
                // reaches 0 and A is pressed again.
                yield return play.Press(Play.A);
                Assert.Equal(page, (int)Play.Get(play.Game, "storypart"));
                yield return Play.Until(() => (int)Play.Get(play.Game, "storydelay") == 0);
                if (page < 5)
                {
                    yield return play.Press(Play.A);
                }
            }
            // After the last page, A is held rather than pressed, until loading starts within 10
            // frames.
            play.Key(Play.A, true);
            yield return Play.Until(() => play.Game.loading != 0, 10, "the loading screen");
            Assert.Contains((string)Play.Get(play.Game, "loadmessage"), messages);
            play.Key(Play.A, false);
            yield return play.At("InGame", 100);
            yield return Play.Until(() => play.Game.loading == 0 && play.Level.loaded);
            Assert.Equal(0, play.Level.room_x);
            Assert.Equal(9, play.Level.room_y);
            Assert.Equal(43, play.Level.current_checkpoint);
        }
    }
}
