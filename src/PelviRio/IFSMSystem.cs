/*
 * Exposes the current state and a transition call that takes the host along.
 */
namespace PelviRio
{
    public interface IFSMSystem
    {
        // Properties
        IFSMState CurrentState { get; }

        // Methods
        void PerformTransition(IFSMTransition transition, IFSMHost host);
    }
}
