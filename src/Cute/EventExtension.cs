/*
 * Provides null-safe extension wrappers for Action and Func delegates with up to three arguments.
 * Call invokes the delegate only when it is not null; otherwise the Func forms return default(TR),
 * such as 0 for int or null for a reference type. For a multicast Func, Call returns only the last
 * handler's result, while GetAllFuncCallResults runs every handler through CallAllFunc and returns
 * all of their results.
 */
using System;

namespace Cute
{
	public static class EventExtension
	{
		#region Call

		public static void Call( this Action action )
		{
			if( action == null )
				return;

			action();
		}

		public static void Call<T1>( this Action<T1> action, T1 arg1 )
		{
			if( action == null )
				return;
			
			action( arg1 );
		}

		public static void Call<T1,T2>( this Action<T1,T2> action, T1 arg1, T2 arg2 )
		{
			if( action == null )
				return;
			
			action( arg1, arg2 );
		}

		public static void Call<T1,T2,T3>( this Action<T1,T2,T3> action, T1 arg1, T2 arg2, T3 arg3 )
		{
			if( action == null )
				return;
			
			action( arg1, arg2, arg3 );
		}

		#endregion // Call

		#region Invoke

		public static TR Call<TR>( this Func<TR> func )
		{
			if( func == null )
				return default( TR );
			
			var result = func();
			return result;
		}

		public static TR Call<T1, TR>( this Func<T1, TR> func, T1 arg1 )
		{
			if( func == null )
				return default( TR );
			
			var result = func( arg1 );
			return result;
		}

		public static TR Call<T1,T2, TR>( this Func<T1, T2, TR> func, T1 arg1, T2 arg2 )
		{
			if( func == null )
				return default( TR );
			
			var result = func( arg1, arg2 );
			return result;
		}

		public static TR Call<T1,T2,T3, TR>( this Func<T1, T2, T3, TR> func, T1 arg1, T2 arg2, T3 arg3 )
		{
			if( func == null )
				return default( TR );
			
			var result = func( arg1, arg2, arg3 );
			return result;
		}
		#endregion // Invoke

		#region Get all call results

		public static TR[] GetAllFuncCallResults<TR>( this Func<TR> func )
		{
			// A null delegate gives an empty array rather than null, so callers can loop over the
			// result without checking.
			if( func == null )
				return new TR[0];

			return CallAllFunc<TR>( func, f => ((Func<TR>)f).Invoke() );
		}

		public static TR[] GetAllFuncCallResults<T1, TR>( this Func<T1, TR> func, T1 arg1 )
		{
			if( func == null )
				return new TR[0];

			return CallAllFunc<TR>( func, f => ((Func<T1, TR>)f).Invoke( arg1 ) );
		}

		public static TR[] GetAllFuncCallResults<T1,T2, TR>( this Func<T1, T2, TR> func, T1 arg1, T2 arg2 )
		{
			if( func == null )
				return new TR[0];
			
			return CallAllFunc<TR>( func, f => ((Func<T1, T2, TR>)f).Invoke( arg1, arg2 ) );
		}

		public static TR[] GetAllFuncCallResults<T1,T2,T3, TR>( this Func<T1, T2, T3, TR> func, T1 arg1, T2 arg2, T3 arg3 )
		{
			if( func == null )
				return new TR[0];
			
			return CallAllFunc<TR>( func, f => ((Func<T1, T2, T3, TR>)f).Invoke( arg1, arg2, arg3 ) );
		}

		#endregion // Get all call results

		#region Call all func

		/// <summary>
		/// Calls each delegate in invocation-list order through call, which casts it back to its
		/// concrete Func type. With three handlers the array holds three results in subscription
		/// order. An exception from one handler stops the rest and propagates to the caller.
		/// </summary>
		static TR[] CallAllFunc<TR>( Delegate func, Func<Delegate, TR> call )
		{
			var delegates = func.GetInvocationList();
			var callLength = delegates.Length;
			
			var results = new TR[callLength];
			for( var i = 0; i < callLength; ++i )
			{
				var result = call( delegates[i] );
				results[i] = result;
			}
			
			return results;
		}

		#endregion // Call all func
	}
}
