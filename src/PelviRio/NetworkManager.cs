/*
 * Sends protocol messages to game servers as HTTP POST requests, tracks each request until it is
 * answered or times out, and hands results to handlers on Unity's main thread. Send registers an
 * HttpObject and starts SendAsync on a background coroutine, which writes the body and begins an
 * asynchronous response read. Receive runs on the response callback thread, decodes the reply,
 * marks the request disposed and queues the result. Update, called each frame, dequeues results,
 * runs handlers, ticks timeouts and removes finished requests. Init must run first, and one static
 * lock guards the state shared between threads.
 */
using System;
using System.Net;
using System.Text;
using System.Net.Security;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using SimpleJson;
using PomeloProtobuf;
using CielaSpike;
using System.IO;
using System.IO.Compression;

namespace PelviRio {
	/// <summary>
	/// Compares ServerType values directly and hashes them by their integer value; it is the
	/// comparer for m_ServerUrlDic.
	/// </summary>
	public class ServerTypeCompare:IEqualityComparer<ServerType>
	{
		public ServerTypeCompare ()
		{
		}

		#region IEqualityComparer implementation

		public bool Equals (ServerType x, ServerType y)
		{
			return x == y;
		}

		public int GetHashCode (ServerType obj)
		{
			return (int)obj;
		}

		#endregion
	}
	public class NetworkManager {
		/// <summary>
		/// Created by the static initializer, and the constructor is private, so Instance always
		/// returns this one object.
		/// </summary>
		private static NetworkManager m_Instance = new NetworkManager();
        /// <summary>
        /// Guards the in-flight list, the result queues, the image callback map and protobuf
        /// encode/decode, which both the main thread and the callback threads use.
        /// </summary>
        private static object m_lock = new object();

		public static NetworkManager Instance {
			get {
				return m_Instance;
			}
		}

		private PomeloProtobuf.Protobuf m_Protobuf;
		/// <summary>
		/// Countdown in seconds given to each new HttpObject; Update treats a Timer below zero as a
		/// timeout.
		/// </summary>
		private float m_TimeOutTime = 30; 

		private bool m_InitOk = false;
		public bool InitOk
		{
			get { return m_InitOk; }
		}

        private Dictionary<ServerType, string> m_ServerUrlDic = new Dictionary<ServerType, string>(new ServerTypeCompare());
		private MonoBehaviour m_HostMono;
		private bool m_InitNetworkOk = false;
		private HandlerFactoryBase m_HandlerFactory;
		/// <summary>
		/// Requests sent but not yet removed, matched by UUID when a reply arrives and by Id for
		/// the duplicate check.
		/// </summary>
		private List<HttpObject> m_InProgramHttp = new List<HttpObject>();
		/// <summary>
		/// UUIDs that Receive reported as answered; Update removes the matching in-flight entries.
		/// </summary>
		private List<string> m_DisposeHttpObj = new List<string>();
		private Queue<JsonObject> m_ReceiveCmd = new Queue<JsonObject>();

		/// <summary>
		/// Image callbacks keyed by url; while a url is here it is not requested again.
		/// </summary>
		private Dictionary<string, Callback<byte[], string>> m_NormalHttpObj = new Dictionary<string, Callback<byte[], string>>();
		private Queue<UrlImageObject> m_UrlImageObjReceive = new Queue<UrlImageObject>();

		private NetworkManager()
        {
        }

		/// <summary>
		/// Only the first call has any effect, so later calls with other arguments are ignored.
		/// </summary>
		public void Init(string GameServerUrl, HandlerFactoryBase Handler, MonoBehaviour HostMono)
        {
			if (m_InitNetworkOk == false)
            {
				m_HostMono = HostMono;
				m_HandlerFactory = Handler;
                InitProtobuf();
				SetServerURL(ServerType.Game, GameServerUrl);
				m_InitNetworkOk = true;
				m_InitOk = true;
            }
        }

		public void SetServerURL(ServerType type,string url)
		{
			m_ServerUrlDic[type] = url;
		}

