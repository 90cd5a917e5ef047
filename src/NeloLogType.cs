/// <summary>
/// Kinds of NELO logs, passed as the log level: a server error goes at 2, the level the other server-error handlers pass.
/// </summary>
public enum NeloLogType
{
	E_SERVER_ERROR = 2,
}
