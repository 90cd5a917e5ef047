/*
 * Restarts a tag's sound: it stops the effect source if that clip is playing, then queues the tag.
 */
using UnityEngine;

public class SpeakerExt : MonoBehaviour
{
    public void Play(SoundTags tag)
    {
        if(Speaker.instance.isPlaying(tag))
            Speaker.instance.StopEffect();

        Speaker.instance.Play(tag);
    }
}
