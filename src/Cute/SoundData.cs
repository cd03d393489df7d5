/*
 * One sound cue: the cue sheet (ACB) it lives in, its name and its id.
 */
namespace Cute
{
	public struct SoundData
	{
		public string _acbName;
		public string _cueName;
		public int _cueId;

		public SoundData(string acbName, string cueName, int cueId)
		{
			_acbName = acbName;
			_cueName = cueName;
			_cueId = cueId;
		}
	}
}
