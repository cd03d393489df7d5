// Stands for the reading of a network battle's finish reply: class experience and level, the mode's own result fields (same names as the reply's keys), the achieved missions and rewards, and the server's decision that the battle agent acts on.
using System.Reflection;
using LitJson;

public class BattleFinishResponsProcessing
{
	public void Processing(JsonData response, MatchFinishBase detail)
	{
		if (response == null || detail == null || !response.IsObject || !response.Keys.Contains("data"))
		{
			return;
		}
		JsonData data = response["data"];
		if (data == null || !data.IsObject)
		{
			return;
		}
		detail.get_class_chara_experience = data.ToIntOrDefault("get_class_experience", detail.get_class_chara_experience);
		detail.class_chara_experience = data.ToIntOrDefault("class_experience", detail.class_chara_experience);
		detail.class_chara_level = data.ToIntOrDefault("class_level", detail.class_chara_level);
		FillFields(detail, data);
		detail.AchievedInfo.Read(data);
		if (Wizard.ToolboxGame.RealTimeNetworkBattle != null)
		{
			Wizard.ToolboxGame.RealTimeNetworkBattle.SetResult_decision(data.ToIntOrDefault("result_decision", 0));
		}
	}

	// Each public field whose name is a key of the reply takes its value; object fields are filled the same way.
	private static void FillFields(object target, JsonData data)
	{
		foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (!data.Keys.Contains(field.Name) || data[field.Name] == null)
			{
				continue;
			}
			JsonData value = data[field.Name];
			if (field.FieldType == typeof(int))
			{
				field.SetValue(target, value.ToInt());
			}
			else if (field.FieldType == typeof(long))
			{
				field.SetValue(target, value.ToLong());
			}
			else if (field.FieldType == typeof(bool))
			{
				field.SetValue(target, value.ToBoolean());
			}
			else if (field.FieldType == typeof(string))
			{
				field.SetValue(target, value.ToString());
			}
			else if (value.IsObject && field.FieldType.IsClass)
			{
				object child = field.GetValue(target) ?? System.Activator.CreateInstance(field.FieldType);
				FillFields(child, value);
				field.SetValue(target, child);
			}
		}
	}
}
