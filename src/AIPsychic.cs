/// <summary>
/// Opponent data where formattedName shows the skill percentage, e.g. name X, power 70 gives "X
/// (ESP 70%)".
/// </summary>
public class AIPsychic
{
    public string formattedName {
        get {
            return name + " (ESP " + power.ToString() + "%)";
        }
    }

    public string name;
    public int power;
}
