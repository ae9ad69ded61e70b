using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Facebook.Unity;
using drataVio.core;
using RSG;
using Sprite = UnityEngine.Sprite;
using Texture2D = UnityEngine.Texture2D;
using TextureFormat = UnityEngine.TextureFormat;
using WWW = UnityEngine.WWW;

namespace drataVio.core
{
public static class FacebookHelper {
	private static readonly string[] SCOPE = new string[]{"email", "user_friends"};
    #region public methods
    static Promise _initializedPromise;
    
	public static void Init()
	{
        _initializedPromise = new Promise();
        FB.Init(delegate() {
            if (_initializedPromise.CurState == PromiseState.Pending) {
                if (FB.IsInitialized) { 
                    FB.ActivateApp();
                    _initializedPromise.Resolve ();
                } else {
                    _initializedPromise.Reject(new Exception("facebook failed to Initialize"));
                }
            }
        });
    }

	public static void OnResume() {
	    if (_initializedPromise != null && _initializedPromise.CurState == PromiseState.Resolved) {
            FB.ActivateApp();
        }
    }

	public static IPromise<string> GetAccessToken ()
	{
        return _initializedPromise.Then(() => 
        {
            var promise = new Promise<string>();
	        if (FB.IsLoggedIn && AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.ExpirationTime > DateTime.Now) {
	            var permission = SCOPE.All(p => AccessToken.CurrentAccessToken.Permissions.Contains(p));
	            if (permission) {
	                promise.Resolve(AccessToken.CurrentAccessToken.TokenString);
                    return promise;
                }
            }
            FB.LogInWithReadPermissions(SCOPE, result => 
            {
                if (FB.IsLoggedIn) {
                    promise.Resolve(result.AccessToken.TokenString);
                } else {
                    promise.Reject(new Exception("user cancelled login"));
                }
            });
            return promise; 
        });
	}

	/// <summary>
	/// ログイン済みの場合は、必ず実行しておくこと。
	/// </summary>
	public static void Logout() {
	    _initializedPromise.Then(() => {
	        if (FB.IsLoggedIn) {
                FB.LogOut();
            }
        }).Done();
	}

    /// <summary>
	/// パッケージ購入時の解析
	/// </summary>
	/// <param name="price">金額</param>
	/// <param name="currency">米ドルやユーロ等</param>
	/// <param name="iapPackageName">IAbパッケージ名</param>
	public static void FirePurchase(float price, string currency, string iapPackageName) {
        _initializedPromise.Then(() => {
            var parameters = new Dictionary<string, object>();
            parameters["packagename"] = iapPackageName;
            App.instance.ChangeThreadCulture(CultureInfo.CreateSpecificCulture("en-US"));
            FB.LogPurchase(price, currency, parameters);
            App.instance.ChangeThreadCulture(App.Culture);
        }).Done();
	}

	/// <summary>
	/// 獲得種類とアイテム名とそのバリエーションよって、アイテム種類を解析する
	/// </summary>
	/// <param name="coin">課金種類</param>
	/// <param name="itemName">アイテム名</param>
	/// <param name="itemVariant">アイテム種類</param>
	public static void FireEarnVirtualCurrencyCoin(int coin, string itemName, string itemVariant) {
        _initializedPromise.Then(() => {
            var parameters = new Dictionary<string, object>();
            parameters["Coins"] = coin;
            parameters["ItemName"] = itemName;
            parameters["ItemVariant"] = itemVariant;
            FB.LogAppEvent("earn_virtual_currency_coin", coin, parameters);
        }).Done();
	}
	
    /// <summary>
	/// 獲得種類とアイテム名とそのバリエーションよって、アイテム種類を解析する
	/// </summary>
	/// <param name="price">課金種類</param>
	/// <param name="name">アイテム名</param>
	/// <param name="variant">アイテム種類</param>
	public static void FireSpendVirtualCurrencyCoin(int price, string name, string variant,
        Dictionary<string, object> extraParams = null)
    {
        _initializedPromise.Then(() => {
            var parameters = new Dictionary<string, object>();
            parameters["Coins"] = price;
            parameters["ItemName"] = name;
            parameters["ItemVariant"] = variant;
            if (extraParams != null)
                parameters.AddAllKVPFrom(extraParams);
            FB.LogAppEvent("spend_virtual_currency_coin", null, parameters);
        }).Done();
    }
    
