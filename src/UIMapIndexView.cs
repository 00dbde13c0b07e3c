/*
 * Builds the world index once, when the component starts, by adding cells to an empty grid. It
 * adds one cell per world, from the highest world index down to zero. A marker cell for the
 * player's next level goes right after the cell of the world that holds that level. Every world
 * cell added after the marker is shifted by offset. Start refuses to build when the grid already
 * has children, so the list is never duplicated.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMapIndexView : MonoBehaviour
{
    public RectTransform scrollRect;
    public RectTransform grid;
    public GameObject mapCell;
    public GameObject mapSelfCell;
    public GameObject topDisappear;
    public GameObject bottomDisappear;

    public float offset = 55.8f;

    // Use this for initialization
    void Start()
    {
        // A grid that already has children is logged as an error and left untouched.
        if (grid.childCount != 0)
        {
            PelviRio.GameDebug.LogError("Map Index View should start with an empty grid");
            return;
        }

        SetUpGrid();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void SetUpGrid()
    {
        // The marker shows the level after the last cleared one, clamped to the last level. For
        // example, with 30 levels and 30 cleared, 31 is clamped to 30.
        int currentLevelId = UserStatusManager.Instance.GetClearedLevel() + 1;
        int levelCount = GameLevelManager.Instance.GetLevelCount();
        if (currentLevelId > levelCount)
        {
            currentLevelId = levelCount;
        }

        bool selfCellAdded = false;

        for (int i = GameLevelManager.Instance.GetWorldCount() - 1; i >= 0; i--)
        {
            GameObject mapCellInstance = GameObject.Instantiate(mapCell);
            mapCellInstance.transform.SetParent(grid.transform, false);
            UIMapCell cell = mapCellInstance.GetComponent<UIMapCell>();
            cell.SetupWithWorldId(i);

            // ChangeLevelToWorld is given a zero-based level index, hence the minus one. The
            // result does not depend on the loop, so every pass gets the same world.
            int worldId = GameLevelManager.Instance.ChangeLevelToWorld(currentLevelId - 1);
            bool isSelfCellInThisWorld = (worldId == i);
            if (isSelfCellInThisWorld)
            {
                GameObject selfCellInstance = GameObject.Instantiate(mapSelfCell);
                selfCellInstance.transform.SetParent(grid.transform, false);
                selfCellInstance.GetComponent<UIMapSelfCell>().SetupWithLevel(currentLevelId);
                selfCellAdded = true;
            }

            // The loop runs from high world index to low, so only worlds below the marker's world
            // get the offset. With worlds 0 to 2 and the marker in world 1, only world 0 is
            // shifted.
            if (selfCellAdded == true && isSelfCellInThisWorld == false)
            {
                cell.ApplyOffset(offset);
            }
        }
    }
}
