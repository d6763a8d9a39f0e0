/*
 * Keeps a queue of popup requests and shows them one at a time under a shared root. Each button
 * press is reported back to a caller-chosen object by SendMessage. The static Call methods join
 * their arguments into one string with "<meow>" as separator and pass it to AddWidget, which
 * appends to four parallel lists (type, info, callback object, callback function name). When the
 * queue was empty, AddWidget opens the camera and background and builds the entry through
 * DealNextWidget. Widgets answer through ButtonTap, BgTap or NullInfoTap, which fire the head
 * entry's callback and call PopWidget to destroy it and show the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Scene component that owns the popup queue. Only the instance stored in singleTon is used by the
/// static entry points.
/// </summary>
[System.Serializable()]
public class PopupManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Every static entry point except SetCallBack returns without effect while this
    /// is null.
    /// </summary>
    [NonSerialized()]
    public static PopupManager singleTon;
    [NonSerialized()]
    public static int widgetCount;
    /// <summary>
    /// AddWidget copies this pair into the queue at request time, so SetCallBack must come before
    /// the Call method. The pair stays set, so later popups reuse it until it is changed.
    /// </summary>
    [NonSerialized()]
    public static GameObject curCallBackObj;
    [NonSerialized()]
    public static string curCallBackFuction;
    public GameObject popupRoot;
    public UIRoot myRoot;
    public Camera myCamera;
    /// <summary>
    /// Last height/width ratio applied, so Update only relays out the root when the ratio changes.
    /// </summary>
    public float lastScreenRatio;
    public Transform prefabRoot;
    /// <summary>
    /// Fractions of myRoot.manualHeight used to place prefabRoot; a zero vector leaves the position
    /// alone in Update.
    /// </summary>
    public Vector2 offset;
    /// <summary>
    /// Holds prefabRoot's scale while a LongText widget forces it to 1; PopWidget restores it.
    /// </summary>
    public Vector3 tempSize = new Vector3(1, 1, 1);
    public GameObject backGround;
    /// <summary>
    /// Instance built for the head of the queue, which is destroyed by PopWidget.
    /// </summary>
    public GameObject curDisPlayObj;
    /// <summary>
    /// These four lists run in parallel: index 0 is the widget on screen, and AddWidget and
    /// PopWidget add and remove one entry in each.
    /// </summary>
    public List<WidgetType> displayingTypeList = new List<WidgetType>();
    public List<string> displayingInfoList = new List<string>();
    public List<GameObject> callBackObjList = new List<GameObject>();
    public List<string> callBackFuncList = new List<string>();
    /// <summary>
    /// Own queue, because the info string cannot carry a Texture; only SimpleTexture entries add or
    /// remove here, so index 0 pairs with the first such entry.
    /// </summary>
    public List<Texture> textureList = new List<Texture>();
    /// <summary>
    /// Same pairing as textureList, for both EquipDisplayer kinds.
    /// </summary>
    public List<EquipInstance> equipList = new List<EquipInstance>();
    /// <summary>
    /// Real seconds since the current widget was built; BgTap ignores taps under 0.5.
    /// </summary>
    public float newWindowProtected;
    /// <summary>
    /// Templates cloned by CreatWidget; each clone takes the template's parent, scale and position.
    /// </summary>
    public GameObject prefabOneButton;
    public GameObject prefabTwoButtons;
    public GameObject prefabThreeButtons;
    public GameObject prefabFourButtons;
    public GameObject prefabSliderBar;
    public GameObject prefabAssHole;
    public GameObject prefabLongText;
    public GameObject prefabOneLineInput;
    public GameObject prefabSimpleTexture;
    public GameObject prefabEquipDisplayer;
    public GameObject prefabEquipTwoButtons;
    public GameObject prefabIap;
    public GameObject prefabWebview;
    public GameObject prefabWebViewDeluxe;
    public GameObject prefabBuyItem;
    public GameObject prefabItem;
    public GameObject prefabUseTwoItem;
    public GameObject prefabMultiButtons;
    public GameObject prefabMultiLineInput;
    public GameObject prefabUnionInverse;
    /// <summary>
    /// Refreshed every frame; SetOffset also reads screenRatio when it divides the x offset.
    /// </summary>
    public float screenX;
    public float screenY;
    public float screenRatio;
    /// <summary>
    /// popupRoot is kept across scene loads, and this instance registers itself for all static
    /// calls.
    /// </summary>
    public void Awake()
    {
        DontDestroyOnLoad(popupRoot);
        singleTon = this;
    }
    public void Update()
    {
        screenX = Screen.width;
        screenY = Screen.height;
        // Height over width. At 1920x1080 this gives 0.5625, so manualHeight stays 800. At
        // 1080x1920 it gives about 1.778, so manualHeight becomes (int)(800*1.778) = 1422.
        screenRatio = screenY / screenX;
        if (screenRatio != lastScreenRatio)
        {
            lastScreenRatio = screenRatio;
            if (screenRatio <= 1)
                myRoot.manualHeight = 800;
            else
                myRoot.manualHeight = (int) (800 * screenRatio);
            // For example, with manualHeight 800, offset (0.1, 0.2) and ratio 0.5625, y becomes
            // 160 and x becomes 800*0.1/0.5625 ≈ 142.2.
            if (offset != Vector2.zero)
            {
                prefabRoot.localPosition =
                    prefabRoot.localPosition
                    = prefabRoot.localPosition
                      = new Vector3(prefabRoot.localPosition.x,
                          myRoot.manualHeight * offset.y, prefabRoot.localPosition.z);
                // X is built from offset.x, divided by the ratio.
                prefabRoot.localPosition =
                    prefabRoot.localPosition
                    = prefabRoot.localPosition
                      = new Vector3(myRoot.manualHeight * offset.x / screenRatio,
                          prefabRoot.localPosition.y, prefabRoot.localPosition.z);
            }
        }
        // Accumulates Timer.deltaRealTime; DealNextWidget resets it to 0 for each new widget.
        newWindowProtected += Timer.deltaRealTime;
    }
    /// <summary>
    /// Loads the "PopupPreLoad" level additively when no instance is registered; does nothing
    /// otherwise.
    /// </summary>
    public static void Inti()
    {
        if (!singleTon)
        {
            Application.LoadLevelAdditive("PopupPreLoad");
            return;
        }
    }
    public static void SetCallBack(GameObject obj, string func)
    {
        curCallBackObj = obj;
        curCallBackFuction = func;
    }
    public static bool IsDisplaying()
    {
        // After the last pop the background's "Play" message is sent with false, and its tween
        // hides it.
        if (singleTon)
            return singleTon.backGround.activeInHierarchy;
        return false;
    }
    /// <summary>
    /// Applies the offset at once from the current manualHeight and screenRatio, using the same
    /// formulas as Update. Update applies it again whenever the ratio changes.
    /// </summary>
    public static void SetOffset(Vector2 off)
    {
        if (!singleTon)
            return;
        singleTon.offset = off;
        singleTon.prefabRoot.localPosition =
            singleTon.prefabRoot.localPosition
            = singleTon.prefabRoot.localPosition
              = new Vector3(singleTon.prefabRoot.localPosition.x,
                  singleTon.myRoot.manualHeight*singleTon.offset.y, singleTon.prefabRoot.localPosition.z);
        singleTon.prefabRoot.localPosition =
            singleTon.prefabRoot.localPosition
            = singleTon.prefabRoot.localPosition
              = new Vector3(
                  singleTon.myRoot.manualHeight*singleTon.offset.x/
                  singleTon.screenRatio, singleTon.prefabRoot.localPosition.y,
                  singleTon.prefabRoot.localPosition.z);
    }
    /// <summary>
    /// Scales the whole popup root; z stays 1. A LongText widget overrides this while it is shown.
    /// </summary>
    public static void SetSize(float size)
    {
        if (!singleTon)
            return;
        singleTon.prefabRoot.localScale = new Vector3(size, size, 1);
    }
    public static void SetSize(Vector2 size)
    {
        if (!singleTon)
            return;
        singleTon.prefabRoot.localScale = new Vector3(size.x, size.y, 1);
    }
    /// <summary>
    /// Widget receives "title&lt;meow&gt;text&lt;meow&gt;but1" through its Reflesh message.
    /// </summary>
    public static void CallPopupOneButton(string title, string text, string but1)
    {
        if (!singleTon)
            return;
        singleTon.AddWidget(WidgetType.OneButton, title + "<meow>" + text + "<meow>" + but1);
    }
    public static void CallPopupTwoButtons(string title, string text, string but1, string but2)
    {
        if (!singleTon)
            return;
        singleTon.AddWidget(WidgetType.TwoButtons,
            title + "<meow>" + text + "<meow>" + but1 + "<meow>" + but2);
    }
    public static void CallPopupThreeButtons(string title, string text, string but1, string but2,
        string but3)
    {
        if (!singleTon)
            return;
        singleTon.AddWidget(WidgetType.ThreeButtons,
            title + "<meow>" + text + "<meow>" + but1 + "<meow>" + but2 + "<meow>" + but3);
    }
    public static void CallPopupFourButtons(string title, string text, string but1, string but2,
        string but3, string but4)
    {
        if (!singleTon)
            return;
        singleTon.AddWidget(WidgetType.FourButtons,
            title + "<meow>" + text + "<meow>" + but1 + "<meow>" + but2 + "<meow>"
            + but3 + "<meow>" + but4);
    }
    /// <summary>
    /// Changes the widget on screen only. A null or empty argument leaves that field as it is.
    /// Returns false when no instance or no widget exists.
    /// </summary>
    public static bool ChangePopupContent(string title, string text)
    {
        if (singleTon && singleTon.curDisPlayObj)
        {
            if (!string.IsNullOrEmpty(title))
                singleTon.curDisPlayObj.SendMessage("ChangeTitle", title,
                    SendMessageOptions.DontRequireReceiver);
            if (!string.IsNullOrEmpty(text))
                singleTon.curDisPlayObj.SendMessage("ChangeInfo", text,
                    SendMessageOptions.DontRequireReceiver);
            return true;
        }
        return false;
    }
    public static void CallAutoSliderBar(string title, float lifeTime)
    {
        if (!singleTon)
            return;
        if (lifeTime <= 0)
        {
            return;
        }
    }
    public static void CallManualSliderBar(string title)
    {
        if (!singleTon)
        {
            return;
        }
    }
    public static void CallLongText(string text, string but1)
    {
        if (!singleTon)
            return;
        singleTon.AddWidget(WidgetType.LongText, text + "<meow>" + but1);
    }
    public static void CallAsshole(string title)
    {
        if (!singleTon)
            return;
        singleTon.AddWidget(WidgetType.AssHole, title);
    }
    /// <summary>
    /// If the head entry is AssHole, it is popped, which also shows the next widget. Otherwise the
    /// first queued AssHole at index 1 or later is removed from the lists without touching what is
    /// on screen. For queue [OneButton, AssHole, TwoButtons], index 1 is removed and true is
    /// returned. It returns false for an empty queue or when none is found.
    /// </summary>
    public static bool CancelAsshole()
    {
        if (!singleTon)
            return false;
        if (singleTon.displayingTypeList.Count == 0)
            return false;
        else if (singleTon.displayingTypeList[0] != WidgetType.AssHole)
        {
            for (int i = 1; i < singleTon.displayingTypeList.Count; i++)
            {
                if (singleTon.displayingTypeList[i] == WidgetType.AssHole)
                {
                    if (singleTon.displayingTypeList.Count > i)
                        singleTon.displayingTypeList.RemoveAt(i);
                    if (singleTon.displayingInfoList.Count > i)
                        singleTon.displayingInfoList.RemoveAt(i);
                    if (singleTon.callBackObjList.Count > i)
                        singleTon.callBackObjList.RemoveAt(i);
                    if (singleTon.callBackFuncList.Count > i)
                        singleTon.callBackFuncList.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }
        else
            singleTon.PopWidget();
        return true;
    }
    public static void CallOneLineInput(string title, string defaultText, string but1, string but2,
        int maxLength, bool isRightConfirm)
    {
        if (!singleTon)
            return;
        string text = null;
        // Six fields: title, default text, two button labels, the limit as text, then "true" or
        // "false".
        text = title + "<meow>" + defaultText + "<meow>" + but1 + "<meow>" + but2 + "<meow>" +
               maxLength + "<meow>";
        if (isRightConfirm)
            text = text + "true";
        else
            text = text + "false";
        singleTon.AddWidget(WidgetType.OneLineInput, text);
    }
    public static void CallSimpleTexture(Texture newTexture, Vector2 size, bool autoStrench)
    {
        if (!singleTon)
            return;
        string text = null;
        // Info holds only the size and the stretch flag; the texture itself goes to textureList.
        text = string.Empty + size.x + "<meow>" + size.y + "<meow>";
        if (autoStrench)
            text = text + "true";
        else
            text = text + "false";
        singleTon.textureList.Add(newTexture);
        singleTon.AddWidget(WidgetType.SimpleTexture, text);
    }
    public static void CallEquipDisplayer(EquipInstance equip, string but1)
    {
        if (!singleTon)
            return;
        // The equipment travels through equipList; the info string only carries the button label.
        singleTon.equipList.Add(equip);
        singleTon.AddWidget(WidgetType.EquipDisplayer, but1);
    }
    public static void CallEquipDisplayerTwoButtons(EquipInstance equip, string but1, string but2)
    {
        if (!singleTon)
            return;
        singleTon.equipList.Add(equip);
        singleTon.AddWidget(WidgetType.EquipDisplayerTwoButtons, but1 + "<meow>" + but2);
    }
    public static void CallIap()
    {
        if (!singleTon)
            return;
        singleTon.AddWidget(WidgetType.Iap, string.Empty);
    }
    public static void CallWebview(string w, string but1)
    {
        if (!singleTon)
            return;
        singleTon.AddWidget(WidgetType.Webview, w + "<meow>" + but1);
    }
    public static void CallBuyItem(string key, int maxCount)
    {
        if (!singleTon)
            return;
        singleTon.AddWidget(WidgetType.BuyItem, key + "<meow>" + maxCount);
    }
    public static void CallItem(string key)
    {
        if (!singleTon)
            return;
        singleTon.AddWidget(WidgetType.Item, key);
    }
    public static void CallUseTwoItem(string title, string item1, string item2)
    {
        if (!singleTon)
            return;
        singleTon.AddWidget(WidgetType.UseTwoItem, title + "<meow>" + item1 + "<meow>" + item2);
    }
    public static void CallPopupMultiButtons(string buttons)
    {
        if (!singleTon)
            return;
        singleTon.AddWidget(WidgetType.MultiButtons, buttons);
    }
    public static void CallMultiLineInput(string title, string defaultText, string but1,
        int maxLength)
    {
        if (!singleTon)
            return;
        // The trailing separator gives the widget's split a fifth, empty field.
        singleTon.AddWidget(WidgetType.MultiLines,
            title	 + "<meow>"  
            	+ defaultText  + "<meow>"  
            	+ but1  + "<meow>" 
            	+ maxLength + "<meow>"
            );
    }
    public static void CallUnionInverse(string key, int maxCount)
    {
        if (!singleTon)
            return;
        singleTon.AddWidget(WidgetType.UnionInverse, key + "<meow>" + maxCount);
    }
    /// <summary>
    /// Only the request that makes the queue one long starts the display. Later requests wait until
    /// PopWidget reaches them.
    /// </summary>
    public void AddWidget(WidgetType type, string info)
    {
        displayingTypeList.Add(type);
        displayingInfoList.Add(info);
        callBackObjList.Add(curCallBackObj);
        callBackFuncList.Add(curCallBackFuction);
        if (displayingTypeList.Count == 1)
        {
            myCamera.gameObject.SetActive(true);
            backGround.SetActive(true);
            backGround.SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);
            DealNextWidget();
        }
    }
    /// <summary>
    /// Builds the widget for index 0 and sends it "Reflesh" with that entry's info string. It acts
    /// only when all four lists are non-empty.
    /// </summary>
    public void DealNextWidget()
    {
        if (displayingTypeList.Count > 0 && displayingInfoList.Count > 0 &&
            callBackObjList.Count > 0 && callBackFuncList.Count > 0)
        {
            if (displayingTypeList[0] == WidgetType.OneButton)
                curDisPlayObj = CreatWidget(prefabOneButton);
            else if (displayingTypeList[0] == WidgetType.TwoButtons)
                curDisPlayObj = CreatWidget(prefabTwoButtons);
            else if (displayingTypeList[0] == WidgetType.ThreeButtons)
                curDisPlayObj = CreatWidget(prefabThreeButtons);
            else if (displayingTypeList[0] == WidgetType.FourButtons)
                curDisPlayObj = CreatWidget(prefabFourButtons);
            else if (displayingTypeList[0] == WidgetType.AssHole)
                curDisPlayObj = CreatWidget(prefabAssHole);
            else if (displayingTypeList[0] == WidgetType.LongText)
            {
                // LongText always shows at unit scale; the scale set by SetSize is saved to be
                // restored on pop.
                tempSize = prefabRoot.localScale;
                prefabRoot.localScale = new Vector3(1, 1, 1);
                curDisPlayObj = CreatWidget(prefabLongText);
            }
            else if (displayingTypeList[0] == WidgetType.OneLineInput)
                curDisPlayObj = CreatWidget(prefabOneLineInput);
            else if (displayingTypeList[0] == WidgetType.SimpleTexture)
            {
                curDisPlayObj = CreatWidget(prefabSimpleTexture);
                // Head texture belongs to this entry because only SimpleTexture requests feed
                // textureList.
                if (textureList.Count > 0)
                    curDisPlayObj.SendMessage("RefleshPic", textureList[0],
                        SendMessageOptions.DontRequireReceiver);
            }
            else if (displayingTypeList[0] == WidgetType.EquipDisplayer)
            {
                curDisPlayObj = CreatWidget(prefabEquipDisplayer);
                if (equipList.Count > 0)
                    curDisPlayObj.SendMessage("RefleshEquip", equipList[0],
                        SendMessageOptions.DontRequireReceiver);
            }
            else if (displayingTypeList[0] == WidgetType.EquipDisplayerTwoButtons)
            {
                curDisPlayObj = CreatWidget(prefabEquipTwoButtons);
                if (equipList.Count > 0)
                    curDisPlayObj.SendMessage("RefleshEquip", equipList[0],
                        SendMessageOptions.DontRequireReceiver);
            }
            else if (displayingTypeList[0] == WidgetType.Iap)
                curDisPlayObj = CreatWidget(prefabIap);
            else if (displayingTypeList[0] == WidgetType.Webview)
                if (displayingInfoList[0].Contains("user/vip_right/"))
                    curDisPlayObj = CreatWidget(prefabWebViewDeluxe);
                else
                    curDisPlayObj = CreatWidget(prefabWebview);
            else if (displayingTypeList[0] == WidgetType.BuyItem)
                curDisPlayObj = CreatWidget(prefabBuyItem);
            else if (displayingTypeList[0] == WidgetType.Item)
                curDisPlayObj = CreatWidget(prefabItem);
            else if (displayingTypeList[0] == WidgetType.UseTwoItem)
                curDisPlayObj = CreatWidget(prefabUseTwoItem);
            else if (displayingTypeList[0] == WidgetType.MultiButtons)
                curDisPlayObj = CreatWidget(prefabMultiButtons);
            else if (displayingTypeList[0] == WidgetType.MultiLines)
                curDisPlayObj = CreatWidget(prefabMultiLineInput);
            else if (displayingTypeList[0] == WidgetType.UnionInverse)
                curDisPlayObj = CreatWidget(prefabUnionInverse);
            curDisPlayObj.SendMessage("Reflesh", displayingInfoList[0],
                SendMessageOptions.DontRequireReceiver);
            // Starts the 0.5 s protection window that BgTap checks.
            newWindowProtected = 0;
        }
    }
    /// <summary>
    /// Removes the head entry and undoes its side state: LongText restores the scale, and texture
    /// and equip kinds drop their queued object. It then hides the background when the queue is
    /// empty, or builds the next widget.
    /// </summary>
    public void PopWidget()
    {
        if (curDisPlayObj)
            Destroy(curDisPlayObj);
        if (singleTon.displayingTypeList.Count > 0)
        {
            if (displayingTypeList[0] == WidgetType.LongText)
                prefabRoot.localScale = tempSize;
            else if (displayingTypeList[0] == WidgetType.SimpleTexture)
            {
                if (textureList.Count > 0)
                    textureList.RemoveAt(0);
            }
            else if (displayingTypeList[0] == WidgetType.EquipDisplayer
                     || displayingTypeList[0] == WidgetType.EquipDisplayerTwoButtons)
            {
                if (equipList.Count > 0)
                    equipList.RemoveAt(0);
            }
            singleTon.displayingTypeList.RemoveAt(0);
        }
        if (singleTon.displayingInfoList.Count > 0)
            singleTon.displayingInfoList.RemoveAt(0);
        if (singleTon.callBackObjList.Count > 0)
            singleTon.callBackObjList.RemoveAt(0);
        if (singleTon.callBackFuncList.Count > 0)
            singleTon.callBackFuncList.RemoveAt(0);
        // Background is sent "Play" false rather than deactivated here, so IsDisplaying stays true
        // until that handler hides it.
        if (singleTon.displayingTypeList.Count == 0)
            singleTon.backGround.SendMessage("Play", false,
                SendMessageOptions.DontRequireReceiver);
        else
            DealNextWidget();
        System.GC.Collect();
    }
    /// <summary>
    /// The callback of the head entry gets the string before the entry is removed. It is skipped
    /// when the object is gone or the function name is empty.
    /// </summary>
    public void ButtonTap(string str)
    {
        if (singleTon.callBackObjList.Count > 0 && singleTon.callBackFuncList.Count > 0
            && singleTon.callBackObjList[0] && !string.IsNullOrEmpty(singleTon.callBackFuncList[0]))
            singleTon.callBackObjList[0].SendMessage(singleTon.callBackFuncList[0], str,
                SendMessageOptions.DontRequireReceiver);
        PopWidget();
    }
    /// <summary>
    /// Taps within 0.5 s of a widget appearing are ignored, and so is any tap while the current
    /// widget's object name contains "Ass". Otherwise it counts as a button press with an empty
    /// string.
    /// </summary>
    public void BgTap()
    {
        if (newWindowProtected < 0.5f
            || (curDisPlayObj && curDisPlayObj.name.Contains("Ass")))
            return;
        ButtonTap(string.Empty);
    }
    /// <summary>
    /// Same as ButtonTap, except the callback is sent with no argument.
    /// </summary>
    public void NullInfoTap()
    {
        if (singleTon.callBackObjList.Count > 0 && singleTon.callBackFuncList.Count > 0
            && singleTon.callBackObjList[0] && !string.IsNullOrEmpty(singleTon.callBackFuncList[0]))
            singleTon.callBackObjList[0].SendMessage(singleTon.callBackFuncList[0],
                SendMessageOptions.DontRequireReceiver);
        PopWidget();
    }
    public GameObject CreatWidget(GameObject widget)
    {
        GameObject newWidget = null;
        // Clone sits beside its template under the same parent, with the same local scale and
        // position, and is activated.
        newWidget = (GameObject) Instantiate(widget);
        newWidget.transform.parent = widget.transform.parent;
        newWidget.transform.localScale = widget.transform.localScale;
        newWidget.transform.localPosition = widget.transform.localPosition;
        newWidget.SetActive(true);
        return newWidget;
    }
}
