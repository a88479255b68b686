/// <summary>
/// Mission matches on these; GameScene names missions after them, e.g. "EatMission".
/// </summary>
public enum TaskType
{
    Eat,
    FindFemale,
    GetChildToAGroup
}
