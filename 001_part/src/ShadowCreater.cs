/*
 * Makes a drop shadow by cloning the object as a child, turning the copy flat and
 * semi-transparent, and keeping it offset from the original. Inti serves in-game objects, with
 * LateUpdate moving the shadow every frame. IntiForDisplay places it once and disables the
 * component, and IntiForMarketIcon removes it. Every path ends in ApplyColor, which switches
 * renderer materials to mask shaders and tints them. At graphicLevel 0 no shadow is built and an
 * existing one is destroyed.
 */
using System;
using UnityEngine;
[Serializable]
public class ShadowCreater : MonoBehaviour {
    public Transform myTF;
    public Transform shadowTF;
    public Vector3 shadowOffset = new Vector3(0.15f, -1, -0.15f);
    public float shadowOffsetMultiForDisplay = 1;
    public Color shadowColor = new Color(0, 0, 0, 0.6f);
    public Texture spcShadowTexture;
    public Texture myRenderMask;
    public virtual void Start() {
    }
    public virtual void Inti(Color maskColor) {
        if (this.shadowTF) {
            // An existing shadow stays above graphic level 0; ApplyColor runs either way.
            if (GlobalOption.graphicLevel == 0) UnityEngine.Object.Destroy(this.shadowTF.gameObject);
            this.ApplyColor(maskColor);
        } else {
            try {
                if (GlobalOption.graphicLevel > 0) {
                    this.myTF = this.transform;
                    // The clone carries its own copy of this component, which is destroyed below
                    // so only the original manages the shadow.
                    this.shadowTF = (Transform)UnityEngine.Object.Instantiate(this.myTF);
                    this.shadowTF.parent = this.myTF;
                    this.shadowTF.localScale = Vector3.one;
                    this.shadowTF.localEulerAngles = Vector3.zero;
                    ShadowCreater sc = null;
                    sc = (ShadowCreater)this.shadowTF.GetComponent(typeof(ShadowCreater));
                    UnityEngine.Object.Destroy(sc);
                    Renderer sr = null;
                    sr = (Renderer)this.shadowTF.GetComponent(typeof(Renderer));
                    // ApplyColor skips this shader, so tinting the original leaves the shadow
                    // child alone.
                    sr.material.shader = Shader.Find("Unlit/TransparentDoubleColorBlend");
                    if (this.spcShadowTexture) sr.material.mainTexture = this.spcShadowTexture;
                    MeshFilter mf = null;
                    mf = (MeshFilter)this.shadowTF.GetComponent(typeof(MeshFilter));
                    // Every vertex gets shadowColor, by default black at 0.6 alpha.
                    Color[] tC = new Color[mf.mesh.vertices.Length];
                    for (int i = 0; i < tC.Length; i++) {
                        tC[i] = this.shadowColor;
                    }
                    mf.mesh.colors = tC;
                    // The offset is in world space; the default puts the shadow 1 below and
                    // slightly to the side.
                    this.shadowTF.position = this.myTF.position + this.shadowOffset;
                }
            } catch (Exception e) {
                print(e);
            }
            this.ApplyColor(maskColor);
        }
    }
    public virtual void IntiForDisplay(Color maskColor) {
        if (this.shadowTF) {
            // The world offset, scaled by shadowOffsetMultiForDisplay, is converted to a local
            // position. Since the component is then disabled, LateUpdate never moves it again.
            if (GlobalOption.graphicLevel == 0) UnityEngine.Object.Destroy(this.shadowTF.gameObject); else this.shadowTF.localPosition = this.myTF.InverseTransformPoint(this.myTF.position + this.shadowOffset * this.shadowOffsetMultiForDisplay);
            this.ApplyColor(maskColor);
            this.enabled = false;
        } else {
            try {
                if (GlobalOption.graphicLevel > 0) {
                    this.myTF = this.transform;
                    this.shadowTF = (Transform)UnityEngine.Object.Instantiate(this.myTF);
                    this.shadowTF.parent = this.myTF;
                    this.shadowTF.localScale = Vector3.one;
                    this.shadowTF.localEulerAngles = Vector3.zero;
                    ShadowCreater sc = null;
                    sc = (ShadowCreater)this.shadowTF.GetComponent(typeof(ShadowCreater));
                    UnityEngine.Object.Destroy(sc);
                    Renderer sr = null;
                    sr = (Renderer)this.shadowTF.GetComponent(typeof(Renderer));
                    sr.material.shader = Shader.Find("Unlit/TransparentDoubleColorBlend");
                    if (this.spcShadowTexture) sr.material.mainTexture = this.spcShadowTexture;
                    MeshFilter mf = null;
                    mf = (MeshFilter)this.shadowTF.GetComponent(typeof(MeshFilter));
                    Color[] tC = new Color[mf.mesh.vertices.Length];
                    for (int i = 0; i < tC.Length; i++) {
                        tC[i] = this.shadowColor;
                    }
                    mf.mesh.colors = tC;
                    this.shadowTF.localPosition = this.myTF.InverseTransformPoint(this.myTF.position + this.shadowOffset);
                }
            } catch (Exception e) {
                // Unlike Inti, a failure here also removes this component.
                UnityEngine.Object.Destroy(this);
                print(e);
            }
            this.ApplyColor(maskColor);
            this.enabled = false;
        }
    }
    public virtual void IntiForMarketIcon(Color maskColor) {
        if (this.shadowTF) UnityEngine.Object.Destroy(this.shadowTF.gameObject);
        this.ApplyColor(maskColor);
        this.enabled = false;
    }
    /// <summary>
    /// Does nothing without myRenderMask. Renderers using Unlit/Transparent or Unlit/Transparent
    /// Cutout switch to the matching Tank shader, keeping their main texture and getting
    /// myRenderMask as _MultiTex. Every renderer not using the shadow shader is tinted with
    /// maskColor.
    /// </summary>
    public virtual void ApplyColor(Color maskColor) {
        Component[] rarray;
        if (this.myRenderMask) rarray = this.GetComponentsInChildren(typeof(Renderer)); else return;
        Renderer r;
        if (rarray != null) {
            Texture2D t;
            {
                int index = 0;
                Component[] components = rarray;
                for (int count = components.Length; index < count; index++) {
                    r = (Renderer)components[index];
                    if (r.material && r.material.shader != Shader.Find("Unlit/TransparentDoubleColorBlend")) {
                        t = null;
                        if (r.material.shader == Shader.Find("Unlit/Transparent")) {
                            t = (Texture2D)r.material.mainTexture;
                            r.material.shader = Shader.Find("Tank/Alpha");
                            r.material.mainTexture = t;
                            r.material.SetTexture("_MultiTex", this.myRenderMask);
                        } else if (r.material.shader == Shader.Find("Unlit/Transparent Cutout")) {
                            t = (Texture2D)r.material.mainTexture;
                            r.material.shader = Shader.Find("Tank/Alpha Cutout");
                            r.material.mainTexture = t;
                            r.material.SetTexture("_MultiTex", this.myRenderMask);
                        }
                        r.material.color = maskColor;
                    }
                }
            }
        }
    }
    public virtual void LateUpdate() {
        // The shadow stays at a fixed world offset whatever the object's rotation.
        if (this.myTF && this.shadowTF) this.shadowTF.position = this.myTF.position + this.shadowOffset;
    }
}
