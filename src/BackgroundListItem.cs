using UnityEngine;

/// <summary>One background prefab in the map tool's background list; pressing it selects that background.</summary>
public class BackgroundListItem : MonoBehaviour
{
    [SerializeField]
    private UILabel _labelName;

    private string _fileName;

    public string fileName
    {
        set
        {
            _fileName = value;
            _labelName.text = value;
        }
    }

    public void OnButtonClicked()
    {
        MapInfoTool.instance.SelectBackground(_fileName);
    }
}
