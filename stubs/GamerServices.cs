// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices (Guide, MessageBoxIcon), which
// MonoGame dropped. Only the members that the game calls. This machine has one storage device,
// so the device selector completes at once; message boxes go through MonoGame's MessageBox and,
// like every Begin call of the Guide, return without holding up the game loop.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert,
    }

    public static class Guide
    {
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            Task<StorageDevice> task = Task.FromResult(new StorageDevice());
            if (callback != null)
                callback(task);
            return task;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            // MonoGame's DesktopGL has no message box window, so the text also goes to the error
            // output where it can be read.
            Console.Error.WriteLine(icon + ": " + title + ": " + text);
            Task<int?> task = Input.MessageBox.Show(title, text, buttons);
            if (callback != null)
                task.ContinueWith(t => callback(t));
            return task;
        }
    }
}
