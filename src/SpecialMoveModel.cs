/// <summary>
/// One special move of the fire bar: the shot prefab it switches the Dragon to (or
/// Dragon.INVINCIBLE) and the icon sprite that stands for it.
/// </summary>
public class SpecialMoveModel
{
    private string specialPrefab;
    private string iconPrefab;

    public SpecialMoveModel(string specialPrefab, string iconPrefab)
    {
        this.specialPrefab = specialPrefab;
        this.iconPrefab = iconPrefab;
    }

    public string getSpecialPrefab()
    {
        return specialPrefab;
    }

    public string getIconPrefab()
    {
        return iconPrefab;
    }
}
