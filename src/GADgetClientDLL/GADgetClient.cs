/*
 * Shows server-supplied ad images on a set of scene meshes and reports impressions when they are
 * seen. Start calls CreateAD, which puts a default material on each target, builds the request URL
 * and starts RefreshLoop. Each pass of the loop fetches a JSON reply, reads its fields into
 * m_ixviro with a regex, downloads the ad texture and puts it on every target renderer. It then
 * runs a visibility check and, if that passes, calls both impression URLs. InitUrl must run before
 * the loop is started, because it creates the enumerator that CreateAD and OnApplicationPause both
 * use.
 */
using UnityEngine;
using System;
using System.Collections;

using System.Text.RegularExpressions;

using System.Net.Sockets;

namespace GADgetClientDLL
{
	public class GADgetClient : MonoBehaviour
	{
		public enum AD_TYPE {BANNER=0, SOUND=1, VIDEO=2, OBJECT=3};
		public enum AD_SIZE {X512_Y100=0, X512_Y150=1};

		public AD_TYPE m_adType;
		public AD_SIZE m_adSize;
		public string m_devKey = "";
		public string m_app = "";
		public string m_invDesc = "";
		/// <summary>
		/// Used until the first reply is parsed; after that GetFromJson overwrites it with the
		/// server's refresh value plus random jitter.
		/// </summary>
		public float m_refresh_delay = 5f;

		public GameObject[] m_TargetMaterial;
		public Material[] m_default_materials;

		static string TAG = "GADgetClient: ";
		static string m_base_address = "http://203.0.113.10/";
		private string m_adid = "";
		/// <summary>
		/// Width of the jitter window: a refresh of 10 gives a delay between 10 and 12 seconds.
		/// </summary>
		private float m_refresh_delay_range = 2f;
		private string[] AD_TYPES = { "banner", "sound", "video", "object" };
		private string[] AD_SIZES = { "512x100", "512x150" };

		private string m_requestUrl = "";
		/// <summary>
		/// Replaced by the server's imp_threshold on each parse; a value of 0 makes ChkViewAvaility
		/// return at once.
		/// </summary>
		private int m_imp_threshold = 1; //임프레션 체크 기준 단계
		private bool m_viewAvilityFlag = false; //view 가시률 ok flag

		private IEnumerator refreshLoop_coroutine = null;
		private Texture2D m_adTexture = null;

		public class Ixviro
		{
			public string imp_url;
			public string ad_url;
			public string refresh;
			public string imp_url_gadget;
		}

		Ixviro m_ixviro = new Ixviro();

		Viewavaility m_viewAvility = new Viewavaility();

		void Start()
		{
			CreateAD();
		}

		
		private void ChkViewAvaility()
		{
			if (m_imp_threshold.Equals (0))
				return;

			m_viewAvility.GetparamLevel (m_imp_threshold);

			if (m_TargetMaterial != null && m_default_materials != null) {
				foreach (GameObject go in m_TargetMaterial) {
					if (go == null)
						continue;

					// The flag is overwritten for each target, so only the last non-null object's
					// result decides whether impressions are sent.
					m_viewAvilityFlag = m_viewAvility.ISViewCheck (go);
				}
			}

			if (m_viewAvilityFlag)
				SendRenderComplete ();

			UnityEngine.Debug.Log (TAG + "view result=" + m_viewAvilityFlag +",threshold="+m_imp_threshold);
		}

		IEnumerator WaitForRequest(string url)
		{
			WWW www = new WWW (url);

			yield return www;

			Texture2D tex = (m_TargetMaterial != null) ? www.texture : null;
			if (tex != null)
			{
				foreach( GameObject go in m_TargetMaterial )
				{	if( go == null )
						continue;
					if (go.GetComponent<MeshRenderer> ().material.mainTexture != tex) {
						go.GetComponent<MeshRenderer> ().material.mainTexture = tex;
					}
				}
				// The old texture is destroyed only after every target has switched to the new
				// one.
				if (m_adTexture != null && m_adTexture != tex)
					Destroy (m_adTexture);
				m_adTexture = tex;
				ChkViewAvaility ();
			}					
		}

		void RenderDefaultMaterial()
		{
			if( m_TargetMaterial != null && m_default_materials != null )
			{
				foreach( GameObject go in m_TargetMaterial )
				{	if( go == null )
						continue;
					
					// m_adSize is the index into the defaults, so X512_Y150 needs at least two
					// entries.
					if (go.GetComponent<MeshRenderer> ().material != m_default_materials [(int)m_adSize]) {
						go.GetComponent<MeshRenderer> ().material = m_default_materials [(int)m_adSize];
					}
				}
			}
		}
		

		void GetAdvertisingIDAync(){
			Application.RequestAdvertisingIdentifierAsync ((advertisingId, trackingEnabled, error) => {
				m_adid = advertisingId;
				// Patches the empty adid placeholder in the URL if the callback arrives after
				// InitUrl has built it. If the callback runs first, m_adid is already in the URL
				// and the Replace finds nothing.
				m_requestUrl = m_requestUrl.Replace("&adid=&", "&adid=" + m_adid + "&");
				UnityEngine.Debug.Log( TAG + "advertisingId "+ m_adid + " " +  trackingEnabled + " " +error);
			});
		}

