/*
 * Sets up the flat guide screens once in Awake, filling two damage matrices, the booster hints,
 * the skins shop button and the med-evac text. On each Refresh it shows the one screen whose
 * GameObject name matches the step's screen name.
 */
using System.Linq;
using drataVio.core;
using drataVio.models;
using prefabs.shop;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.battleGuide
{
    public class BattleGuideScreens : MonoBehaviour
    {
        [SerializeField] private GameObject[] guideScreens;
        [SerializeField] private DamageMatrix matrixForAssault, matrixForRecon;
        [SerializeField] private Text[] boosterHints;
        [SerializeField] private Button shopSkinsButton;
        [SerializeField] private Text medEvac;
        private GameObject _currentGuideScreen;

        private void Awake()
        {
            matrixForAssault.ShowWith(Models.con.units["assault"]);
            matrixForRecon.ShowWith(Models.con.units["recon"]);

            InitBoosterInfo();

            shopSkinsButton.onClick.AddListener(() => Fullscreen.Show<Shop>(p => p.ShowPage("skins")));

            medEvac.text = Models.i18n.Get("battle.result.medEvac.text", "num", 40.ToString("N0").Color("#01ADEF"));
        }

        public void Refresh(string chapterStepGuideScreen)
        {
            // The previous screen is hidden first, so a null name, as on unit steps, leaves no
            // screen shown. An unknown name makes First throw.
            if (_currentGuideScreen != null)
                _currentGuideScreen.SetActive(false);
            if (chapterStepGuideScreen == null)
                return;
            _currentGuideScreen = guideScreens.First(e => e.name == chapterStepGuideScreen);
            _currentGuideScreen.SetActive(true);
        }

        private void InitBoosterInfo()
        {
            // update texts for boosters
            foreach (var text in boosterHints)
            {
                // Each hint's GameObject name is the booster key, and the first effect's value
                // fills the bonus placeholder.
                var booster = Models.con.boosterItems[text.name];
                text.text = Models.i18n.Get("booster_" + text.name + "_short", "bonus",
                    booster.effects.First().Value);
            }
        }
    }
}
