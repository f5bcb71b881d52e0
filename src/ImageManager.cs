/*
 * Loads sprites from Resources in Awake into lookup tables: four colored glyph sets keyed by
 * character, a damage digit set, and weapon, gray weapon, ally and orb icons keyed by number.
 * Lookups use Array.Find, which gives null when no sprite has the name, so a missing file becomes
 * a null entry instead of an error. Background sprites are not cached, and each GetSprite_BG call
 * loads one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ImageManager : Singleton<ImageManager>
{
	public Dictionary<string, Sprite> rText { get; private set; }
	public Dictionary<string, Sprite> bText { get; private set; }
	public Dictionary<string, Sprite> wText { get; private set; }
	public Dictionary<string, Sprite> yText { get; private set; }
	public Dictionary<string, Sprite> blText { get; private set; }

	public Dictionary<int, Sprite> WeaponIcon { get; private set; }
	public Dictionary<int, Sprite> WeaponIconGray { get; private set; }

	public Dictionary<int, Sprite> AllyIcon { get; private set; }
	public Dictionary<int, Sprite> OrbIcon { get; private set; }

	void Awake() {
		SetSprites();
	}

	/// <summary>
	/// New dictionaries are created first, so the Add calls below never meet keys from an earlier
	/// run; until Awake runs, every table is null.
	/// </summary>
	void SetSprites() {
		rText = new Dictionary<string, Sprite>();
		bText = new Dictionary<string, Sprite>();
		wText = new Dictionary<string, Sprite>();
		yText = new Dictionary<string, Sprite>();
		blText = new Dictionary<string, Sprite>();

		WeaponIcon = new Dictionary<int, Sprite>();
		WeaponIconGray = new Dictionary<int, Sprite>();
		AllyIcon = new Dictionary<int, Sprite>();
		OrbIcon = new Dictionary<int, Sprite>();

		Sprite[] sprites = Resources.LoadAll<Sprite>("TAP_UI/text/");

		// 赤、白、黄色データを読み込み
		ReadSprite_RWY(sprites, rText, "_r");
		ReadSprite_RWY(sprites, wText, "_w");
		ReadSprite_RWY(sprites, yText, "_y");
		ReadSprite_RWY(sprites, blText, "_bl");

		// ダメージ表示画像を読み込み
		ReadSprite_B(sprites);

		// 武器アイコン画像を読み込み
		Sprite[] weaponSprites = Resources.LoadAll<Sprite>("TAP_UI/icon_weapon/");
		ReadSprite_WeaponIcon(weaponSprites);

		// アライアイコン画像を読み込み
		Sprite[] allySprites = Resources.LoadAll<Sprite>("TAP_UI/icon_Ally/");
		ReadSprite_AllyIcon(allySprites);

		// オーブアイコン画像を読み込み
		Sprite[] OrbSprites = Resources.LoadAll<Sprite>("TAP_UI/icon_Orb/");
		ReadSprite_OrbIcon(OrbSprites);
	}

	/// <summary>
	/// Each color table gets 41 keys: "0" to "9" from names like "7_r", "." from "period_r", "a" to
	/// "z" from "a_r", and K, M, B and T from "kl_r", "ml_r", "bl_r" and "tl_r". The tail picks the
	/// color, so "_w" reads "7_w".
	/// </summary>
	private void ReadSprite_RWY(Sprite[] sprites, Dictionary<string, Sprite> dic, string tail) {
		//数字
		for(int i = 0; i <= 9; ++i) {
			int tmp = i;
			Sprite number = Array.Find(sprites, (Sprite sprite) => sprite.name.Equals(tmp + tail));
			dic.Add(i.ToString(), number);
		}
		//ピリオド
		Sprite period = Array.Find(sprites, (Sprite sprite) => sprite.name.Equals("period" + tail));
		dic.Add(".", period);

		//アルファベット
		char moji = 'a';
		for(int i = 0; i < 26; ++i) {
			char tmp = moji;
			Sprite letter = Array.Find(sprites, (Sprite sprite) => sprite.name.Equals(tmp + tail));
			dic.Add(moji.ToString(), letter);
			++moji;
		}
		//特殊文字
		Sprite K = Array.Find(sprites, (Sprite sprite) => sprite.name.Equals("kl" + tail));
		Sprite M = Array.Find(sprites, (Sprite sprite) => sprite.name.Equals("ml" + tail));
		Sprite B = Array.Find(sprites, (Sprite sprite) => sprite.name.Equals("bl" + tail));
		Sprite T = Array.Find(sprites, (Sprite sprite) => sprite.name.Equals("tl" + tail));
		dic.Add("K", K);
		dic.Add("M", M);
		dic.Add("B", B);
		dic.Add("T", T);
	}


	/// <summary>
	/// Keys run from "0" to "11" and are read from sprites "0_b" to "11_b".
	/// </summary>
	private void ReadSprite_B(Sprite[] sprites) {
		for(int i = 0; i <= 11; ++i) {
			int tmp = i;
			Sprite number = Array.Find(sprites, (Sprite sprite) => sprite.name.Equals(tmp + "_b"));
			bText.Add(i.ToString(), number);
		}
	}

	/// <summary>
	/// Normal icons cover ids 0 to 30, such as icon_Weapon_05. Gray icons cover 1 to 30 with a "b"
	/// suffix, such as icon_Weapon_05b, so WeaponIconGray has no key 0.
	/// </summary>
	private void ReadSprite_WeaponIcon(Sprite[] sprites) {
		for(int i = 0; i <= 30; ++i) {
			Sprite icon = Array.Find(sprites, (Sprite sprite) => sprite.name.Equals("icon_Weapon_" + i.ToString("00")));
			WeaponIcon.Add(i, icon);
		}
		for(int i = 1; i <= 30; ++i) {
			Sprite icon = Array.Find(sprites, (Sprite sprite) => sprite.name.Equals("icon_Weapon_" + i.ToString("00") + "b"));
			WeaponIconGray.Add(i, icon);
		}
	}

	/// <summary>
	/// Ally 7 reads icon_Ally_07, and the keys run from 1 to 20.
	/// </summary>
	private void ReadSprite_AllyIcon(Sprite[] sprites) {
		//番号ゼロはアライは存在しないので
		for(int i = 1; i <= 20; ++i) {
			Sprite icon = Array.Find(sprites, (Sprite sprite) => sprite.name.Equals("icon_Ally_" + i.ToString("00")));
			AllyIcon.Add(i, icon);
		}
	}

	/// <summary>
	/// Orb names are not padded: key 3 reads icon_Orb_3, and the keys run from 1 to 4.
	/// </summary>
	private void ReadSprite_OrbIcon(Sprite[] sprites) {
		//番号ゼロはオーブは存在しないので
		for(int i = 1; i <= 4; ++i) {
			Sprite icon = Array.Find(sprites, (Sprite sprite) => sprite.name.Equals("icon_Orb_" + i.ToString()));
			OrbIcon.Add(i, icon);
		}
	}

	/// <summary>
	/// The stage is padded to two digits, so stage 7 loads battle_BG_07 and stage 12 loads
	/// battle_BG_12; a missing sprite comes back as null.
	/// </summary>
	public Sprite GetSprite_BG(int stage)
	{
		return Resources.Load<Sprite>(string.Format("TAP_UI/BG/battle_BG_{0:00}",stage));
	}
}
