using System;
using UnityEngine;

/// <summary>
/// A card's model shown inside the UI: the model is placed under a UI transform (no render
/// texture), drawn in the given sorting order so it sits among the panels, idles, turns when
/// dragged and plays its poses when clicked. One preview per parent: a new one replaces the old.
/// </summary>
public class NGUIModelPreview : MonoBehaviour
{
    public const string PreviewName = "NGUIModelPreview";

    [NonSerialized]
    public int Id;

    private GameObject model;

    /// <summary>
    /// The model's animation (null when the model has none or did not load).
    /// </summary>
    [NonSerialized]
    public Animation anim;
    private int animIndex = 0;
    private int sorting;
    private string[] soundName = new string[ModelPreview.animTypeArray.Length];

    /// <summary>
    /// Builds the preview of _card under _parent (replacing one already there), _size times the
    /// model's scale. With _defaultAnim the first pose plays
    /// once it has loaded, with its voice when _defaultSound.
    /// </summary>
    public static NGUIModelPreview CreatePreview(RefCard _card, float _size, Transform _parent, int _sorting, bool _defaultAnim, bool _defaultSound)
    {
        DestroyPreview(_parent);
        GameObject go = new GameObject(PreviewName);
        go.layer = _parent.gameObject.layer;
        go.transform.parent = _parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        NGUIModelPreview preview = go.AddComponent<NGUIModelPreview>();
        preview.Load(_card, _size, _sorting, _defaultAnim, _defaultSound);
        return preview;
    }

    /// <summary>
    /// Removes the preview under _parent, if any.
    /// </summary>
    public static void DestroyPreview(Transform _parent)
    {
        if (_parent == null)
            return;
        Transform old = _parent.Find(PreviewName);
        if (old != null)
        {
            old.parent = null;
            UnityEngine.Object.Destroy(old.gameObject);
        }
    }

    private void Load(RefCard _card, float _size, int _sorting, bool _defaultAnim, bool _defaultSound)
    {
        RefModel refModel = RefModel.GetModel(_card.ModelID);
        if (refModel == null)
            return;
        Id = refModel.ID;
        sorting = _sorting;
        soundName[Array.IndexOf(ModelPreview.animTypeArray, "Attack_1")] = refModel.AttackSound;
        soundName[Array.IndexOf(ModelPreview.animTypeArray, "Critical_1")] = refModel.CritSound;
        soundName[Array.IndexOf(ModelPreview.animTypeArray, "Skill_1")] = refModel.SkillSound;
        soundName[Array.IndexOf(ModelPreview.animTypeArray, "Victory_1")] = refModel.VictorySound;

        GameObject ob = PluginSingleton<LocalAssetMgr>.Instance.Load_Mob(refModel.Name, true);
        if (ob == null)
            return;
        model = ob;
        model.name = refModel.Name;
        model.transform.parent = transform;
        model.transform.localPosition = Vector3.zero;
        model.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        model.transform.localScale = Vector3.one * _size;
        NGUITools.SetLayer(model, gameObject.layer);
        Renderer[] renderers = model.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingOrder = sorting;
        }
        anim = model.GetComponentInChildrenFast<Animation>();
        if (anim != null)
        {
            anim.cullingType = AnimationCullingType.AlwaysAnimate;
            anim.wrapMode = WrapMode.Loop;
            anim.Play(ModelPreview.animTypeArray[0]);
        }
        if (_defaultAnim)
        {
            ClickAvatar(_defaultSound);
        }
    }

    void Update()
    {
        // A finished pose falls back to the idle clip.
        if (anim != null && !anim.isPlaying)
        {
            anim.Play(ModelPreview.animTypeArray[0]);
        }
    }

    public void DragAvatar(GameObject _ob, Vector2 _delta)
    {
        if (model != null)
        {
            model.transform.Rotate(Vector3.up, -_delta.x, Space.Self);
        }
    }

    public void ClickAvatar(GameObject _ob)
    {
        ClickAvatar(true);
    }

    /// <summary>
    /// Plays the next pose (never the idle one); a pose still playing is not cut off.
    /// </summary>
    public void ClickAvatar(bool _playSound)
    {
        if (anim == null)
            return;
        if (animIndex != 0 && anim.IsPlaying(ModelPreview.animTypeArray[animIndex]))
            return;
        ++animIndex;
        if (animIndex > ModelPreview.animTypeArray.Length - 1)
            animIndex = 1;
        string clip = ModelPreview.animTypeArray[animIndex];
        if (anim[clip] != null)
        {
            anim[clip].wrapMode = WrapMode.Once;
            anim.CrossFade(clip);
        }
        if (_playSound && !string.IsNullOrEmpty(soundName[animIndex]))
        {
            SoundManager.instance.PlaySceneSound(soundName[animIndex]);
        }
    }
}
