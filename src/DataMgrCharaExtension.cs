// Leader look-ups the shop, skin and 2Pick screens call on DataMgr, answered from the class character master. The
// entries are kept per master load, so marks such as Acquired stay on them.
using System.Collections.Generic;
using Wizard;

public static class DataMgrCharaExtension
{
	private static List<ClassCharacter> s_source;
	private static readonly List<ClassCharacterMasterData> s_leaders = new List<ClassCharacterMasterData>();

	private static List<ClassCharacterMasterData> Leaders()
	{
		List<ClassCharacter> rows = Data.Master.ClassCharacterList;
		if (rows != s_source)
		{
			s_source = rows;
			s_leaders.Clear();
			if (rows != null)
			{
				foreach (ClassCharacter row in rows)
				{
					s_leaders.Add(new ClassCharacterMasterData(row));
				}
			}
		}
		return s_leaders;
	}

	/// <summary>The class's leader: its default one, or (isDefault false) the one whose skin the player has set for the class.</summary>
	public static ClassCharacterMasterData GetCharaPrmByClassId(this DataMgr dataMgr, int classId, bool isDefault = false)
	{
		ClassCharaPrm prm;
		if (!isDefault && dataMgr.GetClassCharaPrm().TryGetValue(classId, out prm))
		{
			ClassCharacterMasterData current = dataMgr.GetCharaPrmBySkinId(prm.GetSkinId());
			if (current != null && current.class_id == classId)
			{
				return current;
			}
		}
		return Leaders().Find(x => x.class_id == classId);
	}

	public static ClassCharacterMasterData GetCharaPrmBySkinId(this DataMgr dataMgr, int skinId)
	{
		return Leaders().Find(x => x.skin_id == skinId);
	}
}
