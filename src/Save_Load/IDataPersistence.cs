/// <summary>
/// Lets a part load its state from GameData and write it back by reference.
/// </summary>
public interface IDataPersistence
{
    void LoadData(GameData data);

    void saveData(ref GameData data);
}
