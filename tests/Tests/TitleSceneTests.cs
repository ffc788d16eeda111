/*
 * Exercises the title scene through the Player harness inherited from PlayerTest. "show" returns a
 * text dump that opens with the scene name, lists each visible object with its sprite and
 * position, and ends with the current music; "click <name>" presses the button of that name. The
 * tests check that the shot, defence and special-skill buttons cycle their sprites, that the start
 * button carries the chosen skills into the main scene, and that the menu buttons change scene or
 * quit. Each test assumes it begins from the default title choices.
 */
using Assets.Scripts.Characters;
using Assets.Scripts.Skills;
using UnityEngine;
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
            // Slots 4 and 5 start empty, so their buttons are missing from the dump; the trailing
            // space stops the match from hitting a longer name.
            Assert.DoesNotContain("SkillSelectButtons4 ", shown);
            Assert.DoesNotContain("SkillSelectButtons5 ", shown);
            Assert.Contains("music: meisou\n", shown);
        }

        [Fact]
        public void ShotSelectCyclesBetweenNormalAndPierce()
        {
            Player.Do("click ShotSelectButton");
            Assert.Contains("ShotSelectButton kanji360_sprites_2 at", Player.Do("show"));

            Player.Do("click ShotSelectButton");
            Assert.Contains("ShotSelectButton kanji360_sprites_1 at", Player.Do("show"));
        }

        [Fact]
        public void DefenceSelectWrapsToTheOnlyDefence()
        {
            // A click produces no output of its own, so the result is checked only through the
            // next "show".
            Assert.Equal(string.Empty, Player.Do("click DefenceSelectButton"));
            Assert.Equal(string.Empty, Player.Do("click DefenceSelectButton"));

            Assert.Contains("DefenceSelectButton kanji360_sprites_12 at", Player.Do("show"));
        }

        [Fact]
        public void EachSpecialButtonCyclesItsOwnSlotThroughAnEmptyOne()
        {
            // Five clicks walk slot 4 through its four states; null marks the empty state, where
            // the button is hidden, and the last entry shows the cycle wrapping to its first
            // sprite.
            foreach (var expected in new[] { "kanji360_sprites_9", "kanji360_sprites_10", "kanji360_sprites_15", null, "kanji360_sprites_9" })
            {
                Player.Do("click SkillSelectButtons4");
                var shown = Player.Do("show");
                if (expected == null)
                {
                    Assert.DoesNotContain("SkillSelectButtons4 ", shown);
                }
                else
                {
                    Assert.Contains("SkillSelectButtons4 " + expected + " at", shown);
                }
                // The other slots must stay at their defaults while slot 4 changes.
                Assert.Contains("SkillSelectButtons2 kanji360_sprites_9 at", shown);
                Assert.Contains("SkillSelectButtons3 kanji360_sprites_10 at", shown);
                Assert.DoesNotContain("SkillSelectButtons5 ", shown);
            }
        }

        [Fact]
        public void StartOpensTheMainSceneWithTheChosenSkills()
        {
            // The AudioSource is taken before starting, because Player.Controller becomes the
            // MainSceneController once the scene changes.
            var titleMusic = Player.Controller.GetComponent<AudioSource>();
            Player.Do("click ShotSelectButton");
            // Two clicks on slot 2 and one on slot 5 give the types and levels asserted below;
            // slot 3 is never clicked, so it keeps SlowdownSkill at level 2, and slot 4 stays
            // null.
            Player.Do("click SkillSelectButtons2");
            Player.Do("click SkillSelectButtons2");
            Player.Do("click SkillSelectButtons5");

            Player.Do("click StartButton");

            Assert.False(titleMusic.isPlaying);
            Assert.StartsWith("scene: MainScene\n", Player.Do("show"));
            var skills = ((MainSceneController)Player.Controller)._field.Player.Skills;
            Assert.IsType<PierceBulletSkill>(skills[PlayerCharacterObject.SKILL_MAINSHOT]);
            Assert.IsType<DefenceSkill>(skills[PlayerCharacterObject.SKILL_DEFENCE]);
            Assert.Equal(1, Assert.IsType<EliminateSkill>(skills[2]).SkillLevel);
            Assert.Equal(2, Assert.IsType<SlowdownSkill>(skills[3]).SkillLevel);
            Assert.Null(skills[4]);
            Assert.Equal(4, Assert.IsType<HealingSKill>(skills[5]).SkillLevel);
        }

        [Fact]
        public void MenuButtonsOpenTheirScenesAndEndQuits()
        {
            Player.Do("click HiscoreButton");
            Assert.StartsWith("scene: HiscoreScene\n", Player.Do("show"));
            // BackButton returns to the title, so the next menu button can be clicked.
            Player.Do("click BackButton");

            Player.Do("click LicensesButton");
            Assert.StartsWith("scene: LicensesScene\n", Player.Do("show"));
            Player.Do("click BackButton");

            Player.Do("click EndButton");
            Assert.True(Player.Quitting);
        }
    }
}
