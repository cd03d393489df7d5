/*
 * Request body carrying a single transition code, empty by default.
 */
using LitJson;

using System.Security.Cryptography;

using Cute;

namespace Cute
{
    // 引き継ぎコードの送信用パラメータ
    internal class TransitionCodeParams:PostParams
    {
        public string transition_code = string.Empty;
    }
}
