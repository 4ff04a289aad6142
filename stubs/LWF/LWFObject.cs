// Stand-in for the LWF animation runtime: its Unity components (LWFObject loads an LWF onto its GameObject and runs it each frame; LWFSpriteRenderer).
using System;
using UnityEngine;

/// <summary>What a renderer factory constructor is given.</summary>
public class RendererFactoryArguments
{
	public RendererFactoryArguments(LWF.Data data, GameObject gameObject, float zOffset, float zRate, int renderQueueOffset, bool useAdditionalColor, Camera camera, string texturePrefix, string fontPrefix, Func<string, Texture2D> textureLoader, Action<Texture2D> textureUnloader)
	{
		this.data = data;
		this.gameObject = gameObject;
		this.zOffset = zOffset;
		this.zRate = zRate;
		this.renderQueueOffset = renderQueueOffset;
		this.useAdditionalColor = useAdditionalColor;
		this.camera = camera;
		this.texturePrefix = texturePrefix;
		this.fontPrefix = fontPrefix;
		this.textureLoader = textureLoader;
		this.textureUnloader = textureUnloader;
	}

	public LWF.Data data;
	public GameObject gameObject;
	public float zOffset;
	public float zRate;
	public int renderQueueOffset;
	public bool useAdditionalColor;
	public Camera camera;
	public string texturePrefix;
	public string fontPrefix;
	public Func<string, Texture2D> textureLoader;
	public Action<Texture2D> textureUnloader;
}

/// <summary>
/// Holds one LWF. Load gives it the (blank) data of the named movie and a renderer factory; Update
/// runs it a frame on the game clock. Nothing is drawn.
/// </summary>
public class LWFObject : MonoBehaviour
{
	public string lwfName = "";
	public bool useCombinedMeshRenderer = true;

	[NonSerialized] private LWF.LWF m_Lwf;
	[NonSerialized] private Func<RendererFactoryArguments, LWF.UnityRenderer.Factory> m_RendererFactoryConstructor;
	[NonSerialized] private Action<LWFObject> m_DestroyCallback;

	public LWF.LWF lwf { get { return m_Lwf; } }

	public void SetRendererFactoryConstructor(Func<RendererFactoryArguments, LWF.UnityRenderer.Factory> constructor)
	{
		m_RendererFactoryConstructor = constructor;
	}

	public void UseDrawMeshRenderer()
	{
		useCombinedMeshRenderer = false;
	}

	/// <summary>
	/// Loads the movie at path. Its file is missing art, so the data is a blank Data of that name;
	/// lwfDataCallback may still refuse it (then nothing is loaded and false is returned).
	/// </summary>
	public bool Load(string path, string texturePrefix, string fontPrefix, float zOffset, float zRate, int renderQueueOffset, Camera camera, bool autoUpdate, bool useAdditionalColor, Func<LWF.Data, bool> lwfDataCallback, Action<LWFObject> lwfLoadCallback, Action<LWFObject> lwfDestroyCallback, Func<string, byte[]> lwfDataLoader, Func<string, Texture2D> textureLoader, Action<Texture2D> textureUnloader)
	{
		lwfName = path;
		var data = new LWF.Data(path);
		if (lwfDataCallback != null && !lwfDataCallback(data)) return false;

		var args = new RendererFactoryArguments(data, gameObject, zOffset, zRate, renderQueueOffset, useAdditionalColor, camera, texturePrefix, fontPrefix, textureLoader, textureUnloader);
		LWF.UnityRenderer.Factory factory = m_RendererFactoryConstructor != null ?
			m_RendererFactoryConstructor(args) :
			new LWF.DrawMeshRenderer.Factory(data, gameObject, zOffset, zRate, renderQueueOffset, useAdditionalColor, camera, texturePrefix, fontPrefix, textureLoader, textureUnloader);

		m_Lwf = new LWF.LWF(data, factory);
		m_DestroyCallback = lwfDestroyCallback;
		if (lwfLoadCallback != null) lwfLoadCallback(this);
		return true;
	}

	/// <summary>Scales the LWF so that its stage width fills stageWidth (a blank stage keeps scale 1).</summary>
	public void FitForWidth(float stageWidth)
	{
		fit(lwf.data.header.width > 0 ? stageWidth / lwf.data.header.width : 1f);
	}

	/// <summary>Scales the LWF so that its stage height fills stageHeight (a blank stage keeps scale 1).</summary>
	public void FitForHeight(float stageHeight)
	{
		fit(lwf.data.header.height > 0 ? stageHeight / lwf.data.header.height : 1f);
	}

	private void fit(float scale)
	{
		lwf.property.m_scaleX = scale;
		lwf.property.m_scaleY = scale;
		lwf.scaleByStage = scale;
	}

	public void Move(float x, float y)
	{
		lwf.property.matrix.translateX += x;
		lwf.property.matrix.translateY += y;
	}

	public void MoveTo(float x, float y)
	{
		lwf.property.matrix.translateX = x;
		lwf.property.matrix.translateY = y;
	}

	public void Rotate(float degree)
	{
		lwf.property.m_rotation += degree;
	}

	public void GotoAndStopMovie(string instanceName, int frame, bool execute = true)
	{
		lwf.SearchMovieInstance(instanceName).GotoAndStop(frame);
	}

	public void Update()
	{
		if (lwf == null) return;
		lwf.Exec(Time.deltaTime);
	}

	public virtual void OnDestroy()
	{
		if (lwf == null) return;
		lwf.Destroy();
		m_Lwf = null;
		if (m_DestroyCallback != null) m_DestroyCallback(this);
	}
}

/// <summary>The LWF component that renders a movie into its object's mesh; nothing is drawn.</summary>
public class LWFSpriteRenderer : MonoBehaviour
{
}
