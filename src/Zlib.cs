/*
 * Compresses and decompresses byte arrays with SharpZipLib's zlib streams, entirely in memory;
 * Compress output is meant to be passed back to DeCompress.
 */
using System.IO;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

public static class Zlib
{
	public static byte[] Compress(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream();
		// The output carries the zlib header that DeCompress expects.
		Deflater compressor = new Deflater(Deflater.BEST_COMPRESSION);
		using (DeflaterOutputStream zipoutstream = new DeflaterOutputStream(memoryStream,compressor))
		{
			// Keeps memoryStream open when the deflater stream is disposed at the end of the using
			// block.
			zipoutstream.IsStreamOwner = false;
			zipoutstream.Write(data, 0, data.Length);
			zipoutstream.Flush();
			// Finish writes the remaining compressed bytes and the stream trailer before the
			// buffer is read out.
			zipoutstream.Finish();
		}
		return memoryStream.ToArray();
	}
	public static byte[] DeCompress(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream ();
		byte[] buff = new byte[4096];
		using (InflaterInputStream inflater = new InflaterInputStream (new MemoryStream (data)))
		{
			while (true) 
			{
				// Read returns 0 only once the inflated data runs out. For example, 10000 bytes
				// might arrive as 4096, 4096 and 1808, then 0.
				int len = inflater.Read (buff, 0, buff.Length);
				if ( len == 0 )
					break;
				memoryStream.Write (buff, 0, len);
			}
		}
		return memoryStream.ToArray ();
	}
}
