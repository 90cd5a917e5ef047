/*
 * Stages a found-thief effect: Play resets an anchor, picks the thief's fly-out index from its
 * category, and pulls the thief and each of its holds' fly-out objects under that anchor at the
 * anchor's depth. The _play coroutine then runs the "FoundThief" clip and a sound cue. If there is
 * a goal position it also glides this object toward it for half a second. Finally it hides the
 * animation and calls next.
 */
using UnityEngine;
using System.Collections;

public class FoundThief : MonoBehaviour
{
    public Animation _anim;
    public Transform _anchor;
    public void Play(Thief thief, System.Action next)
    {
        // A null thief skips the sequence and calls next straight away.
        if (thief == null)
        {
            if (next != null)
                next();
            return;
        }

        _anim.gameObject.SetActive(true);
        _anim.Stop();
        _anchor.transform.localScale = Vector3.one;
        _anchor.transform.localPosition = Vector3.zero;
        _anchor.transform.localEulerAngles = Vector3.zero;

        // ThiefA is the fallback when the category matches no case.
        Fly.Indexer flyIndex = Fly.Indexer.ThiefA;
        switch (thief._category)
        {
            case ThiefCategory.ThiefA: flyIndex = Fly.Indexer.ThiefA; break;
            case ThiefCategory.ThiefB: flyIndex = Fly.Indexer.ThiefB; break;
            case ThiefCategory.ThiefC: flyIndex = Fly.Indexer.ThiefC; break;
            case ThiefCategory.ThiefD: flyIndex = Fly.Indexer.ThiefD; break;
            case ThiefCategory.ThiefE: flyIndex = Fly.Indexer.ThiefE; break;
            case ThiefCategory.ThiefF: flyIndex = Fly.Indexer.ThiefF; break;
        }

        thief.transform.parent = _anchor;
        Vector3 pos = thief.transform.position;
        // Keeps world x and y but moves the object onto the anchor's z, so reparenting does not
        // shift it on screen.
        pos.z = _anchor.transform.position.z;
        thief.transform.position = pos;
        foreach (BaseHold b in thief._list)
        {
            GameObject flyOut = b.GetObject(flyIndex);
            flyOut.transform.parent = _anchor;
            pos = flyOut.transform.position;
            pos.z = _anchor.transform.position.z;
            flyOut.transform.position = pos;
        }

        StartCoroutine("_play", next);
    }

    IEnumerator _play(System.Action next)
    {
        _anim.Play("FoundThief");

        // A zero vector is treated as no goal position, which skips the glide below.
        Vector3 dest = GameUIControl.instance.background.GetGoalPosition(MissionType.ThiefClear, 0);

        yield return new WaitForSeconds(0.25f);
        Speaker.instance.Play(SoundTags.IG_FX_SNOOPY);
        yield return new WaitForSeconds(0.5f);
    
        if (dest != Vector3.zero)
        {
            Vector3 start = transform.position;
            Vector3 delta = dest - start;
            delta.z = 0;
            float animTime = 0.5f;
            float elapsedTime = 0;

            while (true)
            {
                yield return null;

                elapsedTime += Time.deltaTime;
                if (elapsedTime < animTime)
                {
                    // Linear interpolation, e.g. at 0.25s of 0.5s the object sits halfway; z stays
                    // at its start value since delta.z is zeroed.
                    transform.position = start + (delta * elapsedTime / animTime);
                }
                else
                {
                    transform.position = start + delta;
                    break;
                }
            }
        }

        _anim.gameObject.SetActive(false);
        if (next != null)
            next();
    }
}
