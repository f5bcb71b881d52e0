using System.Collections.Generic;

/// <summary>
/// マスターテーブルを作成するデータクラスの共通インターフェース
/// </summary>
public interface IData<T>
{
    List<T> InitTableDataList();
}
