/*
 * Reports the end of a practice battle (deck, result, evolve counts, the AI's class and level). On
 * result 1 the shared practice-finish detail is replaced with the class experience gained, the new
 * experience and level, and the achievements the reply carries.
 */
using LitJson;

namespace Wizard
{
	public class PracticeFinishTask : BaseTask
	{
		public class PracticeFinishTaskParam : BaseParam
		{
			public int deck_no;
			public int is_win;
			public int evolve_count;
			public int enemy_class_id;
			public int enemy_ai_level;
			public int enemy_evolve_count_a;
			public int enemy_evolve_count_b;
		}

		public PracticeFinishTask()
		{
			type = ApiType.Type.PracticeFinish;
		}

		public void SetParameter(int deck_no, int is_win, int evolve_count, int enemy_class_id, int enemy_ai_level, int enemy_evolve_count_a, int enemy_evolve_count_b)
		{
			var p = new PracticeFinishTaskParam();
			p.deck_no = deck_no;
			p.is_win = is_win;
			p.evolve_count = evolve_count;
			p.enemy_class_id = enemy_class_id;
			p.enemy_ai_level = enemy_ai_level;
			p.enemy_evolve_count_a = enemy_evolve_count_a;
			p.enemy_evolve_count_b = enemy_evolve_count_b;
			Params = p;
		}

		protected override int Parse()
		{
			int ret = base.Parse();
			if (ret != 1)
			{
				return ret;
			}

			JsonData data = ResponseData["data"];
			var detail = new PracticeFinishDetail();
			detail.get_class_chara_experience = data.ToIntOrDefault("get_class_experience", 0);
			detail.class_chara_experience = data.ToIntOrDefault("class_experience", 0);
			detail.class_chara_level = data.ToIntOrDefault("class_level", 0);
			if (data.ContainsKey("achieved_info") && data["achieved_info"] != null && data["achieved_info"].GetJsonType() == JsonType.Object)
			{
				detail.AchievedInfo.Read(data["achieved_info"]);
			}
			Data.PracticeFinish.data = detail;
			return ret;
		}
	}
}
