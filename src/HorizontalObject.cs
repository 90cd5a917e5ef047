/*
 * Base class for objects placed on a horizontal lobby stage and edited in place. Init parents the
 * object under an anchor and applies position, scale and rotation from LobbyData; GetData builds
 * matching data through the overridable MakeNewData, so subclasses only add their own fields.
 * Scale and rotation are applied to two separate serialized child transforms, and each of these is
 * optional. In the level tool, OnButtonPressed starts either a right-button drag or a left-button
 * hold that routes key presses to the virtual OnButton handlers, and the stage is saved through
 * HorizontalStageController when either ends.
 */
using UnityEngine;
using System.Collections;

public class HorizontalObject : MonoBehaviour
{
        /// <summary>
        /// Depth range enforced by HorizontalDeco's Up/Down arrow handlers.
        /// </summary>
        public const int MIN_LAYER = 4;
        public const int MAX_LAYER = 19;

        /// <summary>
        /// Works on the _scale child, not on this transform, whose own local scale Init keeps at
        /// one.
        /// </summary>
        public Vector3 scale
        { 
                get { return _scale.localScale; }
                set { _scale.localScale = value; }
        }
        /// <summary>
        /// Euler angles of the _rotate child; the subclasses shown set and read only z.
        /// </summary>
        public virtual Vector3 rotate
        {
                get { return _rotate.localEulerAngles; }
                set { _rotate.localEulerAngles = value; }
        }

        /// <summary>
        /// Set in Start and used by the drag coroutine to convert between screen and world space.
        /// </summary>
        private Camera _camera;
        [SerializeField]
        private Transform _scale;
        [SerializeField]
        public Transform _rotate;

        public virtual void OnDestroy()
        {
                _camera = null;
                _scale = null;
                _rotate = null;
        }

        public void Start()
        {
                // The nearest Camera among this object's parents.
                _camera = NGUITools.FindInParents<Camera>(gameObject);
        }

        public virtual void Init(LobbyData data, UnityEngine.Transform anchor, HorizontalStage control = null)
        {
                // The root transform takes the position, and its scale is reset to one so that
                // sizing goes through the _scale child.
                transform.parent = anchor;
                transform.localPosition = data.pos;
                transform.localScale = Vector3.one;

                // Without these children the saved values are ignored here and left out of
                // GetData.
                if (_scale != null)
                {
                        scale = data.scale;
                }
                if (_rotate != null)
                {
                        rotate = data.rotate;
                }
        }

        public virtual LobbyData MakeNewData()
        {
                return new LobbyData();
        }

        public virtual LobbyData GetData()
        {
                // MakeNewData is virtual, so the object created here already has the subclass's
                // data type, which the subclasses' casts in their GetData overrides rely on.
                LobbyData j = MakeNewData();
                j.pos = transform.localPosition;

                if (_scale != null)
                {
                        j.scale = scale;
                }
                if (_rotate != null)
                {
                        j.rotate = rotate;
                }

                return j;
        }

        /// <summary>
        /// 좌우상하 키를 누르는 동안 값을 변경한다.        
        /// </summary>
        public void OnButtonPressed()
        {
                // Acts only while the level tool exists; right button (1) starts a move, left
                // button (0) starts the key loop.
                if (null != NewStageLevelTool.instance)
                {
                        // GetMouseButtonDown is true only in the frame the button went down, so a
                        // call made in any later frame does nothing.
                        if (Input.GetMouseButtonDown(1))
                                OnMouseMove();
                        else if (Input.GetMouseButtonDown(0))
                                StartCoroutine(_onButtonPressed());
                }
        }

        public virtual void OnButtonUpArrow()
        {

        }

        public virtual void OnButtonDownArrow()
        {

        }

        public virtual void OnButtonLeftArrow()
        {

        }

        public virtual void OnButtonRightArrow()
        {

        }

        public virtual void OnButtonW()
        {
        }

        public virtual void OnButtonS()
        {
        }

        public virtual void OnButtonA()
        {
        }

