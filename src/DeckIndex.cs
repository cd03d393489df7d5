/*
 * Holds a deck ID on a GameObject; any code can read or set it.
 */
using UnityEngine;

/// <summary>
/// デッキのIDを保存する（enemyデッキ用）
/// </summary>
public class DeckIndex : MonoBehaviour {
    public int DeckId { get; set; }
}
