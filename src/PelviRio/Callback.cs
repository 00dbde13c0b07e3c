/*
 * Declares void callback signatures taking zero to three typed arguments.
 */
namespace PelviRio
{
	public delegate void Callback();
	public delegate void Callback<T>(T arg1);
	public delegate void Callback<T, U>(T arg1, U arg2);
	public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);
}