		private void InitProtobuf()
        {
			TextAsset asset = Resources.Load("json/protos") as TextAsset;
			var jsonO = SimpleJson.SimpleJson.DeserializeObject(asset.text) as JsonObject;
            // The same schema object serves as both the encode and decode protos.
            m_Protobuf = new PomeloProtobuf.Protobuf(jsonO,jsonO);
        }

		/// <summary>
		/// Each call handles at most one queued response and one image result, so a burst of five
		/// responses takes five frames.
		/// </summary>
		public void Update()
		{
			if (m_InitOk)
			{
				JsonObject obj = null;
				UrlImageObject ioObj = null;
				lock (m_lock)
				{
					if (m_ReceiveCmd.Count > 0)
					{
						obj = m_ReceiveCmd.Dequeue();
					}

					if (m_UrlImageObjReceive.Count > 0)
					{
						ioObj = m_UrlImageObjReceive.Dequeue();
					}
				}
				if (obj != null)
				{
					CallExecuteByJson(obj);
				}

				List<HttpObject> removeObj = null;
				// Collect the in-flight entries whose UUID a reply has reported, under the lock
				// because Receive adds to the list.
				for (int i = 0; i < m_DisposeHttpObj.Count; i++)
				{
					lock (m_lock)
					{
						for (int j = 0; j < m_InProgramHttp.Count; j++)
						{
							if (m_InProgramHttp[j].UUID == m_DisposeHttpObj[i])
							{
								if (removeObj == null)
								{
									removeObj = new List<HttpObject>();
								}
								removeObj.Add(m_InProgramHttp[j]);
							}
						}
					}
				}
				for (int i = 0; i < m_InProgramHttp.Count; i++)
				{
					HttpObject info = m_InProgramHttp[i];
					// Disposed entries are skipped; a live entry whose Timer drops below zero is
					// disposed, scheduled for removal, and its handler gets a fresh message with
					// code TimeOut.
					if (info.IsDispose == false)
					{
						info.Update(Time.deltaTime);
						if(info.Timer < 0)
						{
							GameDebug.LogWarning("Cmd Time Out, id:" + info.Id);
							info.Dispose();
							if (removeObj == null)
							{
								removeObj = new List<HttpObject>();
							}
							removeObj.Add(m_InProgramHttp[i]);

							ProtocolMessage errorCmd = GetCmdById(info.Id);
							if (errorCmd != null)
							{
								errorCmd.code = CmdCode.TimeOut;
								INetworkHandlerBase handler = m_HandlerFactory.GetHandler(errorCmd);
								if (handler != null)
								{
									handler.Execute(errorCmd);
								}
							}
						}
					}
				}
				// Removal waits until both loops finish so the indexes used while iterating stay
				// valid.
				if (removeObj != null)
				{
					for (int i = 0; i < removeObj.Count; i++)
					{
						lock (m_lock)
						{
							m_InProgramHttp.Remove(removeObj[i]);
						}
					}
				}

				if (ioObj != null)
				{
					ioObj.DoCallback();
				}
			}
		}

		/// <summary>
		/// Returns true only when the request was registered and its coroutine started; an unknown
		/// server, no network or a duplicate single-send command return false.
		/// </summary>
		public bool Send(ProtocolMessage cmd)
		{
			bool bReturn = false;
			if (!m_ServerUrlDic.ContainsKey(cmd.Server))
			{
				GameDebug.LogError("GameServer is NULL, pls SetServerURL First, ServerType:" + cmd.Server);
			}
			else
			{
				if (Application.internetReachability == NetworkReachability.NotReachable)
				{
					GameDebug.LogWarning("Internet Is NotReachable!!!");
				}
				else
				{
					if (cmd != null)
					{
						if(IsCanSendMulti(cmd))
						{
							string url = m_ServerUrlDic[cmd.Server] + cmd.GetId();
							var req = (HttpWebRequest)WebRequest.Create(url);


							HttpObject info = new HttpObject(cmd.GetId(),req,m_TimeOutTime);
							// Receive looks for this value under HTTPUUID in the reply to find the
							// in-flight entry.
							string uuid = info.GetHashCode().ToString();
							info.UUID = uuid;
							cmd.uuid = uuid;

							ArchiveO oa = new ArchiveO(cmd);
							oa.DoSomething(cmd);

							// Registered before the coroutine starts so a fast reply can already
							// find the entry by UUID.
							lock(m_lock)
							{
								m_InProgramHttp.Add(info);
							}
							m_HostMono.StartCoroutineAsync(SendAsync(cmd, req, url));
							bReturn = true;
						}
						else
						{
							GameDebug.Log("The Same Cmd HadSend Id :" + cmd.GetId());
						}
					}
				}
			}
			return bReturn;
		}

