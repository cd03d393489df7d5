/*
 * An empty singleton MonoBehaviour built on SingletonMonoBehaviour.
 */
using UnityEngine;

namespace Wizard
{
    public class TempData : SingletonMonoBehaviour<TempData>
    {

    }
}
