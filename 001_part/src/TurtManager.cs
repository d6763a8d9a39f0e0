/*
 * Drives a sequence of guided lessons grouped into TurtCampain entries, shown through an overlay
 * camera that frames a target object in the scene. A TurtPosReporter in the scene calls ReportTurt
 * every frame while it wants attention. When it matches the current lesson, Repos maps its
 * position from the scene camera's viewport into the overlay camera and places the frame, arrow,
 * mask halo, text panel and character there. TapBullShit steps through the begin and end text
 * lines, and ReportTurtComplete and ToNextTurtLesson move the lesson on. Each campaign's myProsses
 * (0, 1 or 2) is saved as a comma list by SaveTurt and restored by SetProgress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TurtManager : MonoBehaviour
{
  [System.NonSerialized]
  public static TurtManager singleTon;
  public bool dontDisplay;
  public bool playerControling;
  // Camera
  public GameObject myCamera;
  /// <summary>
  /// Screen height over width, divided by 1.5: 1920x1080 gives 0.375, and 1080x1920 gives about
  /// 1.185.
  /// </summary>
  public float screendLengthThanNormal;
  [System.NonSerialized]
  public static bool displaying;
  public TurtCampain curTurtCamp;
  public UnityEngine.Camera curSceneCamera;
  public TurtPosReporter curTurtReporter;
  /// <summary>
  /// Frames left before the overlay hides when no report arrives. ReportTurt sets it to 2, and
  /// Update counts it down only in phase 0.
  /// </summary>
  public int continueReport;
  public int curLessonIndex;
  /// <summary>
  /// 0 while the begin text and the target frame show, 1 while the end text shows after completion.
  /// </summary>
  public int curLessonPhase;
  /// <summary>
  /// Not read or written by any method in this class.
  /// </summary>
  public string lastCheckedTurt;
  // Pos
  public Transform touchCenter;
  public Transform LeftUpPoint;
  public Transform RightUpPoint;
  public Transform LeftDownPoint;
  public Transform RightDownPoint;
  public GameObject arrow;
  public Renderer mask;
  public UISprite maskHalo;
  /// <summary>
  /// Local-unit scale for frame corners and reporter offsets; the frame size and the halo scale are
  /// divided back by it.
  /// </summary>
  public float halfPixelLength;

  public Vector3  LeftUpPosition ;
  public Vector3  RightUpPosition  ;
  public Vector3  LeftDownPosition  ;
  public Vector3  RightDownPosition  ;

  public AnimationCurve   turtPosCurve  ;
  /// <summary>
  /// Input to turtPosCurve for the frame corners and halo alpha. Reset to 0 at each lesson start
  /// and each end phase.
  /// </summary>
  public float curTurtPosTime;
  // Picture
  public Renderer girlRenderer;
  public Texture[] girlPics;
  // TalkEffect
  public TurtTalkAnim talkAnim;
  // Text
  public UILabel bullShitText;
  public TurtTextSlowDisplay bullShirTextDisplayer;
  /// <summary>
  /// Index into the current lesson's beginBullshit or endBullshit, chosen by curLessonPhase.
  /// </summary>
  public int curLessonBullShitIndex;
  //Define
  public List<TurtLesson> myLessons = new List<TurtLesson>();
  public List<TurtCampain> myCamps = new List<TurtCampain>();
  /// <summary>
  /// Built by Inti from myCamps: campaign key to campaign.
  /// </summary>
  public Dictionary<string, TurtCampain> campDic = new Dictionary<string, TurtCampain>();
  /// <summary>
  /// Built by Inti: lesson myIndex to the key of the campaign whose myTurtLessons holds it.
  /// </summary>
  public Dictionary<string, string> lessonToCampDic = new Dictionary<string, string>();
  /// <summary>
  /// Loop counter shared by CheckIndexOutOfDate and ToNextTurtLesson. ToNextTurtLesson reads its
  /// value after the loop ends.
  /// </summary>
  private int i;
  /// <summary>
  /// Time.timeScale saved when a needPauseGame lesson starts, restored by ReportTurtComplete.
  /// </summary>
  public float timeScaleBeforePause;
  // Temp
  public Transform textTF;
  public Transform textTFRight;
  public Transform textTFLeft;
  public Transform panelTF;
  public Transform panelTFRight;
  public Transform girlTF;
  public Transform girlTFRight;
  public Transform talkingGroupTF;
  public Transform talkingDownTF;
  public Transform talkingUpTF;

  public SelfTurtPosReporter selfTurt;

  private string tempStr;

  /// <summary>
  /// Viewport position of the target in the scene camera, or the midpoint of both corners. It picks
  /// the arrow, text and character side.
  /// </summary>
  private Vector3 realScenePosToCameraVector3;
  private Vector3 turtSceneCameraToPosVector3;
  private Vector3 advRealScenePosToCameraV31;
  private Vector3 advTurtSceneCameraToPosV31;
  private Vector3 advRealScenePosToCameraV32;
  private Vector3 advTurtSceneCameraToPosV32;
  private UnityEngine.Camera curTurtCamera;

  public void Awake()
  {
    // Only the first instance survives scene loads and builds the lookup tables. The aspect ratio
    // below is still computed on a duplicate before it goes away.
    if(!singleTon)
    {
      singleTon=this;
      DontDestroyOnLoad(gameObject);
      Inti();
    }
    else
    {
      if(singleTon!=this) Destroy(gameObject);
    }
    screendLengthThanNormal = float.Parse(string.Empty+Screen.height)/float.Parse(string.Empty+Screen.width)/1.5f;
  }

  public  void  Inti ()
  {
    // Rebuilds both tables from myCamps, so it must run before any lookup. When keys repeat, the
    // campaign processed last wins.
    campDic.Clear();
    lessonToCampDic.Clear();
    foreach(TurtCampain camp in myCamps)
    {
      campDic[camp.myKey] = camp;
      foreach(TurtLesson lesson in camp.myTurtLessons)
      {
        lessonToCampDic[lesson.myIndex] = camp.myKey;
      }
    }
  }

  public void Update()
  {
    // The overlay hides after continueReport runs out without a ReportTurt call from the current
    // reporter. This happens only in phase 0, so the end text stays up on its own.
    displaying = myCamera.activeSelf;
    if(myCamera.activeSelf&&curLessonPhase==0)
    {
      continueReport--;
      if(continueReport<=0)
      {
        curTurtReporter = null;
        myCamera.SetActive(false);
        return;
      }
    }
    Repos();
    
    // Indexes myLessons with curLessonIndex and no range check. An autoStart lesson whose
    // autoScene is the loaded scene gets its index in selfTurt, and selfTurt is switched on.
    if(myLessons[curLessonIndex].autoStart&&myLessons[curLessonIndex].autoScene==Application.loadedLevelName&&!selfTurt.gameObject.activeSelf)
    {
      selfTurt.myIndex = myLessons[curLessonIndex].myIndex;
      selfTurt.gameObject.SetActive(true);
    }
  }

  public  void  Repos ()
  {
    // Everything up to the mask halo runs only while a reporter is set. The text push at the end
    // runs whenever the overlay camera is active.
    if(curTurtReporter)
    {
      // These three nested ifs hold in phase 0 once the last begin line shows, or when there is
      // none, and only for lessons that are not autoComplete. Only then does the frame animate and
      // the arrow and mask show.
      if(curLessonPhase==0)
      if(myLessons[curLessonIndex].beginBullshit.Length==0||curLessonBullShitIndex>=myLessons[curLessonIndex].beginBullshit.Length-1)
      if(!myLessons[curLessonIndex].autoComplete)
      {
        // Each frame adds at most 0.1 to the curve time, so a long frame does not jump the
        // animation ahead.
        curTurtPosTime += Mathf.Min(0.1f,Timer.deltaRealTime);
        playerControling = true;
        if(!myLessons[curLessonIndex].noNeedArrow&&!arrow.activeSelf)
          arrow.SetActive(true);

        mask.enabled = !myLessons[curLessonIndex].thisLessonNoNeedMask;
      }

      if(curTurtReporter.haveAnotherCam)
        curTurtCamera = curTurtReporter.haveAnotherCam;
      else
        curTurtCamera = curSceneCamera;

      // With both corner transforms set, each corner goes from scene world, to viewport, to
      // overlay world. touchCenter moves to their midpoint on x and y but keeps its z. The four
      // corners become local offsets from touchCenter.
      if(curTurtReporter.advPosLeftUp&&curTurtReporter.advPosRightDown)
      {
        advRealScenePosToCameraV31 = curTurtCamera.WorldToViewportPoint(curTurtReporter.advPosLeftUp.position);
        advRealScenePosToCameraV32 = curTurtCamera.WorldToViewportPoint(curTurtReporter.advPosRightDown.position);
        advTurtSceneCameraToPosV31 = myCamera.camera.ViewportToWorldPoint(advRealScenePosToCameraV31);
        advTurtSceneCameraToPosV32 = myCamera.camera.ViewportToWorldPoint(advRealScenePosToCameraV32);
        realScenePosToCameraVector3 = advRealScenePosToCameraV31*0.5f +advRealScenePosToCameraV32*0.5f;

        float pos_x = advTurtSceneCameraToPosV31.x*0.5f +advTurtSceneCameraToPosV32.x*0.5f;
        Vector3 pos_1 = touchCenter.position;
        pos_1.x = pos_x;
        touchCenter.position = pos_1;

        float pos_y = advTurtSceneCameraToPosV31.y*0.5f +advTurtSceneCameraToPosV32.y*0.5f;
        Vector3 pos_2 = touchCenter.position;
        pos_2.y = pos_y;
        touchCenter.position = pos_2;
        LeftUpPosition = touchCenter.InverseTransformPoint(new Vector3(advTurtSceneCameraToPosV31.x,advTurtSceneCameraToPosV31.y,touchCenter.position.z));
        RightUpPosition = touchCenter.InverseTransformPoint(new Vector3(advTurtSceneCameraToPosV32.x,advTurtSceneCameraToPosV31.y,touchCenter.position.z));
        LeftDownPosition = touchCenter.InverseTransformPoint(new Vector3(advTurtSceneCameraToPosV31.x,advTurtSceneCameraToPosV32.y,touchCenter.position.z));
        RightDownPosition = touchCenter.InverseTransformPoint(new Vector3(advTurtSceneCameraToPosV32.x,advTurtSceneCameraToPosV32.y,touchCenter.position.z));
      }
      else
      {

        realScenePosToCameraVector3 = curTurtCamera.WorldToViewportPoint(curTurtReporter.myTF.position);
        turtSceneCameraToPosVector3 = myCamera.camera.ViewportToWorldPoint(realScenePosToCameraVector3);
        float pos_x_3 = turtSceneCameraToPosVector3.x;
        Vector3 pos_1_4 = touchCenter.position;
        pos_1_4.x = pos_x_3;
        touchCenter.position = pos_1_4;
        float pos_y_5 = turtSceneCameraToPosVector3.y;
        Vector3 pos_2_6 = touchCenter.position;
        pos_2_6.y = pos_y_5;
        touchCenter.position = pos_2_6;
        // posOffset shifts the centre along local x and local z by two halfPixelLength per unit.
        float localPos_x = (touchCenter.localPosition.x-curTurtReporter.posOffset.x*halfPixelLength*2);
        Vector3 localPos_1 = touchCenter.localPosition;
        localPos_1.x = localPos_x;
        touchCenter.localPosition = localPos_1;
        float localPos_z = touchCenter.localPosition.z-curTurtReporter.posOffset.y*halfPixelLength*2;
        Vector3 localPos_2 = touchCenter.localPosition;
        localPos_2.z = localPos_z;
        touchCenter.localPosition = localPos_2;
      // Corners lie in touchCenter's local x-z plane, with the Left corners on positive x. For
      // example, halfPixelLength 0.5, width 100 and height 40 give LeftUp (50,0,-20) and RightDown
      // (-50,0,20).
      LeftUpPosition = new Vector3(halfPixelLength*curTurtReporter.TurtZoneWidth,0,halfPixelLength*-curTurtReporter.TurtZoneHeight);
      RightUpPosition = new Vector3(halfPixelLength*-curTurtReporter.TurtZoneWidth,0,halfPixelLength*-curTurtReporter.TurtZoneHeight);
      LeftDownPosition = new Vector3(halfPixelLength*curTurtReporter.TurtZoneWidth,0,halfPixelLength*curTurtReporter.TurtZoneHeight);
      RightDownPosition = new Vector3(halfPixelLength*-curTurtReporter.TurtZoneWidth,0,halfPixelLength*curTurtReporter.TurtZoneHeight);

      }
      // Gen. Pos.

      LeftUpPoint.localPosition = LeftUpPosition*turtPosCurve.Evaluate(curTurtPosTime) ;
      // All four corners scale by the same curve value, so the frame animates about touchCenter.
      RightUpPoint.localPosition = RightUpPosition *turtPosCurve.Evaluate(curTurtPosTime) ;
      LeftDownPoint.localPosition = LeftDownPosition *turtPosCurve.Evaluate(curTurtPosTime) ;
      RightDownPoint.localPosition = RightDownPosition  *turtPosCurve.Evaluate(curTurtPosTime);

      // Arrow
       if(realScenePosToCameraVector3.y>0.85f )
        { 
          // Above 0.85 of the viewport height, the arrow moves to the height of the LeftDown
          // corner and its z scale is negated. Otherwise it sits at the LeftUp corner's height.
          float pos_y = LeftDownPoint.position.y;
          Vector3 pos_1_7 = arrow.transform.position;
          pos_1_7.y = pos_y;
          arrow.transform.position = pos_1_7;
          float scale_z = -0.01f;
          Vector3 scale_1 = arrow.transform.localScale;
          scale_1.z = scale_z;
          arrow.transform.localScale = scale_1;
        }
        else
        { 
          float pos_y_8 = LeftUpPoint.position.y;
          Vector3 pos_1_9 = arrow.transform.position;
          pos_1_9.y = pos_y_8;
          arrow.transform.position = pos_1_9;
          float scale_z_10 = 0.01f;
          Vector3 scale_1_11 = arrow.transform.localScale;
          scale_1_11.z = scale_z_10;
          arrow.transform.localScale = scale_1_11;
        }
      // Text
      if(realScenePosToCameraVector3.x>0.5f)
      {
        // On the right half of the viewport, text, panel and character take the right-hand anchor
        // x values.
        float localPos_x_12 = textTFRight.localPosition.x;
        Vector3 localPos_1_13 = textTF.localPosition;
        localPos_1_13.x = localPos_x_12;
        textTF.localPosition = localPos_1_13;
        float localPos_x_14 = panelTFRight.localPosition.x;
        Vector3 localPos_1_15 = panelTF.localPosition;
        localPos_1_15.x = localPos_x_14;
        panelTF.localPosition = localPos_1_15;
        float localPos_x_16 = girlTFRight.localPosition.x;
        Vector3 localPos_1_17 = girlTF.localPosition;
        localPos_1_17.x = localPos_x_16;
        girlTF.localPosition = localPos_1_17;
        float scale_x = girlTFRight.localScale.x;
        Vector3 scale_1_18 = girlTF.localScale;
        scale_1_18.x = scale_x;
        girlTF.localScale = scale_1_18;
      }
      else
      {
        float localPos_x_19 = textTFLeft.localPosition.x;
        Vector3 localPos_1_20 = textTF.localPosition;
        localPos_1_20.x = localPos_x_19;
        textTF.localPosition = localPos_1_20;
        // On the left half, the panel and character mirror the right-hand anchors by negating x.
        // The character's x scale is negated so it faces the other way.
        float localPos_x_21 = -panelTFRight.localPosition.x;
        Vector3 localPos_1_22 = panelTF.localPosition;
        localPos_1_22.x = localPos_x_21;
        panelTF.localPosition = localPos_1_22;
        float localPos_x_23 = -girlTFRight.localPosition.x;
        Vector3 localPos_1_24 = girlTF.localPosition;
        localPos_1_24.x = localPos_x_23;
        girlTF.localPosition = localPos_1_24;
        float scale_x_25 = -girlTFRight.localScale.x;
        Vector3 scale_1_26 = girlTF.localScale;
        scale_1_26.x = scale_x_25;
        girlTF.localScale = scale_1_26;
      }

      // Girl      
      if(myLessons[curLessonIndex].forceHook==-1)
      {
        // For forceHook -1 the side is chosen automatically. On 1920x1080 the limit is min(0.4,
        // 0.4/0.375) = 0.4, so a target in the lower 40% puts the talking group at talkingUpTF.
        if((realScenePosToCameraVector3.y)<Mathf.Min(0.4f,0.4f/screendLengthThanNormal))
        { 
          float localPos_y = talkingUpTF.localPosition.y;
          Vector3 localPos_1_27 = talkingGroupTF.localPosition;
          localPos_1_27.y = localPos_y;
          talkingGroupTF.localPosition = localPos_1_27;
        } 
        else
        { 
          float localPos_y_28 = talkingDownTF.localPosition.y;
          Vector3 localPos_1_29 = talkingGroupTF.localPosition;
          localPos_1_29.y = localPos_y_28;
          talkingGroupTF.localPosition = localPos_1_29;
        }
      }
      else
      {
        // Any other value is clamped into [0,1] and written back to the lesson, then used as a
        // blend. 1 gives talkingDownTF's y, 0 gives talkingUpTF's y, and 0.5 gives their midpoint.
        if(myLessons[curLessonIndex].forceHook<0)
          myLessons[curLessonIndex].forceHook = 0;
        if(myLessons[curLessonIndex].forceHook>1)
          myLessons[curLessonIndex].forceHook = 1;
        float localPos_y_30 = talkingDownTF.localPosition.y*myLessons[curLessonIndex].forceHook + talkingUpTF.localPosition.y*(1-myLessons[curLessonIndex].forceHook);
        Vector3 localPos_1_31 = talkingGroupTF.localPosition;
        localPos_1_31.y = localPos_y_30;
        talkingGroupTF.localPosition = localPos_1_31;
      }

      // Mask
      maskHalo.enabled = mask.enabled&&turtPosCurve.Evaluate(curTurtPosTime)>0.01f;
      float a_x = turtPosCurve.Evaluate(curTurtPosTime);
      Color color = maskHalo.color;
      color.a = a_x;
      maskHalo.color = color;
      float pos_x_32 = touchCenter.position.x;
      Vector3 pos_1_33 = maskHalo.transform.position;
      pos_1_33.x = pos_x_32;
      maskHalo.transform.position = pos_1_33;
      float pos_y_34 = touchCenter.position.y;
      Vector3 pos_2_35 = maskHalo.transform.position;
      pos_2_35.y = pos_y_34;
      maskHalo.transform.position = pos_2_35;
      // In the single-point case, the x scale becomes 524 plus TurtZoneWidth times the curve
      // value. For example, with corners at ±50, halfPixelLength 0.5 and curve 1: 524 -
      // (-100/0.5*0.5) = 624. The y scale grows with TurtZoneHeight in the same way.
      float scale_x_36 = 524-((RightDownPoint.localPosition.x-LeftUpPoint.localPosition.x)/halfPixelLength*0.5f);
      Vector3 scale_1_37 = maskHalo.transform.localScale;
      scale_1_37.x = scale_x_36;
      maskHalo.transform.localScale = scale_1_37;
      float scale_y = 524+((RightDownPoint.localPosition.z-LeftUpPoint.localPosition.z)/halfPixelLength*0.5f);
      Vector3 scale_2 = maskHalo.transform.localScale;
      scale_2.y = scale_y;
      maskHalo.transform.localScale = scale_2;
    }
    if(myCamera.activeSelf)
    {
      // A lesson without begin text shows an empty box, which hides the guide and the board.
      if(curLessonPhase==0)
        bullShirTextDisplayer.PushText(myLessons[curLessonIndex].beginBullshit.Length==0?string.Empty:GlobalFormulaForEquipSystem.GetACutFormString(myLessons[curLessonIndex].beginBullshit[curLessonBullShitIndex],"{l}",GlobalOption.langIndex));
      else
        bullShirTextDisplayer.PushText(GlobalFormulaForEquipSystem.GetACutFormString(myLessons[curLessonIndex].endBullshit[curLessonBullShitIndex],"{l}",GlobalOption.langIndex));
    }
  }

  public  void  SetProgress (string prog)
  {
    // Does nothing outside the scene named "Start". Every campaign is first reset to 0, then each
    // comma-separated key found in campDic is marked 2. Pieces that match no key are ignored.
    if(Application.loadedLevelName!="Start") return;
    ResetTurt();
    string[] camps = System.Text.RegularExpressions.Regex.Split(prog,",",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
    foreach(string uaa in camps)
    {
      if(campDic.ContainsKey(uaa))
        campDic[uaa].myProsses = 2;
    }
  }

  public  string GetCurProgress ()
  {
    // Returns null only past the end of myLessons. At the idle index, Count-1, it returns the last
    // entry's myIndex.
    if((myLessons.Count<=curLessonIndex))
      return null;
    return myLessons[curLessonIndex].myIndex;
  }

  public  string GetMultiLineProgress ()
  {
    string resultStr = string.Empty;
    foreach(TurtCampain camp in myCamps)
    {
      // A campaign is listed when it is complete, or when it has started and prossesingAsComplete
      // is set. For example, A=2, B=1 with the flag, and C=1 without it give "A,B,", with a
      // trailing comma.
      if((camp.myProsses!=0&&camp.prossesingAsComplete)||camp.myProsses==2)
      {
        resultStr+=camp.myKey;
        resultStr+=",";
      }
    }
    return resultStr;
  }

  public  bool  CheckIndexOutOfDate (string index)
  {
    // True when the lesson or its campaign is unknown or the campaign is complete. Also true when
    // an earlier position in myLessons holds the same index in the current lesson's campaign,
    // meaning that lesson has been passed.
    if((myLessons.Count<=curLessonIndex)||!lessonToCampDic.ContainsKey(index)||
       !campDic.ContainsKey(lessonToCampDic[index])||campDic[lessonToCampDic[index]].myProsses==2)
      return true;
    for(i=0;i<curLessonIndex;i++)
    {
      if(myLessons[i].myIndex==index&&myLessons[i].myBelongCamp==myLessons[curLessonIndex].myBelongCamp)
        return true;
    }
    return false;
  }

  public  bool  ReportTurt (TurtPosReporter reporter)
  {
    // The return value is true only while this reporter is, or has just become, the displayed one.
    if(string.IsNullOrEmpty(reporter.myIndex))
      return false;
    if(dontDisplay)
      return false;
    // Repeat reports from the displayed reporter only refresh the keep-alive count.
    if(curTurtReporter==reporter)
    {
      continueReport = 2;
      return true;
    }

    // Rejects reporters whose lesson or campaign is unknown, or whose campaign is complete or
    // above the player's level. Also rejects them while a different campaign is in progress.
    if((myLessons.Count<=curLessonIndex)||!lessonToCampDic.ContainsKey(reporter.myIndex)||(curTurtCamp!=null&&!string.IsNullOrEmpty(curTurtCamp.myKey)&&curTurtCamp.myKey!=lessonToCampDic[reporter.myIndex])
      ||!campDic.ContainsKey(lessonToCampDic[reporter.myIndex])
      ||campDic[lessonToCampDic[reporter.myIndex]].myProsses==2||campDic[lessonToCampDic[reporter.myIndex]].myStartLevel>PlayerData.singleTon.playerLevel)
      return false;
    // Count-1 is the idle index. From there, only the first lesson of a campaign can start it,
    // using that lesson's myIndexNum as the new curLessonIndex.
    if(curLessonIndex==myLessons.Count-1)
    { // Re-Begin
      if(campDic[lessonToCampDic[reporter.myIndex]].myTurtLessons[0].myIndex==reporter.myIndex)
      {
        curLessonIndex = campDic[lessonToCampDic[reporter.myIndex]].myTurtLessons[0].myIndexNum;
        curTurtCamp = campDic[lessonToCampDic[reporter.myIndex]];
      }
      else
        return false;
    }
    if(myLessons[curLessonIndex].myIndex==reporter.myIndex)
    {
      // A campaign that counts as complete once started is marked 1 and saved at its start.
      // ToNextTurtLesson then skips saving it again.
      if(curTurtCamp.prossesingAsComplete&&curTurtCamp.myProsses==0)
      {
        curTurtCamp.myProsses = 1;
        SaveTurt();
      }
      bullShitText.text = string.Empty;
      curLessonPhase = 0;
      girlRenderer.material.mainTexture = girlPics[PlayerData.singleTon.playerSide];
      continueReport = 2;
      curLessonBullShitIndex = 0;
      curTurtPosTime = 0;
      if(!myCamera.activeSelf)
        myCamera.SetActive(true);
      // The reporter is stored before Repos so the frame is placed on this same frame. The talking
      // group is then hidden for 0.5 seconds.
      curTurtReporter = reporter;
      Repos();
      StartCoroutine_Auto(HideGirlForAWhile(0.5f));
      if(myLessons[curLessonIndex].needPauseGame)
      {
        timeScaleBeforePause = Time.timeScale;
        Time.timeScale = 0;
      }
      return true;
    }
    return false;
  }

  public  IEnumerator  HideGirlForAWhile (float length)
  {
    talkingGroupTF.gameObject.SetActive(false);
    // Waits through Timer.singleTon.WaitForRealSeconds, then shows the talking group again and
    // restarts talkAnim.
    yield return StartCoroutine_Auto(Timer.singleTon.WaitForRealSeconds(length));

    talkingGroupTF.gameObject.SetActive(true);
    talkAnim.Reset();
  }

  /// <summary>
  /// Completes only the current lesson, and only once the player meets its myStartLevel. Without
  /// end lines, it moves to the next lesson and hides the overlay. Otherwise it enters phase 1 with
  /// the curve and line index restarted.
  /// </summary>
  public  bool  ReportTurtComplete (string turtIndex)
  {
    if((myLessons.Count>curLessonIndex))
    {
      if((myLessons[curLessonIndex].myIndex==turtIndex))
      {
        if((PlayerData.singleTon.playerLevel<myLessons[curLessonIndex].myStartLevel))
          return false;
        mask.enabled = true;
        if(myLessons[curLessonIndex].needPauseGame)
          Time.timeScale = timeScaleBeforePause;
        if((myLessons[curLessonIndex].endBullshit.Length==0))
        {
          ToNextTurtLesson();
          myCamera.SetActive(false);
        }
        else
        { 
          curLessonPhase = 1;
          curTurtPosTime = 0;
          curLessonBullShitIndex = 0;
        }
        if(arrow.activeSelf)
          arrow.SetActive(false);
        playerControling = false;
        return true;
      }
      else
      {
        return false;
      }
    }
    return false;
  }

  public  void  SkipTurt (string index)
  {
    // Moves on without an end phase and without hiding the camera. With phase back at 0, Update
    // hides it once continueReport runs out.
    if((myLessons.Count>curLessonIndex)&&(myLessons[curLessonIndex].myIndex==index))
      ToNextTurtLesson();
  }

  public  void  ToNextTurtLesson ()
  {
    string myBelong = myLessons[curLessonIndex].myBelongCamp;
    curLessonIndex ++ ;
    curLessonPhase = 0;
    curLessonBullShitIndex = 0;
    curTurtReporter = null;
    // Searches for the next lesson of the same campaign, scanning no further than Count-2. For
    // example, in [A1,B1,A2,X], leaving A1 lands on A2, and leaving A2 reaches index 3, which
    // completes campaign A.
    for(i = curLessonIndex;i<myLessons.Count-1;i++)
    { 
      if(myLessons[i].myBelongCamp==myBelong)
        break;
    }
    curLessonIndex = i;
    // Reaching the idle index marks the campaign complete and clears curTurtCamp, so ReportTurt
    // can accept any campaign's first lesson.
    if(curLessonIndex==myLessons.Count-1)
    {
      curTurtCamp.myProsses = 2;
      if(!curTurtCamp.prossesingAsComplete)
        SaveTurt();
      curTurtCamp = null;
    }
  }

  public void ResetTurt()
  {
    // Returns to the idle index and sets every campaign's progress to 0, without saving.
    curLessonIndex = myLessons.Count-1;
    curLessonPhase = 0;
    curLessonBullShitIndex = 0;
    curTurtCamp = null;
    foreach(TurtCampain camp in myCamps)
    {
      camp.myProsses = 0;
    }
  }

  public void SaveTurt()
  {
    // Save To Sever
    WWWForm form = new WWWForm();
    NetDataHash hashTable = new NetDataHash();
    form.AddField("tutorial",GetMultiLineProgress());
    StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("user/update/tutorial/",form,hashTable,false));

  }

  public  void  TapBullShit ()
  {
    // Taps are ignored while the talking group is hidden. A tap during the text reveal only
    // finishes the line.
    if(!talkingGroupTF.gameObject.activeSelf)
      return;
    if(bullShirTextDisplayer.refleshing)
    {
      bullShirTextDisplayer.EndText();
      return;
    }
    // The else below belongs to the phase test, so both phases need curLessonIndex in range.
    if((myLessons.Count>curLessonIndex))
    if((curLessonPhase==0))
    {
      // With no begin lines, Length-1 is -1, so neither branch runs. On the last line, only
      // autoStart or autoComplete lessons complete themselves here; other lessons wait for the
      // game's ReportTurtComplete.
      if(curLessonBullShitIndex<myLessons[curLessonIndex].beginBullshit.Length-1)
        curLessonBullShitIndex++;
      else if(curLessonBullShitIndex==myLessons[curLessonIndex].beginBullshit.Length-1)
      {
        if(myLessons[curLessonIndex].autoStart)
        {
          tempStr = myLessons[curLessonIndex].myIndex;
          ReportTurtComplete(tempStr);
          StartCoroutine_Auto(AutoDoSth(tempStr));
          // AutoDoSth was started before selfTurt is hidden, so the completed lesson's action
          // still runs.
          selfTurt.gameObject.SetActive(false);
        }
        else if(myLessons[curLessonIndex].autoComplete)
        {
          tempStr = myLessons[curLessonIndex].myIndex;
          ReportTurtComplete(tempStr);
          StartCoroutine_Auto(AutoDoSth(tempStr));
        }
      }
    }
    else
    {
      if(curLessonBullShitIndex<myLessons[curLessonIndex].endBullshit.Length-1)
        curLessonBullShitIndex++;
      else
      {
        ToNextTurtLesson();
        myCamera.SetActive(false);
      }
    }
    // Plays on every tap that passes the early returns, including taps that change nothing.
    AudioManager.PlaySound(4);
  }

  /// <summary>
  /// Runs a scene action keyed by the completed lesson's index. Indexes with no branch do nothing.
  /// </summary>
  public  IEnumerator  AutoDoSth (string index)
  {
    if(index=="Movie1")
    {
      GlobalOption.gameMode = 99;
      StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel("FakeMainGame"));
    }
    else if(index=="Movie2")
    {
      if(GameManager.singleTon)
        StartCoroutine_Auto(GameManager.singleTon.EndArrangePhase());
      // Waits one frame after starting EndArrangePhase before setting fakePhase.
      yield return null;
      if(FakeBattleLogic.singleTon)
        FakeBattleLogic.singleTon.fakePhase = 1;
    }
    else if(index=="Movie3")
    {
      StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel("Menu"));
    }
    else if(index=="FakeBattle_0.5")
    {
      GameManager.singleTon.FakeBattleReDo();
    }
    else if(index=="FakeBattle_2")
    {
      StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel("Menu"));
    }
    else if(index=="FirstBattle_0.5")
    {
      StartCoroutine_Auto(AlarmCenter.singleTon.BeepStart());
    }
    yield break;
  }

  public  void  Main ()
  {
  }

}