		/// <summary>
		/// A command with CanSendMulti false is refused while any in-flight entry has the same Id.
		/// </summary>
		private bool IsCanSendMulti(ProtocolMessage cmd)
		{
			bool bReturn = true;
			if(!cmd.CanSendMulti)
			{
				lock(m_lock)
				{
					for(int i = 0;i<m_InProgramHttp.Count;i++)
					{
						if(m_InProgramHttp[i] != null && m_InProgramHttp[i].Id == cmd.GetId())
						{
							bReturn = false;
							break;
						}
					}
				}
			}
			return bReturn;
		}

		/// <summary>
		/// Runs on a background thread through StartCoroutineAsync, so the blocking stream write
		/// stays off the main thread; Ninja.JumpToUnity moves the rest back to Unity's thread.
		/// </summary>
		private IEnumerator SendAsync(ProtocolMessage cmd, HttpWebRequest req, string url)
		{
			// This sets the process-wide ServicePointManager callback, so it applies to every
			// later HTTPS connection.
			if(url.StartsWith("https",StringComparison.OrdinalIgnoreCase))
			{
				System.Net.ServicePointManager.ServerCertificateValidationCallback =
					new RemoteCertificateValidationCallback (CheckValidationResult);
			}

			// A body is written only for Json, or for Proto with a request schema key; otherwise
			// the request keeps the default GET method and no body.
			if(cmd.SendType == CmdSendType.Proto && !string.IsNullOrEmpty(cmd.JSONKEY_REQUEST) || cmd.SendType == CmdSendType.Json)
			{
				byte[] bs = { 0, 0 };
				lock(m_lock)
				{
					// A Json body is the "JsonData" entry when present, otherwise the whole
					// message's text form.
					if(cmd.SendType == CmdSendType.Json)
					{
						object data;
						if(cmd.TryGetValue("JsonData",out data))
						{
							bs = Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(data));
						}
						else
						{
							bs = Encoding.UTF8.GetBytes(cmd.ToString());
						}
					}
					else
					{
						bs = encode(cmd.JSONKEY_REQUEST, cmd);
					}
				}

				if(bs != null)
				{
					req.Method = "POST";
					if(cmd.SendType == CmdSendType.Proto)
					{
						// The header names the request schema.
						req.Headers.Add("Valtefen-Proto", cmd.JSONKEY_REQUEST);
					}
					else if(cmd.SendType == CmdSendType.Json)
					{
						req.ContentType = "application/json";
					}
					req.ContentLength = bs.Length;
					GameDebug.Log(string.Empty,"Network","Send Cmd Id :" + cmd.GetId() + " lenght: " + req.ContentLength + " b.");

					using (var requestStream = req.GetRequestStream()) 
					{
						requestStream.Write(bs, 0, bs.Length);
					}
				}
				else
				{
					// The entry registered in Send is then removed only by the timeout in Update.
					yield return Ninja.JumpToUnity;
					GameDebug.LogWarning("Send Cmd Error bs is null :" + cmd.GetId());
					yield break;
				}
			}

			// The reply is handled by ReadGetCallback on a callback thread; the state array
			// carries the request and its UUID for the error path.
			yield return req.BeginGetResponse(new AsyncCallback(ReadGetCallback), new object[] { req, cmd.uuid });

			yield return Ninja.JumpToUnity;
		}

		void ReadGetCallback(IAsyncResult asynchronousResult)
		{
			Receive(asynchronousResult);
		}

