// A leader as the shop, skin and 2Pick screens read it (character and skin ids, class, class and leader names, label
// colour class), built from a class_chara_master row with its texts looked up as DataMgr does.
namespace Wizard
{
	public class ClassCharacterMasterData
	{
		public int chara_id;
		public int skin_id;
		public int class_id;
		public CardBasePrm.ClanType clan;
		public CardBasePrm.ClanType class_color;
		public string _className;
		public string chara_name;
		/// <summary>Whether the player owns this leader skin (leader_skin/info).</summary>
		public bool IsAcquired { get; private set; }

		public ClassCharacterMasterData(ClassCharacter row)
		{
			this.chara_id = int.Parse(row.class_chara_id);
			this.skin_id = row.skin_id;
			this.clan = CardBasePrm.ToStrClanType(row.clan);
			this.class_id = (int)this.clan;
			// A leader's name label takes the colour of its own class.
			this.class_color = this.clan;
			this._className = Data.SystemText.Get(row.clan_name);
			string name;
			this.chara_name = Data.Master.ClassCharaTextDic.TryGetValue(row.class_chara_name, out name) ? name : row.class_chara_name;
		}

		public void Acquired()
		{
			this.IsAcquired = true;
		}
	}
}
