using System.Collections.Generic;

/// <summary>
/// 多言語テキスト. Data/Localization の表（KEY,Japanese,English の3列、文中にカンマなし）から
/// 選択中の言語の文字列を返す. 選択中の言語は BattleSystemStatus.langage に保存され、
/// GameManager.InitAnyData が ChangeLangage で戻す.
/// </summary>
public static class Localization
{
	// 列の順番（KEY の次から）と同じ並び
	public enum Langage
	{
		Japanese,
		English,
	}

	private static Langage _langage = Langage.Japanese;

	// キー → 1行の全列
	private static Dictionary<string, string[]> _table = new Dictionary<string, string[]>();

	/// <summary>選択中の言語名（Langage の名前）</summary>
	public static string language
	{
		get { return _langage.ToString(); }
	}

	/// <summary>
	/// 表の読み込み. 読めなかった場合は空の表になり、Get はキーを返す.
	/// </summary>
	public static void Load()
	{
		_table.Clear();
		string text = ExternalFile.ReadFileNoLog("Localization.csv") ?? string.Empty;
		foreach (string line in text.Split('\n'))
		{
			string[] cols = line.TrimEnd('\r').Split(',');
			if (cols.Length > 2)
			{
				_table[cols[0]] = cols;
			}
		}
	}

	/// <summary>
	/// 選択中の言語のテキスト. 表にないキーはキーそのものを返す.
	/// </summary>
	public static string Get(string key)
	{
		string[] cols;
		return _table.TryGetValue(key, out cols) ? cols[(int)_langage + 1] : key;
	}

	public static void ChangeLangage(Langage lang)
	{
		_langage = lang;
	}
}
