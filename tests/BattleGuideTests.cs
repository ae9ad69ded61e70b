/*
 * Tests the battle guide. The first test builds the guide screens, the 2D HUD and the 3D stage
 * under an inactive root and fills their named fields with Set. It then activates the root and
 * walks the trooper chapter and one assault step, checking texts, buttons, fight numbers and unit
 * colours. The second test activates a skin page for the knight skin and checks its tile and bonus
 * texts. Each test starts TestGame first and destroys its root at the end.
 */
using System.Linq;
using battle;
using drataVio.models;
using models;
using prefabs;
using prefabs.battleGuide;
using prefabs.shop;
using prefabs.shop.item;
using prefabs.ui;
using scene;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static tests.ScenePart;

namespace tests
{
    public class BattleGuideTests
    {
        [Fact]
        public void ChapterStepsStageTheFightThenShowTheGuideScreens()
        {
            TestGame.Start();
            var root = Child(null, "Guide", false);
            var ui = UiBuilder.Hud();
            var area = GameController.instance.battleGuideArea;

            var screens = Add<BattleGuideScreens>(root, "Screens");
            var trooper3 = Child(screens.gameObject, "trooper3", false);
            // The trooper3 screen must be shown on the trooper chapter's last step and hidden
            // again on the assault step.
            Set(screens, "guideScreens", new[] { trooper3, Add<BattleGuideScreenAssault2>(screens.gameObject, "assault2", false).gameObject });
            Set(screens, "matrixForAssault", Matrix(root));
            Set(screens, "matrixForRecon", Matrix(root));
            // The order matters: the power hint must come first, because the first assertion reads
            // hints[0].
            var hints = new[] { Add<Text>(root, "power"), Add<Text>(root, "health") };
            Set(screens, "boosterHints", hints);
            var shopSkins = Add<Button>(root, "ShopSkins");
            Set(screens, "shopSkinsButton", shopSkins);
            var medEvac = Add<Text>(root, "MedEvac");
            Set(screens, "medEvac", medEvac);

            var hud = Add<BattleGuideContent2D>(root, "Content2D");
            var overlay = Child(root, "Overlay", false);
            Set(hud, "overlay3D", overlay.transform);
            Set(hud, "center", Child(root, "Center", false));
            Set(hud, "guideScreens", screens);
            var prefabs = Child(root, "Prefabs", false);
            var damage = Add<BattleUiDamage>(prefabs, "Damage");
            damage.txtDamage = Add<Text>(damage.gameObject, "Text");
            damage.canvasGroup = damage.gameObject.AddComponent<CanvasGroup>();
            Set(hud, "damagePrefab", damage);
            foreach (var side in new[] { "left", "right" })
            {
                Set(hud, side + "Icon", Add<Image>(root, side + "Icon"));
                Set(hud, side + "Number", Add<Text>(root, side + "Number"));
                Set(hud, side + "DamageContainer", Child(root, side + "Damage").transform);
            }
            var text = Add<Text>(root, "Text");
            Set(hud, "text", text);
            var matrix = Matrix(root);
            Set(hud, "damageMatrix", matrix);
            // There is one render texture per render unit, named after its unit type, so
            // currentUnit.texture.name tells which unit the HUD shows.
            Set(hud, "unitRenderTextures", ui.renderUnits.Select(u => new RenderTexture(1, 1, 0, RenderTextureFormat.ARGB32) { name = u.unitType }).ToArray());
            var currentUnit = Add<RawImage>(root, "CurrentUnit");
            Set(hud, "currentUnit", currentUnit);
            Set(hud, "currentBuilding", Add<Image>(root, "CurrentBuilding"));
            var enter = Add<Button>(root, "Enter");
            var back = Add<Button>(root, "Back");
            Set(hud, "enterButton", enter);
            Set(hud, "backButton", back);

            var stage = Add<BattleGuideContent3D>(root, "Content3D");
            var unit = Add<BattleGuideUnit>(prefabs, "Trooper");
            unit.animator = unit.gameObject.AddComponent<Animator>();
            unit.gameObject.AddComponent<UnitController>().figures = Enumerable.Range(0, 5).Select(i => Child(unit.gameObject, "Figure" + i)).ToArray();
            Set(stage, "unitPrefabs", new[] { unit });
            Set(stage, "hud", hud);

            try
            {
                root.SetActive(true);
                // Activating the root is what fills the booster hints and the medevac text.
                Assert.Equal("+10 % power", hints[0].text);
                Assert.Contains("40", medEvac.text);
                // The skin shop button must open the Shop window on its third page.
                // Fullscreen.Hide closes it so the rest of the test runs without it.
                shopSkins.onClick.Invoke();
                Assert.True(UiBuilder.FullscreenWindow<Shop>().pages[2].gameObject.activeSelf);
                Fullscreen.Hide();

                // the guide page steps through a chapter with the navigation buttons
                var chapter = BattleGuideScenario.FindChapter("trooper");
                var step = 0;
                // The step counter is changed before it is used as an index. From step 0, enter
                // shows steps[1] and a second enter shows steps[2]; back goes the other way.
                hud.InitButtons(b => hud.Refresh(chapter, chapter.steps[++step]), b => hud.Refresh(chapter, chapter.steps[--step]));
                hud.Refresh(chapter, chapter.steps[0]);
                // On the first step enter is shown and back is hidden. The overlay, battle area
                // and render units come up with it.
                Assert.True(enter.gameObject.activeSelf);
                Assert.False(back.gameObject.activeSelf);
                Assert.True(overlay.activeSelf && area.gameObject.activeSelf && ui.renderUnitsRoot.activeSelf);
                Assert.Equal("trooper", currentUnit.texture.name);
                Assert.Equal(Models.i18n.Get("battleGuide.trooper.text1"), text.text);
                // The trooper icon stays at full alpha and the other two icons are dimmed to 0.25,
                // in the order the Matrix helper creates them.
                Assert.Equal(new[] { 1f, 0.25f, 0.25f }, matrix.icons.Select(i => i.GetComponent<CanvasGroup>().alpha));

                // 5 troopers lose 1 against 1 trooper: the losses show after 4 seconds
                enter.onClick.Invoke();
                // The stage is refreshed by hand with the same step the enter button gave the HUD,
                // which places the fighters in the battle area.
                stage.Refresh(chapter.steps[1]);
                var leftNumber = Get<Text>(hud, "leftNumber");
                var rightNumber = Get<Text>(hud, "rightNumber");
                Assert.Equal(new[] { "5", "1" }, new[] { leftNumber.text, rightNumber.text });
                var fighters = area.leftPosition.GetComponentsInChildren<UnitController>();
                // Only one unit object stands on the left position, even though the HUD number
                // reads 5.
                Assert.Single(fighters);
                TestGame.Frames(41);
                // After the frames run, the numbers must drop from 5 and 1 to 4 and 0, the right
                // side must show a -1 damage popup and the fighter must have triggered its attack.
                Assert.Equal(new[] { "4", "0" }, new[] { leftNumber.text, rightNumber.text });
                Assert.Equal("-1", Get<Transform>(hud, "rightDamageContainer").GetComponentsInChildren<BattleUiDamage>()[0].txtDamage.text);
                Assert.True(Triggered(fighters[0].GetComponent<Animator>(), "attack"));

                // the last step shows its guide screen instead of the fight
                enter.onClick.Invoke();
                Assert.True(trooper3.activeSelf);
                Assert.False(overlay.activeSelf || enter.gameObject.activeSelf);
                Assert.True(back.gameObject.activeSelf);
                // Deactivating the stage and running one frame must remove its guide units from
                // the battle area.
                stage.gameObject.SetActive(false);
                TestGame.Frames(1);
                Assert.Empty(area.leftPosition.GetComponentsInChildren<BattleGuideUnit>());

                // the assault screen colours assault as own and the earlier units as opponents
                var assault = BattleGuideScenario.FindChapter("assault");
                // Refreshing the HUD with another chapter's step must hide the trooper guide
                // screen again.
                hud.Refresh(assault, assault.steps[1]);
                Assert.False(trooper3.activeSelf);
                var units = UiController.GetRenderUnits();
                Assert.Equal(VikColor.BLUE, units["assault"].renderers[0].material.color);
                Assert.Equal(VikColor.RED, units["trooper"].renderers[0].material.color);
                // Recon is not part of this step, so its render unit stays hidden.
                Assert.False(units["recon"].gameObject.activeSelf);
            }
            finally
            {
                // Turning off the shared render units and battle area keeps them from staying
                // visible in later tests. The frame after Destroy lets Unity's deferred
                // destruction finish.
                UiController.EnableRenderUnits(false);
                area.gameObject.SetActive(false);
                Object.Destroy(root);
                TestGame.Frames(1);
            }
        }

