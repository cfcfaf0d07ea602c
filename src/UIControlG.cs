/*
 * Tracks a stack of navigable panels (ControlUITVG) for remote or keyboard control and moves one
 * shared highlight, the GRoot child named choose, onto the selected button. controlList holds
 * panels from bottom to top and NowShowControlUITV is the one receiving input; addUI pushes,
 * closeUI pops or removes, changeTopUI replaces the top, changeUIImmediatly resets the stack to
 * one panel and changeUIInPanel switches within a panel. Each switch deselects the previous
 * button, links the new panel back through WhereToMeControlUITVG and calls refresh. Init must run
 * first so chooseobj and the per-frame Update exist.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using UnityEngine.UI;
using DG.Tweening;
using U3DPlaygroundUnity;

public class UIControlG : PanelBase {
    private MonoComponent mono;
    private GObject chooseobj;
    private GObject targetobj;
    public static ControlUITVG NowShowControlUITV;
    public static KeyCode DPAD_CENTER = (KeyCode)10;
    public static bool CanResponseKeyControlUITV = true;
    public static List<ControlUITVG> controlList = new List<ControlUITVG>();
    Canvas canvas;


    private static UIControlG _instance;

    /// <summary>
    /// Created lazily with new on first request; Init then binds it to a Transform.
    /// </summary>
    public static UIControlG GetInstance() {
        if (_instance == null)
            _instance = new UIControlG();
        return _instance;
    }

    /// <summary>
    /// Adds a MonoComponent to t's GameObject and routes its OnUpdate to Update, which gives this
    /// object a per-frame tick.
    /// </summary>
    public void Init(Transform t) {
        this.transform = t;
        mono = this.transform.gameObject.AddComponent<MonoComponent>();
        mono.OnUpdate = Update;
        canvas = t.GetComponent<Canvas>();
        chooseobj = GRoot.inst.GetChild("choose");
    }


    /// <summary>
    /// Each frame the highlight follows the centre of the target button, so it stays on the button
    /// if the button moves; it is hidden while the current panel has StopReceivingTouch set.
    /// </summary>
    void Update() {
        if (targetobj != null && targetobj.displayObject.gameObject != null) {
            if (NowShowControlUITV.StopReceivingTouch) {
                chooseobj.visible = false;
            } else {
                if (NowShowControlUITV.nowBtn != null) {
                    chooseobj.visible = true;
                }
                // LocalToRoot of half the size gives the button's centre in GRoot coordinates;
                // position is assigned only when it differs.
                Vector3 newpos = targetobj.LocalToRoot(targetobj.size * 0.5f, GRoot.inst);
                if (chooseobj.position != newpos)
                    chooseobj.position = newpos;
            }
        }
    }

    /// <summary>
    /// Goes through screen space: main camera world to screen, then stage camera screen to world,
    /// with z set to 0. Returns zero when there is no stage camera.
    /// </summary>
    public Vector3 WorldToUIPoint(Vector3 worldPos) {
        if (StageCamera.main) {
            Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
            Vector3 stagePos = StageCamera.main.ScreenToWorldPoint(screenPos);
            return new Vector3(stagePos.x, stagePos.y, 0.0f);
        } else
            return Vector3.zero;
    }

    /// <summary>
    /// Before switching, the previous panel gets onAddOtherUI and, if it has a fromUI, that panel
    /// remembers it via SetLastSelcetUITV so closing can return to it. Adding the panel already
    /// current only deselects its button.
    /// </summary>
    public void addUI(GameObject obj) {
        if (NowShowControlUITV && NowShowControlUITV.nowBtn != null)
            NowShowControlUITV.nowBtn.Choose(false);
        ControlUITVG contro = obj.GetComponent<ControlUITVG>();
        if (contro && NowShowControlUITV != contro) {
            if (NowShowControlUITV.onAddOtherUI != null) {
                NowShowControlUITV.onAddOtherUI();
            }
            if (NowShowControlUITV.fromUI != null) {
                NowShowControlUITV.fromUI.SetLastSelcetUITV(NowShowControlUITV);
            }
            contro.WhereToMeControlUITVG = NowShowControlUITV;
            controlList.Add(contro);
            NowShowControlUITV = contro;

            contro.refresh();
            // A panel with no buttons hides the highlight.
            if (contro.buttons.Count == 0) {
                ChooseBtn(null);
            }
        }
    }

    /// <summary>
    /// Searches from the top. Removing the top panel reactivates the one below, or the panel that
    /// one recorded with SetLastSelcetUITV, clearing the record; removing a lower panel only drops
    /// it from the list. A panel not in the list changes nothing.
    /// </summary>
    public void closeUI(GameObject obj) {
        ControlUITVG contro = obj.GetComponent<ControlUITVG>();
        if (controlList.Count > 0) {
            for (int i = controlList.Count - 1; i >= 0; i--) {
                if (controlList[i] == contro) {
                    if (i == (controlList.Count - 1)) {
                        controlList.RemoveAt(i);
                        ControlUITVG nextUITV = controlList[controlList.Count - 1];
                        if (nextUITV.GetLastSelcetUITV() != null) {
                            ControlUITVG lastUITV = nextUITV.GetLastSelcetUITV();
                            nextUITV.SetLastSelcetUITV(null);
                            nextUITV = lastUITV;
                        }
                        // The panel returned to gets 0.1 here, against 0.2 in changeTopUI and
                        // changeUIInPanel.
                        nextUITV.setOnOpenClickTime(0.1f);
                        NowShowControlUITV = nextUITV;
                        NowShowControlUITV.WhereToMeControlUITVG = contro;
                        // Panels with isGetOldBut keep their previous button and reselect it;
                        // others rebuild their selection through refresh.
                        if (!NowShowControlUITV.isGetOldBut) {
                            NowShowControlUITV.refresh();
                        } else if (NowShowControlUITV.nowBtn != null) {

                            NowShowControlUITV.nowBtn.Choose(true);
                        } else {
                            ChooseBtn(null);
                        }
                        if (NowShowControlUITV.onPanelBack != null) {
                            NowShowControlUITV.onPanelBack();
                        }
                    } else {
                        controlList.RemoveAt(i);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Pops whatever is on top first; the new panel is pushed only if it has a ControlUITVG and
    /// differs from the current one, and it links back to the old current panel.
    /// </summary>
    public void changeTopUI(GameObject obj) {
        if (NowShowControlUITV && NowShowControlUITV.nowBtn != null)
            NowShowControlUITV.nowBtn.Choose(false);
        ControlUITVG contro = obj.GetComponent<ControlUITVG>();
        if (controlList.Count > 0) {
            controlList.RemoveAt(controlList.Count - 1);
        }
        if (contro && NowShowControlUITV != contro) {
            contro.WhereToMeControlUITVG = NowShowControlUITV;
            controlList.Add(contro);
            contro.setOnOpenClickTime(0.2f);
            NowShowControlUITV = contro;

            contro.refresh();

            if (contro.buttons.Count == 0) {
                ChooseBtn(null);
            }
        }
    }

    /// <summary>
    /// Deselects every stacked panel's button, empties the stack and hides the highlight, then
    /// makes obj's panel the only entry with no back link. NowShowControlUITV is nulled first, so
    /// the current panel can be re-entered.
    /// </summary>
    public void changeUIImmediatly(GameObject obj) {
        foreach (var item in controlList) {
            if (item.nowBtn != null)
                item.nowBtn.Choose(false);
        }
        controlList.Clear();
        chooseobj.visible = false;
        NowShowControlUITV = null;
        ControlUITVG contro = obj.GetComponent<ControlUITVG>();
        if (contro && NowShowControlUITV != contro) {
            controlList.Add(contro);
            NowShowControlUITV = contro;
            NowShowControlUITV.WhereToMeControlUITVG = null;
            contro.refresh();
            if (contro.buttons.Count == 0) {
                ChooseBtn(null);
            }
        }
    }

    /// <summary>
    /// Returns early when the target has no buttons, leaving the current selection intact. The
    /// panel is pushed only when the top entry is not its fromUI (or itself when fromUI is null),
    /// so switching from a parent to one of its sub-panels leaves the stack as is while
    /// NowShowControlUITV still changes.
    /// </summary>
    public void changeUIInPanel(GameObject obj) {
        ControlUITVG contro = obj.GetComponent<ControlUITVG>();
        if (contro.buttons.Count == 0) {
            return;
        }
        foreach (var item in controlList) {
            if (item.nowBtn != null)
                item.nowBtn.Choose(false);
        }
        if (contro && NowShowControlUITV != contro) {
            ControlUITVG nextcontro = contro.fromUI;
            if (nextcontro == null)
                nextcontro = contro;
            if (controlList.Count == 0 || controlList[controlList.Count - 1] != nextcontro) {
                controlList.Add(contro);
            }
            contro.setOnOpenClickTime(0.2f);
            contro.WhereToMeControlUITVG = NowShowControlUITV;

            NowShowControlUITV = contro;

            contro.refresh();
            if (contro.buttons.Count == 0) {
                ChooseBtn(null);
            }
        }
    }

    /// <summary>
    /// Records the target for Update to track; a null target or one whose GameObject is inactive
    /// hides the highlight, otherwise the highlight is placed on the button's centre at once.
    /// </summary>
    public void ChooseBtn(GObject gobj) {
        targetobj = gobj;
        if (gobj == null || !(gobj.displayObject.gameObject.activeSelf)) {
            chooseobj.visible = false;
        } else {
            chooseobj.visible = true;
            chooseobj.position = gobj.LocalToRoot(gobj.size * (0.5f), GRoot.inst);
        }
    }
}
