/*
 * Hides a list item once its position plus the scroll transform's position falls outside min..max
 * on either axis. The item is handed to the parent LPDragPanel as a waiting item with its index.
 */
using UnityEngine;

public class LPScrollListItem : MonoBehaviour {

    public Transform tr;

    [HideInInspector]
    public bool on;

    [HideInInspector]
    public Transform _scrollTrans;
    protected LPDragPanel _dragPanel;

    [HideInInspector]
    public int _index = 0;
    public float min = -500f;
    public float max = 500f;


    void Start(){
        _dragPanel = NGUITools.FindInParents<LPDragPanel>(gameObject);
    }

    virtual public void OnDestroy(){
        _scrollTrans = null;
        tr = null;
    }

    void OnOutside(){
        on = true;

        _dragPanel.AddWaitingItem(this.gameObject,_index);
        gameObject.SetActive(false);
    }

    void Update(){
        if(!_scrollTrans)
            return;

        Vector3 offset = tr.localPosition + _scrollTrans.localPosition;

        if(offset.x > max || offset.x < min){
            if(!on){
                OnOutside();
            }
        }

        // y is negated before the check. For example, item y -100 plus scroll y -500 gives -600,
        // and 600 exceeds max 500, so the item is hidden. The on flag limits this to one hand-off.
        if(-offset.y > max || -offset.y < min){
            if(!on){
                OnOutside();
            }
        }
    }

}
