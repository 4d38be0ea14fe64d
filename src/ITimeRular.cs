/*
 * Marks where a measured stretch of processing begins and ends, paired by index and name.
 */
using Microsoft.Xna.Framework;

namespace MayonakaMayoiga
{
    /// <summary>
    /// 時間錨(処理時間の計測区間の印付け)
    /// </summary>
    public interface ITimeRular
    {
        void beginMark(int index, string name, Color col);
        void endMark(int index, string name);
    }
}
