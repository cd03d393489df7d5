/*
 * Adds nothing to VideoHostingImplBase, so every call gets the base class's behaviour.
 */
using UnityEngine;

public class VideoHostingImplNull : VideoHostingImplBase
{
}
