/*
 * Plays the main scene through Player.Do, setting up states by writing the controller's fields and
 * calling DefeatEnemy directly, then checking the show output and the objects themselves. Every
 * test enters from the title through Start, which may first click title buttons to pick skills.
 * Timings rest on the player's fixed 60 frames a second, where wait S runs S × 60 frames rounded,
 * so the expected numbers below count frames as well as seconds.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Assets.Scripts.Characters;
using Assets.Scripts.Scenes.Main.Enemies;
using Assets.Scripts.Skills;
using Assets.Scripts.Types;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MainSceneTests : PlayerTest
    {
        /// <summary>
        /// 0.0167 × 60 = 1.002, which rounds to exactly one frame.
        /// </summary>
        private const string OneFrame = "wait 0.0167";

        private MainSceneController Main => (MainSceneController)Player.Controller;
        private PlayerCharacterObject Hero => Main._field.Player;

        /// <summary>
        /// Title clicks come first because the skills chosen there carry into the main scene; the
        /// returned text is the first show after loading.
        /// </summary>
        private string Start(params string[] titleClicks)
        {
            foreach (var name in titleClicks)
            {
                Player.Do("click " + name);
            }
            Player.Do("click StartButton");
            return Player.Do("show");
        }

        /// <summary>An enemy of the first wave's kind, put on the field straight above the player.</summary>
        private EnemyCharacterObject PlaceEnemy(float distance)
        {
            // Only added to the field; tests that want it driven also put an enemy object with it
            // as Character into _enemies.
            var enemy = Main._charaFactory.CreateEnemy("kanji360_sprites_4", new FieldVector { angle = 0f, distance = distance });
            Main._field.AddCharacter(enemy);
            return enemy;
        }

        private ulong Score()
        {
            return ulong.Parse(Main.ScoreLabelObject.GetComponent<Text>().text, NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void OpensWithTheHudTheChosenButtonsAndItsMusic()
        {
            var shown = Start();

            Assert.StartsWith("scene: MainScene\n", shown);
            Assert.Contains("ScoreLabelObject: 0\n", shown);
            Assert.Contains("CurrentLevelLabelObject: Lv. 1 (10 remain.)\n", shown);
            Assert.Contains("GameTimeLabelObject: 0.00\n", shown);
            Assert.Contains("LifeGaugeObject gauge at (400, 30)", shown);
            Assert.Contains("ChargeGaugeObject gauge at (400, 90)", shown);
            Assert.Contains("DefenceButton kanji360_sprites_12 at (30, 30)", shown);
            Assert.Contains("SkillButtonList0 kanji360_sprites_9 at (200, 30)", shown);
            Assert.Contains("SkillButtonList1 kanji360_sprites_10 at (333, 30)", shown);
            // The player at (400, 300) sits in the middle of the 800x600 screen.
            Assert.Contains("Player kanji360_sprites_0 at (400, 300)", shown);
            Assert.Contains("music: manin-on-re-i-densha\n", shown);
        }

        [Fact]
        public void WavesComeAndAnEnemyReachingTheLineCostsFiveHp()
        {
            Start();

            Player.Do("wait 2");
            Assert.Contains("EnemyCharaPrefab(Clone) kanji360_sprites_4 at", Player.Do("show"));
            Assert.All(Main._field._enemies, e => Assert.IsType<GoStraightEnemy>(e));

            // At 11.2 s the first enemy has reached the line: HP falls from 100 to 95, bom01
            // sounds and the life bar's shown x moves from 400 to 380.
            Player.Do("wait 9.2");
            var shown = Player.Do("show");
            Assert.Equal(95f, Hero.CurrentHP);
            Assert.Contains("bom01", shown);
            Assert.Contains("LifeGaugeObject gauge at (380, 30)", shown);
        }

        [Fact]
        public void EnemyGroupsFromLevelTenSwayOrCirculate()
        {
            Start();
            // With the level set to 12 from the start, each group sent over the next 15 s is one
            // that only sways or circulates.
            Main.CurrentGameLevel = 12;

            Player.Do("wait 15");

            Assert.NotEmpty(Main._field._enemies);
            Assert.All(Main._field._enemies, e => Assert.True(e is SwayEnemy || e is CirculateEnemy));
        }

        [Fact]
        public void EnemyKindsMoveAsTheirClassesSay()
        {
            Start();
            var enemies = new AbstractEnemy[] {
                new GoStraightEnemy(),
                new CirculateEnemy(),
                new SnipeEnemy { ShotInterval = 100f, ShotRemainTime = 100f },
                new SwayEnemy { DirectionCheckInterval = 100f, DirectionCheckRemain = 100f, Direction = true },
            };
            foreach (var enemy in enemies)
            {
                enemy.Character = PlaceEnemy(8f);
                Main._field._enemies.Add(enemy);
            }

            Player.Do("wait 1");

            // All start at distance 8; after 60 frames going straight gives 7 at angle 0,
            // circulating also 7 but turned π/8, the sniper comes in about 3 to between 4.9 and 5,
            // and swaying only 0.25 to 7.75, turned π/8.
            Assert.Equal(7f, enemies[0].Character.Position.distance, 2);
            Assert.Equal(0f, enemies[0].Character.Position.angle, 3);
            Assert.Equal(7f, enemies[1].Character.Position.distance, 2);
            Assert.Equal(Mathf.PI / 8f, enemies[1].Character.Position.angle, 2);
            Assert.InRange(enemies[2].Character.Position.distance, 4.9f, 5f);
            Assert.Equal(7.75f, enemies[3].Character.Position.distance, 2);
            Assert.Equal(Mathf.PI / 8f, enemies[3].Character.Position.angle, 2);
        }

        [Theory]
        [InlineData(false, "gun00", 9, 0.05f)]
        [InlineData(true, "bosu21", 4, 0.1f)]
        public void HoldingTheMouseFiresTheMainShotAndTheChargeRefills(bool pierce, string sound, int shots, float cost)
        {
            // Clicking ShotSelectButton on the title picks the piercing shot, which sounds bosu21
            // and costs 0.1 charge a shot instead of gun00 at 0.05.
            Start(pierce ? new[] { "ShotSelectButton" } : new string[0]);

            Player.Do("press 400 500");
            Player.Do("wait 1");
            Player.Do("release");

            var sounds = Player.Do("show").Split('\n').Single(l => l.StartsWith("sounds: ")).Substring(8).Split(", ");
            Assert.Equal(Enumerable.Repeat(sound, shots), sounds);
            // Each shot spends its cost while the charge refills 0.25 a second over 58 of the 60
            // frames: plain 1 − 9 × 0.05 + 0.2417 ≈ 0.792, piercing 1 − 4 × 0.1 + 0.2417 ≈ 0.842.
            var charge = 1f - shots * cost + 0.25f * 58 / 60;
            Assert.Equal(charge, Hero.CurrentCharge, 3);
            Player.Do("wait 0.5");
            // Half a second with the button up refills 0.25 × 0.5 = 0.125.
            Assert.Equal(charge + 0.125f, Hero.CurrentCharge, 3);
        }

        [Fact]
        public void AShotDefeatsAnEnemyForABonusAndARisingLabel()
        {
            Start();
            var enemy = PlaceEnemy(3f);

            Player.Do("press 400 500");
            Player.Do("wait 0.05");
            Player.Do("release");
            Player.Do("wait 0.6");
            var shown = Player.Do("show");

            Assert.DoesNotContain(enemy, Main._field.FieldObjects);
            Assert.Contains("bosu13", shown);
            Assert.Contains("ScoreIndicateLabel(Clone): +800\n", shown);
            Assert.Contains("ComboLabelObject: 1 Combo.\n", shown);
            // The remaining count drops from 10 to 9 and the label switches to its (残 N) form.
            Assert.Contains("CurrentLevelLabelObject: Lv. 1 (残 9)\n", shown);
            // The special charge grows by the combo count, here 1 for the first defeat.
            Assert.Equal(1f, Hero.CurrentSpecialChaege);
            var label = GameObject.Find("ScoreIndicateLabel(Clone)");
            // The floating score label must rise and fade over the next 2.5 s and be gone 0.5 s
            // after that.
            var risen = label.transform.position.y;
            Player.Do("wait 2.5");
            Assert.True(label.transform.position.y > risen);
            Assert.True(label.GetComponent<Text>().material.color.a < 1f);
            Player.Do("wait 0.5");
            Assert.DoesNotContain("ScoreIndicateLabel", Player.Do("show"));
        }

        [Fact]
        public void DefeatsScoreByDistanceAndComboWithinTheComboWindow()
        {
            Start();
            Player.Do(OneFrame);
            var before = Score();

            // DefeatEnemy is called directly, with a null sender, for enemies never put on the
            // field; the score they give follows the distance set here.
            Main.DefeatEnemy(null, new EnemyCharacterObject { Position = new FieldVector { distance = 3f } });
            Main.DefeatEnemy(null, new EnemyCharacterObject { Position = new FieldVector { distance = 12f } });
            Player.Do(OneFrame);

            // Distance 3 scores 800 and distance 12 scores 200, with 16 more on top; the frame
            // lets the label show the sum.
            Assert.Equal(before + 800 + 200 + 16, Score());
            // The 2-combo still shows at 8.9 s and is gone by 9.0 s, while the 10-combo below
            // lasts between 0.95 and 1.05 s, so the window shortens as the combo grows.
            Player.Do("wait 8.9");
            Assert.Contains("ComboLabelObject: 2 Combo.\n", Player.Do("show"));
            Player.Do("wait 0.1");
            Assert.Contains("ComboLabelObject: \n", Player.Do("show"));

            for (int i = 0; i < 10; i++)
            {
                Main.DefeatEnemy(null, new EnemyCharacterObject { Position = new FieldVector { distance = 5f } });
            }
            Player.Do("wait 0.95");
            Assert.Contains("ComboLabelObject: 10 Combo.\n", Player.Do("show"));
            Player.Do("wait 0.1");
            Assert.Contains("ComboLabelObject: \n", Player.Do("show"));
        }

        [Fact]
        public void SpecialChargeGrowsByTheComboAndSoundsOnEachHundred()
        {
            Start();
            // 98 + 1 for combo 1 gives 99, short of 100, so no power36; the second defeat at combo
            // 2 makes 101, crossing 100.
            Hero.CurrentSpecialChaege = 98f;

            Main.DefeatEnemy(null, new EnemyCharacterObject());
            Assert.DoesNotContain("power36", Player.Do("show"));
            Main.DefeatEnemy(null, new EnemyCharacterObject());

            Assert.Equal(101f, Hero.CurrentSpecialChaege);
            Assert.Contains("power36", Player.Do("show"));
        }

        [Fact]
        public void LevelUpCarriesTheSurplusKillsOver()
        {
            Start();
            // With 9 kills in, the tenth meets level 1's quota of 10: level 2, 20 to go, power37;
            // then 22 + 1 = 23 kills against that 20 leave 3 over, so level 3 shows 30 − 3 = 27.
            Main.DefeatCount = 9;
            Main.DefeatEnemy(null, new EnemyCharacterObject());
            Player.Do(OneFrame);
            var shown = Player.Do("show");
            Assert.Contains("CurrentLevelLabelObject: Lv. 2 (残 20)\n", shown);
            Assert.Contains("power37", shown);

            Main.DefeatCount = 22;
            Main.DefeatEnemy(null, new EnemyCharacterObject());
            Player.Do(OneFrame);
            Assert.Contains("CurrentLevelLabelObject: Lv. 3 (残 27)\n", Player.Do("show"));
        }

        [Fact]
        public void DefenceTogglesByKeyAndButtonDrainsChargeAndSpins()
        {
            Start();

            Player.Do("key Alpha0");
            Assert.Contains("power36", Player.Do("show"));
            Player.Do("wait 1");
            // Defence drains 0.05 charge a second, counted over 61 of the 62 frames that the key
            // command and the wait run.
            Assert.Equal(1f - 0.05f * 61 / 60, Hero.CurrentCharge, 2);
            Assert.NotEqual(1f, Math.Abs(Main.DefenceButton.transform.rotation.w), 3);

            // (30, 30) is where show puts DefenceButton, so holding the mouse there presses it and
            // turns defence off, and its rotation returns to identity.
            Player.Do("press 30 30");
            Player.Do(OneFrame);
            Player.Do("release");
            Player.Do(OneFrame);

            Assert.DoesNotContain(Main._field.FieldObjects, x => x is DefenceSkillObject);
            Assert.Equal(1f, Main.DefenceButton.transform.rotation.w);
        }

        [Fact]
        public void DefenceBlocksEnemyShotsOnlyWhileOnAndBreaksWithoutCharge()
        {
            Start();
            var sniper = PlaceEnemy(5f);
            // The sniper at distance 5 first fires after 0.01 s, then every 2 s.
            Main._field._enemies.Add(new SnipeEnemy { Character = sniper, ShotInterval = 2f, ShotRemainTime = 0.01f });
            Player.Do("key Alpha0");

            Player.Do("wait 4.1");
            Assert.Contains("metal25_a", Player.Do("show"));
            Assert.Equal(100f, Hero.CurrentHP);

            // With almost no charge left, defence breaks within 0.1 s, sounding puu16; the next
            // shot then lands, costing 0.5 HP.
            Hero.CurrentCharge = 0.001f;
            Player.Do("wait 0.1");
            Assert.Contains("puu16", Player.Do("show"));
            Assert.DoesNotContain(Main._field.FieldObjects, x => x is DefenceSkillObject);

            Player.Do("wait 2");
            Assert.Contains("bom01", Player.Do("show"));
            Assert.Equal(99.5f, Hero.CurrentHP);
        }

        [Fact]
        public void SpecialSkillsFireByKeyOrButtonWhenChargedAndOffRecast()
        {
            Start();
            Hero.CurrentHP = 50f;
            // HP starts at 50 so the rise to 75 over the next 10 s shows; 400 charge covers both
            // skills fired below.
            Hero.CurrentSpecialChaege = 400f;

            Player.Do("key Alpha1");
            Assert.Contains("power10", Player.Do("show"));
            // (333, 30) is SkillButtonList1's screen point, so this press fires the second slot's
            // skill, byoro00.
            Player.Do("press 333 30");
            Player.Do(OneFrame);
            Player.Do("release");
            Assert.Contains("byoro00", Player.Do("show"));

            // The two skills took 300 of the 400 charge; the second slows enemies to a quarter and
            // spins and greys its button while it recasts.
            Assert.Equal(100f, Hero.CurrentSpecialChaege);
            Assert.Equal(0.25f, Main._field.EnemyTimescale);
            Assert.NotEqual(1f, Math.Abs(Main.SkillButtonList[1].transform.rotation.w), 3);
            Assert.Equal(Color.gray, Main.SkillButtonList[1].GetComponent<SpriteRenderer>().color);
            Player.Do("wait 10");
            Assert.Equal(75f, Hero.CurrentHP, 0);
            Assert.Equal(Color.white, Main.SkillButtonList[0].GetComponent<SpriteRenderer>().color);
        }

        [Fact]
        public void ASkillIsRefusedWithoutItsChargeOrDuringRecast()
        {
            Start();
            Hero.CurrentSpecialChaege = 150f;

            // Keypad keys act as the matching Alpha keys; with 150 charge the Keypad2 skill is
            // refused with bosu13 and the charge stays.
            Player.Do("key Keypad2");
            Assert.Contains("sounds: bosu13\n", Player.Do("show"));
            Assert.Equal(150f, Hero.CurrentSpecialChaege);

            // Keypad1 fires its skill (power10); a second press, even with 400 charge, falls in
            // its recast and is refused, leaving the charge untouched.
            Player.Do("key Keypad1");
            Hero.CurrentSpecialChaege = 400f;
            Player.Do("key Keypad1");
            Assert.Contains("sounds: power10, bosu13\n", Player.Do("show"));
            Assert.Equal(400f, Hero.CurrentSpecialChaege);
        }

        [Fact]
        public void EliminateClearsEnemiesWithinItsLevelsRadius()
        {
            // Picking SkillSelectButtons3 on the title puts Eliminate in the slot that Alpha2
            // fires.
            Start("SkillSelectButtons3");
            // At level 1 its radius lies between 4.9 and 5.1, so only the nearer enemy is cleared.
            var near = PlaceEnemy(4.9f);
            var far = PlaceEnemy(5.1f);
            Hero.CurrentSpecialChaege = 200f;

            Player.Do("key Alpha2");

            Assert.Contains("noise20", Player.Do("show"));
            Assert.DoesNotContain(near, Main._field.FieldObjects);
            Assert.Contains(far, Main._field.FieldObjects);
        }

        [Fact]
        public void GameOverSavesTheScoreShowsTheRankAndGoesBackToTheTitle()
        {
            Start();
            Player.Do("wait 1");

            // K ends the game at once: bom13 sounds, and the ranking label shows this run first
            // with its score, a time just over 1 s and the date.
            Player.Do("key K");
            var shown = Player.Do("show");

            Assert.Contains("sounds: bom13\n", shown);
            Assert.Contains("YouDiedLabelObject: ", shown);
            Assert.Matches(@"RankingLabelObject:  1 [\d,]+ 1\.0\ds \d{4}/\d\d/\d\d \d\d:\d\d\\nYour rank is 1 !\\n", shown);
            Assert.Single(File.ReadAllLines(HighscoreFile));
            Player.Do("wait 5");
            // Five seconds later the fade panel has reached red at alpha 0.75.
            Assert.Equal(new Color(1f, 0f, 0f, 0.75f).r, Main.FadePanelObject.GetComponent<Image>().color.r);
            Assert.InRange(Main.FadePanelObject.GetComponent<Image>().color.a, 0.75f, 0.76f);

            var music = Main.GetComponent<AudioSource>();
            Player.Do("click GotoTitleButtonObject");
            Assert.False(music.isPlaying);
            Assert.StartsWith("scene: TitleScene\n", Player.Do("show"));
        }

        [Fact]
        public void GameOverGoesBackToTheTitleAfterALineFailsToParse()
        {
            // The unparsable line makes the game over that K brings throw a FormatException out of
            // Do, yet the game-over button still leads to the title.
            File.WriteAllText(HighscoreFile, "broken line\n");
            Start();

            Assert.Throws<FormatException>(() => Player.Do("key K"));
            Player.Do("click GotoTitleButtonObject");

            Assert.StartsWith("scene: TitleScene\n", Player.Do("show"));
        }

        [Fact]
        public void HighscoresKeepTheTenBestAndRankTheNewOne()
        {
            // Ten saved scores of 100,000 to 900,000 plus one of 1: the new score beats only the
            // 1, so it ranks tenth, the 1 is dropped and the file keeps ten lines with 900,000
            // first.
            File.WriteAllLines(HighscoreFile, Enumerable.Range(1, 10).Select(i => "2026/12/01 10:00:00\t100\t" + (i == 10 ? 1 : i * 100000)));
            Start();

            Player.Do("key K");

            Assert.Contains("Your rank is 10 !", Player.Do("show"));
            var scores = File.ReadAllLines(HighscoreFile).Select(l => ulong.Parse(l.Split('\t')[2])).ToList();
            Assert.Equal(10, scores.Count);
            Assert.Equal(900000UL, scores[0]);
            Assert.DoesNotContain(1UL, scores);
        }

        [Fact]
        public void AScoreBelowTheTenBestIsOutOfRank()
        {
            // All ten saved scores are at least 100,000, above the new one, so it is out of rank
            // and 100,000 keeps tenth place.
            File.WriteAllLines(HighscoreFile, Enumerable.Range(1, 10).Select(i => "2026/12/01 10:00:00\t100\t" + i * 100000));
            Start();

            Player.Do("key K");

            Assert.Contains("You are out of rank!", Player.Do("show"));
            Assert.Equal(100000UL, ulong.Parse(File.ReadAllLines(HighscoreFile)[9].Split('\t')[2]));
        }
    }
}
