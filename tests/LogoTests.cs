/*
 * Builds Logo prefabs by hand and checks that a Logo picks its avatar, simple or NPC part from the
 * kind of profile, and that its button opens the matching profile page. Helpers add children
 * through ScenePart, set private fields by name, and keep prefabs and logos under inactive objects
 * until every field is filled, so no component wakes with a missing reference. NPC logos choose
 * their image and shields by faction. Group logos parse the image string and refuse one they
 * cannot read.
 */
using System;
using drataVio.models;
using drataVio.models.profiles;
using prefabs;
using prefabs.profile;
using scene;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    public class LogoTests
    {
        /// <summary>
        /// The cast needs the new child to have a RectTransform; otherwise it throws
        /// InvalidCastException.
        /// </summary>
        private static T Sized<T>(Component parent, string name, float size) where T : Component
        {
            var part = ScenePart.Child<T>(parent, name);
            ((RectTransform)part.transform).sizeDelta = new Vector2(size, size);
            return part;
        }

        /// <summary>
        /// Two shields, a target image, and the three faction sprites taken by name from
        /// ResourceHolder.
        /// </summary>
        private static NpcLogo Npc(Component parent)
        {
            var npc = Sized<NpcLogo>(parent, "NpcLogo", 200);
            npc.regionShield = ScenePart.Child<Image>(npc, "RegionShield");
            npc.haraldShield = ScenePart.Child<Image>(npc, "HaraldShield");
            npc.targetImage = ScenePart.Child<Image>(npc, "Target");
            npc.npcImage = ResourceHolder.questRewardsNamed["npc"];
            npc.haraldImage = ResourceHolder.questRewardsNamed["harald"];
            npc.xmasImage = ResourceHolder.questRewardsNamed["xmas"];
            return npc;
        }

        // A Logo as its prefab holds it: one prefab per profile kind, kept under an inactive parent.
        private static Logo Logo()
        {
            // The inactive parent keeps the prefabs from running their scripts; the Logo works
            // with instances made from them.
            var prefabs = ScenePart.Inactive<Transform>("Prefabs");
            var avatar = Sized<AvatarLogo>(prefabs, "AvatarLogo", 200);
            avatar.layers = new Image[5];
            for (int i = 0; i < 5; i++)
            {
                avatar.layers[i] = ScenePart.Child<Image>(avatar, "Layer" + i);
            }
            ScenePart.Set(avatar, "_frame", ScenePart.Child<Image>(avatar, "Frame"));
            ScenePart.Set(avatar, "_profileImage", ScenePart.Child<ProfileImage>(avatar, "ProfileImage"));
            var simple = Sized<SimpleLogo>(prefabs, "SimpleLogo", 200);
            simple.shield = ScenePart.Child<Image>(simple, "Shield");
            simple.sign = ScenePart.Child<Image>(simple, "Sign");
            // The Logo stays inactive while its prefab fields are set, and becomes active only at
            // the end of this method.
            var logo = ScenePart.Inactive<Logo>("Logo");
            ((RectTransform)logo.transform).sizeDelta = new Vector2(100, 100);
            ScenePart.Set(logo, "avatarLogoPrefab", avatar);
            ScenePart.Set(logo, "simpleLogoPrefab", simple);
            ScenePart.Set(logo, "npcLogoPrefab", Npc(prefabs));
            ScenePart.Set(logo, "button", logo.gameObject.AddComponent<Button>());
            logo.gameObject.SetActive(true);
            return logo;
        }

        [Fact]
        public void LogoShowsTheProfileKindAndOpensItsProfile()
        {
            TestGame.Start();
            var logo = Logo();
            var button = logo.GetComponent<Button>();

            // In the image string the last part, 3, selects the frame sprite avatarFrame/3, as
            // checked below.
            logo.SetData(new User { userID = 42, image = "1.2.1.4.5.3" });
            // The first child is the avatar instance made for the user.
            var avatar = logo.transform.GetChild(0).GetComponent<AvatarLogo>();
            Assert.Equal("avatarFrame/3", avatar.Frame.sprite.name);
            // The Logo is 100 wide and the avatar prefab 200, so the avatar is scaled to 100 / 200
            // = 0.5 in x and y.
            Assert.Equal(new Vector3(.5f, .5f, 1), avatar.transform.localScale);
            button.onClick.Invoke();
            // Clicking a user's logo opens the profile page for that user, 42.
            Assert.Equal(42, UiBuilder.FullscreenWindow<ProfilePageController>().userID);
            Fullscreen.Hide();

            // A group hides the avatar and adds the simple logo as the second child, with its
            // shield colored from LOGO_COLOR[4].
            logo.SetData(Models.group);
            Assert.False(avatar.gameObject.activeSelf);
            Assert.Equal(Group.LOGO_COLOR[4], logo.transform.GetChild(1).GetComponent<SimpleLogo>().shield.color);
            button.onClick.Invoke();
            // Clicking now opens the profile page of Models.group, whose groupID is 3.
            Assert.Equal(3, UiBuilder.FullscreenWindow<ProfilePageController>().groupID);
            Fullscreen.Hide();

            logo.SetData(new NpcProfile { faction = "regional" });
            // An NPC profile leaves the button unclickable.
            Assert.False(button.interactable);
            UnityEngine.Object.Destroy(logo.gameObject);
        }

        [Theory]
        [InlineData(0, true)]
        [InlineData(42, false)]
        public void UserLogoLinksOnlyARealUserWithLinksOn(int userID, bool profileLink)
        {
            TestGame.Start();
            var logo = Logo();

            logo.SetData(new User { userID = userID, image = "1.2.1.4.5.3" }, profileLink);

            // In both rows the button stays unclickable: in the first row the user ID is 0, and in
            // the second row links are off.
            Assert.False(logo.GetComponent<Button>().interactable);
            // In both rows the handler's result matches the profileLink argument, not the user ID.
            Assert.Equal(profileLink, logo.SetOnClickHandler(() => { }));
            UnityEngine.Object.Destroy(logo.gameObject);
        }

        [Theory]
        [InlineData("regional", "questReward/npc", true, false)]
        [InlineData("harald", "questReward/harald", false, true)]
        [InlineData("frosty", "questReward/xmas", false, false)]
        public void NpcLogoShowsTheFactionImageAndItsShield(string faction, string image, bool regionShield, bool haraldShield)
        {
            // Only the NPC part under an inactive parent, so this test needs no game start.
            var npc = Npc(ScenePart.Inactive<Transform>("Npc"));

            npc.SetData(new NpcProfile { faction = faction });

            Assert.Equal(image, npc.targetImage.sprite.name);
            Assert.Equal(regionShield, npc.regionShield.gameObject.activeSelf);
            Assert.Equal(haraldShield, npc.haraldShield.gameObject.activeSelf);
            // A faction with no case of its own throws NotImplementedException.
            Assert.Throws<NotImplementedException>(() => npc.SetData(new NpcProfile { faction = "pirates" }));
        }

        [Fact]
        public void GroupLogoWithoutLinkIsNotClickableAndABadImageIsRefused()
        {
            TestGame.Start();
            // Created inactive and switched on only after its button and simple logo parts are
            // set.
            var groupLogo = ScenePart.Inactive<GroupLogo>("GroupLogo");
            groupLogo.button = groupLogo.gameObject.AddComponent<Button>();
            groupLogo.simpleLogo = ScenePart.Child<SimpleLogo>(groupLogo, "SimpleLogo");
            groupLogo.simpleLogo.shield = ScenePart.Child<Image>(groupLogo.simpleLogo, "Shield");
            groupLogo.simpleLogo.sign = ScenePart.Child<Image>(groupLogo.simpleLogo, "Sign");
            groupLogo.gameObject.SetActive(true);

            groupLogo.SetData(Models.group, false);

            Assert.False(groupLogo.button.interactable);
            // The image of Models.group selects sign sprite 2.
            Assert.Equal("logoGroupSign/2", groupLogo.simpleLogo.sign.sprite.name);
            var bad = new Group { groupID = 3, image = "2.4" };
            // "2.4" cannot be parsed, and the ArgumentException message quotes it.
            Assert.Contains("cannot parse '2.4'", Assert.Throws<ArgumentException>(() => groupLogo.SetData(bad)).Message);
            UnityEngine.Object.Destroy(groupLogo.gameObject);
        }
    }
}
