/*
 * Keeps a health bar beside its unit, fills and colours it from the unit's hit points, and
 * destroys the bar once the unit is gone.
 */
using System;
using UnityEngine;

[Serializable]
public class UnitHealthBar : MonoBehaviour
{
  public Unit myUnit;
  public Transform myTF;
  public UISprite myBack;
  public UIFilledSprite myBar, myBarEffect;
  [NonSerialized]
  public static float foo;

  [NonSerialized]
  public static int i;

  public UnitHealthBar()
  {
  }

  public virtual void Start()
  {
    // A random base depth from 0 to 999 orders the back, trailing effect and bar as i, i+1 and
    // i+2, so the bar draws over the effect.
    i = UnityEngine.Random.Range(0, 1000);
    myBack.depth = i;
    myBar.depth = i + 2;
    myBarEffect.depth = i + 1;
  }

  public virtual void Update()
  {
    if ( (UnityEngine.Object) myUnit ) {
      // Player-side bars sit 1.5 radii toward negative z and others toward positive z, while the
      // bar keeps its own height.
      if ( myUnit.playerSide ) myTF.position = new Vector3(myUnit.myTF.position.x, myTF.position.y, myUnit.myTF.position.z - myUnit.chassicSpt.myRadius * 1.5f); else myTF.position = new Vector3(myUnit.myTF.position.x, myTF.position.y, myUnit.myTF.position.z + myUnit.chassicSpt.myRadius* 1.5f);
      foo = myUnit.chassicSpt.GetHp() / myUnit.chassicSpt.myMaxHP;
      if ( !(foo >= 0) ) foo = 0;
      myBar.fillAmount = foo;
      // Above half is green, above a quarter is yellow, and anything lower is red; for example, 30
      // of 100 hit points gives 0.3, which is yellow.
      if ( !(foo <= 0.5f) ) myBar.color = Color.green; else if ( !(foo <= 0.25f) ) myBar.color = Color.yellow; else myBar.color = Color.red;
      myBarEffect.fillAmount = Mathf.Lerp(myBarEffect.fillAmount, myBar.fillAmount, Time.deltaTime * 3);
    }
    else UnityEngine.Object.Destroy(gameObject);
  }
}
