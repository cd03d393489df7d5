/*
 * Holds a shared static maximum life value of 20 that stays writable at runtime.
 */
namespace Wizard
{
    public class AITestGlobal
    {
        public static int AI_MAX_LIFE = 20;
    }

}
