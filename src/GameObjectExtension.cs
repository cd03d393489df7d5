/*
 * Sets a GameObject's layer and, when asked, the layer of every descendant; a null object is
 * ignored.
 */
using UnityEngine;

public static class GameObjectExtension
{
    /// <summary>
    /// GameObjectのレイヤーを設定する
    /// </summary>
    public static void SetLayer(this GameObject gameObject, int layer, bool isSetChildren )
    {
        if (gameObject == null)
        {
            return;
        }

        gameObject.layer = layer;
        if (isSetChildren)
        {
            // Depth-first: each child repeats the same call with the same flag.
            foreach (Transform child in gameObject.transform )
            {
                SetLayer(child.gameObject, layer, isSetChildren);
            }
        }
    }

}
