/*
 * Fills one shop row for a sleeve product with its name, up to four sleeve textures fanned out
 * according to how many sleeves the product holds, a buy button and a tap area on the sleeve
 * image. SetData stores the product, loads each sleeve texture through the master sleeve table,
 * lays the textures out, rebinds both callbacks and then shows either the buy button or the
 * purchased label. _SetBuyButton reads ProductInfo, so SetData must assign it before calling it.
 */
using System;
using UnityEngine;
using Cute;

public class CardSleevePlate : MonoBehaviour
{
	[SerializeField] UIEventListener _eventListenerSleeveImage;
	[SerializeField] UIButton m_BtnBuy;
	[SerializeField] UILabel m_LabelBuy;
	[SerializeField] UILabel m_LabelPurchased;

	[SerializeField] UILabel _LabelProductName;
	/// <summary>
	/// Slots past the product's sleeve count are disabled; the four-sleeve layout writes slots 0 to
	/// 3, so that case needs at least four entries here.
	/// </summary>
	[SerializeField] UITexture[] _uiSleeveTextureList;


	public Wizard.Scripts.Network.Data.TaskData.SleevePurchase.SleeveProductInfo ProductInfo { get; private set; }
    public Texture ImageTexture { get; private set; }

	private const int SLEEVE_TEXTURE_1 = 0;
	private const int SLEEVE_TEXTURE_2 = 1;
	private const int SLEEVE_TEXTURE_3 = 2;
	private const int SLEEVE_TEXTURE_4 = 3;



	/// <summary>
	/// Slot n of _uiSleeveTextureList gets POS_n and ANGLE_n of the layout matching the sleeve
	/// count; angles are rotations about the z axis in degrees, so Vector3.forward * 15f tilts that
	/// slot by 15 degrees.
	/// </summary>
	private static readonly Vector3 SLEEVE_NUM_4_POS_1 = new Vector3( -6.7f, 1.5f);
	private static readonly Vector3 SLEEVE_NUM_4_POS_2 = new Vector3( -6.9f, 9f);
	private static readonly Vector3 SLEEVE_NUM_4_POS_3 = new Vector3( -0.3f, 5.6f);
	private static readonly Vector3 SLEEVE_NUM_4_POS_4 = new Vector3( 3.5f, 2.4f);

	private static readonly Vector3 SLEEVE_NUM_4_ANGLE_1 = Vector3.forward *  15f;
	private static readonly Vector3 SLEEVE_NUM_4_ANGLE_2 = Vector3.zero;
	private static readonly Vector3 SLEEVE_NUM_4_ANGLE_3 = Vector3.forward * -8.5f;
	private static readonly Vector3 SLEEVE_NUM_4_ANGLE_4 = Vector3.forward * -15f;

	private static readonly Vector3 SLEEVE_NUM_3_POS_1 = new Vector3( -19f, 4.6f);
	private static readonly Vector3 SLEEVE_NUM_3_POS_2 = new Vector3( -12f, 9f);
	private static readonly Vector3 SLEEVE_NUM_3_POS_3 = new Vector3( -2.8f, 7.5f);

	private static readonly Vector3 SLEEVE_NUM_3_ANGLE_1 = Vector3.forward *  15f;
	private static readonly Vector3 SLEEVE_NUM_3_ANGLE_2 = Vector3.zero;
	private static readonly Vector3 SLEEVE_NUM_3_ANGLE_3 = Vector3.forward * -17f;

	private static readonly Vector3 SLEEVE_NUM_2_POS_1 = new Vector3( -7.6f, 5.6f);
	private static readonly Vector3 SLEEVE_NUM_2_POS_2 = new Vector3( -3f, 2.6f);

	private static readonly Vector3 SLEEVE_NUM_2_ANGLE_1 = Vector3.forward *  15f;
	private static readonly Vector3 SLEEVE_NUM_2_ANGLE_2 = Vector3.forward * -15f;

	private static readonly Vector3 SLEEVE_NUM_1_POS_1 = Vector3.zero;
	private static readonly Vector3 SLEEVE_NUM_1_ANGLE_1 = Vector3.zero;




	/// <summary>
	/// The purchased label's text is set once here; SetData and _SetBuyButton only change whether
	/// it is visible.
	/// </summary>
	void Start()
	{
		m_LabelPurchased.text = Wizard.Data.SystemText.Get("Shop_0100");
	}

