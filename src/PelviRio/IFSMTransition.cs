/*
 * A transition exposes nothing but an integer id.
 */
namespace PelviRio
{
    public interface IFSMTransition
    {
    	int GetUniqueId();
    }
}
