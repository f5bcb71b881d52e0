/*
 * Holds the game's tuning constants as scaled integers keyed by name, along with the master data
 * lists built from them. setCsvData passes each name/value row to setData. setData turns a decimal
 * string into a long with magnification implied decimal places and stores it in dataTable. After
 * all rows are stored, LoadTableData rebuilds every master list through the data singletons.
 * getData reads a stored scaled value back by name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "ScriptableObject/ConstGameData", fileName = "ConstGameData")]
public class ConstGameDataObject : ScriptableObject {
    /// <summary>プレイヤーデータマスター</summary>
    [SerializeField] public List<PlayerDataMaster> playerDataMasterList;

    /// <summary>敵キャラクターデータマスター</summary>
    [SerializeField] public List<CharacterStageMaster> characterStageMasterList;

    /// <summary>武器データマスター</summary>
    [SerializeField] public List<WeaponDataMaster> weaponDataMasterList;

    /// <summary>仲間データマスター</summary>
    [SerializeField] public List<AllyDataMaster> allyDataMasterList;

    /// <summary>プレイヤーのスキルデータマスター</summary>
    [SerializeField] public List<PlayerSkillDataMaster> playerSkillDataMasterList;

    /// <summary>オーブデータマスター</summary>
    [SerializeField] public List<OrbDataMaster> orbDataMasterList;

    /// <summary>仲間のスキルデータマスター</summary>
    [SerializeField] public List<AllySkillMaster> allySkillMasterList;

    /// <summary>モンスターが遭遇するエンカウントの率や移動など</summary>
    [SerializeField] public List<EncountMaster> encountMasterList;

    /// <summary>モンスターのステータス</summary>
    [SerializeField] public List<MonsterMaster> monsterMasterList;

    /// <summary>定数倍率</summary>
    [Header("定数倍率")]
    [SerializeField] public int magnification = 4;

    /// <summary>
    /// Name-to-fixed-point store: a value here is the decimal figure times ten to the
    /// magnification, so with magnification 4 the text 1.5 is kept as 15000.
    /// </summary>
    [SerializeField] ConstGameTable dataTable = new ConstGameTable();

    public long getData( string name )
    {
        return dataTable.GetTable()[ name ];
    }

    public void setData( string name , string value )
    {
        // Scaling is done on the text, not with arithmetic. Fractional digits are moved onto the
        // integer part and zeros pad the rest. With magnification 4, "1.5" becomes "1"+"5"+"000" =
        // 15000 and "12" becomes 120000. Fraction digits past the fourth are dropped, so "1.23456"
        // gives 12345. Only the first dot counts; anything after a second dot is ignored.
        string[] parts = value.Split('.');

        int padDigits = magnification;
        if (parts.Length >= 2)
        {
            int len = parts[1].Length;
            for (int i = 0; i < magnification && i < len; i++)
            {
                parts[0] += parts[1].Substring(i, 1);
                padDigits--;
            }
        }

        if(padDigits >= 1)
        {
            for (int i = 0; i < padDigits; i++)
            {
                parts[0] += "0";
            }
        }

        // long.Parse throws when the scaled text is not an integer, for example an empty value or
        // letters; setCsvData catches that for each row. Apply runs after every single value.
        dataTable.SetValue( name, long.Parse(parts[0]));
        dataTable.Apply();
    }

    public void setCsvData( string csv )
    {
        // Carriage returns are stripped so CRLF text splits the same as LF text. The appended
        // newline yields a trailing empty row, which the empty-key check skips.
        csv = csv.Trim().Replace( "\r" , string.Empty ) + "\n";
        List<string> rows = csv.Split( '\n' ).ToList();
        // count is the 1-based row number and advances before comment and blank rows are skipped,
        // so error messages point at the row in the source text.
        int count = 0;
        foreach( string row in rows )
        {
            count++;
            // All spaces are removed, including inside names and values, before the comment check,
            // so an indented # line is still treated as a comment.
            string line = row.Replace( " " , string.Empty );
            if( line.StartsWith( "#" ) )
            {
                continue;
            }
            string[] cols = line.Split( ',' );
            if( string.IsNullOrEmpty( cols[ 0 ] ) || cols.Count() < 2 )
            {
                continue;
            }

            try
            {
                setData( cols[ 0 ] , cols[ 1 ] );
            }
            catch
            {
                // A bad row is logged and skipped. Earlier and later rows are still stored, and
                // the tables are still rebuilt afterwards.
                Debug.LogError( string.Format( "Parse Error {0} : {1}" , count , row ) );
            }
        }
        LoadTableData();
    }

    private void LoadTableData()
    {
        // Every list is cleared first. If one builder throws, its list and all lists after it stay
        // null rather than keeping their previous contents.
        playerDataMasterList = null;
        characterStageMasterList = null;
        weaponDataMasterList = null;
        allyDataMasterList = null;
        playerSkillDataMasterList = null;
        orbDataMasterList = null;
        allySkillMasterList = null;
        encountMasterList = null;
        monsterMasterList = null;

        Localization.Load();

        DebugReadFile._instance.DebugMessage(string.Format("[計算中]{0}", "1/7"));
        playerDataMasterList = SingletonMonoBehaviour<PlayerData>.getInstance().InitTableDataList();

        DebugReadFile._instance.DebugMessage(string.Format("[計算中]{0}", "2/7"));
        characterStageMasterList = SingletonMonoBehaviour<EnemyCharacterData>.getInstance().InitTableDataList();

        DebugReadFile._instance.DebugMessage(string.Format("[計算中]{0}", "3/7"));
        weaponDataMasterList = SingletonMonoBehaviour<WeaponData>.getInstance().InitTableDataList();

        DebugReadFile._instance.DebugMessage(string.Format("[計算中]{0}", "4/7"));
        allyDataMasterList = SingletonMonoBehaviour<AllyData>.getInstance().InitTableDataList();

        DebugReadFile._instance.DebugMessage(string.Format("[計算中]{0}", "5/7"));
        playerSkillDataMasterList = SingletonMonoBehaviour<PlayerSkillData>.getInstance().InitTableDataList();

        DebugReadFile._instance.DebugMessage(string.Format("[計算中]{0}", "6/7"));
        orbDataMasterList = SingletonMonoBehaviour<OrbData>.getInstance().InitTableDataList();

        DebugReadFile._instance.DebugMessage(string.Format("[計算中]{0}", "7/7"));
        allySkillMasterList = SingletonMonoBehaviour<AllySkillData>.getInstance().InitTableDataList();

        DebugReadFile._instance.DebugMessage(string.Format("[計算中]{0}", "8/7"));
        encountMasterList = SingletonMonoBehaviour<MonsterEncountData>.getInstance().InitTableDataList();

        DebugReadFile._instance.DebugMessage(string.Format("[計算中]{0}", "9/7"));
        monsterMasterList = SingletonMonoBehaviour<MonsterManager>.getInstance().InitTableDataList();

        DebugReadFile._instance.DebugMessage(string.Format("[計算]{0}", "完了"));
        DebugReadFile._instance.DebugMessage(string.Format("<{0}>", "ゲーム画面へ遷移します"));
    }
}

/// <summary>
/// Non-generic subclasses close the generic table and pair types over string keys and long values,
/// so they can be marked serializable and held as the dataTable field.
/// </summary>
[System.Serializable]
public class ConstGameTable : Serialize.TableBase<string , long , ConstGameDataPair> { }

[System.Serializable]
public class ConstGameDataPair : Serialize.KeyAndValue<string , long> { }
