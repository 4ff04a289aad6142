/*
 * Extends the LWF Unity component so an animation set up on a prefab can be loaded against a
 * camera, fitted to the screen and wired to handler methods found by reflection. Awake collects
 * every instance method whose name starts with lwfEvent_ and builds a data callback. loadLWF
 * depends on both, so it must run after Awake: it hands the callback to Load and then registers
 * one LWF event handler per collected name. It also installs a factory chooser between the two Ex
 * renderer factories. Finally it records the fitted translation and scale, which the move helpers
 * use as their origin and unit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace calvonor.lwfEx {
	public class LWFObjectEx : LWFObject {
		public string m_TexturePath;
		public Camera m_Camera;
		public bool m_IsAssetBundle;
		public bool m_IsUseAdditionalColor;
		public bool m_IsUseDrawMeshRenderer;

		protected float m_InitialPosX;
		protected float m_InitialPosY;
		protected float m_InitialScaleX;
		protected float m_InitialScaleY;
		protected Func<string, byte[]> m_LwfDataLoader;
		protected Func<string, Texture2D> m_TextureLoader;
		protected Action<Texture2D> m_TextureUnloader;
		protected Func<LWF.Data, bool> m_LwfDataCallback;
		/// <summary>
		/// Keys are the exact method names, prefix included, and they are also the names the LWF
		/// event handlers are registered under.
		/// </summary>
		protected Dictionary<string, MethodInfo> m_EventList;

		public LWFObjectEx() { }

		public float initialPositionX { get { return m_InitialPosX; } }
		public float initialPositionY { get { return m_InitialPosY; } }
		public float initialScaleX { get { return m_InitialScaleX; } }
		public float initialScaleY { get { return m_InitialScaleY; } }

		public Camera lwfCamera {
			get { return m_Camera; }
			set { m_Camera = value; }
		}
		public string texturePath {
			get { return m_TexturePath; }
			set { m_TexturePath = value; }
		}
		public bool isAssetBundle {
			get { return m_IsAssetBundle; }
			set { m_IsAssetBundle = value; }
		}
		public bool isUseAdditionalColor {
			get { return m_IsUseAdditionalColor; }
			set { m_IsUseAdditionalColor = value; }
		}
		public bool isUseDrawMeshRenderer {
			get { return m_IsUseDrawMeshRenderer; }
			set { m_IsUseDrawMeshRenderer = value; }
		}

		protected virtual void Awake(){

			// イベントの登録の初期化
			m_EventList = new Dictionary<string, MethodInfo>();
			// Non-public methods are included, so subclasses may declare handlers privately.
			// Overloads sharing a name collapse to the last one seen.
			MethodInfo[] mtds = GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			foreach(MethodInfo mtd in mtds) {
				if (mtd.Name.StartsWith("lwfEvent_") == false) continue;
				m_EventList[mtd.Name] = mtd;
			}

			// lwfのデータをチェックしてLWF名を変える。画面サイズと違うならエラー
			m_LwfDataCallback = delegate(LWF.Data data) {
				// Replaces the name in the data's string table with this component's lwfName
				// before the LWF is built.
				data.strings[data.header.nameStringId] = lwfName;
				Vector2 guiScreen = SingletonMono<GlobalConfig>.instance.guiScreen;
				// A size mismatch only logs an error; the callback still returns true.
				if (data.header.width != guiScreen.x || data.header.height != guiScreen.y) {
					Debug.LogError(data.name + " : " + data.header.width + ", " + data.header.height);
				}
				return true;
			};
		}

		// プレファブから読み込んできてLWFを読み込む
		public void loadLWF(string i_LwfName=null, string i_TexturePath=null,Camera i_Camera=null) {
			// A second call on an already loaded component throws instead of reloading.
			if (lwf != null) throw new AlreadyLoadedException(lwfName);

			// AssetBundleを使用する場合はコールバック登録
			if (m_IsAssetBundle) {
				// load_texture_method
				m_TextureLoader = delegate(string filename) {
					var tex = (Texture2D)loadFromAssetBundle(filename, typeof(Texture2D));
					if (tex == null) {
						Debug.LogError(string.Format("AssetBundle can't load [{0}]", filename));
					}
					return tex;
				};
				m_TextureUnloader = delegate(Texture2D texture) {
					// do nothing
				};
			}

			if (string.IsNullOrEmpty(i_LwfName) == false) lwfName = i_LwfName;
			if (string.IsNullOrEmpty(i_TexturePath) == false) m_TexturePath = i_TexturePath;
			if (i_Camera != null)      m_Camera   = i_Camera;
			// The camera may come from the argument or the serialized field. With neither, this
			// throws before the renderer factory is swapped.
			if (m_Camera == null) {
				throw new NotExistCameraException();
			}			

			gameObject.layer = m_Camera.gameObject.layer;

			// UnityRenderer.Factory.Constructを切り替える
			SetRendererFactoryConstructor(constructRendererFactory);

			// パスの最後が'/'でないなら追加する
			char[] paths = m_TexturePath.ToCharArray();
			// For example, "ui/tex" becomes "ui/tex/" and "ui/tex/" is kept. An empty path gives
			// index -1 and throws IndexOutOfRangeException.
			if (paths[m_TexturePath.Length-1] != '/') {
				m_TexturePath += "/";
			}

			// Either flag calls UseDrawMeshRenderer. With both false, the base component's setting
			// decides which branch constructRendererFactory takes.
			if (isUseDrawMeshRenderer) {
				UseDrawMeshRenderer();
			}
			else if(isUseAdditionalColor) {
				UseDrawMeshRenderer();
			}

			// The texture loader and unloader stay null unless asset bundles are enabled.
			Load(lwfName, m_TexturePath, "", 0.0f, 10.0f, 0, m_Camera, true, m_IsUseAdditionalColor, m_LwfDataCallback, null, null, m_LwfDataLoader, m_TextureLoader, m_TextureUnloader);

			GlobalConfig gc = SingletonMono<GlobalConfig>.instance;
			LWFConfig conf = SingletonMono<LWFConfig>.instance;

			if(gc.isDeviceScreenWide){
				// スクリーンの幅に合わす。Yは画面サイズによって小さくも大きくもするので誤差が出る
				FitForWidth(conf.fitForX);
			} else {
				// スクリーンの高さに合わす。Xは画面サイズによって小さくも大きくもするので誤差が出る
				FitForHeight(conf.fitForY);
			}

			// 初期位置、初期Scaleを取得
			m_InitialPosX = lwf.property.matrix.translateX;
			// These are read after fitting, so they already include the fit scale and offset.
			m_InitialPosY= lwf.property.matrix.translateY;
			m_InitialScaleX = lwf.property.m_scaleX;
			m_InitialScaleY= lwf.property.m_scaleY;

			// イベントを登録
			setEvent();
			
			Update();
		}

		LWF.UnityRenderer.Factory constructRendererFactory(RendererFactoryArguments args)
		{
			// Combined mesh is used only with that mode on and exactly one texture. Zero or
			// several textures get the draw-mesh factory.
			if (useCombinedMeshRenderer && args.data.textures.Length == 1)
				return new CombinedMeshRendererFactoryEx(args.data, args.gameObject, args.zOffset, args.zRate, args.renderQueueOffset, args.useAdditionalColor, args.camera, args.texturePrefix, args.fontPrefix, args.textureLoader, args.textureUnloader);
			else
				return new DrawMeshRendererFactoryEx(args.data, args.gameObject, args.zOffset, args.zRate, args.renderQueueOffset, args.useAdditionalColor, args.camera, args.texturePrefix, args.fontPrefix, args.textureLoader, args.textureUnloader);
		}

		protected UnityEngine.Object loadFromAssetBundle(string filename, Type type) {
			// Only the first two slash-separated parts are used, so "a/b.png" gives "a" and
			// "b.png". A name without a slash throws on path[1].
			string[] path = filename.Split('/');
			var obj = SingletonMono<AssetBundleManager>.instance.loadAssetForLWF(path[0], path[1], type);
			if (obj == null) {
				Debug.LogError("AssetBundle Can't Get From Pool : " + path[0] + " " + path[1] + " " + type);
			}
			return obj;
		}

		protected virtual void setEvent() {
			foreach(string eventName in m_EventList.Keys) {
				setEvent(eventName);
			}
		}
		protected virtual void setEvent(string i_EventName) {
			// At event time the method is looked up again and invoked with no arguments, so
			// lwfEvent_ methods must take no parameters. The movie and button are not passed on.
			lwf.SetEventHandler(i_EventName, 
			                    delegate(LWF.Movie movie, LWF.Button button){
				MethodInfo mtd = m_EventList[i_EventName];
				mtd.Invoke(this,null);
			});
		}

		// 指定ムービークリップを探す
		public LWF.Movie findMovie(string i_InstanceName) {
			return lwf.SearchMovieInstance(i_InstanceName);
		}
		// ルートのムービークリップを返す
		public LWF.Movie rootMovie {
			get { return lwf.rootMovie; }
		}
		// 親のムービークリップを返す
		public LWF.Movie parentMovie {
			get { return lwf.parent; }
		}

		// 操作有効かを切り替える
		public void setInteractive(bool isInteractive) {
			lwf.interactive = isInteractive;
		}

		// LWFの初期配置に対する移動
		public void moveLwf(float x, float y) {
			// For example, 10 units at initial scale 0.5 pass 5 to Move.
			Move(x*initialScaleX, y*initialScaleY);
		}

		// LWFのスクリーン座標に対する指定座標に移動
		public void moveToLwf(float x, float y) {
			// With initial position (100, 0), scale 2 and input (10, 5), this calls MoveTo(120,
			// 10).
			MoveTo(initialPositionX+x*initialScaleX, initialPositionY+y*initialScaleY);
		}
		public void moveToCenter(){
			var half=SingletonMono<GlobalConfig>.instance.guiScreenHalf;
			moveToLwf(half.x,half.y);
		}

		//半分に、Y座標を反転させる
		public void repositionMoveToLwf(float x, float y){
			// Only this method checks for a missing instance; moveToCenter reads it unchecked.
			if(SingletonMono<GlobalConfig>.instance==null) {
				throw new UnityException("ga.GlobalConfig.instance is Null");
			}
			var half=SingletonMono<GlobalConfig>.instance.guiScreenHalf;
			// For example, half (480, 320) with input (10, 20) gives moveToLwf(490, 300).
			moveToLwf(half.x+x,half.y-y);
		}
	}
}
