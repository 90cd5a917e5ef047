/// <summary>Fixed amounts of gift items: TIME is the hours a time-based gift lasts.</summary>
public enum ItemValue
{
    TIME = 1,
}
