/*
 * Connects the notification manager to the game. Init initializes the manager and then subscribes
 * both handlers, so it must run before any events are expected. Registration ids go to the server
 * through SetDevicePush. A clicked notification is acted on only when its userData has an "open"
 * key, whose value picks the screen to show. Required extra fields are checked and parsed at click
 * time, and a missing or bad field logs an error and drops the click. The navigation itself waits
 * on GameController.startPromise, so a click that launches the app shows its screen after the game
 * has started.
 */
using drataVio;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using prefabs;
using scene;
using scene.ui;
using System.Collections.Generic;
using UTNotifications;
using Debug = UnityEngine.Debug;


public static class UTNotificationHelper
{
	public static void Init()
	{
		Manager.Instance.Initialize();
		Manager.Instance.OnSendRegistrationId += OnRegistration;
		Manager.Instance.OnNotificationClicked += OnClicked;
	}

	static void OnRegistration(string providerName, string registrationId)
	{
		new SetDevicePush(providerName, registrationId).Run();
	}

	static void OnClicked(ReceivedNotification notification)
	{
		if (notification.userData.ContainsKey("open"))
		{
			HandleOpen(notification.userData);
		}
	}

	static void HandleOpen(IDictionary<string, string> userData)
	{
		// Unknown "open" values match no case and are ignored without logging.
		switch (userData["open"])
		{
			case "profile":
				string userIDString;
				if (!userData.TryGetValue("userID", out userIDString))
				{
					Debug.LogError("expected userID within notification userData");
					return;
				}
				int userID;
				// A userID that is not a valid int, such as "abc", is logged and the click is
				// dropped.
				if (!int.TryParse(userIDString, out userID))
				{
					Debug.LogError("couldn't parse userID = " + userIDString);
					return;
				}

				GameController.startPromise.Then(() =>
				{
					UserHelpers.DisplayProfile(userID);
				}).Done();
				break;

			case "battleReports":
				GameController.startPromise.Then(() => 
				{
					Fullscreen.Show<prefabs.battleReports.BattleReportsPageController>();
				}).Done();
				break;

			case "groupWar":
				GameController.startPromise.Then(() =>
				{
					// Players without a group get no navigation at all.
					if (Models.user.hasGroup == false)
					{
						return;
					}
					// The map is switched on first if it is inactive, so the group-war region
					// always opens on a visible map.
					if (!scene.Controllers.map.IsActive())
					{
						GameController.instance.ToggleMap();
					}
					Controllers.map.OpenGroupWarRegion();
				}).Done();
				break;

			case "outpost":
				string wareType;
				// Outpost clicks need a wareType, which is handed to the page through the setup
				// callback once it is shown.
				if (!userData.TryGetValue("wareType", out wareType))
				{
					Debug.LogError("expected wareType within notification userData");
					return;
				}

				GameController.startPromise.Then(() => 
				{
					Fullscreen.Show<prefabs.OutpostsPageController>(p =>
					{
						p.SetType(wareType);
					});
				}).Done();
				break;

			case "payment":
				GameController.startPromise.Then(() => 
				{
					UiController.overlay.ShowCoinShop();
				}).Done();
				break;
		}
	}
}
