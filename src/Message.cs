using SelveFen;
using UnityEngine;

/// <summary>
/// One spoken line: who says it, its Speech-sheet key, its voice clip and emotion. OnEnd runs when
/// the line has been said.
/// </summary>
public class Message
{
    // Reading time for a line without a clip: seconds per character, and the least it takes.
    const float SecondsPerCharacter = 0.06f;
    const float MinimumTime = 1.5f;

    public InteractiveObjectCharacter owner;
    public string l_message;
    public AudioClip clip;
    public Emotion emotion = Emotion.Normal;
    public System.Action OnEnd;

    public Message(InteractiveObjectCharacter owner, string l_message, AudioClip clip, string l_tag)
    {
        this.owner = owner;
        this.l_message = l_message;
        this.clip = clip;
    }

    public float GetPlayTime()
    {
        if (clip != null)
        {
            return clip.length;
        }
        return Mathf.Max(MinimumTime, Language.Get(l_message, "Speech").Length * SecondsPerCharacter);
    }
}
