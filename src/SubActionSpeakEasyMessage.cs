/*
 * Queues a spoken chat-bubble message for owner in ChatBubbleSystem and ends when the message's
 * OnEnd fires.
 */
using UnityEngine;
using System;
using SelveFen;

[Serializable]
[SubActionGroup(SubActionGroup.Dialogue)]
public class SubActionSpeakEasyMessage : SubAction
{
    public override string GetName()
    {
        return "Say '" + l_message + "'";
    }

    public AudioClip clip;
    public InteractiveObjectCharacter owner;
    public string l_message = string.Empty;
    public string l_tag = string.Empty;
    public Sprite textSprite;
    public Color textColor = Color.white;
    public AudioSource audioSource;
    public float textPitch = 1.0f;

    protected override void OnStart()
    {
        var iclip = clip;
        // Without an assigned clip, one is loaded from Resources by the message text when the
        // voice-acting setting is 0; for example, l_message "Hello" loads "Speech/EN/Hello". Any
        // other setting loads the fixed path "NULL".
        if (iclip == null)
        {
            var voiceActing = MonoBehaviourSingleton<GUIManager>.Instance.windowOptions.
                GetComponent<GUIWindowOptions>().settingDB.GetSettingVoiceActing();

            if (voiceActing == 0)
            {
                var loadPath = "Speech/EN/" + l_message; 
                Debug.Log("Try load: " + loadPath);
                iclip = Resources.Load<AudioClip>(loadPath);
            }
            else
            {
                var loadPath = "NULL";
                Debug.Log("Try load: " + loadPath);
                iclip = Resources.Load<AudioClip>(loadPath);
            }

            
        }
        // Resources.Load gives null for a missing clip, so the message may carry no clip.
        var message = new Message(owner, l_message, iclip, string.Empty);

        message.OnEnd += ()=>
        {
            isEnded = true;
        };
        MonoBehaviourSingleton<ChatBubbleSystem>.Instance.AddMessage(message);
        
    }

    protected override void OnUpdate()
    {

    }
}
