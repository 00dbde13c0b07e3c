using UnityEngine;

/// <summary>
/// Hosts the Reporter log viewer. Init is the only place the prefab is instantiated.
/// </summary>
public class ReporterPanelMain : MonoBehaviour
{
    private static ReporterPanelMain sSelf;
    private Reporter reporter;

    public static ReporterPanelMain Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = FindObjectOfType<ReporterPanelMain>();
            }

            return sSelf;
        }
    }

    // Use this for initialization
    void Start()
    {
        reporter = gameObject.GetComponent<Reporter>();
        // The viewer starts hidden.
        reporter.show = false;
    }

    /// <summary>
    /// Only the first call instantiates the prefab. Later calls reactivate the existing panel.
    /// </summary>
    public static void Init(GameObject prefab)
    {
        if (sSelf == null)
        {
            GameObject go = GameObject.Instantiate(prefab);
            sSelf = go.GetComponent<ReporterPanelMain>();
        }

        sSelf.gameObject.SetActive(true);
    }

    /// <summary>
    /// The Reporter may be fetched here before Start has run.
    /// </summary>
    void OnPreStart()
    {
        if (reporter == null)
        {
            reporter = gameObject.GetComponent<Reporter>();
        }

        // Set the size of the Reporter GUI buttons.
        if (Screen.width < 1100)
        {
            reporter.size = new Vector2(16, 16);
        }
        else
        {
            reporter.size = new Vector2(20, 20);
        }

        // Attaches the current user id to the reporter as UserData.
        reporter.UserData = UserStatusManager.Instance.GetCurrentUserId();
    }

    // Use the OnHideReporter callback to do something when Reporter closes.
    void OnHideReporter()
    {
    }

    // Use the OnShowReporter callback to do something when Reporter opens.
    void OnShowReporter()
    {
    }

    void OnLog(Reporter.Log log)
    {
    }
}
