/*
 * Pairs a Vfx with a result value. It also adds extensions that call every handler of a multicast
 * Vfx-returning delegate with the same arguments and gather the returned Vfx into one parallel
 * player.
 */
using System;

namespace Wizard.Battle.View.Vfx
{
	/// <summary>
	/// Vfxとそのリザルトをペアにしたモノ
	/// </summary>
	public class VfxWith<T>
	{
		public VfxWith(VfxBase vfx, T value)
		{
			this.Vfx = vfx;
			Value = value;
		}

		public VfxBase Vfx { get; private set; }
		public T Value { get; private set; }
	}

	public static class VfxResultEventExtension
	{
		/// <summary>
		/// デリゲートのリストからVfxResultを取り出す
		/// </summary>
		static public VfxBase GetAllFuncVfxResults(this Func<VfxBase> func)
		{
			return CallAllFunc(func, d => ((Func<VfxBase>)d)());
		}

		public static VfxBase GetAllFuncVfxResults<T1>(this Func<T1, VfxBase> func, T1 arg1)
		{
			return CallAllFunc(func, d => ((Func<T1, VfxBase>)d)(arg1));
		}
        

		public static VfxBase GetAllFuncVfxResults<T1, T2>(this Func<T1, T2, VfxBase> func, T1 arg1, T2 arg2)
		{
			return CallAllFunc(func, d => ((Func<T1, T2, VfxBase>)d)(arg1, arg2));
		}

		public static VfxBase GetAllFuncVfxResults<T1, T2, T3>(this Func<T1, T2, T3, VfxBase> func, T1 arg1, T2 arg2, T3 arg3)
		{
			return CallAllFunc(func, d => ((Func<T1, T2, T3, VfxBase>)d)(arg1, arg2, arg3));
		}
        
		/// <summary>
		/// デリゲート一覧の入ったVfx
		/// </summary>
		private static VfxBase CallAllFunc(Delegate func, Func<Delegate, VfxBase> call)
		{
			// A delegate with no handlers is null, which yields the empty NullVfx instead of an
			// empty parallel player.
			if (func == null)
			{
				return NullVfx.GetInstance();
			}

			var parallel = ParallelVfxPlayer.Create();

			// Each handler is invoked separately because calling a multicast Func directly returns
			// only the last handler's result; with three handlers the parallel player holds three
			// Vfx.
			foreach (Delegate f in func.GetInvocationList())
			{
				var result = call(f);
				parallel.Register(result);
			}
			return parallel;
		}
	}
}
