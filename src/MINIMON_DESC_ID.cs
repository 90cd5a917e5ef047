/// <summary>Minimon description ids of the two minimons of the Snoopy event.</summary>
public enum MINIMON_DESC_ID
{
    SNOOPY = 1,
    WOODSTOCK,
}
