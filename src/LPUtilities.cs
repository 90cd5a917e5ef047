/*
 * Static helpers that load a prefab from Resources, clone it and return the object or one of its
 * components, logging and returning null at the first failing step. The popup variant also mounts
 * the clone under an anchor, hidden. Two more helpers set only the local Z coordinate.
 */
using UnityEngine;

public class LPUtilities {
	public static GameObject Instantiate (string path) {
		Object resource = Resources.Load (path);
		if (resource == null) {
			Logger.Log ("File is not found. : " + path);
			return null;
		}
		// The as cast yields null when the loaded asset is not a GameObject, and the next check
		// reports that.
		GameObject go = Object.Instantiate (resource) as GameObject;
		if (go == null) {
			Logger.Log ("Instantiating a prefab is failed. : " + resource.name);
			resource = null;
			return null;
		}
		// Unity names a clone after its source plus a "(Clone)" suffix, so copying the asset name
		// drops the suffix.
		go.name = resource.name;
		resource = null;
		return go;
	}

	public static T Instantiate<T> (string path) where T : Component {
		Object resource = Resources.Load (path);
		if (resource == null) {
			Logger.Log ("File is not found. : " + path);
			return null;
		}
		GameObject go = Object.Instantiate (resource) as GameObject;
		if (go == null) {
			Logger.Log ("Instantiating a prefab is failed. : " + resource.name);
			resource = null;
			return null;
		}
		go.name = resource.name;
		resource = null;
		T comp = go.GetComponent<T> ();
		if (comp == null) {
			Logger.Log ("Finding " + typeof(T) + " Component is failed.");
			return null;
		}
		return comp;
	}

	public static T InstPopup<T> (Transform anchor, string path) where T : Component {
		Object resource = Resources.Load (path);
		if (resource == null) {
			Logger.Log ("File is not found. : " + path);
			return null;
		}
		GameObject go = Object.Instantiate (resource) as GameObject;
		if (go == null) {
			Logger.Log ("Instantiating a prefab is failed. : " + resource.name);
			resource = null;
			return null;
		}
		go.name = resource.name;
		resource = null;
		T comp = go.GetComponent<T> ();
		if (comp == null) {
			Logger.Log ("Finding " + typeof(T) + " Component is failed.");
			return null;
		}
		// 位置はアンカーの場所で固定とする
		go.transform.parent = anchor;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

		// The popup is returned inactive, so the caller decides when to show it.
		go.SetActive (false);

		return comp;
	}

	public static void SetLocalZPosition(GameObject gameObject ,float z){
		// Vector3 is a struct, so the copy is edited and then written back whole.
		Vector3 p = gameObject.transform.localPosition;
		p.z = z;
		gameObject.transform.localPosition = p;
	}
	public static void SetLocalZPosition(Transform trans,float z){
		Vector3 p = trans.localPosition;
		p.z = z;
		trans.localPosition = p;
	}
}
