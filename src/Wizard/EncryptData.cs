/*
 * An empty class in the Wizard namespace, with no fields or methods.
 */
namespace Wizard
{
	public class EncryptData
	{
	}
}
