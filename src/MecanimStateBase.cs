// One state (screen mode) of a MecanimSceneBase: opened, updated every frame, asked before it closes, and closed with an optional animation.
using UnityEngine;

public class MecanimStateBase : MonoBehaviour
{
	// the animator trigger played when this state closes ("" closes at once)
	public string CloseStateName { get; set; }

	public bool IsOpen { get; private set; }

	// May this state close for next now? (isSkip: the close animation is skipped)
	public virtual bool onCloseRequest(MecanimStateBase next, bool isSkip)
	{
		return true;
	}

	public virtual void onOpen()
	{
		IsOpen = true;
		gameObject.SetActive(true);
	}

	// Called every frame while this state is the open one.
	public virtual void onMove()
	{
	}

	public virtual void onClose()
	{
		IsOpen = false;
	}

	// Called every frame while the close animation runs.
	public virtual void onUpdateCloseAnim()
	{
	}

	public virtual void onFinishCloseAnim()
	{
		gameObject.SetActive(false);
	}

	// An event of the scene's animation (value is the event's number).
	public virtual void onNotify(int value)
	{
	}
}
