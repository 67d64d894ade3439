/*
 * Builds a projected shadow when the graphics level is exactly 1. An added orthographic camera
 * renders the shadow-caster layer with a replacement shader into a 1024 × 1024 texture, and the
 * Projector's material projects that texture onto the scene. Each frame the object follows the
 * main camera horizontally while keeping its own height, and the texture is destroyed along with
 * the object.
 */
using UnityEngine;

public class ShadowProjector : MonoBehaviour {
    public Shader shadowReplaceShader;

    private Projector _projector;
    private Camera _lightCamera;
    private RenderTexture _shadowTex;
    private Transform selfTrans;
    private Transform cameraTrans;
    private Vector3 targetPos;
	public Vector3 posOffset;

	void Start () {
		// At any other graphics level the object is deactivated, so Update never runs.
		if (DataBase.dataBaseScript.graphicsLevel != 1) {
			gameObject.SetActive (false);
			return;
		}
        _projector = GetComponent<Projector>();
        //设置观察摄像机，用来获取ShadowCaster的Layer生成shadow
        if (_lightCamera == null)
        {
            _lightCamera = gameObject.AddComponent<Camera>();
            //正交摄像机
            _lightCamera.orthographic = true;
            //只需渲染ShadowCaster的层
            _lightCamera.cullingMask = LayerMask.GetMask(new string[] {"ShadowCaster"});
            _lightCamera.clearFlags = CameraClearFlags.SolidColor;
            // A clear colour with zero alpha keeps the texture empty wherever no caster is drawn.
            _lightCamera.backgroundColor = new Color(0, 0, 0, 0);
            //不需要遮蔽裁减
            _lightCamera.useOcclusionCulling = false;
            //渲染到Render Texture生成阴影
            _shadowTex = new RenderTexture(1024, 1024, 0, RenderTextureFormat.ARGB32);
            _shadowTex.filterMode = FilterMode.Bilinear;
            _lightCamera.targetTexture = _shadowTex;
            //使用替换shader的模式（Replacement Shader）来渲染Render Texture（使用指定类型的shadow渲染）
            _lightCamera.SetReplacementShader(shadowReplaceShader, "RenderType");
            //渲染出来的图当作shadow texture设置到Projector（Projector自动投影渲染）
            _projector.material.SetTexture("_ShadowTex", _shadowTex);
            //用Projector的参数来设置camera
            _lightCamera.aspect = _projector.aspectRatio;
            _lightCamera.orthographicSize = _projector.orthographicSize;
            _lightCamera.nearClipPlane = _projector.nearClipPlane;
            _lightCamera.farClipPlane =_projector.farClipPlane; 
        }
		selfTrans = transform;
		cameraTrans = Camera.main.transform;
    }

	void Update () {
		if (cameraTrans) {
			// posOffset is applied on X and Z only; its Y component is ignored.
			targetPos.x = cameraTrans.position.x + posOffset.x;
			targetPos.y = selfTrans.position.y;
			targetPos.z = cameraTrans.position.z + posOffset.z;
			selfTrans.position = targetPos;
		}
	}

	void OnDestroy () {
		if (_shadowTex) {
			Destroy (_shadowTex);
		}
	}
}
