/*
 * Runs a task while the component's GameObject is active in the hierarchy. If it isn't, the object
 * is detached to the root and activated for the task, and afterwards its parent and active state
 * are restored.
 */
using UnityEngine;

public static class ScriptExtensions
{
    public static void DoActiveTask(this MonoBehaviour script, System.Action task)
    {
        Transform parent = script.transform.parent;
        bool active = script.gameObject.activeSelf; 

        if(false == script.gameObject.activeInHierarchy)
        {
            script.transform.parent = null;
            if(false == script.gameObject.activeSelf)
                script.gameObject.SetActive(true);

            task();

            script.transform.parent = parent;
            if(false == active)
                script.gameObject.SetActive(false);
        }
        else
        {
            task();
        }
    }
    
    
}
