/*
 * Builds and removes a card model shown in front of a transform, here the UI camera. CreatePreview
 * attaches the component to that transform, loads the card's model under a StandPoint child, swaps
 * in a preview material that keeps the model's texture, and starts a looping Idle_1 animation;
 * Update restarts Idle_1 whenever nothing is playing. A model is built only when the component
 * holds none, so DestroyPreview must run before a different card is shown at the same point.
 */
using UnityEngine;

/// <summary>
/// 卡牌觉醒模型展现工具,由story的展现延生而来
/// </summary>
public class CardAwakeModelPreview : MonoBehaviour
{
    public GameObject model;                                //模型
    public GameObject standPoint;                           //角色包装节点，用于调整角色初始摆放
    public static string[] animTypeArray = new string[2] { "Idle_1", "Victory_1" };//动作列表
    public static int animIndex = 0;
    //角色动作拓展字段
    public Animation anim;
    public SkinnedMeshRenderer render;

    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        //动画播放
        if (anim != null && anim.isPlaying == false)
            anim.Play(animTypeArray[0]);//默认在面板绘制时播放idle

    }

    /// <summary>
    /// 创建模型展示
    /// </summary>
    public static CardAwakeModelPreview CreatePreview(RefCard _card, float _modelSize, Transform _point, int _sorting = 0)
    {
        // Reuses an existing component on the point, so repeated calls share one instance.
        CardAwakeModelPreview cardModelPreview = NGUITools.AddMissingComponent<CardAwakeModelPreview>(_point);
        // With no card or no model data, the component is returned without a model.
        if (_card == null)
            return cardModelPreview;
        RefModel _model = RefModel.GetModel(_card.ModelID);
        if (_model == null)
            return cardModelPreview;

        // An existing model is kept as it is, even if _card is a different card.
        if (cardModelPreview.model == null)
        {
            //在摄像机前面生成模型
            cardModelPreview.standPoint = new GameObject("StandPoint");
            cardModelPreview.standPoint.transform.parent = _point.transform;
            cardModelPreview.standPoint.transform.localPosition = new Vector3(0, 0, 0);
            cardModelPreview.standPoint.transform.localScale = Vector3.one;

            GameObject model = cardModelPreview.model = PluginSingleton<LocalAssetMgr>.Instance.Load_Mob(_model.Name, true);
            if (model != null)
            {
                // Every renderer under the model gets the requested sorting order, 0 by default.
                Renderer[] renderers = model.GetComponentsInChildren<Renderer>();
                foreach (Renderer renderer in renderers)
                {
                    renderer.sortingOrder = _sorting;
                }
            }
            if (model == null)
            {
                cardModelPreview.standPoint.Destroy();
                cardModelPreview.standPoint = null;
                return cardModelPreview;
            }
            // Only reached when the load returned a model.
            Animation anim = cardModelPreview.anim = model.transform.GetComponentInChildrenFast<Animation>();
            model.name = "AwakePreview" + "_" + _model.Name;
            model.transform.parent = cardModelPreview.standPoint.transform;
            // The skinned mesh is looked up at the path Name/Name; render stays null when no such
            // child exists, and the material swap is skipped.
            cardModelPreview.render = model.GetChildControl<SkinnedMeshRenderer>(_model.Name + '/' + _model.Name);

            if (cardModelPreview.render != null)
            {
                // The main texture is read before the material is replaced so the preview material
                // shows the same skin.
                Texture mainTex = cardModelPreview.render.sharedMaterial.mainTexture;
                cardModelPreview.render.material = Resources.Load("Materials/CardAwakePreview") as Material;
                cardModelPreview.render.material.mainTexture = mainTex;
            }
            model.transform.localScale *= _modelSize;
            model.transform.localEulerAngles = new Vector3(0, 180, 0);
            model.transform.localPosition = Vector3.zero;
            Transform bone = CommonUtility.GetBone(model, _model.Name);
            CommonUtility.GetRunEffect(model);
            // Lowers the stand point by the bone's height above it, e.g. a bone 1.2 units above a
            // stand point at y = 0 moves it to y = -1.2, leaving the bone level with the point.
            cardModelPreview.standPoint.transform.position = new Vector3(cardModelPreview.standPoint.transform.position.x,
                cardModelPreview.standPoint.transform.position.y - (bone.position.y - cardModelPreview.standPoint.transform.position.y),
                cardModelPreview.standPoint.transform.position.z);
            // Animates even when culled and loops Idle_1; animIndex is reset for every new
            // preview.
            anim.cullingType = AnimationCullingType.AlwaysAnimate;
            animIndex = 0;
            anim.playAutomatically = false;
            anim.Play(animTypeArray[0]);
            anim.wrapMode = WrapMode.Loop;
            // Puts the whole model hierarchy on the NGUI layer.
            NGUITools.SetLayer(model, Layer.NGUILayer);
        }
        return cardModelPreview;
    }
    /// <summary>
    /// 删除预览
    /// </summary>
    /// <param name="_point">预览该删除的锚点</param>
    public static void DestroyPreview(Transform _point)
    {
        // Does nothing for a null point or one without the component; the component itself stays
        // attached.
        if (_point == null)
            return;
        CardAwakeModelPreview preview = _point.GetComponent<CardAwakeModelPreview>();
        if (preview != null)
        {
            if(preview.render != null)
            {
                preview.render.material = null;
                preview.render = null;
            }

            // References are nulled so that the next CreatePreview on this point builds a fresh
            // model.
            if (preview.model != null)
            {
                preview.model.Destroy();
                preview.model = null;
            }
            if (preview.standPoint != null)
            {
                preview.standPoint.Destroy();
                preview.standPoint = null;
            }
        }
    }
}
