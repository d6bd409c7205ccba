/// <summary>
/// One mission being played out, made from its data.
/// </summary>
public class Mission
{
    public Mission(MissionData data)
    {
        Data = data;
    }

    public MissionData Data { get; private set; }
}
