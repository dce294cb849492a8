// A plain stand-in for Unity's engine, the host that is not rebuilt: only the members that
// GetImage calls. WWW really downloads, from http(s) and file URLs.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class MonoBehaviour
	{
	}

	public class WWW : IDisposable
	{
		readonly string url;
		readonly byte[] bytes;

		public WWW(string url)
		{
			this.url = url;
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
					bytes = File.ReadAllBytes(uri.LocalPath);
				else
				{
					HttpResponseMessage response = new HttpClient().GetAsync(uri).Result;
					if (!response.IsSuccessStatusCode)
						throw new Exception((int)response.StatusCode + " " + response.ReasonPhrase);
					bytes = response.Content.ReadAsByteArrayAsync().Result;
				}
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// Always true, as the constructor downloads synchronously; Unity's WWW downloads in the
		/// background and is false until done.
		/// </summary>
		public bool isDone { get { return true; } }
		public string error { get; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				if (error != null)
					throw new InvalidOperationException(error);
				// Unlike Unity, the bytes are not decoded into an image.
				return new Texture2D { name = url };
			}
		}
	}

	public class Texture
	{
		public string name;
	}

	public class Texture2D : Texture
	{
	}

	public class Material
	{
		public Texture mainTexture;
	}

	public class Renderer
	{
		public Material material = new Material();
	}

	public class GameObject
	{
		public Renderer renderer = new Renderer();
	}

	public static class Time
	{
		public static float realtimeSinceStartup { get { return (float)(DateTime.Now - System.Diagnostics.Process.GetCurrentProcess().StartTime).TotalSeconds; } }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Random
	{
		public static int Range(int min, int max)
		{
			return System.Random.Shared.Next(min, max);
		}
	}
}
