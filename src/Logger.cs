/*
 * Routes log messages through three swappable static delegates, one per severity, which callers
 * fetch through Log, LogWarning and LogError and then invoke. Level rebuilds all three from
 * scratch, pointing each at either Unity's console method or a no-op. WriteLogFile and
 * LogViewWindow then append extra handlers only to the delegates that the current level leaves
 * active. Because a Level change discards anything appended earlier, set Level first and the two
 * switches after it.
 */
using UnityEngine;

public class Logger
{
    private static bool _writeLogFile = false;
    private static bool _logViewWindow = false;
    /// <summary>
    /// The static constructor overwrites this, so the effective starting level is 0, not 3.
    /// </summary>
    private static int _level = 3;

    private static Output _Log;
    private static Output _LogWarning;
    private static Output _LogError;

    public delegate void	Output(object arg);

    static Logger()
    {
        _Log = UnityEngine.Debug.Log;
        _LogWarning = UnityEngine.Debug.LogWarning;
        _LogError = UnityEngine.Debug.LogError;
        // Runs last, so every delegate starts as the no-op and the three assignments above are
        // replaced at once.
        Level = 0;
    }

    /////////////////////////////////
    //Property
    /////////////////////////////////
    public static int Level
    {
        get
        {
            return _level;
        }
        set
        {
            // The value is stored even when it is outside 0 to 3; in that case the default branch
            // only reports an error and leaves the delegates as they were.
            _level = value;
            // Each case assigns rather than combines, so handlers added by WriteLogFile or
            // LogViewWindow are dropped; for example, level 1 keeps only errors, which go to the
            // console.
            switch (_level) {
            case 0:
                _Log = DoNothing;
                _LogWarning = DoNothing;
                _LogError = DoNothing;
                break;
            case 1:
                _Log = DoNothing;
                _LogWarning = DoNothing;
                _LogError = UnityEngine.Debug.LogError;
                break;
            case 2:
                _Log = DoNothing;
                _LogWarning = UnityEngine.Debug.LogWarning;
                _LogError = UnityEngine.Debug.LogError;
                break;
            case 3:
                _Log = UnityEngine.Debug.Log;
                _LogWarning = UnityEngine.Debug.LogWarning;
                _LogError = UnityEngine.Debug.LogError;
                break;
            default:
                UnityEngine.Debug.LogError("undefined Log level.");
                break;
            }
        }
    }

    public static bool WriteLogFile
    {
        get
        {
            return _writeLogFile;
        }
        set
        {
            _writeLogFile = value;
            // Only a true value changes the delegates. The level decides which severities get the
            // WriteLog handlers, matching the ones Level left active.
            if (_writeLogFile) {
                switch (Level) {
                case 3:
                    // Removing before adding keeps a single copy of the handler in the multicast
                    // list, even when the property is set to true repeatedly.
                    _Log -= WriteLog.Log;
                    _Log += WriteLog.Log;
                    _LogWarning -= WriteLog.LogWarning;
                    _LogWarning += WriteLog.LogWarning;
                    _LogError -= WriteLog.LogError;
                    _LogError += WriteLog.LogError;
                    break;
                case 2:
                    _LogWarning -= WriteLog.LogWarning;
                    _LogWarning += WriteLog.LogWarning;
                    _LogError -= WriteLog.LogError;
                    _LogError += WriteLog.LogError;
                    break;
                case 1:
                    _LogError -= WriteLog.LogError;
                    _LogError += WriteLog.LogError;
                    break;
                case 0:
                    break;
                default:
                    UnityEngine.Debug.LogError("undefined Log level.");
                    break;
                }
            }
        }
    }

    public static bool LogViewWindow
    {
        get
        {
            return _logViewWindow;
        }
        set
        {
            _logViewWindow = value;
            if (_logViewWindow) {
                // Same pattern as WriteLogFile, appending the Debug handlers to each severity the
                // current level keeps.
                switch (Level) {
                case 3:
                    _Log -= Debug.Log;
                    _Log += Debug.Log;
                    _LogWarning -= Debug.LogWarning;
                    _LogWarning += Debug.LogWarning;
                    _LogError -= Debug.LogError;
                    _LogError += Debug.LogError;
                    break;
                case 2:
                    _LogWarning -= Debug.LogWarning;
                    _LogWarning += Debug.LogWarning;
                    _LogError -= Debug.LogError;
                    _LogError += Debug.LogError;
                    break;
                case 1:
                    _LogError -= Debug.LogError;
                    _LogError += Debug.LogError;
                    break;
                case 0:
                    break;
                default:
                    UnityEngine.Debug.LogError("undefined Log level.");
                    break;
                }
            }
        }
    }

    /////////////////////////////////
    //member method
    /////////////////////////////////
    private static void DoNothing(object arg)
    {
    }

    /////////////////////////////////
    //static method
    /////////////////////////////////
    public static Output	Log
    {
        // Returns the delegate as it is now, so a caller that stores it keeps the old routing
        // after a later Level change.
        get
        {
            return _Log;
        }
    }
    
    public static Output	LogWarning
    {
        get
        {
            return _LogWarning;
        }
    }
    
    public static Output	LogError
    {
        get
        {
            return _LogError;
        }
    }
}
