using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class OnlineAccount : MonoBehaviour
{
    public enum UserIntent { None = 0, Link, Unlink }

    //
    // Public Members

    public string accountType;
    public string iconName;
    public string displayName;

    public OnlineAchievementWithId[] achievements;
    public OnlineAccountLeaderboard[] leaderboards;
    public OnlineStatisticWithId[] statistics;

    public static System.Action<OnlineAccount> Linked;
    public static System.Action<OnlineAccount> Unlinked;

    //
    // Private Members

    string m_lastUserIntentKey;

    bool m_isProcessing;
    bool m_isAuthenticated;
    bool m_isLinked;
    bool m_canRequestPermissions;

    OnlineClient.Result m_lastResult;
    string m_lastAuthFailReason;

    List<OnlineAchievement> m_achievementInstances = new List<OnlineAchievement>();
    List<OnlineStatistic> m_statisticInstances = new List<OnlineStatistic>();

    static List<OnlineAccount> s_instances = new List<OnlineAccount>();

    //
    // Properties

    public static List<OnlineAccount> Instances { get { return s_instances; } }

    public OnlineClient.Result LastResult { get { return m_lastResult; } }
    public string LastAuthFailReason { get { return m_lastAuthFailReason; } }

    public UserIntent LastUserIntent
    {
        get
        {
            int value = PlayerPrefs.GetInt(m_lastUserIntentKey);
            if (value == (int)UserIntent.Link) return UserIntent.Link;
            if (value == (int)UserIntent.Unlink) return UserIntent.Unlink;
            return UserIntent.None;
        }
        set
        {
            PlayerPrefs.SetInt(m_lastUserIntentKey, (int)value);
        }
    }

    public bool IsLinked
    {
        get { return m_isLinked; }
        private set
        {
            if (value != m_isLinked)
            {
                m_isLinked = value;
                if (value)
                {
                    if (Linked != null) Linked(this);
                }
                else if (Unlinked != null)
                {
                    Unlinked(this);
                }
            }
        }
    }

    public bool IsProcessing { get { return m_isProcessing || OnlineManager.Instance.FindTask<OnlineTask_LinkAccount>( t => t.Account == this ) != null; } }
    public bool HasError
    {
        get { return !m_isProcessing && ((m_lastResult != OnlineClient.Result.Success && m_lastResult != OnlineClient.Result.InProgress) || !string.IsNullOrEmpty(m_lastAuthFailReason) ); }
    }

    public bool IsAuthenticated { get { return m_isAuthenticated; } }

    public virtual string VerifyIdentityToken { get { return string.Empty; } }
    public virtual string VerifyPublicKeyURL { get { return string.Empty; } }
    public virtual string VerifyTimestamp { get { return string.Empty; } }
    public virtual string VerifySalt { get { return string.Empty; } }

    public virtual string AccountName { get { return string.Empty; } }
    public virtual string AccountId { get { return string.Empty; } }
    public virtual List<string> FriendAccountIds { get { return new List<string>(); } }
    public virtual Dictionary<string, string> ExtraUserData { get { return new Dictionary<string, string>(); } }

    public virtual bool ShouldAutoAuthenticate { get { return true; } }
    public virtual bool CanShowAccountHome { get { return false; } }
    public virtual bool CanShowWebPage { get { return false; } }
    public virtual bool CanShowAchievements { get { return achievements.Length > 0;  } }
    public virtual bool CanShowLeaderboards { get { return leaderboards.Length > 0; } }
    public virtual bool CanShowQuests { get { return false; } }
    public virtual int NumberOfOpenQuests { get { return 0; } }

    //
    // Subclasses Implementation

    protected virtual void DoAuthenticate()
    {
    }

    protected virtual void DoDeauthenticate()
    {
    }

    protected virtual void DoRequestIdentityToken()
    {
        if (!string.IsNullOrEmpty(VerifyIdentityToken))
        {
            HandleRequestIdentityTokenSucceeded();
        }
        else
        {
            HandleRequestIdentityTokenFailed("Validation error");
        }
    }

    protected virtual void DoShowAccountHome()
    {
    }

    protected virtual void DoShowWebPage()
    {
    }

    protected virtual void DoSetAchievementProgress(OnlineAchievement achievement, int value, int total)
    {
    }

    protected virtual void DoUnlockAchievement(OnlineAchievement achievement)
    {
    }

    protected virtual void DoShowAchievements()
    {
    }

    protected virtual void DoSubmitHighScore(OnlineAccountLeaderboard leaderboard, int score)
    {
    }

    protected virtual void DoShowLeaderboards()
    {
    }

    protected virtual void DoShowLeaderboard(OnlineAccountLeaderboard leaderboard)
    {
    }

    protected virtual void DoIncrementStatistic(OnlineStatistic statistic, int amount)
    {
    }

    protected virtual void DoShowQuests()
    {
    }

    //
    // Internal

    public void ClearError()
    {
        if (!m_isProcessing)
        {
            m_lastResult = OnlineClient.Result.InProgress;
            m_lastAuthFailReason = string.Empty;
        }
    }

    // called by the UI
    public void ManualLink()
    {
        LastUserIntent = UserIntent.Link;
        Link(true, true);
    }

    // forceRelink: unlinks account if it's already linked with a different account
    // canRequestPermissions: account service may request extra user permissions if needed 
    public void Link(bool forceRelink = false, bool canRequestPermissions = false)
    {
        if (forceRelink)
        {
            IsLinked = false; // detach
        }

        if (IsLinked) return;

        m_canRequestPermissions = canRequestPermissions;

        if (IsAuthenticated)
        {
            if (!string.IsNullOrEmpty(VerifyIdentityToken))
            {
                if (OnlineManager.Instance.FindTask<OnlineTask_LinkAccount>(t => t.Account == this) == null)
                {
                    #if LOCAL_DEBUG
                    Debug.Log("[ONLINE_ACCOUNT] Link " + this);
                    #endif

                    m_lastResult = OnlineClient.Result.InProgress;
                    m_lastAuthFailReason = string.Empty;

                    OnlineManager.Instance.AddTask(new OnlineTask_LinkAccount(this), OnLinkAccountTaskFinished);
                }
                else
                {
                    #if LOCAL_DEBUG
                    Debug.Log("[ONLINE_ACCOUNT] Link in progress " + this);
                    #endif
                }
            }
            else if (canRequestPermissions)
            {
                #if LOCAL_DEBUG
                Debug.Log("[ONLINE_ACCOUNT] Request identity token " + this);
                #endif

                RequestIdentityToken();
            }
        }
        else
        {
            #if LOCAL_DEBUG
            Debug.Log("[ONLINE_ACCOUNT] Authenticate " + this);
            #endif

            Authenticate();
        }
    }

    // called by the UI
    public void ManualUnlink()
    {
        LastUserIntent = UserIntent.Unlink;
        IsLinked = false;
        m_lastResult = OnlineClient.Result.InProgress;
        m_lastAuthFailReason = string.Empty;
        Deauthenticate();
    }

    public void ShowAccountHome()
    {
        DoShowAccountHome();
    }

    public void ShowWebPage()
    {
        DoShowWebPage();
    }

    public void ShowAchievements()
    {
        DoShowAchievements();
    }

    public void ShowLeaderboards()
    {
        DoShowLeaderboards();
    }

    public void ShowQuests()
    {
        DoShowQuests();
    }

    public bool CanShowLeaderboard(string missionId)
    {
        return CanShowLeaderboards && ListUtils.Find(leaderboards, l => l.missionId == missionId) != null;
    }

    public void ShowLeaderboard(string missionId)
    {
        OnlineAccountLeaderboard leaderboard = ListUtils.Find(leaderboards, l => l.missionId == missionId);
        if (leaderboard != null)
        {
            DoShowLeaderboard(leaderboard);
        }
    }

    //
    // MonoBehaviour Implementation

    protected virtual void Awake()
    {
        #if LOCAL_DEBUG
        Debug.Log("[ONLINE_ACCOUNT] Awake " + this);
        #endif

        s_instances.Add(this);

        m_lastUserIntentKey = "user_intent_" + name;

        foreach (OnlineAchievementWithId achievementWithId in achievements)
        {
            OnlineAchievement achievementInstance = TransformUtils.Instantiate(achievementWithId.achievement, transform);
            achievementInstance.name = achievementWithId.achievement.name;
            achievementInstance.Id = achievementWithId.id;
            achievementInstance.Account = this;
            achievementInstance.Changed += OnAchievementChanged;
            achievementInstance.Unlocked += OnAchievementUnlocked;
            m_achievementInstances.Add(achievementInstance);
        }

        foreach (OnlineStatisticWithId statisticWithId in statistics)
        {
            OnlineStatistic statisticInstance = TransformUtils.Instantiate(statisticWithId.statistic, transform);
            statisticInstance.name = statisticWithId.statistic.name;
            statisticInstance.Id = statisticWithId.id;
            statisticInstance.Account = this;
            statisticInstance.Incremented += OnStatisticIncremented;
            m_statisticInstances.Add(statisticInstance);
        }

        m_lastResult = OnlineClient.Result.InProgress;
    }

    void Start()
    {
        if (!s_instances.Contains(this)) return;

        OnlineManager.Instance.LoggedIn += OnLoggedIn;
        OnlineManager.Instance.LoggedOut += OnLoggedOut;

        Mission.Finished += OnMissionFinished;
    }

    void OnLoggedIn()
    {
        UserIntent intent = LastUserIntent;

        if (intent == UserIntent.Link || (ShouldAutoAuthenticate && intent != UserIntent.Unlink))
        {
            Link(false, false);
        }
    }

    void OnLoggedOut()
    {
        IsLinked = false;
    }

    //
    // Other Events

    void OnLinkAccountTaskFinished(OnlineTask task)
    {
        m_lastResult = task.LastResult;
        if (task.LastResult == OnlineClient.Result.Success)
        {
            OnlineTask_LinkAccount linkAccountTask = (OnlineTask_LinkAccount)task;
            if (linkAccountTask.ResultPlayer != null)
            {
                #if LOCAL_DEBUG
                Debug.Log("[ONLINE_ACCOUNT] LinkAccountTask success for gamer " + linkAccountTask.ResultPlayer + ", binding profile");
                #endif

                IsLinked = true;

                // Note: this will destroy this instance as it belongs to PlayerProfile
                OnlineManager.Instance.UpdatePlayerAfterLinkingAccount(this, linkAccountTask.ResultPlayer);

                if (string.IsNullOrEmpty(OnlineManager.Instance.Player.name))
                {
                    OnlineManager.Instance.PlayerName = AccountName;
                }
            }
            else
            {
                #if LOCAL_DEBUG
                Debug.LogWarning("[ONLINE_ACCOUNT] LinkAccountTask didn't result in gamer object, not binding profile");
                #endif
            }
        }
    }

    void OnAchievementChanged(OnlineAchievement achievement, int value, int total)
    {
        DoSetAchievementProgress(achievement, value, total);
    }

    void OnAchievementUnlocked(OnlineAchievement achievement)
    {
        DoUnlockAchievement(achievement);

        achievement.Unload();
    }

    void OnMissionFinished(Mission mission)
    {
        OnlineAccountLeaderboard leaderboard = ListUtils.Find(leaderboards, l => l.missionId == mission.MissionId);
        if (leaderboard != null)
        {
            DoSubmitHighScore(leaderboard, mission.Score);
        }
        else
        {
            #if LOCAL_DEBUG
            Debug.LogWarning("[ONLINE_ACCOUNT] leaderboard not found with missionId " + mission.MissionId);
            #endif
        }
    }

    void UpdateLeaderboard(OnlineAccountLeaderboard leaderboard)
    {
        SaveGameLeaderboard localLeaderboard = SaveGameManager.GetLeaderboard(leaderboard.missionId);
        if (localLeaderboard.EntryCount > 0)
        {
            ILeaderboardEntry topEntry = localLeaderboard.GetEntry(0);
            DoSubmitHighScore(leaderboard, topEntry.Score);
        }
    }

    void OnStatisticIncremented(OnlineStatistic statistic, int amount)
    {
        DoIncrementStatistic(statistic, amount);
    }

    //
    // Internal: Authenticate
    //
    // Call DoAuthenticate() to perform account authentication, such as with the OS or with
    // a platform service. This method should not attempt to link the account via the Online
    // Service as Link() does that.
    //
    // Call HandleAuthenticateSucceeded() or HandleAuthenticateFailed() when results are available. Call
    // HandleAuthenticateSucceeded() only if authentication was successful. Call HandleAuthenticateFailed()
    // if authentication failed for any reason. This is so that Link() can proceed to link the account via the
    // Online Service, and can be called only when authentication has succeeded.
    //

    void Authenticate()
    {
        if (IsAuthenticated)
        {
            #if LOCAL_DEBUG
            Debug.LogWarning("[ONLINE_ACCOUNT] Authenticate - already authenticated " + this);
            #endif
        }
        else
        {
            #if LOCAL_DEBUG
            Debug.Log("[ONLINE_ACCOUNT] Authenticate " + this);
            #endif

            m_isProcessing = true;

            DoAuthenticate();
        }
    }

    void Deauthenticate()
    {
        if (IsAuthenticated)
        {
            #if LOCAL_DEBUG
            Debug.Log("[ONLINE_ACCOUNT] Deauthenticate " + this);
            #endif

            m_isProcessing = true;

            DoDeauthenticate();
        }
        else
        {
            #if LOCAL_DEBUG
            Debug.LogWarning("[ONLINE_ACCOUNT] Deauthenticate - not authenticated " + this);
            #endif
        }
    }

    protected void HandleAuthenticateSucceeded()
    {
        #if LOCAL_DEBUG
        Debug.Log("[ONLINE_ACCOUNT] HandleAuthenticateSucceeded " + this);
        #endif

        m_isProcessing = false;
        m_isAuthenticated = true;

        if (LastUserIntent != UserIntent.Unlink)
        {
            Link(true, m_canRequestPermissions);
        }

        m_achievementInstances.ForEach(a => a.Load() );
        m_statisticInstances.ForEach(s => s.Load() );

        // on first open, mission will have already finished, but we were not authenticated at the time, so our leaderboard flag is still clear
        Mission mission = Mission.Instance;
        if (mission && mission.IsStopped && mission.Score > 0)
        {
            OnlineAccountLeaderboard leaderboard = ListUtils.Find(leaderboards, l => l.missionId == mission.MissionId);
            if (leaderboard != null)
            {
                DoSubmitHighScore(leaderboard, mission.Score);
            }
        }
    }

    protected void HandleAuthenticateFailed( string reason )
    {
        #if LOCAL_DEBUG
        Debug.LogWarning("[ONLINE_ACCOUNT] HandleAuthenticateFailed: " + reason + " account: " + this);
        #endif

        m_isProcessing = false;
        m_isAuthenticated = false;
        m_lastAuthFailReason = reason;
    }

    protected void HandleDeauthenticate()
    {
        #if LOCAL_DEBUG
        Debug.LogWarning("[ONLINE_ACCOUNT] HandleDeauthenticateSucceeded " + this);
        #endif

        m_isProcessing = false;
        m_isAuthenticated = false;

        m_lastResult = OnlineClient.Result.InProgress;
        m_lastAuthFailReason = string.Empty;

        m_achievementInstances.ForEach(a => a.Unload());
        m_statisticInstances.ForEach(s => s.Unload());
    }

    //
    // Internal: Identity Token
    //

    void RequestIdentityToken()
    {
        #if LOCAL_DEBUG
        Debug.Log("[ONLINE_ACCOUNT] DoRequestIdentityToken " + this);
        #endif

        m_isProcessing = true;
        DoRequestIdentityToken();
    }

    protected void HandleRequestIdentityTokenSucceeded()
    {
        #if LOCAL_DEBUG
        Debug.Log("[ONLINE_ACCOUNT] RequestIdentityTokenTask succeeded " + this);
        #endif

        m_isProcessing = false;
        Link(true);
    }

    protected void HandleRequestIdentityTokenFailed( string reason )
    {
        #if LOCAL_DEBUG
        Debug.LogWarning("[ONLINE_ACCOUNT] HandleRequestIdentityTokenFailed: " + reason + " account: " + this);
        #endif

        m_isProcessing = false;
        m_lastAuthFailReason = reason;
    }

    //
    // Utilities

    public override string ToString()
    {
        return accountType;
    }

    [System.Diagnostics.Conditional("LOCAL_DEBUG")]
    protected void LocalLog(string format, params object[] args)
    {
        #if LOCAL_DEBUG
        Debug.Log("[ONLINE_ACCOUNT] " + string.Format(format, args));
        #endif
    }
}
