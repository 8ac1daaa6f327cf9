/*
 * Shows the app config's version, prefixed with "v", whenever this component is enabled.
 */
using UnityEngine;

public class VersionNum : MonoBehaviour {

    public UILabel uiLabel_VersionNum;

    void OnEnable()
    {
        uiLabel_VersionNum.text = "v" + AppConfigController.GetCurrentAppConfig().version;
    }

}
