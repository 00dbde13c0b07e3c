/*
 * Gives the planet index a parallax background. Start reads the planet grid, the canvas reference
 * height and the cell height; Update then moves two background layers by the grid position times
 * their factors, wrapped into one repeat length.
 */
using UnityEngine;

public class UIPlanetBackground : MonoBehaviour
{
	public Transform mostBackGroup;
	public float mostBackFactor;
	public int mostBackRepeat;
	public Transform cloudGroup;
	public float cloudFactor;
	public int cloudRepeat;

	private Transform grid;
	private float gridOffset;
	private float referenceY;
    void Start()
    {
		grid = GameMenuMain.Instance.PlanetIndex.GetComponent<UIPlanetIndexView>().planetGrid;
		referenceY = GameMenuMain.Instance.PlanetIndex.GetComponentInParent<UnityEngine.UI.CanvasScaler>().referenceResolution.y;
		// With cells 400 high and a reference height of 1920, the offset is 600 - 960 = -360.
		gridOffset = grid.GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize.y * 1.5f - referenceY / 2.0f;
    }

	void Update()
	{
		float y = (grid.localPosition.y + gridOffset) * mostBackFactor;
		mostBackGroup.localPosition = new Vector3(0.0f, GetCorrectYPosition(y, mostBackRepeat), 0.0f);
		y = (grid.localPosition.y + gridOffset) * cloudFactor;
		cloudGroup.localPosition = new Vector3(0.0f, GetCorrectYPosition(y, cloudRepeat), 0.0f);
	}

	float GetCorrectYPosition(float originalY, int repeat)
	{
		// Integer division truncates toward zero, so the result lies from -repeat to 0: with
		// repeat 100, 250 and -250 both give -50, and 100 gives -100.
		int count = ((int)originalY) / repeat;
		if(originalY <= 0)
		{
			return originalY - count * repeat;
		}
		else
		{
			return originalY - count * repeat - repeat;
		}
	}
}
