// Stand-in for UnityEngine.Texture and Texture2D: the size and the image bytes a texture was made from
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		byte[] m_bytes = new byte[0];

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public byte[] bytes { get { return m_bytes; } }

		/// <summary>
		/// Only reads the width and height from the data's header and keeps the bytes; Unity
		/// decodes the pixels into the texture.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			m_bytes = data;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
				return true;
			}
			if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF)
				{
					byte marker = data[i + 1];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = data[i + 5] << 8 | data[i + 6];
						width = data[i + 7] << 8 | data[i + 8];
						return true;
					}
					i += 2 + (data[i + 2] << 8 | data[i + 3]);
				}
			}
			return false;
		}
	}
}
