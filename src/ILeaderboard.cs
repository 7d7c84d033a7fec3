/*
 * Contract for submitting a long score and showing the leaderboard.
 */
using UnityEngine;

public interface ILeaderboard
    {
        void SubmitScore(long score);
        void ShowLeaderboard();
    }
