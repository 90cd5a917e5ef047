/*
 * Drags the object sideways with the mouse while the right button is held, keeping the point that
 * was grabbed under the cursor.
 */
using UnityEngine;
using System.Collections;

public class MoveObject : MonoBehaviour {
	#region variables
	private Camera _camera = null;
	#endregion
	
	#region implements
	void Start() {
		_camera = NGUITools.FindInParents<Camera>(gameObject);
	}
	
	public void OnObjClicked() {
		StartCoroutine(OnMouseDown());
	}
	
	private IEnumerator OnMouseDown() {
        Vector3 scrSpace = _camera.WorldToScreenPoint(transform.position);
        // The offset between the object and the cursor, at the object's screen depth, stops the
        // object from jumping to the cursor.
        Vector3 offset = transform.position - _camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, scrSpace.z));
     
        while(Input.GetMouseButton(1)) {
            Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, scrSpace.z);
            Vector3 curPosition = _camera.ScreenToWorldPoint(curScreenSpace) + offset;
			// Only the x coordinate follows the mouse; y and z stay fixed.
			transform.position = new Vector3(curPosition.x, transform.position.y, transform.position.z);
            yield return null;
        }

        yield return null;
    }
	#endregion
}
