/// <summary>
/// Detection method for single and multi-touch twist gesture contributions.
/// </summary>
public enum TwistMethod
{
	
	/// <summary>
	/// Default, traditional method for twist.
	/// Traditional twist gesture recognizer uses local object center instead of average contributions of every fingers.
	/// It is the original method for backward compatibility.
	/// </summary>
	Standard = 0,

	/// <summary>
	/// Use weighted average of each individual finger radiuses and angle loci vectors as pivot point.
	/// This method aggregates the contributions of each finger individually, defining the global pivot on the fly.
	/// Pinch + twist then allows the user to rotate the object out of its center.
	/// </summary>
	Pivot = 1
}
