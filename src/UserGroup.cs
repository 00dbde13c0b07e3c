/*
 * Lazily created singleton whose group is the install-source string that UserStatusManager
 * reports.
 */
using UnityEngine;

public class UserGroup
{
    private static UserGroup _instance;

    public static UserGroup Instance {
        get {
            if (_instance == null) {
                _instance = new UserGroup();
            }
            return _instance;
        }
    }

    public string Group()
    {
        return UserStatusManager.Instance.GetInstallsSources();
    }
}
