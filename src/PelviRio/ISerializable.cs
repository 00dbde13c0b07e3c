/*
 * An object serializes by passing its fields to the given archive.
 */
namespace PelviRio {
	
	public interface ISerializable {
		void Serialize(IArchive ar);
	}
}
