/*
 * Builds the encounter table from 300 comma-separated rows written directly in code. ImportData
 * returns the rows in a fixed order. InitTableDataList splits each row, reads the first column as
 * _stage and each later column as a monster id, and numbers the entries from 1 in row order.
 * Nothing is cached: each call to InitTableDataList rebuilds both the row list and the parsed list
 * from scratch.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Kept as a single instance through SingletonMonoBehaviour, and supplies its table by implementing
/// InitTableDataList from IData&lt;EncountMaster&gt;.
/// </summary>
public class MonsterEncountData :  SingletonMonoBehaviour<MonsterEncountData>, IData<EncountMaster>
{

    /// <summary>
    /// テーブルデータのリストを初期化
    /// </summary>
    public List<EncountMaster> InitTableDataList()
    {
        // _index starts at 1 and rises by one per row, so it follows ImportData order. With the
        // rows as written it equals the stage read from column 0 for every entry, but nothing ties
        // the two together if rows are reordered.
        int index = 1;
        List<EncountMaster> dataList = new List<EncountMaster>();
        foreach (string dataStr in ImportData())
        {
            // Row "6,2,3,4,5,6,2" becomes _index 6, _stage 6 and _monsterIdList [2, 3, 4, 5, 6,
            // 2], with id 2 listed twice.
            EncountMaster data = new EncountMaster();
            // Split keeps empty cells, so "3,,4" yields three columns, and its empty middle cell
            // becomes id 0 in the loop below.
            string[] columns = dataStr.Split(',');
            data._index = index++;
            // int.Parse throws on an empty or non-numeric first column and stops the whole load.
            // An empty row splits into one empty column and fails here.
            data._stage = int.Parse(columns[0]);
            data._monsterIdList = new List<int>();
            // Starts at 1 because column 0 is the stage. A row holding only a stage gets an empty
            // id list; otherwise the list length follows the row, which is six ids for every row
            // ImportData returns.
            for (int i = 1; i < columns.Length; i++)
            {
                int monsterId = 0;
                // TryParse leaves monsterId at 0 on failure, so a blank or non-numeric cell becomes id
                // 0 instead of throwing. The list keeps one entry per column, and duplicate ids
                // stay as separate entries.
                int.TryParse(columns[i], out monsterId);
                data._monsterIdList.Add(monsterId);
            }
            // Entries are appended in row order, so list position i holds _index i + 1.
            dataList.Add(data);
        }
        return dataList;
    }
	/// <summary>
    /// マスタデータの読み込み.
    /// </summary>
    private List<string> ImportData()
    {
        // Each row holds seven numbers: the stage, then five consecutive monster ids, then a sixth
        // id that repeats one of those five. Within every run of five rows sharing the same five
        // ids, the sixth id steps through them in order, so stages 1 to 5 end in 1, 2, 3, 4 and 5.
        List<string> dataStr = new List<string>();
        // Stages 1 to 20 form four runs of five rows over ids 1–5, 2–6, 7–11 and 8–12. Every later
        // group of 20 stages has the same shape: a pair of runs one id apart, then a pair starting
        // six ids higher.
        dataStr.Add("1,1,2,3,4,5,1");
        dataStr.Add("2,1,2,3,4,5,2");
        dataStr.Add("3,1,2,3,4,5,3");
        dataStr.Add("4,1,2,3,4,5,4");
        dataStr.Add("5,1,2,3,4,5,5");
        dataStr.Add("6,2,3,4,5,6,2");
        dataStr.Add("7,2,3,4,5,6,3");
        dataStr.Add("8,2,3,4,5,6,4");
        dataStr.Add("9,2,3,4,5,6,5");
        dataStr.Add("10,2,3,4,5,6,6");
        dataStr.Add("11,7,8,9,10,11,7");
        dataStr.Add("12,7,8,9,10,11,8");
        dataStr.Add("13,7,8,9,10,11,9");
        dataStr.Add("14,7,8,9,10,11,10");
        dataStr.Add("15,7,8,9,10,11,11");
        dataStr.Add("16,8,9,10,11,12,8");
        dataStr.Add("17,8,9,10,11,12,9");
        dataStr.Add("18,8,9,10,11,12,10");
        dataStr.Add("19,8,9,10,11,12,11");
        dataStr.Add("20,8,9,10,11,12,12");
        // Stages 21 to 40 move every run up two ids from the previous group, to 3–7, 4–8, 9–13 and
        // 10–14.
        dataStr.Add("21,3,4,5,6,7,3");
        dataStr.Add("22,3,4,5,6,7,4");
        dataStr.Add("23,3,4,5,6,7,5");
        dataStr.Add("24,3,4,5,6,7,6");
        dataStr.Add("25,3,4,5,6,7,7");
        dataStr.Add("26,4,5,6,7,8,4");
        dataStr.Add("27,4,5,6,7,8,5");
        dataStr.Add("28,4,5,6,7,8,6");
        dataStr.Add("29,4,5,6,7,8,7");
        dataStr.Add("30,4,5,6,7,8,8");
        dataStr.Add("31,9,10,11,12,13,9");
        dataStr.Add("32,9,10,11,12,13,10");
        dataStr.Add("33,9,10,11,12,13,11");
        dataStr.Add("34,9,10,11,12,13,12");
        dataStr.Add("35,9,10,11,12,13,13");
        dataStr.Add("36,10,11,12,13,14,10");
        dataStr.Add("37,10,11,12,13,14,11");
        dataStr.Add("38,10,11,12,13,14,12");
        dataStr.Add("39,10,11,12,13,14,13");
        dataStr.Add("40,10,11,12,13,14,14");
        // Stages 41 to 60 move up two more, to 5–9, 6–10, 11–15 and 12–16.
        dataStr.Add("41,5,6,7,8,9,5");
        dataStr.Add("42,5,6,7,8,9,6");
        dataStr.Add("43,5,6,7,8,9,7");
        dataStr.Add("44,5,6,7,8,9,8");
        dataStr.Add("45,5,6,7,8,9,9");
        dataStr.Add("46,6,7,8,9,10,6");
        dataStr.Add("47,6,7,8,9,10,7");
        dataStr.Add("48,6,7,8,9,10,8");
        dataStr.Add("49,6,7,8,9,10,9");
        dataStr.Add("50,6,7,8,9,10,10");
        dataStr.Add("51,11,12,13,14,15,11");
        dataStr.Add("52,11,12,13,14,15,12");
        dataStr.Add("53,11,12,13,14,15,13");
        dataStr.Add("54,11,12,13,14,15,14");
        dataStr.Add("55,11,12,13,14,15,15");
        dataStr.Add("56,12,13,14,15,16,12");
        dataStr.Add("57,12,13,14,15,16,13");
        dataStr.Add("58,12,13,14,15,16,14");
        dataStr.Add("59,12,13,14,15,16,15");
        dataStr.Add("60,12,13,14,15,16,16");
        // Stages 61 to 80 use 7–11, 8–12, 13–17 and 14–18, so stages 61 to 70 carry the same id
        // lists as stages 11 to 20.
        dataStr.Add("61,7,8,9,10,11,7");
        dataStr.Add("62,7,8,9,10,11,8");
        dataStr.Add("63,7,8,9,10,11,9");
        dataStr.Add("64,7,8,9,10,11,10");
        dataStr.Add("65,7,8,9,10,11,11");
        dataStr.Add("66,8,9,10,11,12,8");
        dataStr.Add("67,8,9,10,11,12,9");
        dataStr.Add("68,8,9,10,11,12,10");
        dataStr.Add("69,8,9,10,11,12,11");
        dataStr.Add("70,8,9,10,11,12,12");
        dataStr.Add("71,13,14,15,16,17,13");
        dataStr.Add("72,13,14,15,16,17,14");
        dataStr.Add("73,13,14,15,16,17,15");
        dataStr.Add("74,13,14,15,16,17,16");
        dataStr.Add("75,13,14,15,16,17,17");
        dataStr.Add("76,14,15,16,17,18,14");
        dataStr.Add("77,14,15,16,17,18,15");
        dataStr.Add("78,14,15,16,17,18,16");
        dataStr.Add("79,14,15,16,17,18,17");
        dataStr.Add("80,14,15,16,17,18,18");
        // Stages 81 to 100 use 9–13, 10–14, 15–19 and 16–20.
        dataStr.Add("81,9,10,11,12,13,9");
        dataStr.Add("82,9,10,11,12,13,10");
        dataStr.Add("83,9,10,11,12,13,11");
        dataStr.Add("84,9,10,11,12,13,12");
        dataStr.Add("85,9,10,11,12,13,13");
        dataStr.Add("86,10,11,12,13,14,10");
        dataStr.Add("87,10,11,12,13,14,11");
        dataStr.Add("88,10,11,12,13,14,12");
        dataStr.Add("89,10,11,12,13,14,13");
        dataStr.Add("90,10,11,12,13,14,14");
        dataStr.Add("91,15,16,17,18,19,15");
        dataStr.Add("92,15,16,17,18,19,16");
        dataStr.Add("93,15,16,17,18,19,17");
        dataStr.Add("94,15,16,17,18,19,18");
        dataStr.Add("95,15,16,17,18,19,19");
        dataStr.Add("96,16,17,18,19,20,16");
        dataStr.Add("97,16,17,18,19,20,17");
        dataStr.Add("98,16,17,18,19,20,18");
        dataStr.Add("99,16,17,18,19,20,19");
        dataStr.Add("100,16,17,18,19,20,20");
        // Stages 101 to 120 jump four ids instead of two, to 13–17, 14–18, 19–23 and 20–24.
        dataStr.Add("101,13,14,15,16,17,13");
        dataStr.Add("102,13,14,15,16,17,14");
        dataStr.Add("103,13,14,15,16,17,15");
        dataStr.Add("104,13,14,15,16,17,16");
        dataStr.Add("105,13,14,15,16,17,17");
        dataStr.Add("106,14,15,16,17,18,14");
        dataStr.Add("107,14,15,16,17,18,15");
        dataStr.Add("108,14,15,16,17,18,16");
        dataStr.Add("109,14,15,16,17,18,17");
        dataStr.Add("110,14,15,16,17,18,18");
        dataStr.Add("111,19,20,21,22,23,19");
        dataStr.Add("112,19,20,21,22,23,20");
        dataStr.Add("113,19,20,21,22,23,21");
        dataStr.Add("114,19,20,21,22,23,22");
        dataStr.Add("115,19,20,21,22,23,23");
        dataStr.Add("116,20,21,22,23,24,20");
        dataStr.Add("117,20,21,22,23,24,21");
        dataStr.Add("118,20,21,22,23,24,22");
        dataStr.Add("119,20,21,22,23,24,23");
        dataStr.Add("120,20,21,22,23,24,24");
        // Stages 121 to 140 return to steps of two: 15–19, 16–20, 21–25 and 22–26.
        dataStr.Add("121,15,16,17,18,19,15");
        dataStr.Add("122,15,16,17,18,19,16");
        dataStr.Add("123,15,16,17,18,19,17");
        dataStr.Add("124,15,16,17,18,19,18");
        dataStr.Add("125,15,16,17,18,19,19");
        dataStr.Add("126,16,17,18,19,20,16");
        dataStr.Add("127,16,17,18,19,20,17");
        dataStr.Add("128,16,17,18,19,20,18");
        dataStr.Add("129,16,17,18,19,20,19");
        dataStr.Add("130,16,17,18,19,20,20");
        dataStr.Add("131,21,22,23,24,25,21");
        dataStr.Add("132,21,22,23,24,25,22");
        dataStr.Add("133,21,22,23,24,25,23");
        dataStr.Add("134,21,22,23,24,25,24");
        dataStr.Add("135,21,22,23,24,25,25");
        dataStr.Add("136,22,23,24,25,26,22");
        dataStr.Add("137,22,23,24,25,26,23");
        dataStr.Add("138,22,23,24,25,26,24");
        dataStr.Add("139,22,23,24,25,26,25");
        dataStr.Add("140,22,23,24,25,26,26");
        // Stages 141 to 160 use 17–21, 18–22, 23–27 and 24–28.
        dataStr.Add("141,17,18,19,20,21,17");
        dataStr.Add("142,17,18,19,20,21,18");
        dataStr.Add("143,17,18,19,20,21,19");
        dataStr.Add("144,17,18,19,20,21,20");
        dataStr.Add("145,17,18,19,20,21,21");
        dataStr.Add("146,18,19,20,21,22,18");
        dataStr.Add("147,18,19,20,21,22,19");
        dataStr.Add("148,18,19,20,21,22,20");
        dataStr.Add("149,18,19,20,21,22,21");
        dataStr.Add("150,18,19,20,21,22,22");
        dataStr.Add("151,23,24,25,26,27,23");
        dataStr.Add("152,23,24,25,26,27,24");
        dataStr.Add("153,23,24,25,26,27,25");
        dataStr.Add("154,23,24,25,26,27,26");
        dataStr.Add("155,23,24,25,26,27,27");
        dataStr.Add("156,24,25,26,27,28,24");
        dataStr.Add("157,24,25,26,27,28,25");
        dataStr.Add("158,24,25,26,27,28,26");
        dataStr.Add("159,24,25,26,27,28,27");
        dataStr.Add("160,24,25,26,27,28,28");
        // Stages 161 to 180 use 19–23, 20–24, 25–29 and 26–30.
        dataStr.Add("161,19,20,21,22,23,19");
        dataStr.Add("162,19,20,21,22,23,20");
        dataStr.Add("163,19,20,21,22,23,21");
        dataStr.Add("164,19,20,21,22,23,22");
        dataStr.Add("165,19,20,21,22,23,23");
        dataStr.Add("166,20,21,22,23,24,20");
        dataStr.Add("167,20,21,22,23,24,21");
        dataStr.Add("168,20,21,22,23,24,22");
        dataStr.Add("169,20,21,22,23,24,23");
        dataStr.Add("170,20,21,22,23,24,24");
        dataStr.Add("171,25,26,27,28,29,25");
        dataStr.Add("172,25,26,27,28,29,26");
        dataStr.Add("173,25,26,27,28,29,27");
        dataStr.Add("174,25,26,27,28,29,28");
        dataStr.Add("175,25,26,27,28,29,29");
        dataStr.Add("176,26,27,28,29,30,26");
        dataStr.Add("177,26,27,28,29,30,27");
        dataStr.Add("178,26,27,28,29,30,28");
        dataStr.Add("179,26,27,28,29,30,29");
        dataStr.Add("180,26,27,28,29,30,30");
        // Stages 181 to 200 use 21–25, 22–26, 27–31 and 28–32.
        dataStr.Add("181,21,22,23,24,25,21");
        dataStr.Add("182,21,22,23,24,25,22");
        dataStr.Add("183,21,22,23,24,25,23");
        dataStr.Add("184,21,22,23,24,25,24");
        dataStr.Add("185,21,22,23,24,25,25");
        dataStr.Add("186,22,23,24,25,26,22");
        dataStr.Add("187,22,23,24,25,26,23");
        dataStr.Add("188,22,23,24,25,26,24");
        dataStr.Add("189,22,23,24,25,26,25");
        dataStr.Add("190,22,23,24,25,26,26");
        dataStr.Add("191,27,28,29,30,31,27");
        dataStr.Add("192,27,28,29,30,31,28");
        dataStr.Add("193,27,28,29,30,31,29");
        dataStr.Add("194,27,28,29,30,31,30");
        dataStr.Add("195,27,28,29,30,31,31");
        dataStr.Add("196,28,29,30,31,32,28");
        dataStr.Add("197,28,29,30,31,32,29");
        dataStr.Add("198,28,29,30,31,32,30");
        dataStr.Add("199,28,29,30,31,32,31");
        dataStr.Add("200,28,29,30,31,32,32");
        // Stages 201 to 220 jump four ids again, to 25–29, 26–30, 31–35 and 32–36.
        dataStr.Add("201,25,26,27,28,29,25");
        dataStr.Add("202,25,26,27,28,29,26");
        dataStr.Add("203,25,26,27,28,29,27");
        dataStr.Add("204,25,26,27,28,29,28");
        dataStr.Add("205,25,26,27,28,29,29");
        dataStr.Add("206,26,27,28,29,30,26");
        dataStr.Add("207,26,27,28,29,30,27");
        dataStr.Add("208,26,27,28,29,30,28");
        dataStr.Add("209,26,27,28,29,30,29");
        dataStr.Add("210,26,27,28,29,30,30");
        dataStr.Add("211,31,32,33,34,35,31");
        dataStr.Add("212,31,32,33,34,35,32");
        dataStr.Add("213,31,32,33,34,35,33");
        dataStr.Add("214,31,32,33,34,35,34");
        dataStr.Add("215,31,32,33,34,35,35");
        dataStr.Add("216,32,33,34,35,36,32");
        dataStr.Add("217,32,33,34,35,36,33");
        dataStr.Add("218,32,33,34,35,36,34");
        dataStr.Add("219,32,33,34,35,36,35");
        dataStr.Add("220,32,33,34,35,36,36");
        // Stages 221 to 240 use 27–31, 28–32, 33–37 and 34–38.
        dataStr.Add("221,27,28,29,30,31,27");
        dataStr.Add("222,27,28,29,30,31,28");
        dataStr.Add("223,27,28,29,30,31,29");
        dataStr.Add("224,27,28,29,30,31,30");
        dataStr.Add("225,27,28,29,30,31,31");
        dataStr.Add("226,28,29,30,31,32,28");
        dataStr.Add("227,28,29,30,31,32,29");
        dataStr.Add("228,28,29,30,31,32,30");
        dataStr.Add("229,28,29,30,31,32,31");
        dataStr.Add("230,28,29,30,31,32,32");
        dataStr.Add("231,33,34,35,36,37,33");
        dataStr.Add("232,33,34,35,36,37,34");
        dataStr.Add("233,33,34,35,36,37,35");
        dataStr.Add("234,33,34,35,36,37,36");
        dataStr.Add("235,33,34,35,36,37,37");
        dataStr.Add("236,34,35,36,37,38,34");
        dataStr.Add("237,34,35,36,37,38,35");
        dataStr.Add("238,34,35,36,37,38,36");
        dataStr.Add("239,34,35,36,37,38,37");
        dataStr.Add("240,34,35,36,37,38,38");
        // Stages 241 to 260 use 29–33, 30–34, 35–39 and 36–40.
        dataStr.Add("241,29,30,31,32,33,29");
        dataStr.Add("242,29,30,31,32,33,30");
        dataStr.Add("243,29,30,31,32,33,31");
        dataStr.Add("244,29,30,31,32,33,32");
        dataStr.Add("245,29,30,31,32,33,33");
        dataStr.Add("246,30,31,32,33,34,30");
        dataStr.Add("247,30,31,32,33,34,31");
        dataStr.Add("248,30,31,32,33,34,32");
        dataStr.Add("249,30,31,32,33,34,33");
        dataStr.Add("250,30,31,32,33,34,34");
        dataStr.Add("251,35,36,37,38,39,35");
        dataStr.Add("252,35,36,37,38,39,36");
        dataStr.Add("253,35,36,37,38,39,37");
        dataStr.Add("254,35,36,37,38,39,38");
        dataStr.Add("255,35,36,37,38,39,39");
        dataStr.Add("256,36,37,38,39,40,36");
        dataStr.Add("257,36,37,38,39,40,37");
        dataStr.Add("258,36,37,38,39,40,38");
        dataStr.Add("259,36,37,38,39,40,39");
        dataStr.Add("260,36,37,38,39,40,40");
        // Stages 261 to 280 use 31–35, 32–36, 37–41 and 38–42.
        dataStr.Add("261,31,32,33,34,35,31");
        dataStr.Add("262,31,32,33,34,35,32");
        dataStr.Add("263,31,32,33,34,35,33");
        dataStr.Add("264,31,32,33,34,35,34");
        dataStr.Add("265,31,32,33,34,35,35");
        dataStr.Add("266,32,33,34,35,36,32");
        dataStr.Add("267,32,33,34,35,36,33");
        dataStr.Add("268,32,33,34,35,36,34");
        dataStr.Add("269,32,33,34,35,36,35");
        dataStr.Add("270,32,33,34,35,36,36");
        dataStr.Add("271,37,38,39,40,41,37");
        dataStr.Add("272,37,38,39,40,41,38");
        dataStr.Add("273,37,38,39,40,41,39");
        dataStr.Add("274,37,38,39,40,41,40");
        dataStr.Add("275,37,38,39,40,41,41");
        dataStr.Add("276,38,39,40,41,42,38");
        dataStr.Add("277,38,39,40,41,42,39");
        dataStr.Add("278,38,39,40,41,42,40");
        dataStr.Add("279,38,39,40,41,42,41");
        dataStr.Add("280,38,39,40,41,42,42");
        // Stages 281 to 300 use 33–37, 34–38, 39–43 and 40–44. Id 44 in the last run is the
        // highest id in the table, and id 1 in stages 1 to 5 is the lowest.
        dataStr.Add("281,33,34,35,36,37,33");
        dataStr.Add("282,33,34,35,36,37,34");
        dataStr.Add("283,33,34,35,36,37,35");
        dataStr.Add("284,33,34,35,36,37,36");
        dataStr.Add("285,33,34,35,36,37,37");
        dataStr.Add("286,34,35,36,37,38,34");
        dataStr.Add("287,34,35,36,37,38,35");
        dataStr.Add("288,34,35,36,37,38,36");
        dataStr.Add("289,34,35,36,37,38,37");
        dataStr.Add("290,34,35,36,37,38,38");
        dataStr.Add("291,39,40,41,42,43,39");
        dataStr.Add("292,39,40,41,42,43,40");
        dataStr.Add("293,39,40,41,42,43,41");
        dataStr.Add("294,39,40,41,42,43,42");
        dataStr.Add("295,39,40,41,42,43,43");
        dataStr.Add("296,40,41,42,43,44,40");
        dataStr.Add("297,40,41,42,43,44,41");
        dataStr.Add("298,40,41,42,43,44,42");
        dataStr.Add("299,40,41,42,43,44,43");
        dataStr.Add("300,40,41,42,43,44,44");
        // The 300 rows come back in stage order, and InitTableDataList relies on that order when
        // numbering _index.
        return dataStr;
    }
}
