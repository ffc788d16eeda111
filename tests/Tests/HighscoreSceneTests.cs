/*
 * Opens the high score scene from the title through Player.Do and checks what it shows for a given
 * high score file, whose lines hold a date, a play time in seconds and a score separated by tabs.
 * Each test writes that file at HighscoreFile, or leaves it out, before the click, then reads the
 * columns back from the show output.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class HighscoreSceneTests : PlayerTest
    {
        [Fact]
        public void ListsTheFileWithSeparatorsAndMinutesFromSixtySeconds()
        {
            File.WriteAllLines(HighscoreFile, new[] {
                "2026/12/01 10:00:00\t135.2\t1234567",
                "2026/12/02 11:30:00\t60\t9000",
                "2026/12/03 09:05:00\t42.5\t800",
            });

            Player.Do("click HiscoreButton");
            var shown = Player.Do("show");

            // Show writes each label's line breaks as a literal \n, so every column reads as one
            // line.
            Assert.Contains("ScoreNumberLabel: 1\\n2\\n3\\n\n", shown);
            Assert.Contains("ScoreLabel: 1,234,567\\n9,000\\n800\\n\n", shown);
            // 135.2 s gives 2m 15.20s and exactly 60 s already gives 1m 0.00s, while 42.5 s stays
            // in seconds as 42.50s; the dates drop their seconds.
            Assert.Contains("GameTimeLabel:    2m 15.20s\\n   1m 0.00s\\n42.50s\\n\n", shown);
            Assert.Contains("ScoreDateLabel: 2026/12/01 10:00\\n2026/12/02 11:30\\n2026/12/03 09:05\\n\n", shown);
            Assert.Contains("music: kore-ha-chikoku-ni-narimasuka\n", shown);
        }

        [Fact]
        public void NoFileGivesEmptyColumns()
        {
            Player.Do("click HiscoreButton");
            var shown = Player.Do("show");

            Assert.Contains("ScoreNumberLabel: \n", shown);
            Assert.Contains("ScoreLabel: \n", shown);
            Assert.Contains("GameTimeLabel: \n", shown);
            Assert.Contains("ScoreDateLabel: \n", shown);
        }

        [Fact]
        public void DeleteRemovesTheFileAndEmptiesTheListEachTime()
        {
            File.WriteAllText(HighscoreFile, "2026/12/01 10:00:00\t135.2\t1234567\n");
            Player.Do("click HiscoreButton");

            Player.Do("click DeleteHighscoreButton");
            Player.Do("click DeleteHighscoreButton");
            var shown = Player.Do("show");

            Assert.False(File.Exists(HighscoreFile));
            Assert.Contains("ScoreLabel: \n", shown);
            // Both clicks sound bom13, the second with no file left to delete; show lists every
            // one-shot sound since it last ran.
            Assert.Contains("sounds: bom13, bom13\n", shown);
        }

        [Fact]
        public void BackReturnsToTheTitle()
        {
            Player.Do("click HiscoreButton");
            // Taken before the click, since loading the title replaces Player.Controller.
            var music = Player.Controller.GetComponent<UnityEngine.AudioSource>();

            Player.Do("click BackButton");

            Assert.False(music.isPlaying);
            Assert.StartsWith("scene: TitleScene\n", Player.Do("show"));
        }

        [Fact]
        public void BackReturnsToTheTitleAfterALineFailsToParse()
        {
            // The second line can't parse, so Start throws out of Do; the scene's objects are
            // built before Start runs, so its back button still answers.
            File.WriteAllText(HighscoreFile, "2026/12/01 10:00:00\t135.2\t1234567\nbroken line\n");
            // The player logs what Start throws and goes on, as the engine does.
            Assert.Throws<System.FormatException>(() => Player.Do("click HiscoreButton"));

            Player.Do("click BackButton");

            Assert.StartsWith("scene: TitleScene\n", Player.Do("show"));
        }
    }
}
