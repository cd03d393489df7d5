/*
 * Defines a colour choice list and a static Log entry point that takes content, a colour, and an
 * optional title and target object.
 */
using UnityEngine;

namespace MELVEFEN.Main
{
    public class FlLog
    {
        public enum ColorTypes
        {
            /// <summary>
            /// None comes first, so a ColorTypes value that is never set equals None.
            /// </summary>
            None,
            Red,	//赤
            Yellow,	//黄
            Blue,	//青
            Cyan,	//水
            Green,	//緑
            Lime,	//黄緑
            Olive,	//草
            Orange,	//橙
            Purple,	//紫
            Magenta,//赤紫？
        }

        public static void Log(object content, ColorTypes colorType, string title = "", GameObject target = null)
        {
        }
    }
}
