/*
 * Contract for game flow steps: start, pause, level complete, game complete and game over.
 */
using UnityEngine;

public interface ILevelController
{
    void StartGame();
    void PauseGame();
    void LevelComplete();
    void GameComplete();
    void GameOver();
}