        [Fact]
        public void SkinPageShowsTheSkinAndItsBonuses()
        {
            TestGame.Start();
            var root = Child(null, "Skin", false);
            var page = root.AddComponent<BattleGuideSkin>();
            page.skinType = "knight";
            page.skin = Add<ShopItemSkin>(root, "Tile");
            page.skin.nameText = Add<Text>(root, "Name");
            page.skin.priceText = Add<Text>(root, "Price");
            page.powerText = Add<Text>(root, "Power");
            page.healthText = Add<Text>(root, "Health");
            page.medEvacText = Add<Text>(root, "MedEvac");

            root.SetActive(true);

            Assert.Equal("Knight", page.skin.nameText.text);
            Assert.Equal("300", page.skin.priceText.text);
            // The expected bonus texts are formatted with P0 in the current culture, the same way
            // the page formats them. For example, 0.15 gives 15 with that culture's percent sign.
            Assert.Equal("+" + 0.15.ToString("P0"), page.powerText.text);
            Assert.Equal("+" + 0.05.ToString("P0"), page.healthText.text);
            // For this skin the medevac text reads "--" instead of a percentage.
            Assert.Equal("--", page.medEvacText.text);
            Object.Destroy(root);
        }

        /// <summary>
        /// Builds a damage matrix with trooper, assault and recon icons, in that order. Each icon
        /// gets a Factor text and a CanvasGroup whose alpha the guide sets.
        /// </summary>
        private static DamageMatrix Matrix(GameObject parent)
        {
            var matrix = Add<DamageMatrix>(parent, "Matrix");
            matrix.icons = new[] { "trooper", "assault", "recon" }.Select(t =>
            {
                var icon = Add<DamageMatrixIcon>(matrix.gameObject, t);
                icon.unitType = t;
                icon.factor = Add<Text>(icon.gameObject, "Factor");
                icon.gameObject.AddComponent<CanvasGroup>();
                return icon;
            }).ToArray();
            return matrix;
        }
    }
}
