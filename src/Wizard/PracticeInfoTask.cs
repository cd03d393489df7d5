/*
 * Loads, for each class id, which practice difficulties are available, and stores them in
 * Data.PracticeInfo.dictClassIdDifficulty. Every entry always has flags under keys 1, 2, 3, 4 and
 * 5. A key missing from the reply is stored as false, so readers can index any of the five without
 * checking first.
 */
using class_id = System.Int32;


namespace Wizard
{
    public class PracticeInfoTask : BaseTask
    {
        public PracticeInfoTask() : base()
		{
			this.type = ApiType.Type.PracticeInfo;
        }

        protected override int Parse()
		{
			int ret = base.Parse();
            if (ret != RESULT_CODE_OK)
            {
                return ret;
            }

            // The old map is cleared only after a successful reply, so a failure keeps the
            // previous flags.
            Data.PracticeInfo.dictClassIdDifficulty.Clear();
			LitJson.JsonData data = ResponseData["data"]["practice_available_flags"];
			for (int i = 0; i < data.Count;++i )
			{
				PracticeDifficulty practiceDifficult = new PracticeDifficulty();
				LitJson.JsonData difficulty = data[i]["difficulty"];
				// The JSON object's keys are strings, so each int is turned into a string for the
				// lookup. The flag itself is stored under the int key.
				if( difficulty.Keys.Contains( 1.ToString() ) )
				{
					practiceDifficult.dictDifficultAbleFlag.Add( 1, difficulty[1.ToString()].ToBoolean() );
				}else{
					practiceDifficult.dictDifficultAbleFlag.Add( 1, false );
				}

				if( difficulty.Keys.Contains( 2.ToString() ) )
				{
					practiceDifficult.dictDifficultAbleFlag.Add( 2, difficulty[2.ToString()].ToBoolean() );
				}else{
					practiceDifficult.dictDifficultAbleFlag.Add( 2, false );
				}

				if( difficulty.Keys.Contains( 3.ToString() ) )
				{
					practiceDifficult.dictDifficultAbleFlag.Add( 3, difficulty[3.ToString()].ToBoolean() );
				}else{
					practiceDifficult.dictDifficultAbleFlag.Add( 3, false );
				}

				if( difficulty.Keys.Contains( 5.ToString() ) )
				{
					practiceDifficult.dictDifficultAbleFlag.Add( 5, difficulty[5.ToString()].ToBoolean() );
				}else{
					practiceDifficult.dictDifficultAbleFlag.Add( 5, false );
				}

				if( difficulty.Keys.Contains( 4.ToString() ) )
				{
					practiceDifficult.dictDifficultAbleFlag.Add( 4, difficulty[4.ToString()].ToBoolean() );
				}else{
					practiceDifficult.dictDifficultAbleFlag.Add( 4, false );
				}
				// Dictionary.Add throws if the reply holds the same class_id twice.
				Data.PracticeInfo.dictClassIdDifficulty.Add(data[i]["class_id"].ToInt(), practiceDifficult );
			}
					

            return ret;
        }

    }
}
