/*
 * Drives a character portrait on a battle panel. The portrait is the first child of the first NGUI
 * button, and its MELVEFEN motion is found on the first AppearChar call and kept after that. An
 * expression is shown by pausing the motion on a clip named after the FaceType member, and a
 * delayed Invoke later returns it to NORMAL. ChangeFace and ShakeCharacterPanel need AppearChar to
 * have run first, because the motion reference stays null until then.
 */
using UnityEngine;
using System.Collections;

public class CharPanelControl : MonoBehaviour {
    public enum FaceType
    {
        NONE = 0,

        NORMAL = 1,
        GREET,
        THANK,
        APOLOGY,
        PRAISE,
        SURPRISE,
        CONFUSE,
        WORRY,
        PROVOCATION,
        DAMAGE,
    }

    public NguiObjs nguiObjs;
    GameObject CharObj;
    MELVEFEN.Main.FlRoot CharRoot;
    MELVEFEN.Main.FlMotion CharMotion;

	void Start ()
    {
        //プレイヤー側の場合はフェイスアップをしない。
        if (gameObject.CompareTag("Player")) {
            nguiObjs.buttons[0].onClick.Clear();
        }
	}

    /// <summary>
    /// char表示
    /// </summary>
    public void AppearChar(int id)
    {
        if (CharObj == null)
        {
            CharObj = nguiObjs.buttons[0].transform.GetChild(0).gameObject;
            CharRoot = CharObj.transform.FindChild("MOT_root").GetComponent<MELVEFEN.Main.FlRoot>();
            CharMotion = MELVEFEN.Main.Utility.FlUtility.FindUI<MELVEFEN.Main.FlMotion>(CharRoot, CharRoot.gameObject, "MOT_root", false);
        }
        StartCoroutine(RunAppearChar());
    }

    IEnumerator RunAppearChar()
    {
        yield return new WaitForSeconds(0.2f);
        ResetFace();              // 0.2秒後、キャラ登場と合わせて表情モーションをリセット
    }

    /// <summary>
    /// キャラクター非表示
    /// </summary>
    public void HideChar()
    {
        nguiObjs.buttons[0].gameObject.SetActive(false);
    }

    /// <summary>
    /// キャラクターパネル（キャラクター含む）をゆらす
    /// </summary>
    public void ShakeCharacterPanel()
    {
        ChangeFace(FaceType.DAMAGE, 1.0f);
        iTween.ShakePosition(nguiObjs.buttons[0].gameObject, iTween.Hash("amount", Vector3.one * 0.1f, "time", 0.3f));
    }

    /// <summary>
    /// 表情変更
    /// </summary>
    public void ChangeFace(FaceType face, float time)
    {
        // The enum member's name is used as the clip name, so renaming a member changes which clip
        // is looked up; for example, DAMAGE pauses on the clip "DAMAGE".
        CharMotion.SetMotionPause(face.ToString());
        Invoke("ResetFace", time);
    }

    /// <summary>
    /// 表情を戻す
    /// </summary>
    void ResetFace()
    {
        CharMotion.SetMotionPause("NORMAL");
    }
}
