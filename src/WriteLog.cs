/*
 * Appends time-stamped, prefixed text lines to a log file held in static fields. The first write
 * opens the file lazily through Start, which picks an hourly file name and a platform-specific
 * folder. Log, LogWarning and LogError each build a line from the optional time, the current
 * prefix and the argument. OnDestroy closes the writer and then the stream.
 */
using System;
using System.IO;
using UnityEngine;

public class WriteLog
{
    public static FileStream _file;
    public static StreamWriter _sw;

    private static int _level = 3;
    private static bool _time = true;

    private static string _strLog = "log : ";
    private static string _strWarning = "warning : ";
    private static string _strError = "error : ";

    // 開始
    public static void Start()
    {
        // Every call to Start resets the level and time stamping, so a Level set before the first
        // lazy write is overwritten back to 3.
        Level = 3;
        PrintTime = true;

        // ログファイル作成
        if( _file == null )
        {
            string strFilePath = pathForDocumentsFile( GetFileName() );
            // FileMode.Append creates the file if it is absent and otherwise writes after its
            // existing contents. The name is fixed when the file opens, so lines written after the
            // hour changes still go to this same file.
            _file = new FileStream( strFilePath, FileMode.Append, FileAccess.Write );
            _sw = new StreamWriter( _file );
        }
    }

    // アプリ終了時呼び出し
    public static void OnDestroy()
    {
        if( _sw != null )
        {
            // The writer is closed before the stream so its buffered text reaches the file.
            // Setting both to null lets a later write reopen the file through Start.
            _sw.Close();
            _sw = null;
        }
        if( _file != null )
        {
            _file.Close();
            _file = null;
        }
    }

    // ログレベルを設定
    public static int Level
    {
        get { return _level; }

        set
        {
            _level = value;
            switch( _level )
            {
            // Level only changes the prefixes and never filters lines: 0 blanks all three, 3
            // restores them, and any other value keeps whatever prefixes were set last.
            case 0:
                _strLog = string.Empty;
                _strWarning = string.Empty;
                _strError = string.Empty;
                break;

            case 1:
                break;

            case 2:
                break;

            case 3:
                _strLog = "log : ";
                _strWarning = "warning : ";
                _strError = "error : ";
                break;

            default:
                break;
            }
        }
    }

    // 出力されるログに時間を付けるか
    public static bool PrintTime
    {
        get { return _time; }
        set { _time = value; }
    }

    // 現在時間のプリントを取得
    public static string GetPrintTime()
    {
        if( PrintTime == true )
        {
            return System.DateTime.Now.ToString( "HH:mm:ss" ) + " : ";
        }

        return string.Empty;
    }

    // ファイル名を取得
    public static string GetFileName()
    {
        // Example: 14:05 on 3 March 2024 gives "talrirex_2024030314.log".
        return "talrirex_" + System.DateTime.Now.ToString( "yyyyMMddHH" ) + ".log";
    }

    // ログをファイルに出力
    public static void writeStringToFile( System.Object str )
    {
        if( _file == null )
        {
            Start();
        }

        if( _sw != null )
        {
            _sw.WriteLine( str );
        }
    }

    // Paths
    public static string pathForDocumentsFile( string filename )
    {
        // iPhone
        if( Application.platform == RuntimePlatform.IPhonePlayer )
        {
            // Example: a dataPath of /a/b/Game.app/Data loses its last five characters to give
            // /a/b/Game.app, then is cut at the last slash to /a/b, so the log goes to
            // /a/b/Documents.
            string path = Application.dataPath.Substring( 0, Application.dataPath.Length - 5 );
            path = path.Substring( 0, path.LastIndexOf( '/' ) );
            return Path.Combine( Path.Combine( path, "Documents" ), filename );
        }
        // Android
        else if( Application.platform == RuntimePlatform.Android )
        {
            // ストレージ領域に保存
            string path = Application.persistentDataPath;
            path = path.Substring( 0, path.LastIndexOf( '/' ) );
            return Path.Combine( path, filename );
        }

        // その他の環境ではデータフォルダの親に出力
        string basePath = Application.dataPath;
        basePath = basePath.Substring( 0, basePath.LastIndexOf( '/' ) );
        return Path.Combine( basePath, filename );
    }

    // 通常ログ
    public static void Log( System.Object arg )
    {
        // Example at 14:05:09 with default settings: Log("x") writes the line "14:05:09 : log :
        // x".
        writeStringToFile( GetPrintTime() + _strLog + arg );
    }

    // 警告
    public static void LogWarning( System.Object arg )
    {
        writeStringToFile( GetPrintTime() + _strWarning + arg );
    }

    // エラー
    public static void LogError( System.Object arg )
    {
        writeStringToFile( GetPrintTime() + _strError + arg );
    }
};
