/*
 * Serializable holder of one URL; the private field is serialized so Unity can store it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ConversionData 
{
	[SerializeField]
	private string url;
	
	public ConversionData(string url)
	{
		this.url = url;
	}
	
	public string Url
	{
		get { return this.url; }
		set { this.url = value; }
	}
}