        public virtual void OnButtonD()
        {
        }

        public virtual void OnButtonC()
        {
        }

        public virtual void OnButtonComma()
        {
        }

        public virtual void OnButtonPerid()
        {
        }

        public virtual void OnButtonBackSpace()
        {
        }

        public virtual void OnButtonDelete()
        {
                Logger.Log("OnButtonDelete");
                // Without a lobby control nothing is released.
                if (NewLobbyControl.instance)
                        NewLobbyControl.instance.flyweights.Release(this.gameObject);
        }

        private IEnumerator _onButtonPressed()
        {
                // Runs while the left button is held, yielding first so key checks happen in the
                // frames after the click.
                while (Input.GetMouseButton(0))
                {
                        yield return null;

                        // At most one key is handled per frame, taken in this order of precedence.
                        if (Input.GetKeyDown(KeyCode.UpArrow))
                        {
                                OnButtonUpArrow();
                        }
                        else if (Input.GetKeyDown(KeyCode.DownArrow))
                        {
                                OnButtonDownArrow();
                        }
                        else if (Input.GetKeyDown(KeyCode.RightArrow))
                        {
                                OnButtonRightArrow();
                        }
                        else if (Input.GetKeyDown(KeyCode.LeftArrow))
                        {
                                OnButtonLeftArrow();
                        }
                        else if (Input.GetKeyDown(KeyCode.W))
                        {
                                OnButtonW();
                        }
                        else if (Input.GetKeyDown(KeyCode.S))
                        {
                                OnButtonS();
                        }
                        else if (Input.GetKeyDown(KeyCode.A))
                        {
                                OnButtonA();
                        }
                        else if (Input.GetKeyDown(KeyCode.D))
                        {
                                OnButtonD();
                        }
                        else if (Input.GetKeyDown(KeyCode.C))
                        {
                                OnButtonC();
                        }
                        else if (Input.GetKeyDown(KeyCode.Comma))
                        {
                                OnButtonComma();
                        }
                        else if (Input.GetKeyDown(KeyCode.Period))
                        {
                                OnButtonPerid();
                        }
                        else if (Input.GetKeyDown(KeyCode.Backspace))
                        {
                                OnButtonBackSpace();
                        }
                        else if (Input.GetKeyDown(KeyCode.Delete))
                        {
                                OnButtonDelete();
                                // Stops the loop once the object has been released; the save below
                                // still runs.
                                break;
                        }
                }

                // The stage is saved once, when the button is released or Delete is pressed, not
                // after every key.
                if (null != HorizontalStageController.instance)
                        HorizontalStageController.instance.SaveStage();
        }

        /// <summary>
        /// 마우스 우 클릭 값을 누르는 동안만 이동한다.
        /// </summary>
        public virtual void OnMouseMove()
        {
                StartCoroutine(_OnMouseMove());
        }

        private IEnumerator _OnMouseMove()
        {
                // Keeps the object's screen depth and its offset from the cursor, so the object
                // moves with the cursor without jumping to it.
                Vector3 scrSpace = _camera.WorldToScreenPoint(transform.position);
                Vector3 offset = transform.position - _camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, scrSpace.z));

                while (Input.GetMouseButton(1))
                {
                        Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, scrSpace.z);
                        Vector3 curPosition = _camera.ScreenToWorldPoint(curScreenSpace) + offset;
                        // Follows the cursor each frame while the right button is held.
                        transform.position = curPosition;
                        yield return null;
                }

                // Saved once, when the drag ends.
                if (null != HorizontalStageController.instance)
                        HorizontalStageController.instance.SaveStage();
                yield return null;
        }

        public virtual void OnButtonDoubleClicked()
        {
                // Releases the object and saves straight away, with no key loop involved.
                if (NewLobbyControl.instance)
                        NewLobbyControl.instance.flyweights.Release(this.gameObject);
                if (null != HorizontalStageController.instance)
                        HorizontalStageController.instance.SaveStage();
        }
}
