/*
 * Class character master data: ClassCharaMaster carries the reply header, a list of
 * ClassCharaDetail entries, and the same character fields at top level; ClassCharaDetail repeats
 * those fields without the header.
 */
using System.Collections.Generic;

public class ClassCharaMaster:HeaderData
{
	public List<ClassCharaDetail> data;
	public string class_chara_id;
	public string class_chara_name;
	public string description;
	public string path;
	public string clan;
	public string char_type;
	public string atk_type;
	public string evo_name;
	public string evo_description;
	/// <summary>
	/// Level and life are kept as strings, not numbers.
	/// </summary>
	public string lv;
	public string life;
	public string create_time;
	public string update_time;
	public string delete_time;
}

public class ClassCharaDetail
{
	public string class_chara_id;
	public string class_chara_name;
	public string description;
	public string path;
	public string clan;
	public string char_type;
	public string atk_type;
	public string evo_name;
	public string evo_description;
	public string lv;
	public string life;
	public string create_time;
	public string update_time;
	public string delete_time;
}
