/*
 * Shows battery charge as one of six sprites with a percentage label, and toggles a charging
 * sprite, using data from WizardNative.Instance. The GameObject is registered with that instance
 * while it exists, and the display refreshes on Start and on each enable.
 */
using UnityEngine;

public class UIBattery : MonoBehaviour {
	[SerializeField]
	private UISprite BatterySprite;
	[SerializeField]
	private UISprite ChargingSprite;
	[SerializeField]
	private UILabel  BatteryLevelLabel;
	
	private void Awake()
	{
		WizardNative.Instance.AddList(gameObject);
	}
	
	private void Start()
	{
		BatterySprite = GetComponent<UISprite>();
		UpdateIcon();
	}
	
	public void UpdateIcon()
	{
		if (WizardNative.Instance.m_IsCharging)
			ChargingSprite.gameObject.SetActive(true);
		else
			ChargingSprite.gameObject.SetActive(false);
		
		// Level divided by scale gives a fraction: for example, 45 out of 100 gives 0.45, which
		// selects icon_battery_04 and shows 45 in the label.
		float rate = (float)WizardNative.Instance.m_BatteryLevel / (float)WizardNative.Instance.m_BatteryScale;
		string spriteName = "";
		
		if (rate >= 0.8f){
			spriteName = "icon_battery_06";
		}
		else if (rate >= 0.5f){
			spriteName = "icon_battery_05";
		}
		else if (rate >= 0.3f){
			spriteName = "icon_battery_04";
		}
		else if (rate >= 0.2f){
			spriteName = "icon_battery_03";
		}
		else if (rate >= 0.1f){
			spriteName = "icon_battery_02";
		}
		else{
			spriteName = "icon_battery_01";
		}
		
		BatteryLevelLabel.text = (rate * 100f).ToString();
		BatterySprite.spriteName = spriteName;
	}
	
	private void OnEnable()
	{
		UpdateIcon();
	}
	
	private void OnDestroy()
	{
		WizardNative.Instance.RemoveList(gameObject);
	}
}
