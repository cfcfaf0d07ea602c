/*
 * Makes a FairyGUI object selectable by remote or keyboard navigation. Choose(true) shows the
 * selection state and runs the choose behaviour, Choose(false) hides it and invokes tvchoosefalse,
 * and the isOnChoose flag it records keeps a touchToOnClick button from firing again while already
 * selected. tvOnClick is the confirm action, falling back to a synthetic pointer click. Selection
 * visuals go either through the object's own tvchoose controller or through UIControlG's shared
 * highlight.
 */
using FairyGUI;
using System;
using UnityEngine;
using DG.Tweening;
using VelleVo;
using U3DPlaygroundUnity;
using UnityEngine.EventSystems;

public class TVBtnG : MonoBehaviour {
    public GObject gobj;

    public enum btnType {
        NULL,
        INPUT
    }

    public btnType btntype;

    public bool isStaticBtn;

    public bool canEndToEnd;

    public ControlUITVG myControlUITV;

    public bool touchToOnClick;

    public GameObject OnClickToOtherBtn;

    public int IndexX;
    public int IndexY;
    public int btnIndex = 0;
    public Boolean IsAnyKey;

    public int AppointLeftBtn = -1;
    public int AppointRightBtn = -1;
    public int AppointUpBtn = -1;
    public int AppointDownBtn = -1;
    public bool canchoose = true;
    public float chooseScale = 1;
    public float mylocalScale = 1;

    private Vector3 myinitpos = Vector3.zero;
    private bool isOnChoose;
    public bool isonChooseSendMessage;
    public Action tvonclick;
    public Action tvonchoose;
    public Action tvchoosefalse;
    public float chooseAddY = 0;
    private bool getmyinitpos;
    private bool chooseNow;
    public bool hasOpenChoosePanel;

    private void Awake() {

    }

    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Without a tvonclick callback, a pointer click event is sent to this GameObject so ordinary
    /// Unity click handlers respond.
    /// </summary>
    public void tvOnClick() {
        if (tvonclick != null) {
            tvonclick();
        } else {
            ExecuteEvents.Execute<IPointerClickHandler>(gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            return;
        }
    }

    public void ChooseNow(bool open) {
        Choose(open);
    }

    public void Choose(bool open) {
        setChooseUIActive(open);

        if (open) {
            onChoose();
        } else {
            if (tvchoosefalse != null) {
                tvchoosefalse();
            }
        }

        // Set last so that onChoose still sees the previous selection state.
        isOnChoose = open;
    }

    private void onChoose() {

        // touchToOnClick buttons act as if clicked when first selected; isonChooseSendMessage is
        // true only for the duration of that synthetic click, so receivers can check it during the
        // call.
        if (touchToOnClick) {
            if ((!isOnChoose) && gameObject.activeInHierarchy) {
                isonChooseSendMessage = true;
                ExecuteEvents.Execute<IPointerClickHandler>(gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
                isonChooseSendMessage = false;
            }
        } else if (tvonchoose != null && gameObject.activeInHierarchy) {
            tvonchoose();
        }

        if (btntype == btnType.INPUT) {
            // An INPUT button is a text input itself, or a component whose child "title" is one.
            GTextInput ti = gobj.asTextInput ?? gobj.asCom.GetChild("title").asTextInput;
            // Selecting an INPUT button makes its text field focusable and gives it keyboard
            // focus.
            ti.focusable = true;
            ti.RequestFocus();
        }

    }

    /// <summary>
    /// A component with a tvchoose controller draws its own highlight (page 1 selected, 0 not) and
    /// the shared highlight is hidden; otherwise the shared highlight moves onto gobj. Deselecting
    /// an object without the controller leaves the shared highlight where it is.
    /// </summary>
    private void setChooseUIActive(bool Active) {
        Controller con = null;
        if (gobj.asCom != null)
            con = gobj.asCom.GetController("tvchoose");
        if (con != null) {
            con.SetSelectedIndex(Active ? 1 : 0);
            if (Active) {
                UIControlG.GetInstance().ChooseBtn(null);
            }
        } else if (Active) {
            UIControlG.GetInstance().ChooseBtn(gobj);
        }
    }

    public void SetBtnIndex(int x, int y, int index) {
        this.IndexX = x;
        this.IndexY = y;
        btnIndex = index;
    }

    public int[] GetBtnIndex() {
        int[] vector = { IndexX, IndexY };
        return vector;
    }

    public void SetMyControlUITV(ControlUITVG uitv, float scrollsiewintX, float scrollviewintY) {

        this.myControlUITV = uitv;

    }
}
