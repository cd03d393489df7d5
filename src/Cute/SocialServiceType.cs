/*
 * The social sign-in services, numbered as the server numbers social account types.
 */
namespace Cute
{
	public enum SocialServiceType
	{
		NONE = 0,
		GOOGLE = 1,
		IOS = 2,
		FACEBOOK = 3,
	}
}
