/*
 * Skill icon built on UIObject: SetSkill loads the image for an id, and ShowDetail writes either
 * the given text or the skill's stored description.
 */
using UnityEngine;
using PelviRio;
using UnityEngine.UI;

public class UISkill : UIObject
{
    public UISkill()
    {
    }

    public void SetSkill(int id)
    {
        SetUIObject(id, UIUtilityManager.GetSkillImage(id), string.Empty);
    }

    public void ShowDetail(string detail = null)
    {
        if (string.IsNullOrEmpty(detail))
        {
            GameDataSkill skill = GameSkillManager.Instance.LoadSkill(Id);
            SetBottomText(skill.Desc);
        }
        else
        {
            SetBottomText(detail);
        }
    }
}
