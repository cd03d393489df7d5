/*
 * Three player actions, numbered 0 to 2: attack, evolve and play.
 */
namespace Wizard
{
    public enum PlayOutCommand
    {
        ATTACK = 0,
        EVOLVE = 1,
        PLAY = 2,
    };
}
