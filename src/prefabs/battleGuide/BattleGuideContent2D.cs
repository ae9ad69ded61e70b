/*
 * Drives the flat UI of one battle guide step. Refresh takes a chapter and one of its steps,
 * switches the 3D overlay, the scene's guide area and the navigation buttons on or off, and shows
 * either the unit render or the building sprite. It then passes the step's screen name to the
 * guide screens. For unit-versus-enemy steps it also fills the side icons and dims the damage
 * matrix. SetNumbers and SetDamage are called from outside to update the counts and spawn damage
 * labels while the 3D scene plays.
 */
using System;
using System.Collections.Generic;
using battle;
using drataVio.core;
using drataVio.models;
using scene;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.battleGuide
{
    public class BattleGuideContent2D : MonoBehaviour
    {
        [Header("Areas")] [SerializeField] private Transform overlay3D;
        [SerializeField] private GameObject center;
        [SerializeField] private BattleGuideScreens guideScreens;

        [Header("3D overlay")] [Tooltip("for damage and unit type display")] [SerializeField]
        private BattleUiDamage damagePrefab;

        [SerializeField] private Image leftIcon;
        [SerializeField] private Text leftNumber;
        [SerializeField] private Transform leftDamageContainer;
        [SerializeField] private Image rightIcon;
        [SerializeField] private Text rightNumber;
        [SerializeField] private Transform rightDamageContainer;


        [Header("Text and Matrix")] [SerializeField]
        private Text text;

        [SerializeField] private DamageMatrix damageMatrix;


        [Header("Navigation")] [SerializeField]
        private RenderTexture[] unitRenderTextures;

        [SerializeField] private RawImage currentUnit;
        [SerializeField] private Image currentBuilding;
        [SerializeField] private Button enterButton;
        [SerializeField] private Button backButton;

        /// <summary>
        /// Built lazily on the first Refresh and keyed by each render texture's asset name, so the
        /// texture names must equal the chapter types; a duplicate name makes Add throw.
        /// </summary>
        private Dictionary<string, RenderTexture> _unitRenders;

        private void OnDisable()
        {
            UiController.EnableRenderUnits(false);
        }

        /// <summary>
        /// Each call adds another listener, and each callback receives the clicked button itself.
        /// </summary>
        public void InitButtons(Action<Button> enterAction, Action<Button> backAction)
        {
            enterButton.onClick.AddListener(() => enterAction.Invoke(enterButton));
            backButton.onClick.AddListener(() => backAction.Invoke(backButton));
        }

        public void Refresh(BattleGuideScenario.Chapter chapter, BattleGuideScenario.Chapter.Step chapterStep)
        {
            if (_unitRenders == null)
            {
                _unitRenders = new Dictionary<string, RenderTexture>();
                foreach (var x in unitRenderTextures)
                    _unitRenders.Add(x.name, x);
            }

            currentUnit.SetActive(false);
            currentBuilding.SetActive(false);
            overlay3D.SetActive(chapterStep.Is3D);
            center.SetActive(chapterStep.Is3D);

            // setup buttons navigation
            var index = Array.IndexOf(chapter.steps, chapterStep);
            backButton.SetActive(index > 0);
            enterButton.SetActive(index < chapter.steps.Length - 1);

            UiController.EnableRenderUnits(chapter.clazz == "unit");

            scene.Controllers.battleGuideArea.SetActive(chapterStep.Is3D);

            switch (chapter.clazz)
            {
                case "unit":
                    UiController.GetRenderUnits()[chapter.type].Enable(true, false);
                    currentUnit.SetActive(true);
                    currentUnit.texture = _unitRenders[chapter.type];
                    if (chapterStep.Is3D)
                        RefreshForUnits(chapter.type, chapterStep);
                    break;
                case "building":
                    // Building chapters turn the unit renders back on after the call above turned
                    // them off.
                    UiController.EnableRenderUnits(true);
                    currentBuilding.SetActive(true);
                    currentBuilding.sprite = ResourceHolder.buildingsNamed[chapter.type];
                    break;
                default:
                    // Any other class throws after the visibility changes above are made but
                    // before the text and screen are set.
                    throw new ArgumentOutOfRangeException();
            }

            text.text = Models.i18n.Get(chapterStep.text);
            guideScreens.Refresh(chapterStep.screen);
        }


        private void RefreshForUnits(string chapterUnit, BattleGuideScenario.Chapter.Step step)
        {
            leftIcon.sprite = ResourceHolder.unitIconsNamed[step.GetUnit().type];
            rightIcon.sprite = ResourceHolder.unitIconsRedNamed[step.GetEnemy().type];

            damageMatrix.ShowWith(Models.con.units[chapterUnit]);
            // Icons after the first one whose unit type equals the chapter unit get alpha 0.25,
            // while that icon and the ones before it stay at 1. With icons A, B, C and chapter
            // unit B, only C is dimmed. Every icon needs a CanvasGroup.
            var beforeHighlighted = false;
            foreach (var icon in damageMatrix.icons)
            {
                icon.GetComponent<CanvasGroup>().alpha = beforeHighlighted ? 0.25f : 1f;

                if (icon.unitType == chapterUnit)
                    beforeHighlighted = true;
            }
        }

        public void SetNumbers(int left, int right)
        {
            // N0 prints whole numbers with group separators in the current culture, so 1234
            // becomes 1,234 under en-US.
            leftNumber.text = left.ToString("N0");
            rightNumber.text = right.ToString("N0");
        }

        public void SetDamage(int damage, bool isLeft)
        {
            // Every call spawns a new damage label under the chosen side's container.
            var damageText = Instantiate(damagePrefab, isLeft ? leftDamageContainer : rightDamageContainer);
            damageText.SetData(damage);
            damageText.FadeOut();
        }
    }
}
