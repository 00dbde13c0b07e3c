/*
 * A protocol message exposes nothing but a string id.
 */
namespace PelviRio {
	public interface IProtocolMessageBase {
		string GetId();
	}
	
}
