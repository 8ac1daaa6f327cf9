/*
 * Builds the scrollable mission list once. On first enable it collects every mission value below
 * NONE and instantiates one button prefab per mission under the scroll page, stacking them
 * downward. Each button is wired to the drag camera and its Mission component is initialized with
 * that mission type.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionsViewController : MonoBehaviour
{

    public List<GameObject> missionBtnList;
    public GameObject go_MissionBtn;
    public Transform scrollPageTrans;
    public UIDraggableCamera uiDragCam;
    public float btnDistance = 110f;

    List<MissionsController.MissionList> _missionsList = new List<MissionsController.MissionList>();


    void OnEnable()
    {
        // Buttons already exist after the first enable, so later enables keep them.
        if (missionBtnList.Count > 0) return;

        initMissionPage();

    }

    public void initMissionPage()
    {
        getMissionList();
        genMissionBtn();
    }

    void getMissionList()
    {
        for (int i = 0; i < (int)MissionsController.MissionList.NONE; i++)
        {
            _missionsList.Add((MissionsController.MissionList)i);

        }
    }

    void genMissionBtn()
    {
        for (int i = 0; i < _missionsList.Count; i++)
        {
            missionBtnList.Add((GameObject)Instantiate(go_MissionBtn));
            missionBtnList[i].transform.parent = scrollPageTrans;
            missionBtnList[i].transform.localScale = Vector3.one;
            // Rows step down by btnDistance: with 110, the fourth button (i = 3) sits at y = -330.
            missionBtnList[i].transform.localPosition = new Vector3(0f, -(i * btnDistance), 0f);

            Mission mBtnScript = missionBtnList[i].GetComponent<Mission>();
            mBtnScript.init(_missionsList[i]);

            UIDragCamera uiDrag = missionBtnList[i].GetComponent<UIDragCamera>();
            uiDrag.draggableCamera = uiDragCam;
        }
    }

    void reset()
    {
        if (missionBtnList.Count <= 0) return;
        // Walks backwards so RemoveAt does not shift entries not yet visited.
        for (int i = missionBtnList.Count - 1; i >= 0; --i)
        {

            Destroy(missionBtnList[i]);
            missionBtnList.RemoveAt(i);
        }
    }
}