    /// <summary>
	/// 獲得種類とアイテム名とそのバリエーションよって、アイテム種類を解析する
	/// </summary>
	/// <param name="price">課金種類</param>
	/// <param name="name">アイテム名</param>
	/// <param name="variant">アイテム種類</param>
	public static void FireSpendVirtualCurrencyMoney(int price, string name, string variant,
        Dictionary<string, object> extraParams = null)
    {
        _initializedPromise.Then(() => {
            var parameters = new Dictionary<string, object>();
            parameters["Coins"] = price;
            parameters["ItemName"] = name;
            parameters["ItemVariant"] = variant;
            if (extraParams != null)
                parameters.AddAllKVPFrom(extraParams);
            FB.LogAppEvent("spend_virtual_currency_money", null, parameters);
        }).Done();
    }

    public static void FireTutorialBegin()
    {
        _initializedPromise.Then(() => {
            FB.LogAppEvent("fb_mobile_complete_registration", null, null);
        }).Done();
    }

    public static void FireTutorialComplete()
    {
        _initializedPromise.Then(() => {
            FB.LogAppEvent("fb_mobile_tutorial_completion", null, null);
        }).Done();
    }

    public static void FireJoinGroup(int groupID)
    {
        _initializedPromise.Then(() => {
            var parameters = new Dictionary<string, object>();
            parameters["GroupID"] = groupID;
            FB.LogAppEvent("join_group", null, parameters);
        }).Done();
    }
    
    public static void FireUnlockAchievement(int achievementID) {
        _initializedPromise.Then(() => {
            var parameters = new Dictionary<string, object>();
            parameters["fb_description"] = achievementID;
            FB.LogAppEvent ("fb_mobile_achievement_unlocked", null, parameters);
        }).Done();
    }
    
	public static void FireLevelUp(int newRank) {
        _initializedPromise.Then(() => {
            var parameters = new Dictionary<string, object>();
            parameters["fb_level"] = newRank;
            FB.LogAppEvent ("fb_mobile_level_achieved",null, parameters);
        }).Done();
    }
    
    public static void FireRewardedAdView(global::core.unityAds.VideoReward.Type type) {
        _initializedPromise.Then(() => {
            var parameters = new Dictionary<string, object>();
            parameters["fb_content_type"] = type.ToString();
            FB.LogAppEvent ("rewarded_ad_view", null, parameters);
        }).Done();
    }

    public static void LoadProfileImage(string portalUserID, UnityEngine.UI.Image outImage, UnityEngine.Vector2 size)
    {
        _initializedPromise.Then(() => 
        {
#if UNITY_IOS
            LoadProfileImageWithApi(portalUserID, outImage, size);
#elif UNITY_ANDROID
			App.instance.StartCoroutine(LoadProfileImageWithWWW(portalUserID, outImage, size));
#endif
        }, ex => App.instance.StartCoroutine(LoadProfileImageWithWWW(portalUserID, outImage, size))).Done();
    }

    static void LoadProfileImageWithApi(string portalUserID, UnityEngine.UI.Image outImage, UnityEngine.Vector2 size)
    {
        var url = "https://graph.facebook.com/" + portalUserID + "/picture?" + "width=" + size.x + "&height=" + size.y;
        FB.API(url, Facebook.Unity.HttpMethod.GET, result => {
            outImage.overrideSprite = Sprite.Create(result.Texture, new UnityEngine.Rect(0, 0, size.x, size.y), new UnityEngine.Vector2(0.5f, 0.5f), 100);
        });
    }
    
    static System.Collections.IEnumerator LoadProfileImageWithWWW(string portalUserID, UnityEngine.UI.Image outImage, UnityEngine.Vector2 size)
    {
        var texture = new Texture2D((int)size.x, (int)size.y, TextureFormat.DXT1, false);
        var url = "https://graph.facebook.com/" + portalUserID + "/picture?" + "width=" + size.x + "&height=" + size.y;
        var www = new WWW(url);
        yield return www;
        www.LoadImageIntoTexture(texture);
        outImage.overrideSprite = Sprite.Create(texture, new UnityEngine.Rect(0, 0, size.x, size.y), new UnityEngine.Vector2(0.5f, 0.5f), 100);
    }

    #endregion
}
}
