/*
 * Component holding an NGUI texture widget and a name string.
 */
using UnityEngine;

public class UIBase_Textuer : MonoBehaviour
{
	//  NGUI テクスチャ
	public UITexture texObj;
	public string    TextuerName = string.Empty;
}
