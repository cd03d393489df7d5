// What a battle result screen offers after the result animation (retry, next chapter, back home...): set up for
// win or loss under a parent object, then shown.
using UnityEngine;

public interface INextSceneSelector
{
	void Setup(bool isWin, GameObject gameObject);
	void Show();
}
