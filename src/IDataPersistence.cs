/// <summary>
/// Something that writes its part of the game into a save.
/// </summary>
public interface IDataPersistence
{
    void SaveData(GameData data, bool scenario);
}
