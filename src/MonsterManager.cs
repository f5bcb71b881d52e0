/*
 * Builds the monster master table from 44 built-in comma-separated rows. ImportData supplies the
 * rows with the columns id, ally id, model name, texture name and advent id. InitTableDataList
 * splits each row, parses the numeric columns and numbers the records from 1 in row order.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterManager : SingletonMonoBehaviour<MonsterManager>,IData<MonsterMaster>
{

	public List<MonsterMaster> InitTableDataList()
	{
		// _index counts rows from 1; for the shown rows it matches _id, since the ids run from 1
		// to 44 in order.
		int i = 1;
		List<MonsterMaster> returnList = new List<MonsterMaster>();
		foreach(string data in ImportData())
		{
			MonsterMaster monster = new MonsterMaster();
			// Only commas split the fields, so names with spaces such as "005_Hell Piper" stay
			// whole; a comma inside a name would shift every later column.
			string[] columns = data.Split(',');
			monster._index = i++;
			// count walks the columns in row order, so row "3,0,003_DuoSkull,M_DuoSkull,2" gives
			// _id 3, _allyId 0, _modelName 003_DuoSkull, _textureName M_DuoSkull and _adventId 2.
			int count = 0;
			// int.Parse throws FormatException on a non-numeric field, and a row with fewer than
			// five fields throws IndexOutOfRangeException; either one stops the whole table build.
			monster._id = int.Parse(columns[count++]);
			monster._allyId = int.Parse(columns[count++]);
			monster._modelName = columns[count++];
			monster._textureName = columns[count++];
			monster._adventId = int.Parse(columns[count++]);
			returnList.Add(monster);
		}
		return returnList;
	}
	
	List<string> ImportData()
	{
		List<string> dataList = new List<string>();
		dataList.Add("1,1,001_Skull,M_Skull,2");
		dataList.Add("2,2,002_shi,M_Shi,4");
		dataList.Add("3,0,003_DuoSkull,M_DuoSkull,2");
		dataList.Add("4,3,004_Yo-yo,M_Yo-yo,1");
		dataList.Add("5,4,005_Hell Piper,M_Hell Piper,2");
		dataList.Add("6,5,006_Helpupp,M_Helpupp,3");
		dataList.Add("7,6,007_Tipo,M_Tipo,2");
		dataList.Add("8,0,008_Dribib,M_Dribib,4");
		dataList.Add("9,0,009_TriSkull,M_TriSkull,2");
		dataList.Add("10,0,010_Tot,M_Tot,1");
		dataList.Add("11,0,011_Odd Bug,M_Odd Bug,3");
		dataList.Add("12,7,012_BulkHead,M_BulkHead,2");
		dataList.Add("13,0,013_BiDrill,M_BiDrill,4");
		dataList.Add("14,0,014_Shi-Shi,M_Shi-Shi,4");
		dataList.Add("15,8,015_Pumgus,M_Pumgus,1");
		dataList.Add("16,9,016_Popo,M_Popo,2");
		dataList.Add("17,0,017_Llirdib,M_Llirdib,4");
		dataList.Add("18,10,018_Banshee,M_Banshee,1");
		dataList.Add("19,0,019_QuoSkull,M_QuoSkull,2");
		dataList.Add("20,11,020_Magus,M_Magus,1");
		dataList.Add("21,12,021_GoatHorn,M_GoatHorn,4");
		dataList.Add("22,0,022_Peeper,M_Peeper,3");
		dataList.Add("23,13,023_ClearHead,M_ClearHead,2");
		dataList.Add("24,14,024_Nobody,M_Nobody,1");
		dataList.Add("25,15,025_Dragoon,M_dragoon,2");
		dataList.Add("26,0,026_Totem-Jack,M_Totem-Jack,1");
		dataList.Add("27,0,027_OxHorn,M_OxHorn,4");
		dataList.Add("28,16,028_Shi-Knight,M_Shi-Knight,3");
		dataList.Add("29,0,029_HariMushi,M_HariMushi,3");
		dataList.Add("30,0,030_News Head,M_News Head,1");
		dataList.Add("31,0,031_WarGear,M_WarGear,2");
		dataList.Add("32,17,032_Hoplites,M_Hoplites,2");
		dataList.Add("33,18,033_Pilica,M_Pilica,1");
		dataList.Add("34,0,034_Gunship,M_Gunship,4");
		dataList.Add("35,0,035_Head First,M_29_Head First,3");
		dataList.Add("36,0,036_DeerHorn,M_DeerHorn,4");
		dataList.Add("37,19,037_Soul Carrier,M_Soul Carrier,1");
		dataList.Add("38,0,038_WarMachiner,M_WarMachine,4");
		dataList.Add("39,20,039_Yaga,M_Yaga,1");
		dataList.Add("40,0,040_Taisho,M_Taisho,2");
		dataList.Add("41,0,041_Misfortune,M_Misfortune,3");
		dataList.Add("42,0,042_Sticksr,M_Sticks,4");
		dataList.Add("43,0,043_Kin-Kingr,M_Kin-King,1");
		dataList.Add("44,0,044_Que-Queenr,M_Que-Queen,1");

		return dataList;
	}
	
}
