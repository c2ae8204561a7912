/*
 * Delegate type for a callback that receives an integer score.
 */
namespace CyveTix.Game.Utility
{
    public delegate void GameScoreSubmit(int score);
}
