/// <summary>
/// Plain record of an index, a distance and a name.
/// </summary>
internal struct casthit
{
    public int index;
    public float distance;
    public string name;
}
