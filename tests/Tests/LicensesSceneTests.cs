/*
 * Checks that the licences scene shows the licence text kept beside the test binaries, and that
 * its back button stops the music and returns to the title.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    public class LicensesSceneTests : PlayerTest
    {
        [Fact]
        public void ShowsTheBundledLicenceText()
        {
            var text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Strings", "resources_licenses.txt"));

            Player.Do("click LicensesButton");

            // Show prints line breaks as a literal \n, so the file's text is escaped the same way.
            Assert.Contains("LicenseText: " + text.Replace("\n", "\\n") + "\n", Player.Do("show"));
        }

        [Fact]
        public void BackReturnsToTheTitle()
        {
            Player.Do("click LicensesButton");
            var music = Player.Controller.GetComponent<UnityEngine.AudioSource>();

            Player.Do("click BackButton");

            Assert.False(music.isPlaying);
            Assert.StartsWith("scene: TitleScene\n", Player.Do("show"));
        }
    }
}
