using Xunit;

namespace Tests
{
    public class TitleSceneTests : PlayerTest
    {
        [Fact]
        public void OpensWithTheDefaultChoiceAndItsMusic()
        {
            var shown = Player.Do("show");

            Assert.StartsWith("scene: TitleScene\n", shown);
            Assert.Contains("ShotSelectButton kanji360_sprites_1 at (120, 300)", shown);
            Assert.Contains("DefenceSelectButton kanji360_sprites_12 at (280, 300)", shown);
            Assert.Contains("SkillSelectButtons2 kanji360_sprites_9 at (440, 300)", shown);
            Assert.Contains("SkillSelectButtons3 kanji360_sprites_10 at (520, 300)", shown);
            Assert.DoesNotContain("SkillSelectButtons4 ", shown);
            Assert.DoesNotContain("SkillSelectButtons5 ", shown);
            Assert.Contains("music: meisou\n", shown);
        }
    }
}
