/*
 * Enumerates the five states a task can be in; Init is value 0, the default.
 */
using UnityEngine;

namespace CielaSpike{
	public enum TaskState{
		Init,
		Running,
		Done,
		Cancelled,
		Error,
	}
	
}
