// Stand-in for the Unity engine: sprites, sounds and texts are plain values that the text view prints.
namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	// Silent: the view prints the clip that was played last.
	public class AudioSource : Component
	{
		public AudioClip clip;

		public void Play()
		{
			Engine.LastPlayed = clip;
		}
	}
}
