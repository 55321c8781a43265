// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Storage, which MonoGame lacks: a player's storage
// device is a folder on this machine, one per title and player, under the user's local
// application data folder.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        readonly PlayerIndex player;

        internal StorageDevice(PlayerIndex player)
        {
            this.player = player;
        }

        public bool IsConnected
        {
            get { return true; }
        }

        /// <summary>
        /// Opens the title's folder of this player, creating it when missing.
        /// </summary>
        public StorageContainer OpenContainer(string titleName)
        {
            string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.Create);
            string path = System.IO.Path.Combine(root, titleName, "Player" + ((int)player + 1));
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    public class StorageContainer : IDisposable
    {
        internal StorageContainer(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        /// <summary>
        /// A folder holds nothing open.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class StorageDeviceNotConnectedException : Exception
    {
        public StorageDeviceNotConnectedException(string message)
            : base(message)
        {
        }
    }
}
