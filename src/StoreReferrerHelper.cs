/*
 * Handles the app-store install referrer according to the platform: only Android does any work,
 * and the iOS and WebGL handlers have empty bodies. HandleReferrer takes the Android referrer
 * string from SealGooglePlayReferrer. The other Android path builds a Referrer and polls it until
 * it stops requesting. CheckForFirstInstallAndHandleReferrer runs that second path only when
 * IsFirstInstall resolves true. Both Android paths wait for App.readyPromise before they run a
 * ReceiveStoreReferrer action, and both skip empty referrer strings.
 */
using drataVio;
using Plugins.Android;
using RSG;
using UnityEngine;
using RuntimePlatform = UnityEngine.RuntimePlatform;
using Referrer = Plugins.Android.InstallReferrer.Referrer;

public static class StoreReferrerHelper
{
	public static void HandleReferrer()
	{
		// Any platform not listed here falls through with no referrer handling.
		switch (Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:
				HandleIOSReferrer();
				break;
			case RuntimePlatform.Android:
                HandleAndroidReferrer();
			    break;
			case RuntimePlatform.WebGLPlayer:
				HandleWebGLReferrer();
				break;
		}
	}

	public static void HandleExperimentalReferrer(bool firstInstall)
	{
		switch (Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:
				HandleIOSReferrer();
				break;
			case RuntimePlatform.Android:
				HandleExperimentalAndroidReferrer(firstInstall);
				break;
			case RuntimePlatform.WebGLPlayer:
				HandleWebGLReferrer();
				break;
		}
	}

	public static void CheckForFirstInstallAndHandleReferrer()
	{
		InstallReferrer.IsFirstInstall(App.promiseTimer)
			.Then(firstInstall =>
			{
				if (firstInstall) {
					HandleExperimentalReferrer(true);
				}
			}).Done();
	}

    private static void HandleIOSReferrer()
    {
	}

	private static void HandleWebGLReferrer()
	{
	}

    private static void HandleAndroidReferrer()
	{
		SealGooglePlayReferrer.GetReferrer(App.promiseTimer).Then(referrerString =>
		{
			// The action is deferred until App.readyPromise resolves, so it runs only after the
			// app is ready, even if the referrer arrives earlier.
			App.readyPromise.Then(delegate
			{
				if (!string.IsNullOrEmpty(referrerString))
				{
					new drataVio.core.actions.ReceiveStoreReferrer(referrerString).Run();
				}
			}).Done();
		}).Done();
	}

	private static void HandleExperimentalAndroidReferrer(bool firstInstall)
	{
		var referrer = new Referrer();
		// WaitUntil re-checks the predicate through the shared promise timer and resolves once the
		// status has left Requesting.
		App.promiseTimer.WaitUntil(a => referrer.GetStatus() != InstallReferrer.Status.Requesting)
			.Then(() =>
			{
				// Any final status other than Connected ends the handling without logging.
				if (referrer.GetStatus() != InstallReferrer.Status.Connected) return;

				var referrerString = referrer.GetInstallReferrer();
				// A result that begins with "Error" is error text, so it is logged as a warning
				// and never sent.
				if (referrerString.StartsWith("Error"))
				{
					Debug.LogWarning(referrerString);
				}
				else if (!string.IsNullOrEmpty(referrerString))
				{
					App.readyPromise.Then(() =>
					{
						// This overload also passes firstInstall and a fixed true, which the
						// HandleReferrer path does not pass.
						new drataVio.core.actions.ReceiveStoreReferrer(referrerString, firstInstall, true).Run();
					});
				}
			})
			.Done();
	}

}
