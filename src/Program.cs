namespace MayonakaMayoiga
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// メイン エントリ ポイント.
        /// </summary>
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
#endif
}
