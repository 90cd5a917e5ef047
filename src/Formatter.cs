/*
 * Turns ISerializable objects into Base64 strings and back through binary streams; Start
 * round-trips a one-entry NoticePopup.Dictionary and logs each key in hex with its value.
 */
using UnityEngine;
using System;
using System.IO;

public class Formatter : MonoBehaviour
{
	/// <summary>
	/// Read must consume fields in the same order and with the same types that Write produced them,
	/// since the binary stream carries no field markers.
	/// </summary>
	public interface ISerializable
	{
		void Write ( BinaryWriter stream );
		void Read ( BinaryReader stream );
	}

	public void Start ()
	{
		uint ui = (uint)0xdeadbeef;
		DateTime dt = System.DateTime.Now;
		NoticePopup.Dictionary dic = new NoticePopup.Dictionary();
		dic.Add( ui, dt );
		
		string s = Serialize( dic );
		
		NoticePopup.Dictionary dst = Deserialize<NoticePopup.Dictionary>( s );
		foreach( var k in dst )
		{
			Logger.Log( "k : " + k.Key.ToString("X") + ", v : " + k.Value );
		}
	}
	
	public static string Serialize ( Formatter.ISerializable target )
	{
		using ( MemoryStream ms = new MemoryStream() )
		{
			using ( BinaryWriter sw = new BinaryWriter (ms) )
			{
				target.Write(sw);
				sw.Close();
			}
			
			byte[] array = ms.ToArray();
			return Convert.ToBase64String(array);
		}
	}
	
	/// <summary>
	/// T needs a public parameterless constructor for Activator; any failure, such as malformed
	/// Base64 or a too-short stream, is logged and default(T) is returned.
	/// </summary>
	public static T Deserialize<T> ( string encodedString ) where T : Formatter.ISerializable
	{
		try
		{
			byte[] array = Convert.FromBase64String( encodedString );
			using( MemoryStream ms = new MemoryStream( array ) )
			{
				T target = Activator.CreateInstance<T>();
				using( BinaryReader br = new BinaryReader( ms ) )
				{
					target.Read( br );
					br.Close();
					return target;
				}
			}
		}
		catch (System.Exception ex)
		{
			Logger.LogError( ex );
		}
		return default(T);
	}
}