		void Receive(IAsyncResult asynchronousResult)
		{
			var state = (object[])asynchronousResult.AsyncState;
			var req = (HttpWebRequest)state[0];
			// Recovers the command id from the url path, e.g. "/login" becomes "login".
			string respondCmdId = req.Address.AbsolutePath.Substring(1);
			try
			{
				// Json sends set this content type, so they take this branch and proto sends take
				// the other.
				if(req.ContentType == "application/json")
				{
					HttpWebResponse httpResponse = (HttpWebResponse)req.GetResponse();
					if (httpResponse.StatusCode == HttpStatusCode.OK)
					{
						Stream receiveStream = httpResponse.GetResponseStream();
						// Gzip-encoded replies are wrapped in a decompressor before being read as
						// text.
						if (httpResponse.ContentEncoding.ToLower().Contains("gzip"))
						{
							receiveStream = new GZipStream(receiveStream, CompressionMode.Decompress);
						}


						StreamReader streamReader = new StreamReader(receiveStream, System.Text.Encoding.Default);

						string str = streamReader.ReadToEnd();

						JsonObject returnCmd = new JsonObject();
						lock(m_lock)
						{
							returnCmd = SimpleJson.SimpleJson.DeserializeObject(str) as JsonObject;
						}
						object uuid;
						// Without HTTPUUID in the reply, the in-flight entry stays until it times
						// out.
						if(returnCmd.TryGetValue("HTTPUUID",out uuid))
						{
							DisposeHttpObj(uuid.ToString());
						}
						lock(m_lock)
						{
							m_ReceiveCmd.Enqueue(returnCmd);
						}
					}
					httpResponse.Close();
				}
				else
				{
					// Proto replies arrive as base64 text and are decoded with the command's
					// JSONKEY_RESPOND schema.
					ProtocolMessage respondCmd = GetCmdById(respondCmdId);

					HttpWebResponse httpResponse = (HttpWebResponse)req.EndGetResponse(asynchronousResult);
					if (httpResponse.StatusCode == HttpStatusCode.OK)
					{
						using (Stream receiveStream = httpResponse.GetResponseStream())
						{
							using (var streamReader = new StreamReader(receiveStream, System.Text.Encoding.UTF8))
							{
								string str = streamReader.ReadToEnd();
								var respond = Convert.FromBase64String(str);
								JsonObject returnCmd = new JsonObject();
								lock(m_lock)
								{
									returnCmd = decode(respondCmd.JSONKEY_RESPOND, respond);
								}
								object uuid;
								if(returnCmd.TryGetValue("HTTPUUID",out uuid))
								{
									DisposeHttpObj(uuid.ToString());
								}
								lock(m_lock)
								{
									m_ReceiveCmd.Enqueue(returnCmd);
								}
							}
						}
					}
					httpResponse.Close();
				}
			}
			catch (Exception ex) 
			{
				Debug.LogError("respond:" + ex.Message);
				// Any failure disposes the entry by its UUID and queues a message with CmdId and
				// Code 4, so a handler still runs through Update.
				DisposeHttpObj(state[1] as string);
				JsonObject errorO = new JsonObject();
				errorO.Add("CmdId", respondCmdId);
				errorO.Add("Code", 4);
				lock(m_lock)
				{
					m_ReceiveCmd.Enqueue(errorO);
				}
			}
		}

