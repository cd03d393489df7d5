/*
 * Exposes the system clipboard text as one static property for reading and writing.
 */
using UnityEngine;

public class ClipboardHelper {

    public static string Clipboard {

        get {
            return GUIUtility.systemCopyBuffer;
        }

        set {
            GUIUtility.systemCopyBuffer = value;
        }

    }

}
