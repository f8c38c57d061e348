// The host's part for the billboard ad: the ad server stand-in, a billboard with a GADgetClient in front of
// the scene's camera (a new one if the scene has none), and frames run while it shows its ad.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;
using GADgetClientDLL;
using UnityEngine;

public static class Billboard
{
	public static void Show(float seconds)
	{
		AdServer server = new AdServer(Png(512, 150), "5", "4");
		Environment.SetEnvironmentVariable("GADGET_BASE_ADDRESS", server.address);
		Camera camera = Camera.current;
		if (camera == null)
			camera = new GameObject("Camera").AddComponent<Camera>();
		GameObject board = Add(camera.transform, new Vector3(0f, 0f, 5f), Vector3.zero, "billboard");
		Engine.Run(seconds);
		Texture2D texture = (Texture2D)board.GetComponent<MeshRenderer>().material.mainTexture;
		Debug.Log("billboard: texture " + (texture == null ? "none" : texture.width + "x" + texture.height)
			+ ", impressions " + string.Join(" ", server.impressions));
		server.Stop();
	}

	// A 5.12 x 1.5 quad-like billboard at localPosition under parent (null: the scene's root), with a
	// GADgetClient that puts its ad on it (inventory name inv).
	public static GameObject Add(Transform parent, Vector3 localPosition, Vector3 localEulerAngles, string inv)
	{
		GameObject board = new GameObject("Billboard " + inv);
		board.transform.SetParent(parent, false);
		board.transform.localPosition = localPosition;
		board.transform.localEulerAngles = localEulerAngles;
		board.transform.localScale = new Vector3(5.12f, 1.5f, 1f);
		board.AddComponent<MeshRenderer>();
		GADgetClient client = board.AddComponent<GADgetClient>();
		client.m_adType = GADgetClient.AD_TYPE.OBJECT;
		client.m_adSize = GADgetClient.AD_SIZE.X512_Y150;
		client.m_app = "example";
		client.m_invDesc = inv;
		client.m_TargetMaterial = new GameObject[] { board };
		client.m_default_materials = new Material[] { new Material(), new Material() };
		return board;
	}

	// An image of the given size in one colour, as PNG bytes.
	public static byte[] Png(int width, int height)
	{
		MemoryStream pixels = new MemoryStream();
		using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal))
		{
			for (int y = 0; y < height; y++)
			{
				zlib.WriteByte(0);
				for (int x = 0; x < width; x++)
					zlib.Write(new byte[] { 255, 200, 0 });
			}
		}
		byte[] header = new byte[13];
		BinaryPrimitives.WriteInt32BigEndian(header, width);
		BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
		header[8] = 8;
		header[9] = 2;
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
		Chunk(png, "IHDR", header);
		Chunk(png, "IDAT", pixels.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void Chunk(MemoryStream png, string type, byte[] data)
	{
		byte[] chunk = new byte[data.Length + 12];
		BinaryPrimitives.WriteInt32BigEndian(chunk, data.Length);
		Encoding.ASCII.GetBytes(type).CopyTo(chunk, 4);
		data.CopyTo(chunk, 8);
		uint crc = 0xFFFFFFFF;
		for (int i = 4; i < data.Length + 8; i++)
		{
			crc ^= chunk[i];
			for (int k = 0; k < 8; k++)
				crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
		}
		BinaryPrimitives.WriteUInt32BigEndian(chunk.AsSpan(data.Length + 8), ~crc);
		png.Write(chunk);
	}
}
