/*
 * Immutable end-of-race result, a win flag and GameOverType, the type RaceInfoHelper.showGameOver
 * takes.
 */
namespace Serialized
{
    public class GameOverInfo
    {
        public GameOverInfo(bool isWin, GameOverType gameOverType)
        {
            IsWin = isWin;
            GameOverType = gameOverType;
        }

        public readonly bool IsWin;
        public readonly GameOverType GameOverType;
    }
}
