// Which opponent class an AI style row or execute-line row applies to: COMMON to every class, otherwise the class id (1 elf ... 7 bishop).
namespace Wizard
{
	public enum AICategory
	{
		NONE = -1,
		COMMON,
		ELF,
		ROYAL,
		WITCH,
		DRAGON,
		NECRO,
		VAMPIRE,
		BISHOP,
	}
}
