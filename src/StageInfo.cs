/// <summary>
/// One stage of the stage table; scene is the scene that the stage window loads.
/// </summary>
public struct StageInfo
{
    public int id;
    public string name;
    public string info;
    public string scene;
}
