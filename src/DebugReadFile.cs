using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boot-scene reader: in Awake, before BootLoadingManager starts loading Battle, reads the
/// constant table and hands it to the ConstGameData asset, which builds every master list.
/// </summary>
public class DebugReadFile : MonoBehaviour
{
	public static DebugReadFile _instance;

	[SerializeField]
	private Text debugText;

	//表示済みのメッセージ
	private string message = string.Empty;

	void Awake()
	{
		_instance = this;
		DebugMessage(string.Format("[ReadFile]{0}", "- Start -"));
		string csv = ExternalFile.ReadFile();
		DebugMessage(string.Format("[ReadFile]{0}", "- End -"));
		ConstGameDataObject constdata = Resources.Load("Data/ConstGameData") as ConstGameDataObject;
		constdata.setCsvData(csv);
	}

	/// <summary>
	/// The Text may be set after Awake, so the lines so far are shown again here.
	/// </summary>
	void Start()
	{
		if (debugText != null)
		{
			debugText.text = message;
		}
	}

	public void DebugMessage(string text)
	{
		Debug.Log(text);
		message += text + "\n";
		if (debugText != null)
		{
			debugText.text = message;
		}
	}
}
