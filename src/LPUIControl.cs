/*
 * NGUI helpers: a center-on-child that uses the UIDraggablePanel2 on its own object as the scroll
 * view, plus list items with Prev/Next links cleared in Awake and an index.
 */
using UnityEngine;

public class LPCenterOnChild : UICenterOnChild {

    public virtual UIScrollView GetScrollView(){
        return gameObject.GetComponent<UIDraggablePanel2>();
    }
}

public class ListItemBase : MonoBehaviour
{
    [HideInInspector]
    public ListItemBase Prev;

    [HideInInspector]
    public ListItemBase Next;

    void Awake()
    {
        Prev = Next = null;
    }
}

public class LPUIListItem : ListItemBase
{
    public int Index = -1;
    public void SetIndex(int index)
    {
        if (Index != index)
        {
            Index = index;
        }
    }
}
