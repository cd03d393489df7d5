/*
 * Loads a named text resource, parses it with MiniJSON, and keeps the latest list in a static
 * field that each call overwrites.
 */
using MiniJSON;
using System.Collections;
using UnityEngine;
using Wizard;

public class JsonMgr
{
    public static IList DList;
    public static IList GetJSON(string JSONName)
    {
        TextAsset ta = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(JSONName)) as TextAsset;
        string s = ta.text;
        // The cast fails unless the JSON's top level is an array.
        IList MyDick = (IList)Json.Deserialize(s);
        DList = MyDick;
        return DList;
    }
}
