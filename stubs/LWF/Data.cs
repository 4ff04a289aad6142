// Stand-in for the LWF animation runtime: the data of a movie (here always blank, the .lwf files are not shipped).
namespace LWF
{
	/// <summary>
	/// Movie data. The .lwf files are missing art, so every load yields a blank Data: a name, no
	/// stage size, no textures, no frames.
	/// </summary>
	public class Data
	{
		public Header header = new Header();
		public string[] strings;
		public string[] textures = new string[0];

		public Data(string name)
		{
			strings = new string[] { name };
			header.nameStringId = 0;
		}

		public string name { get { return strings[header.nameStringId]; } }

		public class Header
		{
			public int nameStringId;
			public int width;
			public int height;
			public int frameRate;
		}
	}

	/// <summary>A text object of the data.</summary>
	public class Text
	{
		public string name;
	}

	/// <summary>A 2D transform of the LWF stage.</summary>
	public class Matrix
	{
		public float scaleX = 1f;
		public float scaleY = 1f;
		public float translateX;
		public float translateY;
	}

	/// <summary>A colour change applied when rendering; nothing is rendered.</summary>
	public class ColorTransform
	{
	}
}
