using System.Collections;
using System.Collections.Generic;
using LivelyChatBubbles;
using UnityEngine;

/// <summary>
/// Plays one message at a time: it starts the clip, sets the speaker's emotion and passes the text
/// to the speaker's ChatMouthpiece. The mouthpiece callback then frees the slot for the next
/// message.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class ChatBubbleSystem : MonoBehaviourSingleton<ChatBubbleSystem>
{



    #region ChatBubbleSystem Variables

    public string pathNew;


    //The current message
    private Message currentMessage;

    //Audio source to play sound
    private AudioSource audioSource;

    //Queue of messages
    private Queue<Message> messageQueue = new Queue<Message>();
    //The delay between messages 
    private float delayTimer = 0; float currentDelay = 0;

    #endregion



    #region ChatBubbleSystem Functions



    //Get audio source
    public void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        // spatialBlend 0 makes the fallback source 2D, so its volume does not depend on the
        // listener's position.
        audioSource.spatialBlend = 0;
    }

    //Add a message to reset and play a message
    public void AddMessage(Message message)
    {
        AddMessage(message, 0);
    }

    //Add a message with a delay
    public void AddMessage(Message message, float delay)
    {
        // Each call drops anything queued or current, so the queue holds at most one message. A
        // clip that is already playing is not stopped here.
        messageQueue.Clear();
        currentMessage = null;
        delayTimer = 0;
        currentDelay = delay;
        messageQueue.Enqueue(message);
        
        
        
    }

    //Gets the sprite of the owner of the message to project in the textbox
    public Sprite GetSprite ()
    {
        return currentMessage != null && currentMessage.owner != null ? currentMessage.owner.textSprite : null;
    }

    //Gets the clip of the current message
    public AudioClip GetSound ()
    {
        return currentMessage != null ? currentMessage.clip : null;
    }

    //Gets the color of the owner of the message for the textbox
    public Color GetColor ()
    {
        return currentMessage != null && currentMessage.owner != null ? currentMessage.owner.textColor : Color.white;
    }

    public Message GetCurrentMessage () {
        return currentMessage;
    }
        
    #endregion
    
    public void Update() {
        if (currentMessage == null) 
        {
            if (messageQueue.Count > 0) 
            {
                //If there is space between the last message and the new one, wait that delay
                if (delayTimer >= currentDelay) {
                    currentMessage = messageQueue.Dequeue();

                    //If we have a sound clip
                    if (currentMessage.clip != null) 
                    {
                        // The speaker's own AudioSource is preferred. Otherwise the clip plays on
                        // this object's source at pitch 1.
                        AudioSource characterSource = currentMessage.owner != null && currentMessage.owner.transform != null ? currentMessage.owner.transform.GetComponent<AudioSource>() : null;
                        if (characterSource == null) {
                            audioSource.pitch = 1;
                            audioSource.clip = currentMessage.clip;
                            audioSource.Play();
                        }
                        else {
                            characterSource.clip = currentMessage.clip;
                            characterSource.Play();
                        }
                    }

                    //If the owner has transform
                    if (currentMessage.owner != null && currentMessage.owner.transform != null) 
                    {
                        EmotionManager emotionManager = currentMessage.owner.transform.GetComponentInChildren<EmotionManager>();

                        if (emotionManager != null) 
                        {
                            emotionManager.SetEmotion(currentMessage.emotion);
                            emotionManager.TriggerAnimation(currentMessage.GetPlayTime ());
                        }
                        // Any owner with a transform needs a ChatMouthpiece somewhere in its
                        // children.
                        ChatMouthpiece chatMouthpiece = currentMessage.owner.transform.GetComponentInChildren<ChatMouthpiece>();
                        // The last argument is the clip length, or -1 when there is no clip. Apart
                        // from AddMessage, only this callback returns currentMessage to null, so
                        // the next message waits for it. The callback ends its own message; a
                        // newer message that has started since is left playing.
                        Message message = currentMessage;
                        chatMouthpiece.Speak (Language.Get (currentMessage.l_message, "Speech"), () => 
                        {
                            // The source is looked up again when speech ends, so the one stopped
                            // is whatever the owner carries at that moment.
                            AudioSource characterSource = message.owner != null && message.owner.transform != null ? message.owner.transform.GetComponent<AudioSource>() : null;

                            //Fire the OnEnd method
                            if (message.OnEnd != null) 
                            {
                                message.OnEnd();
                            }

                            //Stop sound clip
                            if (characterSource != null)
                            {
                                characterSource.Stop();
                            }
                            else if (currentMessage == message)
                            {
                                audioSource.Stop();
                            }

                            //Go to next message

                            if (currentMessage == message)
                                currentMessage = null;
                        }, currentMessage.clip != null ? currentMessage.clip.length : -1);
                    }
                    //If there is no transform, then there is a problem!
                    else if (currentMessage.owner != null) 
                        Debug.LogError("No transform found for " + currentMessage.owner.l_name);
                    else
                        Debug.LogError("NULL owner of message!");
                    
                }
                else
                {
                    delayTimer += Time.deltaTime;
                }
            }
        }
    }
}
