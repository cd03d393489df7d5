/*
 * Picks a home-screen background by the local clock hour, loads it asynchronously through the
 * resource manager, assigns the texture, releases the previously loaded background and turns on
 * the matching particle effect. The last applied period and asset path are kept, so a reload
 * happens only when the period changes. onFirstStart registers the instance that GetInstance
 * returns, which is null until then.
 */
using UnityEngine;

public class MyPageUI : UIBase
{
	[SerializeField]
	private UITexture MypageBG;

	private const string MorningTimeBGStr = "bg_mypage_morning";
	private const string DayTimeBGStr = "bg_mypage_day";
	private const string NightTimeBGStr = "bg_mypage_night";

	private const int MorningStartTime = 04;
	private const int DayStartTime = 10;
	private const int NightStartTime = 18;

	[SerializeField]
	private GameObject MagicCircle;

	[SerializeField]
	private ParticleSystem[] BgEffects;

	/// <summary>
	/// Starts as NONE, so the first ChangeMyPageBG call always loads a background.
	/// </summary>
	private MyPageBGType m_MyPageBGType;
	private string m_MyPageBgPath;

	private enum MyPageBGType {
		NONE = 0,
		MORNING,
		DAYTIME,
		NIGHTTIME,
	}

	private static MyPageUI  m_instance = null;

	public override void onFirstStart()
	{
		m_instance  = this;
		base.onFirstStart();
	}

	protected override void onOpen()
	{
		base.onOpen();

		// On the home screen the period is rechecked on every open; elsewhere a background is
		// loaded only if no texture is set yet.
		if (UIManager.GetInstance().IsHome()){
			ChangeMyPageBG();
		} else {
			if (null == MypageBG.mainTexture) {
				ChangeMyPageBG();
			}
		}
	}

	public static  MyPageUI    GetInstance()
	{
		return m_instance;
	}

	private void ChangeMyPageBG() {
		string newBgStr;
		MyPageBGType newBgType;

		var hour = System.DateTime.Now.Hour;
		// Hours 4 to 9 are morning and 10 to 17 are day; everything else is night. At hour 3
		// neither range matches, so it falls to night, and at hour 10 it is day.
		if (MorningStartTime <= hour  &&  hour < DayStartTime){
			// 朝の背景
			newBgType = MyPageBGType.MORNING;
			newBgStr = MorningTimeBGStr;
		} else if (DayStartTime <= hour  &&  hour < NightStartTime){
			// 昼の背景
			newBgType = MyPageBGType.DAYTIME;
			newBgStr = DayTimeBGStr;
		} else {
			// 夜の背景
			newBgType = MyPageBGType.NIGHTTIME;
			newBgStr = NightTimeBGStr;
		}

		// 背景セット前の確認
		if (m_MyPageBGType == newBgType) {
			return;
		} else {
			// This is recorded before the load finishes, so a second call in the same period
			// returns early instead of queuing another load.
			m_MyPageBGType = newBgType;
		}

		var resManager = Cute.Toolbox.ResourcesManager;

		string newBgPath = resManager.GetAssetTypePath (newBgStr, Cute.ResourcesManager.AssetLoadPathType.Background);
		resManager.StartCoroutine_LoadAssetGroupAsync( newBgPath,
			()=> {
				MypageBG.mainTexture = resManager.LoadObject (
					resManager.GetAssetTypePath (newBgStr, Cute.ResourcesManager.AssetLoadPathType.Background, true), true, false
				) as Texture;

				// 古い背景を削除
				if (null != m_MyPageBgPath) {
					// The old asset is released only after the new texture has been assigned, not
					// before.
					resManager.RemoveAsset(m_MyPageBgPath);
				}
				// 新しい背景パスに置き換え
				m_MyPageBgPath = newBgPath;

				// 新しいエフェクトに置き換え
				ChangeBgEffect();
			}, true
		);

	}

	private void ChangeBgEffect() {
		// The array needs at least three entries: morning uses index 2, day uses 0 and night uses
		// 1.
		BgEffects[0].gameObject.SetActive (false);
		BgEffects[1].gameObject.SetActive (false);
		BgEffects[2].gameObject.SetActive (false);
		switch (m_MyPageBGType) {
			case MyPageBGType.MORNING:
				// 朝の背景
				BgEffects[2].gameObject.SetActive (true);
				break;
			case MyPageBGType.DAYTIME:
				// 昼の背景
				BgEffects[0].gameObject.SetActive (true);
				break;
			case MyPageBGType.NIGHTTIME:
				// 夜の背景
				BgEffects[1].gameObject.SetActive (true);
				break;
		}
	}

	public void	SetMagicCircle(bool isVisible)	{ MagicCircle.gameObject.SetActive(isVisible);	}
}
