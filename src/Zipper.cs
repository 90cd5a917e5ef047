/*
 * Static helpers that turn strings into Base64 text that is bzip2-compressed and AES-CBC
 * encrypted, and back. The forward path is UTF-8 bytes, BZip2 compression, AES encryption with a
 * shared static key and IV, then Base64; the reverse path undoes those steps in the opposite
 * order, so text must be decoded by the method with the same key size that encoded it. The 256-bit
 * variants use the whole key string and the 128-bit variants its first 16 characters. Every AES
 * method logs and returns null on failure instead of throwing.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ICSharpCode.SharpZipLib.BZip2;

public static class Zipper
{
	/// <summary>
	/// Used whole as the 256-bit key and cut to its first 16 characters for the 128-bit key; both
	/// depend on each character taking one UTF-8 byte so the byte count matches the key size.
	/// </summary>
	static string key = "KEY_PLACEHOLDER_0123456789ABCDEF";	//32bytes
	/// <summary>
	/// Must encode to exactly 16 bytes, the AES block size, or assigning aes.IV throws and the
	/// method returns null.
	/// </summary>
	static string iv = "IV_PLACEHOLDER_0";					//16bytes
	
	private static byte[] CompressBytes(byte[] data)
	{
		using (MemoryStream orgStream = new MemoryStream(data))
		{
			using (MemoryStream retStream = new MemoryStream())
			{
				// isStreamOwner false keeps both memory streams open so ToArray can still be read;
				// 3 selects a block size of 300,000 bytes.
				BZip2.Compress(orgStream, retStream, false, 3);
				return retStream.ToArray();
			}
		}
	}
	
	private static byte[] DecompressBytes(byte[] data)
	{
		using (MemoryStream orgStream = new MemoryStream(data))
		{
			using (MemoryStream retStream = new MemoryStream())
			{
				BZip2.Decompress(orgStream, retStream, false);
				return retStream.ToArray();
			}
		}
	}
	
	/// <summary>
	/// Output layout is a 4-byte little-endian length from BinaryWriter, holding the UTF-8 byte
	/// count (5 for "hello"), followed by the bzip2 stream, all Base64-encoded; DeCompressString
	/// reads the same layout.
	/// </summary>
	private static string CompressString(string sBuffer)
	{      
		string cmpStr;
		MemoryStream ms = null;
		BZip2OutputStream zipStream = null;
		
		try
		{
			ms = new MemoryStream();
			byte[] buffer = Encoding.UTF8.GetBytes(sBuffer);
			int length = buffer.Length;
			using (BinaryWriter writer = new BinaryWriter(ms, Encoding.ASCII))
			{
				writer.Write(length);
				zipStream = new BZip2OutputStream(ms);
				zipStream.Write(buffer, 0, buffer.Length);
				// Closing flushes the final compressed block, which must happen before ms.ToArray
				// or the output is cut short; MemoryStream.ToArray still works on a closed stream.
				zipStream.Close();
				cmpStr = Convert.ToBase64String(ms.ToArray());
				ms.Close();
				writer.Close();
			}
		}
		finally
		{
			if (zipStream != null)
			    zipStream.Dispose();
			if (ms != null)
			    ms.Dispose();
		}
		return cmpStr;
	}
	
	public static string DeCompressString(string compbytes)
	{
		string retStr;
		var ms = new MemoryStream(Convert.FromBase64String(compbytes));
		BZip2InputStream zipStream = null;
		try
		{
			using (BinaryReader reader = new BinaryReader(ms, Encoding.ASCII))
			{
				// The prefix gives the exact decoded byte count, so the buffer is sized from it
				// rather than from the compressed input.
				var length = reader.ReadInt32();
				zipStream = new BZip2InputStream(ms);
				byte[] bytes = new byte[length];
		        zipStream.Read(bytes, 0, bytes.Length);
	            zipStream.Close();
				ms.Close();
				retStr = Encoding.UTF8.GetString(bytes);
				reader.Close();
			}
		}
		finally
		{
			if (zipStream != null)
			    zipStream.Dispose();
			if (ms != null)
			    ms.Dispose();
		}
		return retStr;
	}
	
	/// <summary>
	/// Any exception, such as a wrong key length or null data, is logged and yields null, so
	/// callers must check the result.
	/// </summary>
	public static byte[] EncryptBytes128(byte[] data)
	{
		AesManaged aes = new AesManaged();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		try
		{
			aes.KeySize = 128;
			aes.Key = Encoding.UTF8.GetBytes(key.Substring(0,16));
			aes.IV = Encoding.UTF8.GetBytes(iv);
			var ets = aes.CreateEncryptor();
			return ets.TransformFinalBlock(data, 0 , data.Length);
							
		}
		catch(Exception err)
		{
			Logger.LogError(err.Message);
		}
		return null;
	}
	public static byte[] DecryptBytes128(byte[] data)
	{
		AesManaged aes = new AesManaged();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		try
		{
			aes.KeySize = 128;
			aes.Key = Encoding.UTF8.GetBytes(key.Substring(0,16));
			aes.IV = Encoding.UTF8.GetBytes(iv);
			var ets = aes.CreateDecryptor();
			return ets.TransformFinalBlock(data, 0 , data.Length);
							
		}
		catch(Exception err)
		{
			Logger.LogError(err.Message);
		}
		return null;
	}
	
	public static byte[] EncryptBytes(byte[] data)
	{
		AesManaged aes = new AesManaged();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		try
		{
			aes.KeySize = 256;
			aes.Key = Encoding.UTF8.GetBytes(key);
			aes.IV = Encoding.UTF8.GetBytes(iv);
			var ets = aes.CreateEncryptor();
			return ets.TransformFinalBlock(data, 0 , data.Length);
							
		}
		catch(Exception err)
		{
			Logger.LogError(err.Message);
		}
		return null;
	}
	public static byte[] DecryptBytes(byte[] data)
	{
		AesManaged aes = new AesManaged();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		try
		{
			aes.KeySize = 256;
			aes.Key = Encoding.UTF8.GetBytes(key);
			aes.IV = Encoding.UTF8.GetBytes(iv);
			var ets = aes.CreateDecryptor();
			return ets.TransformFinalBlock(data, 0 , data.Length);
							
		}
		catch(Exception err)
		{
			Logger.LogError(err.Message);
		}
		return null;
	}
	
	/// <summary>
	/// Encodes the string as UTF-8 before encrypting; PKCS7 padding rounds the output up to the
	/// next multiple of 16, e.g. 20 bytes become 32 and 16 bytes also become 32.
	/// </summary>
	public static byte[] EncryptStringToBytes(string data)
	{
		AesManaged aes = new AesManaged();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		try
		{
			aes.KeySize = 256;
			aes.Key = Encoding.UTF8.GetBytes(key);
			aes.IV = Encoding.UTF8.GetBytes(iv);
			var ets = aes.CreateEncryptor();
			byte[] dataBytes = Encoding.UTF8.GetBytes(data);
			return ets.TransformFinalBlock(dataBytes, 0 , dataBytes.Length);
							
		}
		catch(Exception err)
		{
			Logger.LogError(err.Message);
		}
		return null;
	}
	/// <summary>
	/// A wrong key or corrupted input usually fails the PKCS7 padding check on decryption, which is
	/// caught here and turns into null.
	/// </summary>
	public static string DecryptBytesToString(byte[] data)
	{
		AesManaged aes = new AesManaged();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		try
		{
			aes.KeySize = 256;
			aes.Key = Encoding.UTF8.GetBytes(key);
			aes.IV = Encoding.UTF8.GetBytes(iv);
			var ets = aes.CreateDecryptor();
			byte[] dec = ets.TransformFinalBlock(data, 0 , data.Length);
			return Encoding.UTF8.GetString(dec);
		}
		catch(Exception err)
		{
			Logger.LogError(err.Message);
		}
		return null;
	}
	
	public static string CompressAndEncryptString(string data)
	{
		// Compression runs before encryption, so the compressor still sees the readable input; a
		// null from EncryptBytes reaches Convert.ToBase64String, which throws
		// ArgumentNullException.
		return Convert.ToBase64String(EncryptBytes(CompressBytes(Encoding.UTF8.GetBytes(data))));
	}
	public static string DecryptAndDecompressString(string data)
	{
		// Only accepts text from CompressAndEncryptString; text from the 128-bit variant would be
		// decrypted with the wrong key.
		return Encoding.UTF8.GetString(DecompressBytes(DecryptBytes(Convert.FromBase64String(data))));
	}
	
	public static string CompressAndEncrypt128String(string data)
	{
		return Convert.ToBase64String(EncryptBytes128(CompressBytes(Encoding.UTF8.GetBytes(data))));
	}
	public static string Decrypt128AndDeCompressString(string data)
	{
		return Encoding.UTF8.GetString(DecompressBytes(DecryptBytes128(Convert.FromBase64String(data))));
	}
}