	/// <summary>
	/// CardSleevePlateにデータセット
	/// </summary>
	/// <param name="productInfo">プロダクト</param>
	public void SetData(
		Wizard.Scripts.Network.Data.TaskData.SleevePurchase.SleeveProductInfo productInfo,
		EventDelegate onPushBuyBtnCallback = null,
		Action onTapSleeveImage = null)
	{
		ProductInfo = productInfo;

        _LabelProductName.text = productInfo.name;


		// With four slots and a product of two sleeve IDs, slots 0 and 1 are enabled and given
		// textures while slots 2 and 3 are disabled; an ID missing from SleeveIdDic makes the
		// dictionary lookup throw.
		for(int texIndex = 0; texIndex < _uiSleeveTextureList.Length; texIndex++)
		{
			if(texIndex < productInfo.sleeveIdList.Count)
			{
				_uiSleeveTextureList[texIndex].enabled = true;
				_uiSleeveTextureList[texIndex].mainTexture = 
					Cute.Toolbox.ResourcesManager.LoadObject<Texture>(
						Cute.Toolbox.ResourcesManager.GetAssetTypePath(
							Wizard.Data.Master.SleeveIdDic[ productInfo.sleeveIdList[texIndex]].sleeve_path,
							Cute.ResourcesManager.AssetLoadPathType.SleeveTexture ) );
			}
			else
			{
				_uiSleeveTextureList[texIndex].enabled = false;
			}
		}

		// Counts other than 2, 3 or 4 fall through to the single-sleeve branch, which places only
		// slot 0 at the origin.
		_SetSleeveTexturePos(productInfo.sleeveIdList.Count);


		// Rows are reused by the page's wrap content, so the old handler is cleared first; without
		// this every SetData would add another callback and one tap would fire the handlers of
		// earlier products too.
		m_BtnBuy.onClick.Clear();
		m_BtnBuy.onClick.Add(onPushBuyBtnCallback);

		// Assigning onClick replaces the previous handler instead of adding one, keeping reused
		// rows bound only to their current product.
		_eventListenerSleeveImage.onClick = null;
		_eventListenerSleeveImage.onClick = delegate(GameObject g)
		{
			onTapSleeveImage.Call();
		};

		// A product that is already bought hides the button and shows the purchased label instead.
		_SetBuyButton(!productInfo.is_purchased);
	}

	/// <summary>
	/// Only the slots in use are moved; disabled slots keep their earlier transform, which does not
	/// matter because they are hidden.
	/// </summary>
	void _SetSleeveTexturePos(int sleeveNum)
	{


		if(sleeveNum == 4)
		{

			_uiSleeveTextureList[0].gameObject.transform.localPosition = SLEEVE_NUM_4_POS_1;
			_uiSleeveTextureList[1].gameObject.transform.localPosition = SLEEVE_NUM_4_POS_2;
			_uiSleeveTextureList[2].gameObject.transform.localPosition = SLEEVE_NUM_4_POS_3;
			_uiSleeveTextureList[3].gameObject.transform.localPosition = SLEEVE_NUM_4_POS_4;


			_uiSleeveTextureList[0].gameObject.transform.localEulerAngles = SLEEVE_NUM_4_ANGLE_1;
			_uiSleeveTextureList[1].gameObject.transform.localEulerAngles = SLEEVE_NUM_4_ANGLE_2;
			_uiSleeveTextureList[2].gameObject.transform.localEulerAngles = SLEEVE_NUM_4_ANGLE_3;
			_uiSleeveTextureList[3].gameObject.transform.localEulerAngles = SLEEVE_NUM_4_ANGLE_4;

		}
		else if(sleeveNum == 3)
		{
			_uiSleeveTextureList[0].gameObject.transform.localPosition = SLEEVE_NUM_3_POS_1;
			_uiSleeveTextureList[1].gameObject.transform.localPosition = SLEEVE_NUM_3_POS_2;
			_uiSleeveTextureList[2].gameObject.transform.localPosition = SLEEVE_NUM_3_POS_3;


			_uiSleeveTextureList[0].gameObject.transform.localEulerAngles = SLEEVE_NUM_3_ANGLE_1;
			_uiSleeveTextureList[1].gameObject.transform.localEulerAngles = SLEEVE_NUM_3_ANGLE_2;
			_uiSleeveTextureList[2].gameObject.transform.localEulerAngles = SLEEVE_NUM_3_ANGLE_3;
		}
		else if(sleeveNum == 2)
		{
			_uiSleeveTextureList[0].gameObject.transform.localPosition = SLEEVE_NUM_2_POS_1;
			_uiSleeveTextureList[1].gameObject.transform.localPosition = SLEEVE_NUM_2_POS_2;


			_uiSleeveTextureList[0].gameObject.transform.localEulerAngles = SLEEVE_NUM_2_ANGLE_1;
			_uiSleeveTextureList[1].gameObject.transform.localEulerAngles = SLEEVE_NUM_2_ANGLE_2;
		}
		else
		{
			_uiSleeveTextureList[0].gameObject.transform.localPosition = SLEEVE_NUM_1_POS_1;
			_uiSleeveTextureList[0].gameObject.transform.localEulerAngles = SLEEVE_NUM_1_ANGLE_1;
		}
	}

	/// <summary>
	/// When enabled, free products get the Shop_0099 text and others Shop_0095; when disabled,
	/// m_LabelBuy is left as it was because the button is hidden.
	/// </summary>
	void _SetBuyButton(bool isEnable)
	{
		if(isEnable)
		{
			m_BtnBuy.gameObject.SetActive(true);
			m_BtnBuy.isEnabled = true;
			m_LabelPurchased.gameObject.SetActive(false);


			if(ProductInfo.is_free){
				m_LabelBuy.text = Wizard.Data.SystemText.Get("Shop_0099");
			}else{
				m_LabelBuy.text = Wizard.Data.SystemText.Get("Shop_0095");
			}
		}
		else
		{
			m_BtnBuy.gameObject.SetActive(false);
			m_LabelPurchased.gameObject.SetActive(true);
		}
	}
}
