/*
 * Keeps one object of type T on disk as JSON in persistentDataPath, in a file named after T's
 * class name. Awake loads the file if it exists; otherwise ResetData builds a fresh T, lets the
 * subclass fill it, and writes it at once.
 */
using System.IO;
using UnityEngine;

namespace TORVEVIK.UnityToolkit
{
    /// <summary>
    /// Loads the saved data from a JSON file in Awake, or makes the initial data on a first run.
    /// </summary>
    public abstract class SavedDataController<T> : MonoBehaviour where T : class, new()
    {
        public T SavedData { get; private set; }

        private string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json"); }
        }

        protected abstract void FillInitialData(T initialData);

        private void Awake()
        {
            if (File.Exists(FilePath))
            {
                SavedData = JsonUtility.FromJson<T>(File.ReadAllText(FilePath));
            }
            else
            {
                ResetData();
            }
        }

        public void SaveData()
        {
            // The save folder may not exist yet on a first run, and CreateDirectory does nothing
            // if it already does.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonUtility.ToJson(SavedData));
        }

        public void ResetData()
        {
            SavedData = new T();
            FillInitialData(SavedData);
            SaveData();
        }
    }
}
