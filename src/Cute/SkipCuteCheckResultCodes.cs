/*
 * Holds the result codes that callers mark as exempt from result-code checks, plus a separate
 * skip-all flag. The flag and the list are independent of each other, and Add accepts duplicates.
 */
using System.Collections.Generic;

namespace Cute
{
    // 結果コードのチェックを省略する対象
    internal class SkipCuteCheckResultCodes
    {
        private bool skipAll;
        private List<int> resultCodes = new List<int>();

        public SkipCuteCheckResultCodes()
        {

        }

        public void setSkipAll(bool pSkipAll)
        {
            skipAll = pSkipAll;
        }

        public bool isSkipAll()
        {
            return skipAll;
        }

        public void Add(int resultCode)
        {
            resultCodes.Add(resultCode);
        }

        public void Add(List<int> pResultCodes)
        {
            resultCodes.AddRange(pResultCodes);
        }

        public bool Contains(int resultCode)
        {
            return resultCodes.Contains(resultCode);
        }

        public void Clear()
        {
            // Empties only the list; skipAll keeps its current value.
            resultCodes.Clear();
        }
    }
}
