/*
 * Reads a text file: in the Unity editor from a bundled Resources asset, and on device from the
 * app's Android external files directory. Both methods follow the same path. They resolve that
 * directory through JNI, create it if it is missing, and check it is writable by writing a probe
 * file. Then they read the requested file as UTF-8. A failed probe write or a failed read returns
 * null instead of throwing. ReadFile reports each step through DebugReadFile._instance, while
 * ReadFileNoLog runs the same steps silently.
 */
using UnityEngine;
using System.IO;
using System.Text;

/// <summary>
/// 外部ファイル（CSV）の読み込み.
/// </summary>
public class ExternalFile : MonoBehaviour
{
	// 外部ファイルのファイル名
	private const string FILE_NAME = "ConstDataTable.csv";

	/// <summary>
	/// 外部ファイルの読み込み.
	/// </summary>
	/// <param name="fileName">ファイル名（ファイル指定がない場合はFILE_NAMEを使用する）</param>
	public static string ReadFile(string fileName = null)
	{
		// エディタ上での動作確認の場合は、Resources内のCSVファイルの読み込み
		if ( Application.isEditor )
		{
			// In the editor fileName is not consulted and this fixed asset is always returned. If
			// the load fails, `as TextAsset` gives null and the .text access throws.
			TextAsset file_data = Resources.Load("Data/ConstDataTable") as TextAsset;
			return file_data.text;
		}

		// 指定ファイル名がない場合はデフォルトのFILE_NAMEを使用
		if (string.IsNullOrEmpty(fileName)) {
			// Both null and "" fall back to FILE_NAME.
			fileName = FILE_NAME;
		}

		// LOCALファイル取得パス
		AndroidJavaClass activityClass	= new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity		= activityClass.GetStatic<AndroidJavaObject>("currentActivity");
		// Passing null as the type asks Android for the root of the app-specific external files
		// directory.
		AndroidJavaObject filesDir		= activity.Call<AndroidJavaObject>("getExternalFilesDir", null);
		// The canonical path has links resolved, and every later path is built from it by
		// appending "/" and a name.
		string strFilesPath				= filesDir.Call<string>("getCanonicalPath");
		DebugReadFile._instance.DebugMessage(string.Format("[PathOut1]{0}",strFilesPath));

		// パスが存在しない場合は、パスを作成しておく
		if (!Directory.Exists(strFilesPath)) 
		{
			DebugReadFile._instance.DebugMessage(string.Format("[CreateDirectory]{0}", "- Start -"));
			// CreateDirectory also creates any missing parent directories.
			Directory.CreateDirectory(strFilesPath);
			DebugReadFile._instance.DebugMessage(string.Format("[CreateDirectory]{0}", "- End -"));
		}

		// パス（ファイル）が存在するかとパス（ファイル）の書き込み権限の確認
		string test_file_path = strFilesPath + "/hogehoge.txt";
		DebugReadFile._instance.DebugMessage(string.Format("[WriteFile]{0}",test_file_path));
		try
		{
			DebugReadFile._instance.DebugMessage(string.Format("[TestWriteFile]{0}", "- Start -"));
			// The probe file is overwritten on every call. If this write fails, the method returns
			// null before any read is tried.
			System.IO.File.WriteAllText(test_file_path, "hogehoge", System.Text.Encoding.UTF8);	// 書き込みを行う参照権限
			DebugReadFile._instance.DebugMessage(string.Format("[TestWriteFile]{0}", "- End -"));
			DebugReadFile._instance.DebugMessage(string.Format("[WriteFile]{0}","成功"));
		}
		catch 
		{
			DebugReadFile._instance.DebugMessage(string.Format("[WriteFile]{0}","失敗"));
			return null;
		}

		// キャッシュ取得パス 今回は使用しないがやり方が分からぬ人のために
		AndroidJavaObject cacheDir		= activity.Call<AndroidJavaObject>("getExternalCacheDir");
		// This path is only logged and takes no part in the read.
		string strCachePath				= cacheDir.Call<string>("getCanonicalPath");
		DebugReadFile._instance.DebugMessage(string.Format("[PathOut3]{0}",strCachePath));

		// 外部ファイル読込
		string read_file_path = strFilesPath + "/" + fileName;
		DebugReadFile._instance.DebugMessage(string.Format("[ReadFile]{0}",read_file_path));

		// A missing file makes OpenRead throw, which the catch below turns into a null result.
		FileInfo read_file = new FileInfo(read_file_path);
		try 
		{
			// ファイル読み込み処理
			using (StreamReader sr = new StreamReader( read_file.OpenRead(), System.Text.Encoding.UTF8))
			{
				DebugReadFile._instance.DebugMessage(string.Format("[ReadFile]{0}","成功"));
				// The using block disposes the reader and its stream even though the return
				// happens inside it.
				return sr.ReadToEnd();
			}
		} 
		catch 
		{
			DebugReadFile._instance.DebugMessage(string.Format("[ReadFile]{0}","失敗"));
			return null;
		}
	}



	/// <summary>
	/// Same steps as ReadFile without logging, but fileName has no default, and the editor branch
	/// loads a different fixed asset.
	/// </summary>
	public static string ReadFileNoLog(string fileName){
		if ( Application.isEditor )
		{
			TextAsset file_data = Resources.Load("Data/Localization") as TextAsset;
			return file_data.text;
		}

		// LOCALファイル取得パス
		AndroidJavaClass activityClass	= new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity		= activityClass.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject filesDir		= activity.Call<AndroidJavaObject>("getExternalFilesDir", null);
		string strFilesPath				= filesDir.Call<string>("getCanonicalPath");
		
		// パスが存在しない場合は、パスを作成しておく
		if (!Directory.Exists(strFilesPath)) 
		{
			Directory.CreateDirectory(strFilesPath);
		}
		
		// パス（ファイル）が存在するかとパス（ファイル）の書き込み権限の確認
		string test_file_path = strFilesPath + "/hogehoge.txt";
		try
		{
			System.IO.File.WriteAllText(test_file_path, "hogehoge", System.Text.Encoding.UTF8);	// 書き込みを行う参照権限
		}
		catch 
		{
			return null;
		}
		
		// 外部ファイル読込
		string read_file_path = strFilesPath + "/" + fileName;
		
		// A null or empty fileName is not replaced here, so the path ends in "/" and names the
		// directory itself.
		FileInfo read_file = new FileInfo(read_file_path);
		try 
		{
			// ファイル読み込み処理
			using (StreamReader sr = new StreamReader( read_file.OpenRead(), System.Text.Encoding.UTF8))
			{
				return sr.ReadToEnd();
			}
		} 
		catch 
		{
			return null;
		}
	}


}
