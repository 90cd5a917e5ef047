/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class ItemShop : MonoBehaviour {		
	void Start () {
	}
	
   	private void Update()
    {
    }
}
