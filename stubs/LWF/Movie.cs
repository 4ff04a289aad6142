// Stand-in for the LWF animation runtime: a movie clip's timeline (labels, playing state, events).
using System;
using System.Collections.Generic;

namespace LWF
{
	/// <summary>
	/// A movie clip. The data behind it is blank, so its timeline holds no frames: a movie that is
	/// played reaches the end of its timeline after PLAY_SECONDS (longer than a screen fade), firing
	/// there every event that has a handler (each once per play), and then stops. A handler that
	/// jumps to another label goes on in the same play; one that stops the movie ends it there.
	/// Labels are read by name, as the code names them: "stop" is the stop frame (stops at once,
	/// fires nothing) and "loop" is a looping section (plays on, never reaches the end). A reveal (a
	/// movie with a "rarity" instance) opens with "run" into its looping section: it fires its
	/// events but not Finish and plays on, until the code plays "end".
	/// </summary>
	public class Movie
	{
		private const string STOP_LABEL = "stop";
		private const string LOOP_LABEL = "loop";
		private const float PLAY_SECONDS = 0.6f;

		private readonly LWF m_LWF;
		private readonly Dictionary<string, Movie> m_Children = new Dictionary<string, Movie>();
		private readonly HashSet<string> m_Fired = new HashSet<string>();
		private string m_Label;
		private bool m_Pending;
		private bool m_InPlay;
		private float m_Elapsed;

		public Movie(LWF lwf)
		{
			m_LWF = lwf;
		}

		public bool playing { get; private set; }
		public int currentFrame { get; private set; }

		public void GotoAndPlay(string label)
		{
			m_Label = label;
			currentFrame = SearchFrame(label);
			if (label == STOP_LABEL) {
				Stop();
				return;
			}
			playing = true;
			if (m_InPlay) return;
			m_Fired.Clear();
			m_Elapsed = 0f;
			m_Pending = true;
		}

		public void GotoAndStop(int frame)
		{
			currentFrame = frame;
			Stop();
		}

		public void Stop()
		{
			playing = false;
			m_Pending = false;
		}

		/// <summary>The frame of a label; the blank data has no labels, so 0.</summary>
		public int SearchFrame(string label)
		{
			return 0;
		}

		internal Movie child(string instanceName)
		{
			Movie movie;
			if (!m_Children.TryGetValue(instanceName, out movie)) {
				movie = new Movie(m_LWF);
				m_Children[instanceName] = movie;
			}
			return movie;
		}

		internal void exec(float tick)
		{
			if (m_Pending && (m_Elapsed += tick) >= PLAY_SECONDS) {
				m_Pending = false;
				if (m_Label != LOOP_LABEL) playToEnd();
			}
			foreach (Movie movie in new List<Movie>(m_Children.Values)) movie.exec(tick);
		}

		private void playToEnd()
		{
			bool held = m_Label == "run" && m_Children.ContainsKey("rarity");
			m_InPlay = true;
			try {
				foreach (var ev in m_LWF.timelineEvents()) {
					if (!playing || m_Label == LOOP_LABEL || (held && ev.Key.EndsWith("Finish"))) break;
					if (!m_Fired.Add(ev.Key)) continue;
					ev.Value(this, null);
				}
			} finally {
				m_InPlay = false;
				if (m_Label != LOOP_LABEL && !held) playing = false;
			}
		}
	}

	/// <summary>A button instance; the blank data has none, so events carry none.</summary>
	public class Button
	{
	}
}
