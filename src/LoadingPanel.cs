/*
 * Runs the full-screen loading screen as a lazily created singleton. LoadScene loads one scene
 * additively, first unloading the scene it loaded last, while UnloadScene and LoadingFake only
 * show the screen for a fixed wait; all keep the screen up during a coroutine run by a
 * MonoComponent and hide it after calling the given action. The loadname field is the only record
 * of the loaded scene. Each Show(true) also picks a hero animation, description and tip to
 * display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class LoadingPanel : GPanelBase
{
    static LoadingPanel _instance;
    MonoComponent mono;

    float loadingSpeed = 2f;

    string loadname = string.Empty;

    public List<int> loadingTipIndex = new List<int>();
    public List<int> loadingHeroIndex = new List<int>();

    public static LoadingPanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new LoadingPanel();
        }
        return _instance;
    }

    public override void Init(GComponent c)
    {
        base.Init(c);
        mono = c.displayObject.gameObject.AddComponent(typeof(MonoComponent)) as MonoComponent;
        ControlUITVG control = c.displayObject.gameObject.AddComponent(typeof(ControlUITVG)) as ControlUITVG;
    }

    public void LoadScene(string sn, UnityAction action = null)
    {
        // Only one scene is tracked: a second LoadScene unloads the previous one; assets are only
        // purged and GC run when no scene was loaded.
        if (loadname != string.Empty)
        {
            SceneManager.UnloadScene(loadname);
            loadname = string.Empty;
        }
        else
        {
            Resources.UnloadUnusedAssets();
            // skiploading turns off the forced GC here and the fixed waits in the coroutines.
            if(!GameManager.GetInstance().skiploading)
                System.GC.Collect();
        }
        loadname = sn;
        Show(true);
        mono.StartCoroutine(AsyncLoading(action));
    }

    public void LoadingFake(UnityAction action = null)
    {
        Show(true);
        mono.StartCoroutine(Loading(action));
    }

    public void UnloadScene(UnityAction action = null)
    {
        // Does nothing, not even calling action, when no scene is loaded.
        if(loadname != string.Empty)
        {
            SceneManager.UnloadScene(loadname);
            loadname = string.Empty;
            Resources.UnloadUnusedAssets();
            if(!GameManager.GetInstance().skiploading)
                System.GC.Collect();
            Show(true);
            mono.StartCoroutine(Loading(action));
        }
    }

    IEnumerator Loading(UnityAction action = null)
    {
        // Fake loading holds the screen for five seconds unless skiploading is set.
        if(!GameManager.GetInstance().skiploading)
            yield return new WaitForSeconds(5f);
        if (action != null)
            action();
        Show(false);
    }

    IEnumerator AsyncLoading(UnityAction action = null)
    {
        if (GameManager.GetInstance().skiploading)
        {
            SceneManager.LoadScene(loadname, LoadSceneMode.Additive);
        }
        else
        {
            // With allowSceneActivation false, Unity's load progress stops at 0.9, so 90 is
            // treated as done and activation is allowed then; the 4.5 second wait sets a minimum
            // display time.
            AsyncOperation operation = SceneManager.LoadSceneAsync(loadname, LoadSceneMode.Additive);
            operation.allowSceneActivation = false;//是否允许场景跳转
            yield return new WaitForSeconds(4.5f);
            while (true)
            {
                float targetvalue = operation.progress * 100;
                if (targetvalue >= 90)
                {
                    targetvalue = 100;
                }
                if (targetvalue == 100)
                {
                    operation.allowSceneActivation = true; //允许加载场景
                    break;
                }
                else
                    yield return new WaitForFixedUpdate();
            }
        }
        // 加入一些等待时间
        yield return new WaitForSeconds(0.5f);
        if (action != null)
            action();
        Show(false);
    }

    /// <summary>
    /// Hero choice: the first four loads show heroes 1 to 4 in order by the stored "Load" count;
    /// after that a random hero from index 4 up is used, each once until all have been shown, so
    /// herolist needs more than four entries.
    /// </summary>
    void Refresh()
    {
        // The pool is refilled from herolist when four or fewer ids remain, and Random.Range's
        // exclusive upper bound picks an index from 4 to Count - 1.
        if (loadingHeroIndex.Count <= 4)
        {
            loadingHeroIndex.Clear();
            foreach (var hero in GameManager.GetInstance().localdata.herolist)
            {
                loadingHeroIndex.Add(hero.id);
            }
        }
        int tmp = UnityEngine.Random.Range(4, loadingHeroIndex.Count);
        int heroid = loadingHeroIndex[tmp];
        loadingHeroIndex.RemoveAt(tmp);
        int index = 0;
        // The Load count defaults to 0 when the action JSON lacks the key; AddLoadCount runs
        // afterwards, so the count read here excludes this call.
        JsonData json = JsonMapper.ToObject(GameManager.GetInstance().savedata.account.action);
        if (json.Keys.Contains("Load"))
        {
            index = int.Parse(json["Load"].ToString());
        }
        if(index < 4)
        {
            heroid = index + 1;
        }

        GameManager.GetInstance().savedata.AddLoadCount(1);
        // heroid builds the prefab path and indexes herolist[heroid - 1], so hero id n is expected
        // at list position n - 1.
        GameObject temp = UnityEngine.Object.Instantiate(Resources.Load("hylm/hero0" + heroid)) as GameObject;
        SkeletonAnimation skeletonAnimation = temp.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
        skeletonAnimation.transform.localScale = new Vector3(100, 100, 100);
        skeletonAnimation.state.SetAnimation(0, "run", true);


        GoWrapper wrapper = new GoWrapper(skeletonAnimation.gameObject);
        gcom.GetChild("hero").asGraph.SetNativeObject(wrapper);
        UnityEngine.Object.Destroy(temp);


        gcom.GetChild("heroDes").asTextField.text = GameManager.GetInstance().localdata.herolist[heroid - 1].note;
        gcom.GetChild("heroName").asTextField.text = GameManager.GetInstance().localdata.herolist[heroid - 1].name;
        gcom.GetChild("tips").asTextField.text = "[color=#F0E0B6,#F0B63A]Tip: " + GameManager.GetInstance().localdata.GetTips() + "[/color]";
    }

    public override void Show(bool b)
    {
        if (gcom == null)
        {
            GComponent c = UIPackage.CreateObject("Lib", "LoadingPanel").asCom;
            GRoot.inst.AddChild(c);
            // Sorting order 501 keeps the loading screen above panels with lower sorting orders.
            c.sortingOrder = 501;
            Init(c);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
        }
        if (b)
        {
            // Showing hands UI focus to this panel, pauses background music and refreshes the hero
            // and tip before the base Show.
            UIControlG.GetInstance().changeUIImmediatly(transform.gameObject);
            AudioManager.GetInstance().PauseBGM();

            Refresh();
        }
        base.Show(b);
    }
}
