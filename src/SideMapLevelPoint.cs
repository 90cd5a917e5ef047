/*
 * Places one level marker on a side-map chapter row and, when the level has photos, draws a dotted
 * line from the marker to its photo box. SetLevelPoint must run before SetPhoto, because SetPhoto
 * reads the marker position and the photo Y step that SetLevelPoint sets. The marker X comes from
 * a fixed curve table chosen by chapter.
 */
using UnityEngine;

public class SideMapLevelPoint : MonoBehaviour {

    public UISprite _starMark;
    public UISprite _connectLine;
    public SideMapPhotoBox _photoBox;

    private float _photoYOffset;
    /// <summary>
    /// Chapter 0 uses the 20-entry X table and every other chapter uses the 15-entry one, so the
    /// level index must be below that table's length.
    /// </summary>
    private float[] _level20_x = { 36f, 25f, 17f, 15f, 14f, 14f, 15f, 20f, 29f, 41f, 53f, 63f, 72f, 76f, 79f, 79f, 78f, 75f, 67f, 62f };
    private float[] _level15_x = { 38f, 25f, 17f, 15f, 16f, 22f, 30f, 43f, 60f, 70f, 75f, 77f, 73f, 68f, 55f };

    void OnDestroy() {
        _starMark = null;
        _connectLine = null;
        _photoBox = null;
    }

    public void RemoveAll() {
        if (_photoBox != null) {
            _photoBox.RemoveAll();
        }
    }

	public void SetLevelPoint( int chapter, int level, float y) {
        _starMark.gameObject.transform.localPosition = new Vector3(chapter == 0? _level20_x[level] : _level15_x[level], y, 0f);
        _connectLine.transform.localPosition = new Vector3(10f, 2f, 0f);

        _photoYOffset = chapter == 0 ? 17 : 22;
        _starMark.ParentHasChanged();
        _connectLine.ParentHasChanged();
	}

    /// <summary>
    /// Sides alternate by index: odd indexes use x -37 with isRight true, even indexes use x 139,
    /// and each pair steps Y by the offset. For example, in chapter 0, index 5 gives x -37 and y
    /// -88 + 17 * 2 = -54.
    /// </summary>
    public void SetPhoto(int level, int index, bool isMyPos = false) {
        if (_photoBox == null) return;
        bool isRight = index % 2 == 1;

        float x = isRight ? -37 : 139;
        float y = -88f + (_photoYOffset * (int)( index / 2 ) ); ;

        _photoBox.gameObject.transform.localPosition = new Vector3(x, y, 0f);
        _photoBox.SetPhoto(level, isMyPos, isRight, index);

        if (_photoBox._lstPhoto.Count > 0) {
            // set distance & angle between starMark & photoBox
            Vector3 starMarkLocalPos = _starMark.gameObject.transform.localPosition;
            float angle = (float)getAngle(starMarkLocalPos.x, starMarkLocalPos.y, x, y);
            // Line length is measured to a point 40 units in from the photo box's x, and the
            // line's x offset is mirrored for right-side photos.
            int distance = (int)getDistance(starMarkLocalPos.x, starMarkLocalPos.y, isRight ? x + 40f : x - 40f, y);
            _connectLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));

            Vector3 lineLocalPos = _connectLine.transform.localPosition;
            lineLocalPos.x = isRight ? -lineLocalPos.x : lineLocalPos.x;
            _connectLine.transform.localPosition = lineLocalPos;

            _connectLine.SetDimensions(distance, 4);
            _connectLine.spriteName = isMyPos ? "stagesign_me_dotline" : "stagesign_friend_dotline";

            _connectLine.gameObject.SetActive(true);
            _starMark.spriteName = isMyPos ? "stagesign_me_dot" : "stagesign_friend_dot";
            _starMark.gameObject.SetActive(true);
            _photoBox.gameObject.SetActive(true);
        }
        else {
            _connectLine.gameObject.SetActive(false);
            _starMark.gameObject.SetActive(false);
            _photoBox.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Atan2 takes the X difference first, and 90 minus that angle gives the angle from the +X axis
    /// in degrees. For example, dx 0 and dy 10 give atan2 = 0, so the result is 90.
    /// </summary>
    double getAngle(float x1, float y1, float x2, float y2) {
        float oppsiteUp = x2 - x1;
        float oppsiteRight = y2 - y1;

        double rad = Mathf.Atan2(oppsiteUp, oppsiteRight); // 라디안
        double deg = 90 - (rad * 180 / Mathf.PI); // 라디안을 각도로 변경

        return deg;
    }

    double getDistance(float x1, float y1, float x2, float y2) {
        double distance = Mathf.Sqrt(Mathf.Pow(x1 - x2, 2) + Mathf.Pow(y1 - y2, 2));
        return distance;
    }
}
