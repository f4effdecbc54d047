/*
 * Plays each panel of a built GameScene with simulated keys and checks the sounds heard, the panel
 * shown and the objects in it. EnterMinigame sets the game controller's minigame index and round
 * and then switches to WhatIsHome. PlayMinigame then steers the player on every step until the
 * panel changes. Rounds count from 0, and round 3 is treated as the last in every minigame.
 */
using System.Linq;
using EvbeVan.GGJ2019_WhatHomeMeansToYou;
using EvbeVan.GGJ2019_WhatHomeMeansToYou.Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PanelTests
    {
        [Fact]
        public void Prologue_WalkingRightFillsTheSliderThenExplodesFlickersTheGhostAndOpensHomepage()
        {
            GameScene scene = GameScene.Build();
            Assert.Equal(Panels.Prologue, Play.Panel);
            // The first 0.9 s of walking right leave the slider empty, and 2.5 s more with D fill
            // it to between 0.7 and 0.9, so D walks right too.
            Play.Hold(KeyCode.RightArrow, 0.9f);
            Assert.Equal(0, scene.PrologueSlider.value);
            Play.Hold(KeyCode.D, 2.5f);
            Assert.InRange(scene.PrologueSlider.value, 0.7f, 0.9f);
            Input.Press(KeyCode.RightArrow);
            // Keeps the right arrow down until the slider is full, for at most 1 s, and for one
            // more step before every key is released.
            Play.Until(() => scene.PrologueSlider.value == 1, 1);
            Engine.Step();
            Input.ReleaseAll();
            Assert.Equal(1, Play.Heard("snd_endExplosion"));

            // The fourth child of the Prologue panel is taken as the ghost that flickers.
            GameObject ghost = scene.Prologue.transform.GetChild(3).gameObject;
            int flickers = 0;
            bool wasShown = ghost.activeSelf;
            // The third argument runs on every step, and each change of activeSelf counts as one
            // flicker. Between 190 and 200 of them must happen before the homepage opens, within
            // 10 s, and the ghost must end hidden.
            Play.Until(() => Play.Panel == Panels.Homepage, 10, () =>
            {
                if (ghost.activeSelf != wasShown) flickers++;
                wasShown = ghost.activeSelf;
            });
            Assert.InRange(flickers, 190, 200);
            Assert.False(ghost.activeSelf);
        }

        [Fact]
        public void Homepage_EachKeyTypesTheAddressThenSuperTextLeadsToWhatIsHomeThroughOneTransition()
        {
            GameScene scene = Play.At(Panels.Homepage);
            // After a click the address field is still empty.
            Play.Tap(KeyCode.Mouse0);
            Assert.Equal("", scene.WebsiteField.text);
            // Any key, here Q every time, types the next character of the address, so after i taps
            // the text is the address's first i characters.
            for (int i = 1; i <= GameScene.WebsiteAddress.Length; i++)
            {
                Play.Tap(KeyCode.Q);
                Assert.Equal(GameScene.WebsiteAddress.Substring(0, i), scene.WebsiteField.text);
            }

            Play.Until(() => Play.Panel == Panels.SuperText);
            Play.Until(() => scene.SuperTextGroup.alpha == 1);
            Assert.Equal("Somewhere, someone is waiting for you.", scene.SuperTextText.text);
            // The transition has begun while SuperText still shows, and it has ended by the time
            // WhatIsHome appears.
            Play.Until(() => GenericSingleton<TransitionController>.instance.isTransitioning);
            Assert.Equal(Panels.SuperText, Play.Panel);
            Play.Until(() => Play.Panel == Panels.WhatIsHome);
            Assert.False(GenericSingleton<TransitionController>.instance.isTransitioning);
            // Seven seconds into WhatIsHome, the glitch-transition sound has played once and the
            // first minigame is active.
            Engine.Run(7);
            Assert.Equal(1, Play.Heard("snd_GlitchTransition"));
            Assert.True(scene.Minigames[0].gameObject.activeInHierarchy);
        }

        /// <summary>
        /// Enters WhatIsHome on one minigame and round.
        /// </summary>
        static GameScene EnterMinigame(int index, int round)
        {
            // The index and round are set before the panel change so that the minigame starts with
            // them, and the short run lets it start before the caller counts its objects.
            GameScene scene = GameScene.Build();
            Play.Game.CurrentMinigameIndex = index;
            Play.Game.CurrentMinigameRotations = round;
            scene.PanelController.ChangePanel(Panels.WhatIsHome, true);
            Engine.Run(0.1f);
            return scene;
        }

        /// <summary>
        /// Plays a minigame as steer says until the panel changes.
        /// </summary>
        static GameScene PlayMinigame(int index, int round, System.Action<GameScene> steer)
        {
            GameScene scene = EnterMinigame(index, round);
            // Steers on every step for at most 200 s, then releases every key so that none stays
            // held for later assertions.
            Play.Until(() => Play.Panel != Panels.WhatIsHome, 200, () => steer(scene));
            Input.ReleaseAll();
            return scene;
        }

        /// <summary>
        /// Rounds 0, 1 and 2 give round + 2 hearts.
        /// </summary>
        [Theory]
        [InlineData(0, 2)]
        [InlineData(1, 3)]
        [InlineData(2, 4)]
        public void LoveHearts_GivesOneHeartPerHandUntilTheRoundsCount(int round, int hearts)
        {
            // Moves the player straight up or down, keeping its x, to the height of the nearest
            // hand that has no heart yet.
            PlayMinigame(0, round, scene => Play.Steer(scene.LovePlayer,
                new Vector2(scene.LovePlayer.position.x, Play.Nearest<LoveHearts_HandOther>(scene.LovePlayer, h => !h.hasHeart).y)));
            Assert.Equal(hearts, Play.Heard("snd_heartGet"));
            Assert.Equal(Panels.SuperText, Play.Panel);
        }

        [Fact]
        public void LoveHearts_LastRoundEndsWithTheGunHand()
        {
            // With no steering in round 3, the gun hand readies and fires once each, the player is
            // hidden and no heart is given.
            GameScene scene = PlayMinigame(0, 3, _ => { });
            Assert.Equal(new[] { 1, 1 }, new[] { Play.Heard("snd_gunReady"), Play.Heard("snd_gunFire") });
            Assert.False(scene.LovePlayer.gameObject.activeSelf);
            Assert.Equal(0, Play.Heard("snd_heartGet"));
            Assert.Equal(Panels.SuperText, Play.Panel);
        }

        /// <summary>
        /// Notes spawned per round: 5, 15, 35, then 50 in the last round.
        /// </summary>
        [Theory]
        [InlineData(0, 5)]
        [InlineData(1, 15)]
        [InlineData(2, 35)]
        [InlineData(3, 50)]
        public void TogaGetsMoney_SpawnsTheRoundsNotes(int round, int notes)
        {
            EnterMinigame(1, round);
            Assert.Equal(notes, Object.FindObjectsOfType<TogaGetsMoney_Money>().Length);
        }

        [Fact]
        public void TogaGetsMoney_EndsWhenAllNotesAreTakenThenTheNextMinigameFollows()
        {
            // Steers the hat to the nearest note on every step; the heart sound plays once per
            // note taken, 5 times in round 0.
            GameScene scene = PlayMinigame(1, 0, s => Play.Steer(s.TogaHat, Play.Nearest<TogaGetsMoney_Money>(s.TogaHat, m => true)));
            Assert.Equal(5, Play.Heard("snd_heartGet"));
            Assert.Equal(Panels.SuperText, Play.Panel);
            Play.Until(() => Play.Panel == Panels.WhatIsHome);
            Engine.Run(0.1f);
            // Minigame 2 follows minigame 1, after the SuperText panel.
            Assert.True(scene.Minigames[2].gameObject.activeInHierarchy);
        }

        [Fact]
        public void TogaGetsMoney_LastRoundFlashesAndExplodes()
        {
            GameScene scene = PlayMinigame(1, 3, s => Play.Steer(s.TogaHat, Play.Nearest<TogaGetsMoney_Money>(s.TogaHat, m => true)));
            // The last round's 50 notes give 50 firework sounds, spread over the three variants
            // snd_moneyFirework1 to 3.
            Assert.Equal(50, Enumerable.Range(1, 3).Sum(i => Play.Heard("snd_moneyFirework" + i)));
            Assert.Equal(1, Play.Heard("snd_endExplosion"));
            Assert.False(scene.TogaHat.gameObject.activeSelf);
        }

        /// <summary>
        /// People spawned per round shrink from 20 to 3, round 2 shows only the mother's picture,
        /// and round 3 shows neither picture.
        /// </summary>
        [Theory]
        [InlineData(0, 20, true, true)]
        [InlineData(1, 12, true, true)]
        [InlineData(2, 8, true, false)]
        [InlineData(3, 3, false, false)]
        public void FamilyAndFriends_SpawnsTheRoundsPeopleAndPictures(int round, int people, bool mother, bool father)
        {
            GameScene scene = EnterMinigame(2, round);
            Assert.Equal(people, Object.FindObjectsOfType<FamilyAndFriends_LitPerson>().Length);
            Assert.Equal((mother, father), (scene.MotherPicture.activeSelf, scene.FatherPicture.activeSelf));
        }

        /// <summary>
        /// A person whose Collider2D is still enabled is taken as not yet lit, so the player is
        /// steered to the nearest such person.
        /// </summary>
        static void SteerToUnlit(GameScene scene) => Play.Steer(scene.FamilyPerson,
            Play.Nearest<FamilyAndFriends_LitPerson>(scene.FamilyPerson, p => p.GetComponent<Collider2D>().enabled));

        [Fact]
        public void FamilyAndFriends_LightsEveryone()
        {
            PlayMinigame(2, 0, SteerToUnlit);
            // Round 0 spawns 20 people and gives one heart for each.
            Assert.Equal(20, Play.Heard("snd_heartGet"));
            Assert.Equal(Panels.SuperText, Play.Panel);
        }

        [Fact]
        public void FamilyAndFriends_LastRoundExplodesThePeopleThenSuperTextPostLeadsToBossBattle()
        {
            GameScene scene = PlayMinigame(2, 3, SteerToUnlit);
            Assert.Equal(1, Play.Heard("snd_endExplosion"));
            Assert.False(scene.FamilyPerson.gameObject.activeSelf);
            Assert.Empty(Object.FindObjectsOfType<FamilyAndFriends_LitPerson>());
            // After the last round of the last minigame, SuperText_Post follows instead of
            // SuperText, and the boss battle comes after it.
            Assert.Equal(Panels.SuperText_Post, Play.Panel);
            Play.Until(() => scene.SuperTextPostGroup.alpha == 1);
            Assert.Equal("Something is not right.", scene.SuperTextPostText.text);
            Play.Until(() => Play.Panel == Panels.BossBattle);
        }

        [Fact]
        public void Epilogue_WalkingLeftFillsTheSliderTurnsTheFaceYellowAndShowsTheEnding()
        {
            GameScene scene = Play.At(Panels.Epilogue);
            // Walking right does nothing here; 1.5 s with A and then 1.6 s with the left arrow
            // fill the slider and turn the face to colour fee401.
            Play.Hold(KeyCode.RightArrow, 1);
            Assert.Equal(0, scene.EpilogueSlider.value);
            Play.Hold(KeyCode.A, 1.5f);
            Play.Hold(KeyCode.LeftArrow, 1.6f);
            Assert.Equal(1, scene.EpilogueSlider.value);
            Assert.Equal(Play.Game.getHexColor("fee401"), scene.EpilogueFace.color);
            Play.Until(() => Play.Panel == Panels.SuperText);
            Play.Until(() => scene.SuperTextGroup.alpha == 1);
            Assert.Equal("You were home all along.", scene.SuperTextText.text);
            // The ending text leads back to the prologue.
            Play.Until(() => Play.Panel != Panels.SuperText);
            Assert.Equal(Panels.Prologue, Play.Panel);
        }
    }
}
