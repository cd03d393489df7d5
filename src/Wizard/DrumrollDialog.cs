/*
 * Dialog that builds a drum-roll picker from a list of texts, preselecting defaultIndex and
 * reporting the chosen index through selectCallback.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Wizard 
{
    public class DrumrollDialog : UIBase
	{
        [SerializeField]
        private UtilityDrumrollScroll _drumroll;

        public void CreateDrumroll(List<string> textList, int defaultIndex, System.Action<int> selectCallback, System.Action createCallback = null)
        {
            // The build coroutine runs on this dialog, so disabling or destroying the dialog stops
            // it.
            StartCoroutine(_drumroll.CreateDrumrollScroll_Coroutine(textList, defaultIndex, selectCallback, createCallback));
        }
    }

}
