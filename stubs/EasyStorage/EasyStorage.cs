// Working replacement for the EasyStorage save library, which no registry serves. It keeps only
// the members the game calls. There is one save device: the user's local application data folder.
// A container is a folder in it and a file is a file in that folder. Saves and loads run their
// action on a worker thread; the device is busy until the action has finished.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    public enum Language
    {
        English
    }

    public static class EasyStorageSettings
    {
        /// <summary>The languages of the device selector's text; there is no selector to show here.</summary>
        public static void SetSupportedLanguages(params Language[] languages)
        {
        }
    }

    public delegate void FileAction(Stream stream);

    public enum SaveDeviceEventResponse
    {
        Prompt,
        Force,
        Nothing
    }

    public class SaveDeviceEventArgs : EventArgs
    {
        public SaveDeviceEventResponse Response { get; set; }
        public PlayerIndex? PlayerToPrompt { get; set; }
    }

    public class FileActionCompletedEventArgs : EventArgs
    {
        public FileActionCompletedEventArgs(Exception error)
        {
            Error = error;
        }

        public Exception Error { get; private set; }
    }

    public delegate void SaveCompletedEventHandler(object sender, FileActionCompletedEventArgs args);

    public interface IAsyncSaveDevice
    {
        bool IsReady { get; }
        bool IsBusy { get; }
        event SaveCompletedEventHandler SaveCompleted;
        void SaveAsync(string containerName, string fileName, FileAction action);
        void LoadAsync(string containerName, string fileName, FileAction action);
    }

    public class SharedSaveDevice : IGameComponent, IAsyncSaveDevice
    {
        string root;
        int pending;

        // The one device is always there, so these are never raised.
#pragma warning disable 67
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;
#pragma warning restore 67
        public event SaveCompletedEventHandler SaveCompleted;

        public bool IsReady
        {
            get { return root != null; }
        }

        public bool IsBusy
        {
            get { return Volatile.Read(ref pending) > 0; }
        }

        public void Initialize()
        {
        }

        /// <summary>Selects the only device there is: the local application data folder.</summary>
        public void PromptForDevice()
        {
            root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
        }

        public void SaveAsync(string containerName, string fileName, FileAction action)
        {
            string path = Path.Combine(root, containerName, fileName);
            Run(() =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (FileStream stream = File.Create(path))
                {
                    action(stream);
                }
            }, error =>
            {
                if (SaveCompleted != null)
                {
                    SaveCompleted(this, new FileActionCompletedEventArgs(error));
                }
            });
        }

        /// <summary>A file that does not exist yet runs no action.</summary>
        public void LoadAsync(string containerName, string fileName, FileAction action)
        {
            string path = Path.Combine(root, containerName, fileName);
            Run(() =>
            {
                if (File.Exists(path))
                {
                    using (FileStream stream = File.OpenRead(path))
                    {
                        action(stream);
                    }
                }
            }, error => { });
        }

        /// <summary>
        /// Runs the work on a worker thread. An exception from the work is caught there and handed
        /// to the completion; the device stays busy until both have run.
        /// </summary>
        void Run(Action work, Action<Exception> completed)
        {
            Interlocked.Increment(ref pending);
            Task.Run(() =>
            {
                Exception error = null;
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    error = e;
                }
                try
                {
                    completed(error);
                }
                finally
                {
                    Interlocked.Decrement(ref pending);
                }
            });
        }
    }
}
