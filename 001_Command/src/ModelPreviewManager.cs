/*
 * Spawns, positions and removes preview camera objects and owns the render texture scale they use.
 * Instance creates the manager from a prefab on first use, and Awake registers it and keeps it
 * across scenes, so Instance relies on Awake running during Instantiate. Each creation adds a
 * prefab copy to the pool and lines the pool up along x; each destruction releases its texture and
 * counts toward a periodic unload of unused assets.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ModelPreviewManager : MonoBehaviour
{
    private static ModelPreviewManager instance;
    private GameObject previewPrefab;

    /// <summary>
    /// Read by ModelPreview when it sizes render textures; set through SetPreviewModifier.
    /// </summary>
    private float rtModifier = 1;
    public float RtModifier
    {
        get { return rtModifier; }
    }

    /// <summary>
    /// Pool order sets each preview's x position in SortPosition.
    /// </summary>
    private List<GameObject> previewPool = new List<GameObject>();    //界面预览model的缓冲池

    private int destoryCount = 0;
    private float deltaTime = 0f;

    public static ModelPreviewManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject ob = Resources.Load("UIPrefab/ModelPreview/ModelPreviewMgr") as UnityEngine.GameObject;
                // Instantiate runs Awake at once, which sets instance, so the copy need not be
                // kept here.
                UnityEngine.Object.Instantiate(ob);
            }
            return instance;
        }
    }

    void Awake()
    {
        // A second manager destroys itself, leaving the first registered.
        if (instance != null)
        {
            this.gameObject.DestroyImmediate();
            return;
        }

        this.previewPrefab = Resources.Load<GameObject>("UIPrefab/ModelPreview/MpCamera");
        ModelPreviewManager.instance = this;
        GameObject.DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        deltaTime += RealTime.deltaTime;

        // Unused assets are unloaded only after at least 10 destroys and 30 seconds of unscaled
        // time; e.g. 12 destroys within 20 seconds wait until the timer reaches 30.
        if (destoryCount >= 10 && deltaTime >= 30f)
        {
            destoryCount = 0;
            deltaTime = 0f;
            Resources.UnloadUnusedAssets();
        }
    }

    void SortPosition()
    {
        for (int i = 0, imax = this.previewPool.Count; i < imax; i++)
        {
            var ob = this.previewPool[i];
            // Index i sits at x = i * 100, e.g. the third preview at 200; removal does not
            // re-sort.
            ob.transform.localPosition = new Vector3(i * 100, 0, 0);
        }
    }

    /// <summary>
    /// Returns null for a null card; without a canvas the texture is sized for 1024 by 1024.
    /// </summary>
    public ModelPreview CreateModelPreview(RefCard _card, UITexture _canvas, UITexture _bg = null, bool _useEffect = false, bool _defaultAnim = false, bool _defaultSound = false, string _createAnim = null)
    {
        if (_card == null)
        {
            return null;
        }
        RefModel refModel = RefModel.GetModel(_card.ModelID);
        GameObject ob = NGUITools.AddChild(this.gameObject, this.previewPrefab);

        previewPool.Add(ob);
        ModelPreview preview = ob.GetComponentInChildrenFast<ModelPreview>();
        Vector2 rtSize = (_canvas ==null) ? new Vector2(1024f, 1024f) : new Vector2(_canvas.width, _canvas.height);

        try
        {
            preview.CreateModelPreview(_card, rtSize, _canvas, _bg, refModel.ModelPreviewSize, _useEffect, _defaultAnim, _defaultSound, _createAnim);
            if (_canvas != null)
            {
                _canvas.gameObject.SetActive(true);
                _canvas.enabled = true;
            }
            SortPosition();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            Debug.LogError(string.Format("CreateModel card id: {0} failed!", _card.ID));
            // A failed setup is logged and torn down through the normal destroy path.
            DestroyModelPreview(preview, null, _canvas);
        }

        return preview;
    }

    public void DestroyModelPreview(ModelPreview _preview, GameObject _control, UITexture _texture)
    {
        if (_preview != null)
        {
            // Stopping coroutines first keeps pending load callbacks from running on the destroyed
            // preview.
            _preview.StopAllCoroutines();
            if (_preview.camera.targetTexture != null)
            {
                // The texture came from GetTemporary, so it goes back to the temporary pool.
                RenderTexture.ReleaseTemporary(_preview.camera.targetTexture);
            }
            previewPool.Remove(_preview.gameObject);
            GameObject.Destroy(_preview.gameObject);
            ++destoryCount;

            if (_control != null)
            {
                UIEventListener.Get(_control).onClick = null;
                UIEventListener.Get(_control).onDrag = null;
            }

            if (_texture != null)
            {
                _texture.mainTexture = null;
                _texture.gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// The modifier is multiplied by the quality ratio, e.g. 0.5 and 2 give 1, and only affects
    /// textures created afterwards.
    /// </summary>
    public void SetPreviewModifier(float _modifier = 1f)
    {
        rtModifier = _modifier * PluginSingleton<QualitySetting>.Instance.qualityRatio;
    }
}
