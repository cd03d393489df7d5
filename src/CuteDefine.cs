/*
 * Holds shared constants for frame rates and a 960 by 640 base screen size, with the halves kept
 * as separate constants (480 and 320).
 */
using UnityEngine;

//==============================================================================
//  DEFINES
//==============================================================================
public class CuteDefine
{
	// frame 관련
	public const int NORMAL_FRAME_RATE 			= 30;
	public const int MAX_FRAME_RATE 			= 60;

	public const int BASE_SCREEN_WIDTH 			= 960;
	public const int BASE_SCREEN_WIDTH_HALP 		= 480;

	public const int BASE_SCREEN_HEIGHT 			= 640;
	public const int BASE_SCREEN_HEIGHT_HALP 		= 320;


	public const bool USE_FOX = true;
}
