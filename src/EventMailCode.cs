/// <summary>Codes that tag event-mail rewards in the analytics item log.</summary>
public enum EventMailCode
{
    CommonPackage = 1,
    ComebackUser,
}
