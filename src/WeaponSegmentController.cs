/*
 * Shows one weapon row and refreshes its name, localized info text and lock or unlock icon every
 * frame on top of the base segment update.
 */
using UnityEngine;

public class WeaponSegmentController : SegmentControllerBase
{
    WeaponStatus weapon;

    private Sprite LockIcon;
    private Sprite UnlockIcon;


    public override void Init(int id)
    {

        Id = id;
        // Id is 1-based for _weaponList, but WeaponIcon below is indexed by Id itself.
        status = GameManager._weaponStatus._weaponList[Id - 1];
        weapon = (WeaponStatus)status;


        icon.sprite = Singleton<ImageManager>.Instance.WeaponIcon[Id];

        Name.text = weapon._name;
        Damage.text = Localization.Get("WeaponInfo-" + Id);

        // Id is zero-padded to two digits, so Id 3 loads icon_Weapon_03b when locked and
        // icon_Weapon_03 when unlocked.
        LockIcon = Resources.Load<Sprite>("TAP_UI/icon_weapon/icon_Weapon_" + Id.ToString("00") + "b");
        UnlockIcon = Resources.Load<Sprite>("TAP_UI/icon_weapon/icon_Weapon_" + Id.ToString("00"));
    }

    protected override void Update()
    {
        base.Update();

        Name.text = weapon._name;
        Damage.text = Localization.Get("WeaponInfo-" + Id);

        // Only _type equal to 1 shows the unlocked icon. This per-frame assignment replaces the
        // WeaponIcon sprite set in Init.
        icon.sprite = weapon._type == 1 ? UnlockIcon : LockIcon;
    }
}
