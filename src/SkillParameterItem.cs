/*
 * A list entry that shows one skill parameter as a numbered label and, when clicked, passes the
 * parameter's index to SkillInfoTool.
 */
using UnityEngine;

public class SkillParameterItem : LPUIListItem {

        // Item param
        private int _param;
        [SerializeField]
        private UILabel _labelTxt;

        public SkillParameterItem()
        {

        }

        public void SetItem(int param, string text)
        {
                _param = param;
                // The number shown is one-based; param 0 with text "Damage" shows "1:Damage".
                _labelTxt.text = string.Format("{0}:{1}", (_param + 1).ToString(), text);
        }

        // Selected Parameter
        public void OnSkillParameterButtonClicked()
        {
                // Passes the stored zero-based index, not the number shown on the label.
                SkillInfoTool.instance.SelectParameter(_param);
        }


}