		/// <summary>
		/// Does nothing before Init sets m_HostMono; a second request for a url already pending is
		/// dropped along with its callback.
		/// </summary>
		public void GetUrlImage(string url,Callback<byte[], string> callback)
		{
			if(m_HostMono != null)
			{
				if (Application.internetReachability == NetworkReachability.NotReachable)
				{
					GameDebug.LogWarning("Internet Is NotReachable!!!");
				}
				else
				{
					HttpWebRequest getUrlImgReq = null;
					lock(m_lock)
					{
						if(!string.IsNullOrEmpty(url) && !m_NormalHttpObj.ContainsKey(url))
						{
							getUrlImgReq = (HttpWebRequest)WebRequest.Create(url);
							m_NormalHttpObj[url] = callback;
						}
					}
					if(getUrlImgReq != null)
					{
						m_HostMono.StartCoroutineAsync(GetUrlImageAsync(getUrlImgReq));
					}
				}
			}
		}
		private IEnumerator GetUrlImageAsync(HttpWebRequest req)
		{
			if(req.Address.AbsoluteUri.StartsWith("https",StringComparison.OrdinalIgnoreCase))
			{
				System.Net.ServicePointManager.ServerCertificateValidationCallback =
					new RemoteCertificateValidationCallback (CheckValidationResult);
			}

			yield return req.BeginGetResponse(new AsyncCallback(GetUrlImageCallback), req);
		}
		void GetUrlImageCallback(IAsyncResult asynchronousResult)
		{
			GetUrlImageReceive(asynchronousResult);
		}
		void GetUrlImageReceive(IAsyncResult asynchronousResult)
		{
			var req = (HttpWebRequest)asynchronousResult.AsyncState;
			// OriginalString is the same string GetUrlImage used as the map key.
			string url = req.RequestUri.OriginalString;
			try 
			{
				HttpWebResponse httpResponse = (HttpWebResponse)req.EndGetResponse(asynchronousResult);
				if (httpResponse.StatusCode == HttpStatusCode.OK)
				{
					using (Stream receiveStream = httpResponse.GetResponseStream())
					{
						using (var br = new BinaryReader(receiveStream))
						{
							// Reads at most 10485760 bytes, so longer bodies are cut at that
							// length.
							byte[] bytes = br.ReadBytes(10485760);
							// The callback is found by the url string originally passed to
							// GetUrlImage.
							lock(m_lock)
							{
								if(m_NormalHttpObj.ContainsKey(url))
								{
									UrlImageObject ioObj = new UrlImageObject();
									ioObj.Url = url;
									ioObj.Result = bytes;
									ioObj.Callback = m_NormalHttpObj[url];
									m_UrlImageObjReceive.Enqueue(ioObj);

									m_NormalHttpObj.Remove(url);
								}
							}
						}
					}
				}
				// On any error the url leaves the map without a callback, so it can be requested
				// again.
				httpResponse.Close();
			}
			catch (Exception ex) 
			{
				Debug.LogError("GetImageError:" + ex.Message);
				lock(m_lock)
				{
					m_NormalHttpObj.Remove(url);
				}
			}
		}

		/// <summary>
		/// Disposes only the first entry with this UUID and records it for Update to remove;
		/// unknown UUIDs are ignored.
		/// </summary>
		private void DisposeHttpObj(string uuid)
		{
			lock(m_lock)
			{
				for(int j = 0; j<m_InProgramHttp.Count;j++)
				{
					if(uuid == m_InProgramHttp[j].UUID)
					{
						m_InProgramHttp[j].Dispose();
						m_DisposeHttpObj.Add(uuid);
						return;
					}
				}
			}
		}

		/// <summary>
		/// The handler receives the raw JSON, not the created message; a missing CmdId looks up an
		/// empty id.
		/// </summary>
		public void CallExecuteByJson(JsonObject obj)
		{
			ProtocolMessage cmd = GetCmdByReceiveJson(obj);
			if(cmd != null)
			{
				GameDebug.Log("Receive cmd id:" + cmd.GetId());
				INetworkHandlerBase handler = m_HandlerFactory.GetHandler(cmd);
				handler.Execute(obj);
			}
		}
		
		public ProtocolMessage GetCmdByReceiveJson(JsonObject obj)
		{
			object id = null;
			string cmdId = string.Empty;
			if(obj.TryGetValue("CmdId",out id))
			{
				cmdId = id.ToString();
			}
			return GetCmdById(cmdId);
		}
		
		/// <summary>
		/// Needs Init first, since it goes through the handler factory.
		/// </summary>
		public ProtocolMessage GetCmdById(string Id)
		{
			return m_HandlerFactory.ProtocolFactory.CreateProtocolMessage(Id);
		}

		public byte[] encode(string key, JsonObject json)
		{
			var a = m_Protobuf.encode(key, json);
			return a;
		}
		public JsonObject decode(string key, byte[] msg)
		{
			return m_Protobuf.decode(key, msg);
		}
		
		/// <summary>
		/// Accepts a certificate only when there are no policy errors.
		/// </summary>
		private bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
		{
			return errors == SslPolicyErrors.None;
		}
		
		public void DebugCode(uint code)
		{
			GameDebug.LogError(((ErrorCode)code).ToString());
		}
	}
}
