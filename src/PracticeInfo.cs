/*
 * Forms a two-level lookup: a class id maps to a PracticeDifficulty, whose dictionary maps an int
 * difficulty key to a playable flag. Both dictionaries are created with their owner and returned
 * live, so callers edit them directly.
 */
using System.Collections.Generic;
/// <summary>
/// 練習戦用ユーザデータ 
/// </summary>
public class PracticeInfo
{
	// クラスIDと対応する難易度
	private Dictionary< int , PracticeDifficulty> _dictClassIdDifficulty = new Dictionary< int,PracticeDifficulty>();
	public Dictionary< int,PracticeDifficulty> dictClassIdDifficulty
	{
		get{ return _dictClassIdDifficulty;}
	}
}

/// <summary>
/// 難易度別の遊べるフラグオブジェ 
/// </summary>
public class PracticeDifficulty
{
	private Dictionary< int , bool> _dictDifficultAbleFlag = new Dictionary<int , bool>();
	public Dictionary< int , bool> dictDifficultAbleFlag
	{
		get{ return _dictDifficultAbleFlag;}
	}
}
