/*
 * Holds a two-pick arena class offer, made of two candidate class ids and the chosen one, filled
 * from JSON or left at zero.
 */
namespace Wizard.Scripts.Network.Data.TableData.Arena.TwoPick
{
	using LitJson;

	public class CandidateClass
	{
		public int classId1;
		public int classId2;
		public int selectedClassId;

		public CandidateClass()
		{
		}

		public CandidateClass(JsonData data)
		{
			this.classId1 = data["class_id_1"].ToInt();
			this.classId2 = data["class_id_2"].ToInt();
			this.selectedClassId = data["selected_class_id"].ToInt();
		}
	}
}
