/*
 * Story panel that rewrites every label each frame: the lyric for the current stage, the tap and
 * ally damage with their headings, and the gold, material and orb amounts. The last three are read
 * from objects fetched once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryManager : MonoBehaviour {

	[SerializeField]
	private Text TextArea;

	[SerializeField]
	private Text Attack;
	[SerializeField]
	private Text TapDamage;
	[SerializeField]
	private Text AllyDamage;
	[SerializeField]
	private Text TapDamageHead;
	[SerializeField]
	private Text AllyDamageHead;

	[SerializeField]
	private Text Gold;
	[SerializeField]
	private Text Mat;
	[SerializeField]
	private Text Orb;

	[SerializeField]
	private Text GoldHead;
	[SerializeField]
	private Text MatHead;
	[SerializeField]
	private Text OrbHead;

	private NumberValue gold;
	private NumberValue mat;
	private NumberValue orb;

	void Start()
	{
		// These keep the NumberValue objects present at Start; if GameManager later assigns new
		// objects to those fields, the panel still shows the old ones.
		gold = GameManager._systemStatus._gold;
		mat = GameManager._systemStatus._material;
		orb = GameManager._systemStatus._orb;

		UpdateView();
	}

	void Update()
	{
		UpdateView();
	}

	void UpdateView()
	{
		int stage = GameManager._enemyStatus._stageCount;
		// The stage is not padded here, so stage 5 reads key "Lyric-5".
		TextArea.text = Localization.Get("Lyric-"+stage.ToString());
		
		TapDamageHead.text = Localization.Get("PlayerStatus-06");
		AllyDamageHead.text = Localization.Get("PlayerStatus-07");
		
		TapDamage.text = GameManager._playerStatus._allTapDamage.GetValue();
		AllyDamage.text = GameManager._allyStatus._DPS.GetValue();

		
		Gold.text = gold.GetValue();
		Mat.text = mat.GetValue();
		Orb.text = orb.GetValue();
		
		Attack.text =Localization.Get("Attack_Text");


		GoldHead.text = "GP";
		MatHead.text = Localization.Get("Material_Text");
		OrbHead.text = Localization.Get("Medal");
	}
}
