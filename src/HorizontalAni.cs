/*
 * Plays one looping clip from the serialized Animation component as a stage decoration, and lets
 * the editor switch clips and tune playback speed. Init collects the clip names into _listName the
 * first time, picks the clip whose name matches the saved aniState, applies the saved speed and
 * pivot, then plays it in loop mode. GetData writes the current clip name, speed and pivot back,
 * so a later Init restores the same state. W and S nudge speed within MIN_SPEED..MAX_SPEED, A and
 * D cycle clips and reset speed to _defaultSpeed, and each of these handlers returns early when
 * _index is not below the number of names.
 */
using UnityEngine;
using System.Collections.Generic;

public class HorizontalAni : HorizontalDeco
{
        /// <summary>
        /// Upper bound for OnButtonW; since speed moves in MIN_SPEED steps, going from 1.0 to 10.0
        /// takes 90 presses.
        /// </summary>
        public const float MAX_SPEED = 10.0f;
        /// <summary>
        /// Serves both as the W/S step size and as the floor OnButtonS clamps to, so the keys never
        /// bring speed to zero or below.
        /// </summary>
        public const float MIN_SPEED = 0.1f;

        [SerializeField]
        private Animation _ani;

        /// <summary>
        /// Position in _listName of the clip that is playing; GetData and every key handler index
        /// the name list with it.
        /// </summary>
        private int _index = 0;
        /// <summary>
        /// Speed given to a clip when A/D switches to it or Backspace resets it.
        /// </summary>
        private float _defaultSpeed = 1.0f;

        /// <summary>
        /// Clip names in the order the Animation component enumerates its states; filled once and
        /// reused on later Init calls.
        /// </summary>
        private List<string> _listName = new List<string>();

        public override void OnDestroy()
        {
                base.OnDestroy();

                _ani = null;
                _listName.Clear();
        }

        public override void Init(LobbyData data, UnityEngine.Transform anchor, HorizontalStage control = null)
        {
                // The base is called with null rather than the control argument.
                base.Init(data, anchor, null);

                // Stopping first keeps a clip from an earlier Init from running while the new one
                // is chosen.
                ani.Stop();
                // Filling only when empty keeps a repeated Init from adding each name twice.
                if (0 == _listName.Count)
                {
                        foreach (AnimationState anim in ani)
                                _listName.Add(anim.name);
                }
                 
                // With no clips nothing is applied or played, and the key handlers stay inert
                // because _index 0 is not below a count of 0.
                if (0 == _listName.Count)
                {
                        Logger.LogError("Can't find any animation in HorizontalAni.");
                        return;
                }

                AniData j = (AniData)data;
                // Resetting to 0 makes the first clip the fallback; with names ["idle", "walk"]
                // and aniState "run", no match is found and "idle" plays.
                _index = 0;

                int i = 0;
                Logger.Log(j.aniState);
                foreach (string animName in _listName)
                {
                        Logger.Log(animName);
                        if (j.aniState == animName)
                        {
                                _index = i;
                                break;
                        }
                        ++i;
                }

                // Speed belongs to each AnimationState, so only the chosen clip gets the saved
                // value.
                ani[_listName[_index]].speed = j.speed;
                sprite.pivot = j.pivot;
                // Re-centers the sprite under this object after the pivot is applied.
                sprite.transform.localPosition = Vector3.zero;

                // Set before Play so the chosen clip repeats instead of stopping at its end.
                ani.wrapMode = WrapMode.Loop;
                ani.Play(_listName[_index]);
        }

        public override LobbyData MakeNewData()
        {
                return new AniData();
        }

        public override LobbyData GetData()
        {
                AniData j = (AniData)base.GetData();

                // The clip is saved by name, so Init finds it by matching names rather than by a
                // stored position.
                j.aniState = _listName[_index];
                j.speed = ani[_listName[_index]].speed;
                j.pivot = sprite.pivot;

                return j;
        }

        public override void OnButtonW()
        {
                if (_index >= _listName.Count)
                        return;

                // Reads the current clip's speed, adds one step and clamps; for example 9.95 + 0.1
                // = 10.05 becomes 10.0.
                float speed = ani[_listName[_index]].speed;
                speed += MIN_SPEED;
                if (speed > MAX_SPEED)
                        speed = MAX_SPEED;

                ani[_listName[_index]].speed = speed;
        }

        public override void OnButtonS()
        {
                if (_index >= _listName.Count)
                        return;

                // For example 0.15 - 0.1 = 0.05 is raised back to 0.1.
                float speed = ani[_listName[_index]].speed;
                speed -= MIN_SPEED;
                if (speed < MIN_SPEED)
                        speed = MIN_SPEED;

                ani[_listName[_index]].speed = speed;
        }

        public override void OnButtonA()
        {
                if (_index >= _listName.Count)
                        return;

                // Steps forward with wrap-around; with three clips, index 2 goes to 0.
                ++_index;
                if (_index >= _listName.Count)
                        _index = 0;

                ani[_listName[_index]].speed = _defaultSpeed;
                ani.Play(_listName[_index]);
        }

        public override void OnButtonD()
        {
                if (_index >= _listName.Count)
                        return;

                // Steps backward with wrap-around; index 0 goes to the last clip, Count - 1.
                --_index;
                if (_index < 0)
                {
                        _index = _listName.Count - 1;
                }

                ani[_listName[_index]].speed = _defaultSpeed;
                ani.Play(_listName[_index]);
        }

        public override void OnButtonBackSpace()
        {
                // The base resets scale and rotation; this also puts the current clip back to the
                // default speed.
                base.OnButtonBackSpace();
                if (_index >= _listName.Count)
                        return;
                ani[_listName[_index]].speed = _defaultSpeed;
        }

        /// <summary>
        /// Read-only access to the serialized Animation component that Init and the key handlers
        /// drive.
        /// </summary>
        public Animation ani { get { return _ani; } }
}
