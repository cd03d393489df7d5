/// <summary>
/// A quest definition: the map position as string coordinates, the enemy class and AI level,
/// background and field settings, and nested QuestReward entries of type, id and number.
/// </summary>
public class QuestMaster:HeaderData
{
	public int quest_id;
	public int chapter_id;
	public string x_coordinate;
	public string y_coordinate;
	public int enemy_class_id;
	public int enemy_ai_level;
	public string bg_file_name;
	public int landmark;
	public int battle3dfield_id;
	public int skin_id_override;
	public string create_time;
	public string update_time;
	public string delete_time;
	public bool is_available_deck;
	public QuestMaster.QuestReward[] reward;

	public class QuestReward
	{
		public int reward_type;
		public int reward_id;
		public int reward_number;
	}
}
