/*
 * Each field of an object goes through a DoSomething overload keyed by its name. Scalars are
 * passed by ref, so an implementation can either read them out or assign them. IsSending and
 * IsReceiving report which of the two the archive is doing.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

namespace PelviRio {
	
	public interface IArchive {
		bool IsSending();
		bool IsReceiving();
		/// <summary>
		/// Nested objects pass through here, so an ISerializable can hand its own fields to the
		/// same archive.
		/// </summary>
		void DoSomething( ISerializable t);
		void DoSomething( string tName, ISerializable t );
		
		/// <summary>
		/// ref lets an implementation assign a decoded value back into the caller's field.
		/// </summary>
		void DoSomething(	string tName, ref byte t );
		void DoSomething(	string tName, ref ushort t );
		void DoSomething(	string tName, ref int t );
		void DoSomething(	string tName, ref uint t );
		void DoSomething(	string tName, ref long t );
		void DoSomething(	string tName, ref ulong t );
		void DoSomething(	string tName, ref float t );
		void DoSomething(	string tName, ref double t );
		void DoSomething(	string tName, ref string t );
		
		/// <summary>
		/// Lists are passed without ref, so an implementation fills or reads the given list but
		/// cannot replace it.
		/// </summary>
		void DoSomething(	string tName, List<string> t );
		void DoSomething(	string tName, List<int> t );
		void DoSomething(	string tName, List<byte> t );
		void DoSomething(	string tName, List<long> t );
		/// <summary>
		/// The new() constraint lets an implementation create each element before serializing into
		/// it.
		/// </summary>
		void DoSomething<T>(	string tName, List<T> t ) 
		 where T : ISerializable, new();
		
		/// <summary>
		/// The Obscured overloads mirror the plain ones for the anti-cheat wrapper types.
		/// </summary>
		void DoSomething(	string tName, ref ObscuredByte t );
		void DoSomething(	string tName, ref ObscuredUShort t );
		void DoSomething(	string tName, ref ObscuredUInt t );
		void DoSomething(	string tName, ref ObscuredULong t );
		void DoSomething(	string tName, ref ObscuredFloat t );
		void DoSomething(	string tName, ref ObscuredDouble t );
		void DoSomething(	string tName, ref ObscuredString t );
	}
}
