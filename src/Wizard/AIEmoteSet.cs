/*
 * Builds a list of emote commands, one per data asset and in asset order; each CreateFromAsset
 * call clears the earlier list first.
 */
using System.Collections.Generic;
using UnityEngine;
using Cute;

namespace Wizard
{
    public class AIEmoteSet
    {
        int nextKeyID = 0;

        List<AIEmoteCmd> cmdList = new List<AIEmoteCmd>();

        public AIEmoteSet()
        {
        }

        public void CreateFromAsset( List<AIEmoteDataAsset> assetList )
        {
            this.cmdList.Clear();
            this.nextKeyID = 1;

            foreach ( AIEmoteDataAsset asset in assetList )
            {
                this.cmdList.Add( new AIEmoteCmd( asset ) );
            }

        }

        /// <summary>
        /// Hands out the internal list itself, so callers see whatever the latest CreateFromAsset
        /// call built.
        /// </summary>
        public IEnumerable<AIEmoteCmd> EmoteCmds
        {
            get { return this.cmdList; }
        }

    }

}
