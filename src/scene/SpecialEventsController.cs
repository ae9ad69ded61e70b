/*
 * Keeps four seasonal event handlers in step with the user model. Start subscribes Refresh to
 * User.Changed and OnDestroy removes it, so a destroyed controller receives no further updates.
 */
using drataVio.models;
using UnityEngine;

namespace scene
{
	public class SpecialEventsController : MonoBehaviour
	{
		public EasterHandler easter;
		public XmasHandler xmas;
		public HalloweenHandler halloween;
		public AdventHandler advent;

		void Start()
		{
			User.Changed += Refresh;
		}

		void OnDestroy()
		{
			User.Changed -= Refresh;
		}

		public void Refresh()
		{
			easter.SetData(Models.user.easterEvent);
			advent.SetData(Models.user.adventCalendarEvent);
			xmas.SetData(Models.user.xmasEvent);
			halloween.SetData(Models.user.halloweenEvent);
		}

		public void PrepareForIntro(bool introRunning)
		{
			// While the intro runs, every handler receives null instead of its event data.
			easter.SetData(introRunning ? null : Models.user.easterEvent);
			advent.SetData(introRunning ? null : Models.user.adventCalendarEvent);
			xmas.SetData(introRunning ? null : Models.user.xmasEvent);
			halloween.SetData(introRunning ? null : Models.user.halloweenEvent);
		}
	}
}
