/*
 * Carries the three raw strings of one tag: a type name, an argument expression and a condition
 * expression. AIPlayTag.InitFromTextAsset matches Type against known names and parses Arg and
 * Condition.
 */
using System;
using UnityEngine;

namespace Wizard
{
    /// <summary>
    /// タグとして使用するscript文字列のバリデータ
    /// </summary>
    public class AIPlayTagAsset
    {

        public AIPlayTagAsset()
        {
        }

        public string Type
        {
            get;
            set;
        }

        // ex: "ALLY_UNG * 50.0", "ENEMY_UNG * 100.0"
        public string Arg
        {
            get;
            set;
        }

        // ex: "ALLY_TN = 1"
        public string Condition
        {
            get;
            set;
        }

    }
}
