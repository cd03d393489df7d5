/*
 * Holds one asset's manifest entry (file name split into base name and extension, data hash,
 * version, category and an extra field) and answers questions about it. Category checks compare
 * against two static lists shared by every instance, and the setters replace those lists
 * wholesale. Version checks treat an all-numeric, eight-character version as a release number and
 * compare such numbers as integers.
 */
using UnityEngine;
using System.IO;
using System;

namespace Cute
{
	public class AssetManifest
	{
		public string filename { get; private set; }
		public string name { get; private set; }
		public string extension { get; private set; }
		public string dataHash { get; set; }
		public string version{ get; private set; }
		public string category{ get; private set; }
		public string etc{ get; private set; }

		/// <summary>
		/// Static and shared, so replacing it through SetCommonCategoryList changes IsPreDownload
		/// for every manifest at once.
		/// </summary>
		public static string[] commonCategorylist = { "common", "tutorial" };
		public static string[] tutorialCategorylist = { "tutorial" };

		public AssetManifest( string name, string data, string version, string category, string etc )
		{
			// GetExtension keeps the dot, so "a.unity3d" gives extension ".unity3d" and name "a";
			// with no extension it gives "" and name is the whole string.
			this.extension = Path.GetExtension( name );
			this.name = name.Substring( 0, name.Length - this.extension.Length );
			this.filename = name;
			this.dataHash = data;
			this.version = version;
			this.category = category;
			this.etc = etc;
		}

		public void Dump()
		{
		}

		public static void SetCommonCategoryList(string[] list)
		{
			commonCategorylist = list;
		}
		public static void SetTutorialCategoryList(string[] list)
		{
			tutorialCategorylist = list;
		}
			
		public bool IsPreDownload()
		{
			for (int i = 0; i < commonCategorylist.Length; ++i) {
				if (category.Equals (commonCategorylist [i])) {
					return true;
				}
			}
			return false;
		}

		public bool IsTutorialAsset()
		{
			for (int i = 0; i < tutorialCategorylist.Length; ++i) {
				if (category.Equals (tutorialCategorylist [i])) {
					return true;
				}
			}
			return false;
		}

		public bool IsDevelopmentVersion()
		{
			int parsed;
			// True unless the version parses as an int and is exactly eight characters; "12345678"
			// counts as a release, "dev" does not.
			return !int.TryParse (version, out parsed) || version.Length != 8;
		}

		public bool IsNewVersion( string targetVersion )
		{
			// A target of any other length counts as newer; an eight-character target that is not
			// numeric makes int.Parse throw, which is logged and yields false.
			if (targetVersion.Length != 8) {
				// error
				return true;
			}
			if ( this.IsDevelopmentVersion() ) {
				// parse error
				return false;
			}
			try{
				if( int.Parse( targetVersion ) > int.Parse( this.version ) ) {
					return true;
				}
			}catch( Exception e ) {
				Debug.LogError(e.Message);
			}
			return false;
		}
	}
}
