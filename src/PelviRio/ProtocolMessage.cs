using System;
using System.Globalization;
using SimpleJson;

namespace PelviRio
{
	/// <summary>
	/// One command. The message is itself the JsonObject that goes over the wire: Serialize writes the
	/// command's fields into it before sending and reads them back out of a reply. The result code
	/// and the request's UUID live in that object too, under "Code" and "HTTPUUID", so a message that
	/// only had its code set (a time-out) reads back the same way as a reply.
	/// </summary>
	public class ProtocolMessage : JsonObject, IProtocolMessageBase, ISerializable
	{
		/// <summary>
		/// The schema key of the reply shared by every command whose server answers with the result
		/// alone (CmdId, HTTPUUID and Code).
		/// </summary>
		private const string NormalRespondKey = "normal.respond";

		private string m_Id = string.Empty;

		/// <summary>
		/// The schema key (json/protos) of the request message; "&lt;id&gt;.request".
		/// </summary>
		public string JSONKEY_REQUEST = string.Empty;

		/// <summary>
		/// The schema key (json/protos) of the reply message: "&lt;id&gt;.respond" for a command whose
		/// reply carries its own fields, the shared normal reply otherwise.
		/// </summary>
		public string JSONKEY_RESPOND = string.Empty;

		/// <summary>
		/// No command sets it, so every command goes as Pomelo protobuf by the json/protos schema.
		/// </summary>
		public CmdSendType SendType = CmdSendType.Proto;

		public ServerType Server = ServerType.Game;

		public bool CanSendMulti = false;

		public ProtocolMessage()
		{
		}

		public CmdCode code
		{
			get
			{
				object value;
				if (TryGetValue("Code", out value) && value != null)
				{
					return (CmdCode)Convert.ToInt32(value, CultureInfo.InvariantCulture);
				}
				return CmdCode.None;
			}
			set
			{
				this["Code"] = (int)value;
			}
		}

		public string uuid
		{
			get
			{
				object value;
				if (TryGetValue("HTTPUUID", out value) && value != null)
				{
					return value.ToString();
				}
				return null;
			}
			set
			{
				this["HTTPUUID"] = value;
			}
		}

		/// <summary>
		/// A fetch keeps the default (its reply has fields of its own); an upload whose server answers
		/// with the result alone passes isNormalRespond = true.
		/// </summary>
		public void SetMessage(string cmdId, bool isNormalRespond = false)
		{
			m_Id = cmdId;
			JSONKEY_REQUEST = cmdId + ".request";
			JSONKEY_RESPOND = isNormalRespond ? NormalRespondKey : cmdId + ".respond";
		}

		public string GetId()
		{
			return m_Id;
		}

		/// <summary>
		/// Sends the request's UUID (the server echoes it); receives the echoed UUID and the result code.
		/// </summary>
		public virtual void Serialize(IArchive ar)
		{
			string httpUuid = uuid;
			ar.DoSomething("HTTPUUID", ref httpUuid);
			if (ar.IsReceiving())
			{
				uuid = httpUuid;
				int result = (int)code;
				ar.DoSomething("Code", ref result);
				code = (CmdCode)result;
			}
		}
	}
}
