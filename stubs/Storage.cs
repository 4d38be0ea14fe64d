// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Storage (StorageDevice, StorageContainer),
// which MonoGame dropped. A container is a real folder under the user's home, created when
// missing; the environment variable MAYOIGA_STORAGE points it elsewhere (tests use their own).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public StorageContainer OpenContainer(string titleName)
        {
            string root = Environment.GetEnvironmentVariable("MAYOIGA_STORAGE");
            if (string.IsNullOrEmpty(root))
                root = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "SavedGames");
            return new StorageContainer(System.IO.Path.Combine(root, titleName));
        }
    }

    public class StorageContainer : IDisposable
    {
        private readonly string path;

        internal StorageContainer(string _path)
        {
            path = _path;
            Directory.CreateDirectory(path);
        }

        public string Path
        {
            get { return path; }
        }

        public void Dispose()
        {
        }
    }
}
