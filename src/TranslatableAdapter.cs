// Component on a card wrap object telling attack effects whether that object may be moved (translated) now.
using UnityEngine;

public class TranslatableAdapter : MonoBehaviour
{
	public bool CanTranslate
	{
		get { return isActiveAndEnabled; }
	}
}
