/*
 * Keeps one persistent manager that moves save data between a file and every active scene object
 * implementing IDataPersistence. Start builds the file handler, collects those objects and loads;
 * each later scene load collects them again and reloads, since new objects arrive with it. Saving
 * lets each object write into the shared GameData before the handler writes it out, and quitting
 * the application triggers a save.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DataPersistenceManager : MonoBehaviour
{
    [SerializeField]
    private string FileName;
    private GameData gamedata;

    private List<IDataPersistence> datapersistenceObjects;

    private FileDataHandler dataHandler;

    public static DataPersistenceManager Instance { get; private set; }

    private void Awake()
    {
        // A later duplicate destroys itself, so the first instance and its scene subscription
        // remain the only ones.
        if(Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
      
    }

    private void Start()
    {
        dataHandler = new FileDataHandler(Application.persistentDataPath, FileName);
        datapersistenceObjects = FindAllDataPersistenceObjects();
        LoadGame();
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    //Una escena recargada trae objetos nuevos: los buscamos y les cargamos los datos.
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        datapersistenceObjects = FindAllDataPersistenceObjects();
        LoadGame();
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private List<IDataPersistence> FindAllDataPersistenceObjects()
    {
        
        //Encontramosn todos los MonoBehaviours que estan en IDataPersistence
        IEnumerable<IDataPersistence> dataPersistenceObjects = FindObjectsByType<MonoBehaviour>(FindObjectsSortMode.None).OfType<IDataPersistence>();

        return new List<IDataPersistence>(dataPersistenceObjects);
    }

    public void NewGame()
    {
        gamedata = new GameData();
    }

    public void SaveGame()
    {
        foreach(IDataPersistence dataPersistance in datapersistenceObjects)
        {
            dataPersistance.saveData(ref gamedata);
        }
        dataHandler.Save(gamedata);
    }

    public void LoadGame()
    {
        gamedata = dataHandler.Load();
        // When Load returns null, fresh GameData is created before the objects are filled.
        if(this.gamedata == null)
        {
            NewGame();
        }
        foreach(IDataPersistence dataPersistance in datapersistenceObjects)
        {
            dataPersistance.LoadData(gamedata);
        }
    }
    private void OnApplicationQuit()
    {
        SaveGame();
    }
}
