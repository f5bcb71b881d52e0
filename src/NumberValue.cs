/*
 * Holds a non-negative number as a ulong mantissa _decimal and a column count _columnCount, worth
 * _decimal ÷ 10^_columnCount. A negative count means that many zeros follow, which lets values far
 * beyond the ulong range be stored. Constructors and the SetNumberValue overloads fill the pair,
 * and the arithmetic methods line up or trim column counts before working on the mantissas.
 * GetValue turns the result into a short string with two decimals and a Column unit. NUM_LIST
 * holds powers of ten, built once in the static constructor and shared by every instance for this
 * scaling.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lets Unity serialize _decimal and _columnCount. The static NUM_LIST is not serialized; the
/// static constructor rebuilds it.
/// </summary>
[System.Serializable]
public class NumberValue
{
	//最大桁
	private const int MaxSize = 19;
	/// <summary>
	/// Point-separated digits with no exponent, up to MaxSize after the point.
	/// </summary>
	private const string FixedPoint = "0.###################";
	/// <summary>
	/// NUM_LIST[n] is 10^n for n from 0 to 19. Callers index it with column counts and digit
	/// differences, and any index outside that range throws.
	/// </summary>
	public static List<ulong> NUM_LIST;
	//数値
	public ulong _decimal;
	//列数
	public int _columnCount;


	public NumberValue(){}
	public NumberValue(float value){
		SetNumberValue (value);
	}
	/// <summary>
	/// Reads an integer constant and uses the table's magnification as its column count, so a
	/// stored 150 with magnification 2 means 1.50.
	/// </summary>
	public NumberValue(ConstGameData.CONSTDATA constData){
		SetNumberValue (SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(constData),SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification);
	}
	public NumberValue(long value,int column){
		SetNumberValue (value, column);
	}
	public NumberValue(double value){
		SetNumberValue (value);
	}


	static NumberValue(){
		List<ulong> _num_list = new List<ulong> ();
		_num_list.Add (1);
		_num_list.Add (10);
		_num_list.Add (100);
		_num_list.Add (1000);
		_num_list.Add (10000);
		_num_list.Add (100000);
		_num_list.Add (1000000);
		_num_list.Add (10000000);
		_num_list.Add (100000000);
		_num_list.Add (1000000000);
		_num_list.Add (10000000000);
		_num_list.Add (100000000000);
		_num_list.Add (1000000000000);
		_num_list.Add (10000000000000);
		_num_list.Add (100000000000000);
		_num_list.Add (1000000000000000);
		_num_list.Add (10000000000000000);
		_num_list.Add (100000000000000000);
		_num_list.Add (1000000000000000000);
		_num_list.Add (10000000000000000000);
		NUM_LIST = _num_list;
	}

	/// <summary>
	/// 整数の桁数を取得
	/// </summary>
	public int GetLength(){
		// 12345 with 2 columns (123.45) gives 3, and with −2 columns gives 7. 5 with 2 columns
		// (0.05) gives −1.
		return _decimal.ToString().Length - _columnCount;
	}

	public void CheckAndReplace()
	{
		int Length = _decimal.ToString().Length - _columnCount;
		if(_columnCount > 0){
			Length = _decimal.ToString().Length;
		}
		if (Length >= 4) {
			int groupIndex = 0;
			if (Length % 3 == 0) {
				groupIndex = Length / 3 - 1;
			} else {
				groupIndex = Length / 3;
			}
			// Because (groupIndex − 5) / 26 must reach 26, this holds from groupIndex 681, first
			// reached at 2044 digits. The replacement, 99999 with −2038 columns, has 2043 digits
			// and sits in group 680, the largest value GetValue still names.
			if (groupIndex >= 31 &&  (5 + (groupIndex - 5) / 26) >= 31) {
//表示上限値のZを越えた場合は最大値に変更

				_decimal = 99999;
				_columnCount = -2038;
			}
		}
	}

	/// <summary>
	/// 値追加  整数部の上限は単位Z（ゼット）＝25桁 超えると得たいの知れない数字になるので注意
	/// 小数点部は２位まで表示
	/// 小数点部２位以降は処理しない
	/// </summary>
	public string GetValue() {

		//総桁数
		int Length = _decimal.ToString().Length - _columnCount;
	
		// Zero and values whose digits all sit after the point print "0", either here or at the
		// Length == 0 check below.
		if (_decimal == 0)return "0";
		if (Length < 0) return "0";

				
		//小数部込みの数値
		string val_str = _decimal.ToString ();

		//小数部をいれない総桁数に補正
		if (_columnCount > 0) {
			// Drops the fraction digits so only the integer part is shown: 12345 with 2 columns
			// becomes "123".
			val_str = val_str.Substring (0, val_str.Length - _columnCount);
			Length = val_str.Length;
		}
		//単位
		Column column = Column.none;
		//表示単位
		Column view_column = Column.none;
		//整数部
		string num_i = string.Empty;
		//小数部
		string num_d = string.Empty;


		//***桁数で桁表示の補正
		if (Length == 0) return "0";
		if (Length <= 3)
		{
			// With up to three integer digits, a negative column count is written out as zeros, so
			// 12 with −1 columns prints "120".
			if(_columnCount < 0){
				for (int i = 0; i < System.Math.Abs(_columnCount); i++)
				{
					val_str += "0";
				}
			}
			return val_str;
		}
		if (Length >= 4) {
			int i = 0;
			// The six padding zeros ensure two digits exist after the integer part, so 1000 prints
			// "1.00" plus its unit.
			val_str += "000000";
			int intDigitCount = 0;
			//整数部
			if (Length % 3 == 0) {
				// intDigitCount is the number of digits before the point, and i is the group-of-three index.
				// 1,234,567 gives intDigitCount 1 and i 2, printing "1.23" with unit 2.
				intDigitCount = 3;
				i = Length / 3 - 1;
			} else {
				intDigitCount = Length % 3;
				i = Length / 3;
			}
			num_i = val_str.Substring (0, intDigitCount);
			num_d = val_str.Substring (intDigitCount, 2);
			// From group 31 the unit takes two Column values: column = 5 + (i − 5) / 26 and
			// view_column = 5 + (i − 5) % 26. Group 31 gives 6 and 5, and group 57 gives 7 and 5.
			// Below 31 the single value i is used, with Column.a as a prefix only when i is at or
			// past Column.a.
			if(i >= 31){
				view_column = (Column)(5 + (i - 5) % 26);
				column =  (Column)(5 + (i - 5) / 26);
			}else{
				view_column = (Column)i;
				if (view_column >= Column.a)
				{
					column = Column.a;
				}
				else
				{
					column = Column.none;
				}
			}

			return num_i + "." +num_d + (column == 0 ? string.Empty : column.ToString()) + view_column.ToString();
		}
		return "0";
	}

	public void SetNumberValue(float value){
		// Formats with up to 19 fraction digits in invariant culture, so the separator is always
		// '.', and takes the fraction length as _columnCount. 1.25f gives "1.25", so 2 columns and
		// round(1.25 × 100) = 125. A whole number has no '.' and is stored as is.
		string[] _num_array = value.ToString (FixedPoint, System.Globalization.CultureInfo.InvariantCulture).Split ('.');
		if (_num_array.Length >= 2) {
			_columnCount = _num_array [1].Length;
			_decimal = (ulong)System.Math.Round(value * (float)NUM_LIST [_columnCount]);
		} else {
			_columnCount = 0;
			_decimal = (ulong)value;
		}
	}
	/// <summary>
	/// The pair is stored exactly as given, worth value ÷ 10^column.
	/// </summary>
	public void SetNumberValue(long value,int column){
		_decimal = (ulong)value;
		_columnCount = column;
	}

	public void SetNumberValue(double value){
		
		string[] _num_array = value.ToString (FixedPoint, System.Globalization.CultureInfo.InvariantCulture).Split ('.');
		if (_num_array.Length >= 2) {
			_columnCount = _num_array [1].Length;
			_decimal = (ulong)System.Math.Round(value * NUM_LIST[_columnCount]);
		} else {
			_columnCount = 0;
			_decimal = (ulong)value;
		}
	}


	/// <summary>
	/// Both fields are value types, so the copy changes independently of this instance.
	/// </summary>
	public NumberValue Clone(){
		return new NumberValue () {_decimal = _decimal,_columnCount = _columnCount};
	}

	/// <summary>
	/// 乗算
	/// </summary>
	/// <param name="value">Value.</param>
	public void Multiplied(double value){
		// An int argument, such as a level, binds here and is converted through
		// SetNumberValue(double).
		Multiplied (new NumberValue (value));
	}


	/// <summary>
	/// 乗算
	/// </summary>
	/// <param name="value">Value.</param>
	public void Multiplied(NumberValue value){

		// Multiplies mantissas and adds column counts: 1.5 (15, 1 column) × 2.5 (25, 1 column)
		// gives 375 with 2 columns, 3.75. When the mantissas together hold more than 19 digits,
		// digits are cut first, and each cut lowers that side's column count so its value holds
		// apart from truncation. The longer side loses up to the length difference, then both lose
		// half of what remains, rounded up. For 12 and 10 digits (3 over), the first drops to 10
		// digits, then both to 9.
		ulong _value = value._decimal;
		int _subValue_columnCount = value._columnCount;

		//疑似的な桁数
		int size_1 = _decimal.ToString ().Length;
		int size_2 = _value.ToString ().Length;
		int _ms_size = size_1+size_2;
		if(_ms_size > MaxSize){
			//桁オーバー
			int minus_size = _ms_size - MaxSize;
			if(size_1 > size_2){
				//☓数の方が小さい
				int m_size = System.Math.Min(minus_size,size_1 - size_2);
				//☓数を切って☓数をあわせてみる
				_columnCount -= m_size;
				_decimal = _decimal / NUM_LIST[m_size];
				minus_size -= m_size;

				//☓数と☓数で桁数を調整
				int per = (int)System.Math.Ceiling(minus_size * 0.5 );
				_columnCount -= per;
				_decimal = _decimal / NUM_LIST[per];
				_subValue_columnCount -= per;
				_value = _value / NUM_LIST[per];
			}else if(size_1 < size_2){
				//☓数の方が小さい
				int m_size = System.Math.Min(minus_size,size_2 - size_1);
				//☓数を切って☓数をあわせてみる
				_subValue_columnCount -= m_size;
				_value = _value / NUM_LIST[m_size];
				minus_size -= m_size;
				//☓数と☓数で桁数を調整
				int per = (int)System.Math.Ceiling(minus_size * 0.5 );
				_columnCount -= per;
				_decimal = _decimal / NUM_LIST[per];
				_subValue_columnCount -= per;
				_value = _value / NUM_LIST[per];
			}else{
				//☓数と☓数で桁数を調整
				int per = (int)System.Math.Ceiling(minus_size * 0.5 );
				_columnCount -= per;
				_decimal = _decimal / NUM_LIST[per];
				_subValue_columnCount -= per;
				_value = _value / NUM_LIST[per];
			}
		}

		// After trimming, the two mantissas total at most 19 digits, so the product stays below
		// 10^19.
		_decimal = (_decimal * _value);
		_columnCount = _columnCount + _subValue_columnCount;
		CheckAndReplace ();
	}

	/// <summary>
	/// 除法
	/// </summary>
	/// <param name="value">Value.</param>
	public void Divided(int value){
		// Only the mantissa is divided, with truncation and columns unchanged: 125 (1.25) ÷ 2
		// gives 62, that is 0.62.
		_decimal /= (ulong)value;
	}

	/// <summary>
	/// 除法
	/// </summary>
	/// <param name="value">Value.</param>
	public void Divided(NumberValue value){
		// Divides in double, then scales the quotient so its integer part fills 19 digits. For 1 ÷
		// 3 the quotient is 0.33…, whose integer part "0" has one digit, so shift is 18 and the
		// result keeps 18 columns, with only the precision a double carries.
		double quotient = _decimal / (double)value._decimal;
		_columnCount -=  value._columnCount;
		int shift = MaxSize - ((ulong)quotient).ToString().Length;
		_decimal = (ulong)(quotient * System.Math.Pow(10, shift));
		_columnCount += shift;
	}

	/// <summary>
	/// 加算
	/// </summary>
	/// <param name="value">Value.</param>
	public void Plus(NumberValue value){

		ulong _value = value._decimal;
		int _subValue_columnCount = value._columnCount;

		// Lines up column counts by cutting the extra fraction digits from whichever side has
		// more. 1.25 (125, 2) + 3.5 (35, 1) becomes 12 + 35 = 47 with 1 column, 4.7; the cut digit
		// is truncated, not rounded.
		if (_columnCount > _subValue_columnCount)
		{
			_decimal /= (ulong)(System.Math.Pow (10, (_columnCount - _subValue_columnCount)));
			_columnCount = _subValue_columnCount;
		}
		else if (_columnCount < _subValue_columnCount)
		{
			_value /= (ulong)(System.Math.Pow (10, (_subValue_columnCount - _columnCount)));
			_subValue_columnCount = _columnCount;
		}
		// A sum past the ulong range drops one digit from each side first, as Multiplied does.
		if (_decimal > ulong.MaxValue - _value)
		{
			_decimal /= 10;
			_value /= 10;
			_columnCount -= 1;
		}
		
		_decimal = (_decimal + _value);

		CheckAndReplace ();
	}

	/// <summary>
	/// 減算
	/// </summary>
	/// <param name="value">Value.</param>
	public void Minus(NumberValue value){
		// A result below zero becomes exactly 0 instead of wrapping the ulong.
		if (CompareIsLess (value)) {
			_decimal = 0;
			_columnCount = 0;
			return;
		}
		ulong _value = value._decimal;
		int _subValue_columnCount = value._columnCount;
		if (_columnCount > _subValue_columnCount)
		{
			_decimal /= (ulong)(System.Math.Pow (10, (_columnCount - _subValue_columnCount)));
			_columnCount = _subValue_columnCount;
		}
		else if (_columnCount < _subValue_columnCount)
		{
			_value /= (ulong)(System.Math.Pow (10, (_subValue_columnCount - _columnCount)));
			_subValue_columnCount = _columnCount;
		}

		_decimal = (_decimal - _value);
	}




	/// <summary>
	/// ☓数
	/// </summary>
	/// <param name="count">Count.</param>
	public void Power(long count){
		// Power(0) gives 1. Otherwise the value is multiplied by a copy of its starting self count
		// − 1 times, so Power(3) on 2 gives 8 and Power(1) leaves it as is.
		if (count == 0) {
			_decimal = 1;
			_columnCount = 0;
		} else {
			NumberValue _my_number = Clone ();
			for (int i = 0; i < count - 1; i++) {
				Multiplied (_my_number);
			}
		}
	}

	/// <summary>
	/// Lines up column counts as Plus does, then divides in decimal and returns a float. A mother
	/// mantissa that is zero, or truncates to zero, throws DivideByZeroException.
	/// </summary>
	public float CalcDiv(NumberValue mother){
		ulong _value = _decimal;
		int _child_columnCount = _columnCount;
		ulong _subValue = mother._decimal;
		int _mother_columnCount = mother._columnCount;

		//値を整える
		if (_child_columnCount > _mother_columnCount)
		{
			_value /= (ulong)(System.Math.Pow (10, (_child_columnCount - _mother_columnCount)));
			_child_columnCount = _mother_columnCount;
		}
		else if (_child_columnCount < _mother_columnCount)
		{
			_subValue /= (ulong)(System.Math.Pow (10, (_mother_columnCount - _child_columnCount)));
			_mother_columnCount = _child_columnCount;
		}

		return (float)((decimal)_value / (decimal)_subValue);
	}

	/// <summary>
	///大小比較
	/// </summary>
	/// <param name="value">Value.</param>
	public bool CompareIsLess(NumberValue value){
		ulong _value = _decimal;
		int _value_column = _columnCount;
		ulong _mother_value = value._decimal;
		int _mother_value_column = value._columnCount;

		// Zero is less than any other value, whatever its column count.
		if (_value == 0 || _mother_value == 0)
		{
			return _value < _mother_value;
		}
		// Different integer digit counts decide at once: 123.45 (12345, 2 columns) has 3 and 99
		// has 2, so it is not less.
		if (_value.ToString().Length - _columnCount < _mother_value.ToString().Length - _mother_value_column)
		{
			//整数部の差違が明らかであればそのまま少数部の比較対象とする
			return true;
		}
		else if(_value.ToString().Length - _columnCount > _mother_value.ToString().Length - _mother_value_column){
			//整数部の差違が明らかであればそのまま少数部の比較対象とする
			return false;
		}else{
			//値を整える
			if (_value_column > _mother_value_column)
			{
				// With equal integer lengths, the side with more columns is truncated to the
				// other's count before the mantissas are compared, so 1.239 and 1.23 compare as
				// equal in both directions.
				_value /= NUM_LIST[(System.Math.Abs(_value_column - _mother_value_column))];
				_value_column = _mother_value_column;
			}
			else if (_value_column < _mother_value_column)
			{
				_mother_value /= NUM_LIST[(System.Math.Abs(_mother_value_column - _value_column))];
				_mother_value_column = _value_column;
			}
			return _value < _mother_value;
		}
	}
}
