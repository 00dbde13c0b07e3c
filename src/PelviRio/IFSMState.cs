namespace PelviRio
{
	public interface IFSMState
	{
		/// <summary>
		/// Integer id used to tell states apart.
		/// </summary>
		int GetUniqueId();
		/// <summary>
		/// Unique identifier for the FSM state.
		/// This is used when comparing two states.
		/// </summary>
    	string ToString();
    	
    	/// <summary>
    	/// Each transition leads to one target state, and GetNextState looks up that mapping.
    	/// </summary>
    	void AddTransition(IFSMTransition transition, IFSMState targetState);
        void DeleteTransition(IFSMTransition transition);
        
        IFSMState GetNextState(IFSMTransition transition);
		
		void DoBeforeEntering(IFSMHost host);
	    void DoBeforeLeaving(IFSMHost host);
	    
	    void Reason(IFSMHost host);
	    void Act(IFSMHost host);
		
	}
}
