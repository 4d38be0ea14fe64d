/*
 * Read access to the current stage name and total time, plus settable full-screen and volume
 * settings.
 */
using System;

namespace MayonakaMayoiga
{
    /// <summary>
    /// ゲーム全体の状態へのアクセス(Game.Services に登録される)
    /// </summary>
    public interface IGameState
    {
        string CurrentStageName { get; }
        TimeSpan TotalTime { get; }
        bool IsFullScreen { get; set; }
        float MusicVolume { get; set; }
        float SEVolume { get; set; }
    }
}
