using UnityEngine;

/// <summary>
/// Use this on any gameObject to create a speechbag. 
/// 
/// A speechbag defines an array of lines of speech, timebased delays, and repeat settings.
/// 
/// Turn on 'repeat', and set min/max delays to a reasonable value to have the speechbag speak at
/// random intervals in the given delay range. It only repeats if minDelayTime is less than maxDelayTime.
/// 
/// Turn off repeat to only speak once.
/// </summary>
public class SpeechBag : MonoBehaviour
{
    #region EDITOR VARIABLES
    /// <summary>
    /// Every speech comes from the list
    /// </summary>
    public string[] speechLines = new string[] { "Edit me" };

    /// <summary>
    /// Minimum time delay before speech. A delay of 0 or less speaks at once.
    /// </summary>
    public float minDelayTime = 0f;

    /// <summary>
    /// Max time delay before speech. Must be at least as big as minDelayTime.
    /// </summary>
    public float maxDelayTime = 0f;

    /// <summary>
    /// How much chance this speechbag has to speak each SpeakDelay
    /// </summary>
    public float chanceToSpeak = 1.0f;

    /// <summary>
    /// Will it repeat periodically? Repeats only when minDelayTime is less than maxDelayTime.
    /// </summary>
    public bool repeat = false;
    #endregion

    #region PRIVATE VARIABLES
    int m_toPlayerUID = 0;        // if we're saying something to someone, use this uid
    bool m_isInvokeActive;
    float m_delayTime;
    #endregion

    #region PUBLIC PROPERTIES
    public bool IsSpeaking { get { return m_isInvokeActive; } }
    #endregion

    #region PUBLIC METHODS

    /// <summary>
    /// Causes text from this speechbag to be spoken.
    /// This takes into account time delays and whether to repeat or not,
    /// but ensures that only one timer is in effect.
    /// If you wish to make this speak to a player
    /// pass toPlayerUID (UID must be non-zero)
    /// </summary>
    public void Speak( int toPlayerUID = 0 )
    {
        m_toPlayerUID = toPlayerUID;
        CancelSpeak();
        m_delayTime = Random.Range( minDelayTime, maxDelayTime );
        if( m_delayTime <= 0 )
        {
            SendSpeech();
        }
        else
        {
            m_isInvokeActive = true;
            Invoke( "SendSpeech", m_delayTime );
        }
    }

    /// <summary>
    /// Cancels all pending speech from this object 
    /// if it is speaking (i.e. pending)
    /// </summary>
    public void CancelSpeak()
    {
        CancelInvoke();
        m_isInvokeActive = false;
        m_delayTime = 0;
    }

    /// <summary>
    /// Returns a line of text in the speechbag, but does not send it anywhere.
    /// Returns string.Empty if you didn't roll the dice right.
    /// </summary>
    public string ServerGetSpeechLine()
    {
        if( speechLines.Length > 0 )
        {
            if( Random.Range(0f, 1f) <= chanceToSpeak )
            {
                return speechLines[Random.Range(0, speechLines.Length )];
            }
        }
        return string.Empty;
    }
    #endregion

    #region PRIVATE METHODS
    void SendSpeech()
    {
        if( speechLines.Length > 0 )
        {
            if( Random.Range(0f, 1f) <= chanceToSpeak )
            {
                if(NetClient.Instance.IsConnected)
                {
                    NetClient.Instance.ClientBlackboard.SendSpeech( m_toPlayerUID, speechLines[Random.Range( 0, speechLines.Length )] );
                    #if LOCAL_DEBUG
                    Debug.Log("SENDING LOCAL SPEECH to " + m_toPlayerUID + ":" + speechLines[Random.Range( 0, speechLines.Length )] ); 
                    #endif
                }
            }
        }
        else
        {
            #if LOCAL_DEBUG
            Debug.Log("SPEECHBAG - NO SPEECH LINES DEFINED?");
            #endif
        }
        m_isInvokeActive = false;
        if( repeat && minDelayTime < maxDelayTime ) 
        {
            Speak( m_toPlayerUID);
        }
        else
        {
            #if LOCAL_DEBUG
            Debug.Log("SPEECHBAG - ZERO DELAY OR NOT REPEATING");
            #endif
        }
    }
    #endregion
}
