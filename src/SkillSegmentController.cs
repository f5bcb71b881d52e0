/*
 * Shows one player skill row, with name, lock or unlock icon, level and localized effect, and
 * refreshes it every frame. A long press on the row levels that skill up by one.
 */
using UnityEngine;

public class SkillSegmentController : SegmentControllerBase
{
    [SerializeField]
    private UnityEngine.UI.Text Explanation2;

    SkillStatus skill;

    /// <summary>
    /// Indexed by Id - 1, so valid Ids are 1 to 5.
    /// </summary>
    private static PlayerSkillDataMaster.SKILLTYPE[] SkillTypeList = new PlayerSkillDataMaster.SKILLTYPE[]{
        PlayerSkillDataMaster.SKILLTYPE.A,
        PlayerSkillDataMaster.SKILLTYPE.B,
        PlayerSkillDataMaster.SKILLTYPE.C,
        PlayerSkillDataMaster.SKILLTYPE.D,
        PlayerSkillDataMaster.SKILLTYPE.E,
    };


    private Sprite LockIcon;
    private Sprite UnlockIcon;

    public override void Init(int id)
    {
        Id = id;
        status = GameManager._playerSkillStatus._playerSkillDataList[Id - 1];
        skill = (SkillStatus)status;



        // Levelling up is bound to a long press, so each long-press event raises the skill by one
        // level.
        LongPress.onLongPress.AddListener(OnClick);


		// The unlocked icon uses the "icon_Skill_" prefix and the locked icon uses "Skill_". For
		// example, Id 3 loads icon_Skill_3 and Skill_3.
		UnlockIcon = Resources.Load<Sprite>("TAP_UI/icon_Skill/icon_Skill_" + Id.ToString());
		LockIcon = Resources.Load<Sprite>("TAP_UI/icon_Skill/Skill_" + Id.ToString());
        UpdateView();
    }

    void OnClick()
    {
        GameManager.getInstance().LevelUpPlayerSkill(SkillTypeList[Id - 1], 1);
        UpdateView();

    }

    protected override void Update()
    {
        base.Update();
        UpdateView();
    }

    public void UpdateView()
    {
        Name.text = skill._name;
        icon.sprite = skill._isUnlock ? UnlockIcon : LockIcon;
        Damage.text = skill._info;


        LevelUPButton.gameObject.SetActive(status._isActive);
        Level.enabled = status._isActive;
        LevelUPButton.gameObject.SetActive(status._isActive);
        buttonText.text = skill._buttonText;

        // A locked skill shows "Lv 0" whatever its master level is.
        Level.text = string.Format("Lv {0}", skill._isUnlock ? skill._skillMasterData._level : 0);

        // This overwrites the _info value written to Damage above, so the localized effect text is
        // what remains displayed.
        Damage.text = Localization.Get("PlayerSkillEffect-" + SkillTypeList[Id - 1].ToString());
        Explanation2.text = skill._info;

    }
}