		void GetAD(string url)
		{
			try
			{
				StartCoroutine( WaitForRequest(url) );
			}
			catch (Exception e)
			{
				UnityEngine.Debug.Log(TAG + "GetAD=" + e.ToString());
			}
		}

		private bool ChkNetwork()
		{
			if(!Application.internetReachability.Equals(NetworkReachability.NotReachable) )
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public void CreateAD()
		{
			RenderDefaultMaterial();
			InitUrl ();

			StartCoroutine( refreshLoop_coroutine );
		}

		IEnumerator RefreshLoop()
		{
			while (true) {
				UnityEngine.Debug.Log (TAG + "RefreshLoop");

				if (ChkNetwork ()) {
					UnityEngine.Debug.Log (TAG + "connect server");
					WWW www = new WWW (m_requestUrl);

					yield return www;
					// A parse error, such as a non-numeric refresh, is caught below; the loop then
					// keeps the previous delay and tries again on the next pass.
					if (www.text != "") {
						try {

							GetFromJson (www.text);

							GetAD (m_ixviro.ad_url);

						} catch (Exception e) {
							UnityEngine.Debug.Log (TAG + "RefreshLoop error=" + e);
						}
					}
				} else {
					UnityEngine.Debug.Log (TAG + "disconnect server");
					RenderDefaultMaterial ();
				}

				yield return new WaitForSeconds (m_refresh_delay);
			}
		}


		private string KeyFromValue(string input, string key)
		{
			// Matches only quoted values of the form "key":"value", ignoring case. Repeated keys
			// are joined together. The quote after the key stops imp_url from matching
			// imp_url_gadget. An unquoted number returns "".
			input = input.Replace(" ", "");

			string def = "\"" + key + "\":";

			string pattern = "\"[^\"]{0,}\"";

			string output = "";
			Regex regex = new Regex(def+ pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);

			Match m = regex.Match(input);
			while (m.Success)
			{
				string val = m.Value;
				val = val.Replace(def, "").Replace(" ","").Replace("\"","");

				output += val;

				m = m.NextMatch();
			}

			return output;
		}

		private void GetFromJson(string json)
		{	
			m_ixviro.imp_url = KeyFromValue(json, "imp_url");
			m_ixviro.ad_url = KeyFromValue(json, "ad_url");
			m_ixviro.imp_url_gadget = KeyFromValue(json, "imp_url_gadget");
			m_ixviro.refresh = KeyFromValue(json, "refresh");

			//refresh에 약간의 랜덤값(0~m_refresh_delay_range)을 더한 딜레이 타임을 가지도록..
			float refreshTime = Convert.ToSingle (m_ixviro.refresh);
			// For example, refresh "10" gives a delay anywhere from 10 to 12.
			m_refresh_delay = UnityEngine.Random.Range (refreshTime, refreshTime+m_refresh_delay_range);

			// 단계 받아오기
			string imp_threshold = KeyFromValue (json, "imp_threshold");
			m_imp_threshold = Convert.ToInt32 (imp_threshold);
		}


		private void SendRenderComplete()
		{
			try
			{
				// Both reports run as separate coroutines, so neither waits for the other.
				StartCoroutine( ReportRenderComplete(m_ixviro.imp_url_gadget) );
				StartCoroutine( ReportRenderComplete(m_ixviro.imp_url) );
			}
			catch (Exception e)
			{
				UnityEngine.Debug.Log(TAG + "SendRenderComplete=" + e.ToString());
			}
		}

		IEnumerator ReportRenderComplete( string url )
		{
			WWW www = new WWW (url);
			yield return www;

			UnityEngine.Debug.Log(TAG + "ReportRenderComplete=" + www.text);
		}

		private void InitUrl()
		{
			GetAdvertisingIDAync ();

			// The environment variable overrides the base address and must end in a slash, since
			// the path is appended directly.
			m_requestUrl = (Environment.GetEnvironmentVariable ("GADGET_BASE_ADDRESS") ?? m_base_address) + "adreqv2/?"
				+ "app=" + m_app
				+ "&inv_desc=" + m_invDesc
				+ "&key=" + m_devKey
				+ "&adid=" + m_adid
				+ "&type=" + AD_TYPES[(int)m_adType]
				+ "&size=" + AD_SIZES[(int)m_adSize];

			refreshLoop_coroutine = RefreshLoop();
		}

		private void OnApplicationPause(bool pauseStatus)
		{
			if (pauseStatus)
				return;

			if (refreshLoop_coroutine != null) {
				// Restarting the same enumerator continues it after its last yield instead of
				// starting it over.
				StopCoroutine (refreshLoop_coroutine);
				StartCoroutine (refreshLoop_coroutine);
			}

		}
	}
	
}
