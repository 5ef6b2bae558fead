/*
 * Authenticates with Facebook through an event-driven chain and then hands off to the base class's
 * linking logic. DoAuthenticate starts a read-permission login. When the session opens, the access
 * token is stored in PlayerPrefs, then the profile is fetched, then the friend list, and only
 * after both succeed is HandleAuthenticateSucceeded called. A failure at any step calls
 * HandleAuthenticateFailed and stops the chain. Deauthentication logs out and finishes at once,
 * with no callback to wait for.
 */
#define LOCAL_DEBUG

using Prime31;
using System.Collections.Generic;
using UnityEngine;

public class OnlineAccount_Facebook : OnlineAccount
{
    public string appUrl = "fb://profile/YOUR_FACEBOOK_PAGE_ID";
    public string webUrl = "http://www.facebook.com/example-page";

    string m_accountId = string.Empty;
    string m_accountName = string.Empty;
    List<string> m_friendIds = new List<string>();
    Dictionary<string, string> m_extraUserData = new Dictionary<string, string>();

    string[] ReadPermissions = new string[] { "user_friends" };

    //
    // Properties
    
    string AccessTokenKey { get { return "account_facebook_accesstoken"; } }

    /// <summary>
    /// Returns null when no session is valid; base Link treats null like empty, so it requests a
    /// token instead of starting a link task.
    /// </summary>
    public override string VerifyIdentityToken { get { return FacebookCombo.isSessionValid() ? FacebookCombo.getAccessToken() : null; } }
    public override string AccountName { get { return m_accountName; } }
    public override string AccountId { get { return m_accountId; } }
    public override List<string> FriendAccountIds { get { return m_friendIds; } }
    public override Dictionary<string, string> ExtraUserData { get { return m_extraUserData; } }

    /// <summary>
    /// With this false, OnLoggedIn links only when the stored intent is Link.
    /// </summary>
    public override bool ShouldAutoAuthenticate { get { return false; } }
    public override bool CanShowWebPage { get { return true; } }

    //
    // OnlineAccount Implementation
    protected override void DoAuthenticate()
    {
        FacebookAndroid.setSessionLoginBehavior(FacebookSessionLoginBehavior.NativeOnly);
        // The result arrives through the FacebookManager events subscribed in Awake, not as a
        // return value.
        FacebookCombo.loginWithReadPermissions(ReadPermissions);
    }

    protected override void DoDeauthenticate()
    {
        LocalLog("[ONLINE_FB] Facebook DoDeauthenticate");
        
        FacebookCombo.logout();
        
        // Called right after logout, so m_isProcessing, set by Deauthenticate, is cleared in the
        // same call.
        HandleDeauthenticate();
    }

    protected override void DoShowWebPage()
    {
        // The using block disposes the Java class handle after the static call.
        using (AndroidJavaClass javaClass = new AndroidJavaClass("com.altedor.shared.FacebookLink"))
        {
            javaClass.CallStatic("open", appUrl, webUrl);
        }
    }

    //
    // Override MonoBehaviour Implementation

    protected override void Awake()
    {
        // Returning before base.Awake leaves this account out of Instances, so Start subscribes to
        // nothing and no achievements or statistics are created.
        if (PlatformUtils.IsAndroidTV()) return; // FacebookCombo.init() will crash on Android TV!

        base.Awake();

        LocalLog("[ONLINE_FB] Awake");

        FacebookManager.sessionOpenedEvent += OnSessionOpened;
        FacebookManager.loginFailedEvent += OnLoginFailed;
        FacebookManager.graphRequestFailedEvent += OnReauthorizationFailed;

        FacebookCombo.init();
    }

    //
    // Events

    void OnSessionOpened()
    {
        LocalLog("[ONLINE_FB] OnSessionOpened");

        PlayerPrefs.SetString(AccessTokenKey, FacebookCombo.getAccessToken());

        GetProfile();
    }

    void OnLoginFailed( P31Error error )
    {
        LocalLog("[ONLINE_FB] OnLoginFailed " + error.message);
        
        FacebookCombo.logout();

        // Upper-casing first means any casing of the message counts as a cancel.
        if (error.message.ToUpper() == "CANCELED")
        {
            LocalLog("User canceled: " + error.code);
            
            // Overwrites a stored Link intent, so later logins and successful authentications no
            // longer link automatically until ManualLink is called.
            LastUserIntent = UserIntent.Unlink;
        }

        HandleAuthenticateFailed(error.message);
    }

    void OnReauthorizationFailed( P31Error error )
    {
        LocalLog("[ONLINE_FB] OnReauthorizationFailed " + error.message);
        
        // I am not sure if the user could possibly have been logged out via Facebook, in which
        // case Facebook would throw this error. So to be on the safe side, if the reauthorization
        // act actually fails, we mark the account as logged out.

        HandleDeauthenticate();
    }

    //

    void GetProfile()
    {
        LocalLog("[ONLINE_FB] GetProfile");
        
        Facebook.instance.getMe( OnGetProfileCompleted);
    }

    void OnGetProfileCompleted( string error, FacebookMeResult result )
    {
        if (!string.IsNullOrEmpty(error))
        {
            HandleAuthenticateFailed(error);
            return;
        }

        LocalLog("[ONLINE_FB] OnGetProfileCompleted");

        m_accountId = result.id;
        m_accountName = result.name;

        m_extraUserData["fb_gender"] = result.gender;
        m_extraUserData["fb_timezone"] = result.timezone.ToString();
        // Keys are only overwritten, so a location or hometown from an earlier login stays if the
        // new result has none.
        if (result.location != null) 
        {
            m_extraUserData["fb_location"] = result.location.name;
        }

        if (result.hometown != null)
        {
            m_extraUserData["fb_hometown"] = result.hometown.name;
        }

        m_extraUserData["fb_locale"] = result.locale;
        m_extraUserData["fb_verified"] = result.verified.ToString();

        GetFriends();
    }

    void GetFriends()
    {
        LocalLog("[ONLINE_FB] GetProfile");

        Facebook.instance.getFriends(OnGetFriendsCompleted );
    }

    void OnGetFriendsCompleted(string error, FacebookFriendsResult result)
    {
        if (!string.IsNullOrEmpty(error))
        {
            HandleAuthenticateFailed(error);
            return;
        }

        LocalLog("[ONLINE_FB] OnGetFriendsCompleted " + result.data.Count);

        // Clearing first makes a repeat login replace the list rather than append to it.
        m_friendIds.Clear();

        foreach (FacebookFriend f in result.data)
        {
            m_friendIds.Add(f.id);
        }

        // The base handler links the account unless the last intent was Unlink.
        HandleAuthenticateSucceeded();
    }
}
