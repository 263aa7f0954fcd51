/// <summary>
/// The round's record, kept for the results scene.
/// </summary>
public static class RecordHolder
{
    public static string score = "";
    public static int scoreInt;
    public static bool finished;
    public static bool abandoned;
}
