/*
 * Reads and writes one GameData object as JSON at the path joined from a directory and a file
 * name. Load returns null when the file is missing or when reading or parsing throws, logging the
 * error in the second case. Save creates the directory if needed and overwrites the file, logging
 * rather than throwing on failure.
 */
using System;
using System.IO;
using UnityEngine;

public class FileDataHandler
{
    string dataDirPath = "";
    string dataFileName = "";

    public FileDataHandler(string dataDirPath,string dataFileName)
    {
        this.dataDirPath = dataDirPath;
        this.dataFileName = dataFileName;
    }

    public GameData Load()
    {
        string saveFilePath = Path.Combine(dataDirPath, dataFileName);
        GameData loadedData = null;
        if(File.Exists(saveFilePath))
        {
            try
            {
                string dataToLoad = "";
                using (FileStream stream = new FileStream(saveFilePath, FileMode.Open))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        dataToLoad = reader.ReadToEnd();
                    }
                }
                // JsonUtility fills only public or serialized fields, so GameData's two public
                // fields are what persists.
                loadedData = JsonUtility.FromJson<GameData>(dataToLoad);
            }
            catch (Exception e)
            {
                Debug.LogError("Error cuando se intenta cargar el dato del archivo: " + saveFilePath + e);
            }
        }
        return loadedData;
    }
    public void Save(GameData data)
    {
        string fullPath = Path.Combine(dataDirPath, dataFileName);
        try
        {
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            // true pretty-prints the JSON.
            string saveData = JsonUtility.ToJson(data, true);
            // FileMode.Create truncates an existing save instead of appending to it.
            using (FileStream stream = new FileStream(fullPath, FileMode.Create))
            {
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    writer.Write(saveData);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Un error ha ocurrido cuando se intentaba guardar los datos en el archivo: " + fullPath + e);
        }
      
    }
}
