/*
 * Static shortcuts to the controllers held by the GameController singleton. Each access reads
 * GameController.instance afresh, so it works only after Awake has set that instance and throws
 * NullReferenceException before.
 */
using battle;
using drataVio.map;
using drataVio.models;
using drataVio.tutorial;
using drataVio.town;
using merc.core.payment;
using prefabs.intro;
using prefabs.ui;
using UnityEngine;

namespace scene {
    public static class Controllers {
		public static BattleController battle => GameController.instance.battle;

		public static TownController town => GameController.instance.town;

		public static MapController map => GameController.instance.map;

		public static SpecialEventsController specialEvents => GameController.instance.specialEvents;

		public static IntroController intro => GameController.instance.intro;

		public static QuestTutorial questTutorial => GameController.instance.questTutorial;
		
		public static BattleGuideArea battleGuideArea => GameController.instance.battleGuideArea;

        public static IPaymentController payment => GameController.instance.payment;
	}
}
