/*
 * Caches the NGUI root's virtual screen size in statics and recomputes it only when the UI
 * camera's pixel size changes. Every static getter first calls Init through the last constructed
 * instance.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UI : MonoBehaviour {

		private static float r;
		private static int sw,sh,w,h;
		private static UIRoot uiroot;

		public static UI I;
		public UI(){
			I = this;
		}

		public static UnityEngine.Vector2 size;
		public static  UnityEngine.Vector2 screen_size;

		public static UIRoot UIRoot{
			get{ I.Init (); return uiroot;}
		}

		public static float ratio
		{
			get
			{
				I.Init();
				return r;
			}
		}

		public static int width
		{
			get
			{
				I.Init();
				return w;
			}
		}

		public static int height
		{
			get
			{
				I.Init();
				return h;
			}
		}

		private void Update() { Init(); }

		public void Init () 
		{
			UnityEngine.Camera cam = NGUITools.FindCameraForLayer( gameObject.layer );

			uiroot = NGUITools.FindInParents<UIRoot>( gameObject );

			UnityEngine.Rect rect = cam.pixelRect;
			int x = (int)rect.width;
			int y = (int)rect.height;
			
			if (sw == x && sh == y) return;

			sw = x;
			sh = y;
			
			float height = uiroot.activeHeight;
			// For example, 1920x1080 with active height 720 gives scale 1.5, width 1280, height
			// 720 and ratio 720/1080, about 0.667.
			float scale = sh / height;
			float width = (int)Mathf.Ceil(sw / scale);
			w = (int)width;
			h = (int)height;
			r = h / (float)sh;
			size = new UnityEngine.Vector2(w,h);
			screen_size = new UnityEngine.Vector2(sw,sh);
		}
}
