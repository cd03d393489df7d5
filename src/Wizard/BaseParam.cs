/*
 * Common base for every task's request parameter class; it adds nothing to PostParams.
 */
using UnityEngine;
using Cute;

namespace Wizard
{
    /// <summary>
    /// 引数用基底クラス.
    /// </summary>
    public class BaseParam : PostParams
    {
        public BaseParam()
        {
        }
    }
}
