/*
 * Groups UIController components and reports when any or all of them finish showing or hiding.
 * Init gathers the controllers, from children when collectFromChild is set or else from the
 * assigned list. It creates one state record per controller and hooks each controller's onShow and
 * onHide to that record. Each callback rechecks every record and fires the matching UnityEvent and
 * C# event. CallAllChildShow and CallAllChildHide run Init first if it has not run yet.
 */
using UnityEngine;
using UnityEngine.Events;

public class UI_Controller_Hide_All : MonoBehaviour
{
    public delegate void NoArg();

    public event NoArg OnAnyChildDoneShow;
    public event NoArg OnAnyChildDoneHide;

    public event NoArg OnAllChildDoneShow;
    public event NoArg OnAllChildDoneHide;


    /// <summary>
    /// Per-controller record. The callbacks keep show and hide opposite, and both start false, so a
    /// controller that has never reported blocks both the all-shown and all-hidden results.
    /// </summary>
    [System.Serializable]
    public class UI_State {
        public UIController controller;
        public bool show;
        public bool hide;
    }




    [Sirenix.OdinInspector.FoldoutGroup("CallBack Events", false, 0)]
    public UnityEvent onAnyChildDoneShow;
    [Sirenix.OdinInspector.FoldoutGroup("CallBack Events", false, 0)]
    public UnityEvent onAnyChildDoneHide;
    [Sirenix.OdinInspector.FoldoutGroup("CallBack Events", false, 0)]
    public UnityEvent onAllChildDoneShow;
    [Sirenix.OdinInspector.FoldoutGroup("CallBack Events", false, 0)]
    public UnityEvent onAllChildDoneHide;

    /// <summary>
    /// When set, HideAll sets each child's onHideAction to None before hiding it. A UIController on
    /// this same object is excluded.
    /// </summary>
    public bool reusable = true;

    public bool collectFromChild = true;
    public UIController[] list;
    UI_State[] uiStateList;
    bool doneInit;

    public bool showAllUI_controllerOnEnable = false;

    public void HideAll()
    {
        // This searches active children afresh on each call instead of using list, so it reaches
        // controllers added after Init.
        var sourceList = GetComponentsInChildren<UIController>();
        for (int i = 0; i < sourceList.Length; i++)
        {
            if(reusable && sourceList[i] != GetComponent<UIController>())
            {
                sourceList[i].onHideAction = UIController.OnHideAction.None;
            }
            sourceList[i].Hide();

        }
    }

    void Awake()
    {
        Init();
    }
    void Init()
    {
        if (collectFromChild)
        {
            list = GetComponentsInChildren<UIController>();
        }


        uiStateList = new UI_State[list.Length];
        for (int i = 0; i < list.Length; i++)
        {
            // A for-loop variable is shared by all closures, so without this copy every listener
            // would read index list.Length.
            int index = i;
            uiStateList[i] = new UI_State();
            uiStateList[i].controller = list[i];
            list[i].onShow.AddListener(()=> { onShowFromList(uiStateList[index]); });
            list[i].onHide.AddListener(() => { onHideFromList(uiStateList[index]); });
        }
        doneInit = true;
    }

    private void OnEnable()
    {
        if (showAllUI_controllerOnEnable)
        {
            if(!doneInit)
            {
                Init();
            }
            CallAllChildShow();
        }
    }

    public void CallAllChildShow()
    {
        // The object is activated first so hidden groups can be shown. When
        // showAllUI_controllerOnEnable is set, this activation runs OnEnable, so each child is
        // asked to Show once from there and once here.
        gameObject.SetActive(true);
        if (!doneInit)
        {
            Init();
        }
        for (int i = 0; i < list.Length; i++)
        {
            list[i].Show();
        }
    }
    public void CallAllChildHide()
    {
        if (!doneInit)
        {
            Init();
        }
        for (int i = 0; i < list.Length; i++)
        {
            list[i].Hide();
        }
    }
    void onShowFromList(UI_State source)
    {
        source.show = true;
        source.hide = false;
        // Example: with three controllers, the third onShow sets allShown only if the other two
        // last reported show. The any-shown events fire after the all-shown check on every call,
        // and onHideFromList mirrors this for hiding.
        bool allShown = true;
        for (int i = 0; i < uiStateList.Length; i++)
        {
            if (uiStateList[i].show == false)
            {
                allShown = false;
            }
        }
        if (allShown)
        {
            onAllChildDoneShow.Invoke();
            OnAllChildDoneShow?.Invoke();
        }

        onAnyChildDoneShow.Invoke();
        OnAnyChildDoneShow?.Invoke();
    }
    void onHideFromList(UI_State source)
    {
        source.show = false;
        source.hide = true;
        bool allHidden = true;
        for (int i = 0; i < uiStateList.Length; i++)
        {
            if (uiStateList[i].hide == false)
            {
                allHidden = false;
            }
        }
        if (allHidden)
        {
            onAllChildDoneHide.Invoke();
            OnAllChildDoneHide?.Invoke();
        }
        onAnyChildDoneHide.Invoke();
        OnAnyChildDoneHide?.Invoke();
    }
}
