/*
 * Holds a shared one-element string array containing "OK" and exposes it through a read-only
 * property that returns the same instance on every read.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace MayonakaMayoiga
{
    internal class Common
    {
        private static readonly string[] msgButton = new string[]{"OK"};
        public static string[] MsgButton
        {
            get { return msgButton; }
        }
    }
}
