/// <summary>
/// The world a level belongs to; it selects the pets' win animation and contact rules.
/// </summary>
public enum WorldMap
{
    WorldMap_1,
    WorldMap_2,
    WorldMap_3
}
