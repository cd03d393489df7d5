/**
 * LibUI.cs
 * NGUI操作系ライブラリ
 * 
 */
using UnityEngine;

/// <summary>
/// Returns a random float within the given range by delegating to Unity's Random.Range.
/// </summary>
public class LibUI
{

   
	public static float randomVal(float min,float max)
	{	
		return Random.Range(min,max);
	}
}
