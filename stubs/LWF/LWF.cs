// Stand-in for the LWF animation runtime: one loaded movie, its root timeline and the event handlers set on it.
using System;
using System.Collections.Generic;

namespace LWF
{
	/// <summary>
	/// A loaded LWF. It draws nothing; Exec moves its movies on (see Movie).
	/// </summary>
	public class LWF
	{
		private readonly List<string> m_EventNames = new List<string>();
		private readonly Dictionary<string, Action<Movie, Button>> m_EventHandlers = new Dictionary<string, Action<Movie, Button>>();
		private readonly Dictionary<string, string> m_Texts = new Dictionary<string, string>();
		private int m_FrameRate;

		public LWF(Data data, object rendererFactory)
		{
			this.data = data;
			this.rendererFactory = rendererFactory;
			property = new Property();
			scaleByStage = 1f;
			interactive = true;
			m_FrameRate = data.header.frameRate;
			rootMovie = new Movie(this);
		}

		public Data data { get; private set; }
		public object rendererFactory { get; private set; }
		public Property property { get; private set; }
		public Movie rootMovie { get; private set; }
		/// <summary>The movie this LWF is attached to; a top-level LWF has none.</summary>
		public Movie parent { get; private set; }
		public bool interactive { get; set; }
		public float scaleByStage { get; set; }
		public int frameRate { get { return m_FrameRate; } }

		public void SetFrameRate(int rate)
		{
			m_FrameRate = rate;
		}

		/// <summary>
		/// Sets the handler of the named event; the blank data has no frames, so every event that has
		/// a handler counts as lying on the timeline.
		/// </summary>
		public void SetEventHandler(string eventName, Action<Movie, Button> handler)
		{
			if (!m_EventHandlers.ContainsKey(eventName)) m_EventNames.Add(eventName);
			m_EventHandlers[eventName] = handler;
		}

		public void SetText(string textName, string text)
		{
			m_Texts[textName] = text;
		}

		/// <summary>
		/// Finds a movie instance by name. The blank data lists none, so an instance is made on first
		/// ask and kept.
		/// </summary>
		public Movie SearchMovieInstance(string instanceName)
		{
			return rootMovie.child(instanceName);
		}

		/// <summary>
		/// The registered events in timeline order: as registered, with the Finish events last, since
		/// a Finish event marks the end of the timeline.
		/// </summary>
		internal List<KeyValuePair<string, Action<Movie, Button>>> timelineEvents()
		{
			var events = new List<KeyValuePair<string, Action<Movie, Button>>>();
			foreach (string name in m_EventNames) {
				if (!name.EndsWith("Finish")) events.Add(new KeyValuePair<string, Action<Movie, Button>>(name, m_EventHandlers[name]));
			}
			foreach (string name in m_EventNames) {
				if (name.EndsWith("Finish")) events.Add(new KeyValuePair<string, Action<Movie, Button>>(name, m_EventHandlers[name]));
			}
			return events;
		}

		public void Exec(float tick)
		{
			rootMovie.exec(tick);
		}

		public void Destroy()
		{
			m_EventNames.Clear();
			m_EventHandlers.Clear();
		}
	}

	/// <summary>Position, scale and rotation of the whole LWF on its stage.</summary>
	public class Property
	{
		public Matrix matrix = new Matrix();
		public float m_scaleX = 1f;
		public float m_scaleY = 1f;
		public float m_rotation;
	}
}
