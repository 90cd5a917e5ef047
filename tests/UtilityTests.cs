/*
 * Round-trip checks for three utilities: Zipper's string packing, the Sec value types through
 * arithmetic and casts, and Logger levels filtering what reaches the log callback.
 */
using System;
using System.Collections.Generic;
using Lpp;
using UnityEngine;
using Xunit;

public class UtilityTests
{
	[Fact]
	public void ZipperCompressesAndEncryptsAStringAndBack()
	{
		// Non-ASCII text plus 500 repeated characters compresses well enough that the packed
		// string comes out shorter.
		string text = "ステージ 1: {\"turn\": 25} " + new string('x', 500);
		string packed = Zipper.CompressAndEncryptString(text);
		Assert.NotEqual(text, packed);
		Assert.True(packed.Length < text.Length);
		Assert.Equal(text, Zipper.DecryptAndDecompressString(packed));
		// The 128 pair is its own format and must be unpacked with its matching call.
		Assert.Equal(text, Zipper.Decrypt128AndDeCompressString(Zipper.CompressAndEncrypt128String(text)));
	}

	[Fact]
	public void ZipperFailsOnDataItDidNotMake()
	{
		Assert.ThrowsAny<Exception>(() => Zipper.DecryptAndDecompressString("not packed"));
		// Well-formed Base64 that Zipper never produced must still throw.
		Assert.ThrowsAny<Exception>(() => Zipper.DecryptAndDecompressString(Convert.ToBase64String(new byte[32])));
	}

	[Fact]
	public void SecValuesKeepTheirValuesThroughArithmetic()
	{
		SecInt i = 41;
		i = i + 1;
		// 1L << 40 is past the int range, so this shows SecLong keeps all 64 bits.
		SecLong l = 1L << 40;
		l = l * 3;
		SecFloat f = 1.5f;
		f = f * 2f;

		Assert.Equal(42, (int)i);
		Assert.Equal(3L << 40, (long)l);
		Assert.Equal(3f, (float)f);
		// A null SecInt casts to 0 rather than throwing.
		Assert.Equal(0, (int)(SecInt)null);
	}

	[Fact]
	public void LoggerLevelDecidesWhatReachesTheLog()
	{
		List<string> seen = new List<string>();
		Application.RegisterLogCallback((text, stack, type) => seen.Add(type + ":" + text));
		try
		{
			Logger.Level = 1;
			Logger.Log("debug");
			Logger.LogWarning("warning");
			Logger.LogError("error");
			Assert.Equal(new[] { "Error:error" }, seen);

			seen.Clear();
			Logger.Level = 3;
			Logger.Log("debug");
			Logger.LogWarning("warning");
			Assert.Equal(new[] { "Log:debug", "Warning:warning" }, seen);

			seen.Clear();
			Logger.Level = 0;
			Logger.LogError("error");
			Assert.Empty(seen);
		}
		finally
		{
			// Unregistering keeps later tests from writing into this list.
			Application.RegisterLogCallback(null);
		}
	}
}
