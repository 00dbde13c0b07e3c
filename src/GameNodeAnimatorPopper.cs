using UnityEngine;

/// <summary>
/// Bridges animator state callbacks to the board node, which must be set in the inspector.
/// </summary>
public class GameNodeAnimatorPopper : MonoBehaviour
{
    [SerializeField]
    private GamePuzzleNode Node;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnDeadStateEnter()
    {
        this.Node.OnDeadAnimatorStateEnter();
    }

    public void PopNode()
    {
        this.Node.FSM.DoPop();
    }
}
