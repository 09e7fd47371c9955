/*
 * Drives the shop scene through taps on GuideView's handlers and checks its labels, the saved
 * preferences, the ad reward, the scene loaded next and the sound sliders. Each test starts with
 * OpenShop, which loads the shop at stage 4 with the cash it is given.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ShopTests : Play
    {
        /// <summary>
        /// Path prefix for the shop's labels and buttons under the canvas.
        /// </summary>
        const string C_VIEW = "Canvas/GuideView/";

        /// <summary>
        /// Leaves no reward pending, then keeps only the Level and Cash preferences it sets before
        /// loading the shop.
        /// </summary>
        void OpenShop(int cash)
        {
            // A rewarded video left over from an earlier game is watched, so none is pending.
            if (CustomAds.isRewardLoaded()) CustomAds.showRewardedVideo();
            // Reset so that a reward completed in an earlier game is not counted in this one.
            CustomAds.isRewardComplete = false;
            PlayerPrefs.s_Values.Clear();
            // The frame lets the scene's start-up run before any label is read.
            Run("pref Level 4", $"pref Cash {cash}", "scene GuideGame", "frames 1");
        }

        [Fact]
        public void ShopOpensWithStageCashAndFirstWeapon()
        {
            OpenShop(7);
            Assert.Equal("STAGE 4", Text(C_VIEW + "LabelLevel"));
            Assert.Equal("7", Text(C_VIEW + "LabelCash"));
            Assert.Equal("S SPREAD", Text(C_VIEW + "LabelBullet"));
            Assert.Equal("5", Text(C_VIEW + "LabelPrice"));
            // No rewarded video is loaded, so the reward button stays hidden.
            Assert.False(Shown(C_VIEW + "ButtonReward"));
        }

        [Fact]
        public void BrowsingWrapsBothWays()
        {
            OpenShop(0);
            // Going back from the first weapon wraps to the last one; the six forward taps then
            // pass S, L, F, M and R and come back to S.
            Run("tap GuideView Move_Click -1");
            Assert.Equal("R RAPID FIRE", Text(C_VIEW + "LabelBullet"));
            Assert.Equal("WeaponR", Get<Image>(C_VIEW + "ImageBullet").sprite.name);
            foreach (string name in new[] { "S SPREAD", "L LASER", "F FIRE BALL", "M MACHINE", "R RAPID FIRE", "S SPREAD" })
            {
                Run("tap GuideView Move_Click 1");
                Assert.Equal(name, Text(C_VIEW + "LabelBullet"));
            }
            Assert.Equal("5", Text(C_VIEW + "LabelPrice"));
            Assert.Equal("0", Text(C_VIEW + "LabelBought"));
        }

        [Fact]
        public void BuyingTakesCashAndDoublesThePrice()
        {
            // With 20 cash the first buy costs 5, leaving 15; the second costs 10, leaving 5; the
            // third, at a higher price, fails.
            OpenShop(20);
            Run("tap GuideView Buy_Click");
            Assert.Equal("15", Text(C_VIEW + "LabelCash"));
            Assert.Equal("10", Text(C_VIEW + "LabelPrice"));
            Assert.Equal("1", Text(C_VIEW + "LabelBought"));
            Run("tap GuideView Buy_Click");
            Assert.Equal("5", Text(C_VIEW + "LabelCash"));
            Assert.Equal("2", Text(C_VIEW + "LabelBought"));
            Assert.False(Shown("Canvas/PanelAlert"));
            Run("tap GuideView Buy_Click");
            // A failed buy opens the alert and leaves cash and count as they were.
            Assert.True(Shown("Canvas/PanelAlert"));
            Assert.Equal("5", Text(C_VIEW + "LabelCash"));
            Assert.Equal("2", Text(C_VIEW + "LabelBought"));
            Run("tap PanelAlert Close_Click");
            Assert.False(Shown("Canvas/PanelAlert"));
        }

        [Fact]
        public void StartSavesCashHandsOnAmmoAndLoadsTheStage()
        {
            OpenShop(20);
            // Three steps from S lands on M, which is bought twice; one more step lands on R,
            // which is bought once.
            Run("tap GuideView Move_Click 3", "tap GuideView Buy_Click", "tap GuideView Buy_Click", "tap GuideView Move_Click 1", "tap GuideView Buy_Click");
            Run("tap GuideView Start_Click");
            Assert.Equal(16, PlayerPrefs.GetInt("Cash"));
            Assert.Equal(2, GuideController.m_MAmt);
            Assert.Equal(1, GuideController.m_RAmt);
            Assert.Equal(0, GuideController.m_SAmt);
            // Level 4 loads the Snow stage.
            Assert.Equal("SnowGame", PlayerLoop.s_SceneName);
        }

        [Fact]
        public void RewardedAdAddsThreeCash()
        {
            OpenShop(2);
            CustomAds.RequestRewardedVideo();
            // Reloading the shop after the request lets it find the loaded video and show the
            // button.
            Run("scene GuideGame", "frames 1");
            Assert.True(Shown(C_VIEW + "ButtonReward"));
            Run("tap GuideView Reward_Click");
            // 2 cash plus the reward of 3 gives 5, shown and saved.
            Assert.Equal("5", Text(C_VIEW + "LabelCash"));
            Assert.Equal(5, PlayerPrefs.GetInt("Cash"));
        }

        [Fact]
        public void HomeGoesToTheTitle()
        {
            OpenShop(0);
            Run("tap GuideView Home_Click");
            Assert.Equal("LaunchGame", PlayerLoop.s_SceneName);
        }

        [Fact]
        public void SoundSettingsSaveAndSetTheMusicVolume()
        {
            OpenShop(0);
            AudioSource music = Get<AudioSource>("Canvas/SoundSettings");
            // The music slider takes effect as it moves, as the master slider does.
            Run("tap SoundSettings Music 0.3");
            Assert.Equal(0.3f, music.volume);
            Run("tap SoundSettings SFX 0.7", "tap SoundSettings Master 0.5");
            Assert.Equal(0.3f, PlayerPrefs.GetFloat("Music"));
            Assert.Equal(0.7f, PlayerPrefs.GetFloat("SFX"));
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("Master"));
            Assert.Equal(0.3f, music.volume);
            // Master at 0.5 left the music at 0.3, while 0.2 brings it down to 0.2, so in these
            // cases the volume follows the lower of the two sliders.
            Run("tap SoundSettings Master 0.2");
            Assert.Equal(0.2f, music.volume);
            // A shop tap plays its click through the same audio source.
            Run("tap GuideView Move_Click 1");
            Assert.Equal("ButtonPress", music.lastPlayed.name);
        }
    }
}
