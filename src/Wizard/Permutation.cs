/*
 * Lazily lists every ordering of a list's items as arrays, building each one by moving one
 * remaining item onto the prefix and recursing on the rest.
 */
using System;
using System.Linq;
using System.Collections.Generic;
namespace Wizard {
	public class Permutation {
		public Permutation() {
		}

		public IEnumerable<T[]> Enumerate<T>(List<T> numbers) {
			return _GetPermutations(new List<T>(), numbers);
		}
		//最悪の場合4の階乗だが、その前に引数がなくなるはずだからだいじょぶ
		//丁寧に処理してもいいんですが...
		IEnumerable<T[]> _GetPermutations<T>(IEnumerable<T> seq, IEnumerable<T> numbers)
		{
			// An empty input yields one empty array.
			if (!numbers.Any()) yield return seq.ToArray();

			int index = 0;
			foreach (T n in numbers){
				int skip = index++;
				var nums = numbers.Where((x, j) => j != skip);
				var sequence = seq.Concat(new[] { n });
				var perms = _GetPermutations(sequence, nums);
				
				foreach (T[] arr in perms) yield return arr;
			}
		}
	}
}
