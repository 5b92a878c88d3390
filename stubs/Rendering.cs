// A stand-in for Unity's renderer, which can't run here: a camera draws no scene and only clears
// its target to its background colour. Textures hold their pixels with the bottom row first, as in
// Unity, and EncodeToPNG writes a real PNG through StbImageWriteSharp.
using System;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main;
		public RenderTexture targetTexture;
		public Color backgroundColor;

		public void Render()
		{
			Array.Fill(targetTexture.pixels, backgroundColor);
		}
	}

	public class RenderTexture : Object
	{
		public static RenderTexture active;
		public readonly int width, height;
		public readonly Color[] pixels;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object
	{
		public readonly int width, height;
		private Color[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		/// <summary>
		/// Copies from RenderTexture.active; with none active the screen is read, which is blank here.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					pixels[(destY + y) * width + destX + x] = from == null ? new Color() : from.pixels[((int)source.y + y) * from.width + (int)source.x + x];
				}
			}
		}

		public Color[] GetPixels() => (Color[])pixels.Clone();

		public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();

		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			byte[] rgb = new byte[width * height * 3];
			int i = 0;
			for (int y = height - 1; y >= 0; y--)
			{
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					rgb[i++] = ToByte(c.r);
					rgb[i++] = ToByte(c.g);
					rgb[i++] = ToByte(c.b);
				}
			}
			MemoryStream png = new MemoryStream();
			new ImageWriter().WritePng(rgb, width, height, ColorComponents.RedGreenBlue, png);
			return png.ToArray();
		}

		private static byte ToByte(float channel) => (byte)Math.Round(Math.Clamp(channel, 0f, 1f) * 255f);
	}

	public class Sprite : Object
	{
		public Texture2D texture;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture };
		}
	}

	public class WaitForEndOfFrame
	{
	}
}
